/*
 * Fills RelayControl instances from the shipped MPXPro relay variables through ReleInOutManager. A
 * RealProxy stands in for IVarManager and answers GetVarData from the .2cf. The tests check how a
 * stored value maps to checked relays and to text under the onShow rule, and how clicks change the
 * value. They also check that a cancelling OnFireClick handler undoes a click that would give one
 * relay two functions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using CommissioningCommon;
using CommissioningCommon.Controls;
using File2CFHelper.HighLevel;
using Xunit;

namespace Tests.Commissioning
{
    /// <summary>
    /// The relay outputs of the shipped MPXPro files (mpxpro_25_150.2cf, MPXPro.XML) on the relay
    /// screen's controls, filled by ReleInOutManager as the relay documents fill them.
    /// </summary>
    public class RelayTests
    {
        /// <summary>
        /// The plug-in folder sits beside the File2CF assembly; CodeBase is a URI, so it is turned
        /// into a local path first.
        /// </summary>
        private static string PluginFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(File2CF).Assembly.CodeBase).LocalPath), "CommissioningMPXPro"); }
        }

        /// <summary>The variable manager's GetVarData over the relay variables of the .2cf.</summary>
        private class Vars : RealProxy
        {
            /// <summary>
            /// Holds only the Relays category: name, dimension, Max and description for each
            /// variable.
            /// </summary>
            private readonly Dictionary<string, VariableData> vars = new Dictionary<string, VariableData>();

            public Vars() : base(typeof(IVarManager))
            {
                File2CF cf = new File2CF();
                Assert.True(cf.Load(Path.Combine(PluginFolder, "2CF", "mpxpro_25_150.2cf")));
                foreach (File2CFHelper.HighLevel.CF.Variable v in cf.Configurations["Default"].Categories["Relays"].Variables.Values)
                    vars[v.Name] = new VariableData { Name = v.Name, Dimension = v.Dimension, Max = v.Max, Description = v.Description };
            }

            /// <summary>
            /// Every call made on the transparent proxy arrives here. Any method other than
            /// GetVarData fails the assertion, and an unknown name returns null, because
            /// TryGetValue leaves var unset.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Assert.Equal("GetVarData", call.MethodName);
                VariableData var;
                vars.TryGetValue((string)call.InArgs[0], out var);
                return new ReturnMessage(var, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The fourth name is not in the .2cf. The loop indexes stored by control number, so with
        /// the three values passed in by the tests it works only if that name yields no control.
        /// </summary>
        private static List<RelayControl> Fill(ReleInOutManager manager, params int[] stored)
        {
            manager.StartFilling(new[] { "RL_LIGHT", "RL_DEFROST", "RL_ALARM", "NO_SUCH_VAR" });
            List<RelayControl> controls = new List<RelayControl>();
            for (int i = 0; i < manager.GetNrOfControlsToFill(); i++)
            {
                RelayControl ctrl = new RelayControl();
                manager.FillControl(ctrl, i);
                ctrl.SetValue(stored[i]);
                controls.Add(ctrl);
            }
            return controls;
        }

        /// <summary>
        /// Searches nested controls; indexing [0] throws if the control does not have that many
        /// relays.
        /// </summary>
        private static CheckBox Relay(RelayControl ctrl, int relay)
        {
            return (CheckBox)ctrl.Controls.Find("chkRelay" + relay, true)[0];
        }

        /// <summary>
        /// Calling the protected OnClick through reflection runs the checkbox's click handling just
        /// as a mouse click would.
        /// </summary>
        private static void Click(RelayControl ctrl, int relay)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Relay(ctrl, relay), new object[] { EventArgs.Empty });
        }

        [Fact]
        public void TheOnShowRuleTurnsAStoredValueIntoItsRelaysAndAClickBack()
        {
            SettingsManager settings = new SettingsManager(Path.Combine(PluginFolder, "MPXPro.XML"));
            ReleInOutManager manager = new ReleInOutManager(settings, (IVarManager)new Vars().GetTransparentProxy());
            // RL_ALARM keeps its relay mask in the high nibble (onShow "value >> 4"): stored 64 is relay 3.
            RelayControl alarm = Fill(manager, 1, 2, 64)[2];
            VariableData var = new VariableData { Name = "RL_ALARM" };

            Assert.Equal("3", manager.GetShortText(var, manager.ApplyOnShowRule("RL_ALARM", 64)));
            Assert.Equal("Relay 3", manager.GetLongText(var, manager.ApplyOnShowRule("RL_ALARM", 64)));
            Assert.Equal("RL_ALARM", alarm.VarName);
            // Its Max 240 shows as 15: four relays.
            Assert.Single(alarm.Controls.Find("chkRelay4", true));
            Assert.Empty(alarm.Controls.Find("chkRelay5", true));
            Assert.False(Relay(alarm, 1).Checked);
            Assert.True(Relay(alarm, 3).Checked);

            // Relay 1 is bit 0 of the high nibble, 1 << 4 = 16, so the value becomes 64 | 16 = 80.
            Click(alarm, 1);
            Assert.Equal(64 | 16, alarm.GetValue());
            Assert.Equal("Relay 1, Relay 3", manager.GetLongText(var, manager.ApplyOnShowRule("RL_ALARM", alarm.GetValue())));
            // Clicking relay 3 again clears the 64 bit and leaves only 16.
            Click(alarm, 3);
            Assert.Equal(16, alarm.GetValue());
            Assert.False(Relay(alarm, 3).Checked);
        }

        [Fact]
        public void WithoutMultipleSelectionAClickGivingARelayTwoFunctionsIsUndone()
        {
            SettingsManager settings = new SettingsManager(Path.Combine(PluginFolder, "MPXPro.XML"));
            // The shipped settings forbid multiple selection, which is what lets the handler below
            // cancel.
            Assert.False(settings.InOut.AllowMultipleSelection);
            List<RelayControl> controls = Fill(new ReleInOutManager(settings, (IVarManager)new Vars().GetTransparentProxy()), 1, 2, 64);
            // The relay documents' OnFireClick handler (004 RelaysDocument.ctrl_OnFireClick).
            CancelEventHandler rule = (sender, e) =>
            {
                if (settings.InOut.AllowMultipleSelection)
                    return;
                // A click is cancelled when the clicked control's new value shares any bit with
                // another control's value.
                foreach (RelayControl other in controls)
                    if (other != sender && (((RelayControl)sender).GetValue() & other.GetValue()) > 0)
                        e.Cancel = true;
            };
            // The rule is attached to every control, so it runs whichever control is clicked.
            foreach (RelayControl ctrl in controls)
                ctrl.OnFireClick += rule;
            RelayControl light = controls[0];

            // Relay 2 serves the defrost: the click is undone.
            Click(light, 2);
            // Worked case: light 1 plus relay 2 gives 3, and 3 & defrost 2 = 2 > 0, so the click
            // is cancelled and the value stays 1.
            Assert.Equal(1, light.GetValue());
            Assert.False(Relay(light, 2).Checked);

            // Relay 4 is free.
            Click(light, 4);
            // Adding relay 4 gives 1 | 8 = 9; 9 & 2 and 9 & 64 are both 0, so the click stands.
            Assert.Equal(1 | 8, light.GetValue());
            Assert.True(Relay(light, 4).Checked);
        }
    }
}
