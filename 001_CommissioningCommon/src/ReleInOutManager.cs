using System.Collections.Generic;
using System.Text;
using CommissioningCommon.Controls;

namespace CommissioningCommon
{
    /// <summary>
    /// The relay outputs of a device: variables whose value says which relays serve a function.
    /// The settings' OnShow rule of a variable turns its stored value into the mask of relays shown
    /// (bit k = relay k+1); a variable without a rule shows its value as it is. The relays of a
    /// variable are the bits of the mask its Max shows. Fills the relay screens' RelayControls
    /// and gives the texts of the grids' relay cells.
    /// </summary>
    public class ReleInOutManager
    {
        private readonly SettingsManager settings;
        private readonly IVarManager varManager;
        private readonly List<VariableData> toFill = new List<VariableData>();

        public ReleInOutManager(SettingsManager settings, IVarManager varManager)
        {
            this.settings = settings;
            this.varManager = varManager;
        }

        /// <summary>The relay mask shown for a variable's stored value.</summary>
        public int ApplyOnShowRule(string varName, int value)
        {
            return settings.InOut.ApplyOnShowRule(varName, value);
        }

        /// <summary>The relays of a shown mask as their numbers, e.g. "1,3"; "-" for none.</summary>
        public string GetShortText(VariableData var, int value)
        {
            return Join(value, ",", "", "-");
        }

        /// <summary>The relays of a shown mask in words, e.g. "Relay 1, Relay 3".</summary>
        public string GetLongText(VariableData var, int value)
        {
            return Join(value, ", ", T.Get("%RELAY.RELAY%", "Relay") + " ", T.Get("%RELAY.NONE%", "No relay"));
        }

        private static string Join(int mask, string separator, string prefix, string none)
        {
            StringBuilder text = new StringBuilder();
            for (int k = 0; k < 32; k++)
            {
                if ((mask & (1 << k)) == 0)
                    continue;
                if (text.Length > 0)
                    text.Append(separator);
                text.Append(prefix).Append(k + 1);
            }
            return text.Length > 0 ? text.ToString() : none;
        }

        /// <summary>Takes the variables to show as controls, in this order; names the manager lacks are left out.</summary>
        public void StartFilling(string[] varNames)
        {
            toFill.Clear();
            foreach (string name in varNames)
            {
                VariableData var = varManager.GetVarData(name);
                if (var != null)
                    toFill.Add(var);
            }
        }

        public int GetNrOfControlsToFill()
        {
            return toFill.Count;
        }

        /// <summary>
        /// Makes ctrl the control of the i-th variable: its name, description and relays, each
        /// relay being the stored bits that the OnShow rule shows as that relay's bit.
        /// </summary>
        public void FillControl(RelayControl ctrl, int i)
        {
            VariableData var = toFill[i];
            int bits = var.Dimension > 0 && var.Dimension < 32 ? var.Dimension : 31;
            int shownMax = ApplyOnShowRule(var.Name, (int)var.Max);
            List<int> relays = new List<int>();
            for (int k = 0; k < 31 && (shownMax >> k) != 0; k++)
            {
                int stored = 0;
                for (int j = 0; j < bits; j++)
                    if ((ApplyOnShowRule(var.Name, 1 << j) & (1 << k)) != 0)
                        stored |= 1 << j;
                relays.Add(stored);
            }
            ctrl.SetRelays(var.Name, var.Description, relays.ToArray());
        }
    }
}
