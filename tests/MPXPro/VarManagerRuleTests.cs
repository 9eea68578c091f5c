using System;
using System.Globalization;
using System.IO;
using System.Threading;
using CommissioningMPXPro;
using File2CFHelper.HighLevel;
using Xunit;

namespace Tests.MPXPro
{
    /// <summary>
    /// Rules the MPXPro jobs rest on, over the shipped mpxpro_25_150 files: the value↔text
    /// conversion with the file's rules, the min/max check and the bank rules.
    /// </summary>
    public class VarManagerRuleTests : IDisposable
    {
        /// <summary>
        /// The thread culture is kept here so Dispose can put it back after the constructor changes
        /// it.
        /// </summary>
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        private readonly VarManager vm;

        public VarManagerRuleTests()
        {
            // The expected texts below use a point as the decimal separator, so the thread runs
            // under the invariant culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string dir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(File2CF).Assembly.CodeBase).LocalPath), "CommissioningMPXPro", "2CF");
            // Each test gets a fresh store, so file paths and bank settings never carry over from
            // another test; Dispose resets it again.
            Config.ConfigStore = new Config.Store();
            Config.ConfigStore.File2CFPath = Path.Combine(dir, "mpxpro_25_150.2cf");
            Config.ConfigStore.File2CDPath = Path.Combine(dir, "mpxpro_25_150.2cd");
            vm = new VarManager(Config.ConfigStore.File2CF, Config.ConfigStore.File2CD, Config.ConfigStore.File2CT, "en", null);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Config.ConfigStore = new Config.Store();
        }

        [Fact]
        public void TextAndValueGoThroughTheFilesRulesAndDecimals()
        {
            // CAL is stored plus 20.0: the read rule takes 200 off, the write rule adds it back.
            Assert.Equal("1.5", vm.VarToShow("CAL", true, 215));
            // Text with a comma still reads as 1.5, and the write rule turns it into 15 + 200 =
            // 215.
            Assert.Equal(215, vm.VarFromEdit("CAL", "1,5"));
            Assert.Equal("-4.0", vm.VarToShow("ST", true, -40));
            Assert.Equal(-40, vm.VarFromEdit("ST", "-4"));
            // Text that does not parse gives 0 rather than an exception.
            Assert.Equal(0, vm.VarFromEdit("ST", "x"));
        }

        [Fact]
        public void MinMaxCheckFlagsOnlyWritableValuesOutsideTheirLimits()
        {
            // Nothing has been written yet, so no variable is flagged.
            Assert.Empty(vm.CheckMinMax(null));
            // Only ST is expected to be flagged: RD at 199 is inside its limits, and SIGN is
            // read-only, so it is not checked.
            vm.SetVarWriteValue("ST", 501);
            vm.SetVarWriteValue("RD", 199);
            vm.SetVarWriteValue("SIGN", 900); // read-only
            Assert.Equal(new[] { "ST" }, vm.CheckMinMax(null));
        }

        [Fact]
        public void WorkspaceKeepsTheDescriptionsOfTheVariablesItHolds()
        {
            vm.SetAccessLevel("RD", "User");
            vm.SetVarUserDescription("ST", "Shop set point");
            File2CD workspace = vm.FillWorkspace(Config.ConfigStore.File2CD);

            // A second manager built from the same files stands for a reopened project, so every
            // difference comes from ApplyWorkspace.
            VarManager opened = new VarManager(Config.ConfigStore.File2CF, Config.ConfigStore.File2CD, Config.ConfigStore.File2CT, "en", null);
            opened.ApplyWorkspace(workspace);
            Assert.Equal("Shop set point", opened.GetVarData("ST").Description);
            // Only RD's access level was changed, so its description stays the one from the file,
            // and "User" reads back as level 3.
            Assert.Equal("Differential (K)", opened.GetVarData("RD").Description);
            Assert.Equal(3, opened.GetVarData("RD").AccessLevel);
        }

        [Fact]
        public void AddedBankCopiesTheFirstAndRemovingOneRenumbersTheRest()
        {
            Config.ConfigStore.NrBankVarName = "NR_BANKS";
            Config.ConfigStore.MaxBanks = 3;
            Config.ConfigStore.BanksNR = 2;
            // ResetBanks runs after the counts are set, so Banks holds exactly entries 0 and 1.
            Config.ConfigStore.ResetBanks();
            for (int b = 0; b < 2; b++)
            {
                vm.SetVarWriteValue("ST", 10 * (b + 1));
                // Bank 0 takes ST = 10 and bank 1 takes ST = 20 from the manager.
                VarArray.GetFromVarManager(vm, Config.ConfigStore.Banks[b], true, true);
            }

            // The new bank gets index 2 and copies bank 0, so its ST is 10. With MaxBanks at 3, a
            // further add returns -1.
            Assert.Equal(2, Bank.AddBank(vm));
            Assert.Equal(10, Config.ConfigStore.Banks[2].GetVardata("ST").WValue);
            Assert.Equal(-1, Bank.AddBank(vm));
            foreach (Bank bank in Config.ConfigStore.Banks.Values)
                Assert.Equal(2, bank.GetVardata("NR_BANKS").WValue); // the highest bank index

            // Removing bank 0 shifts bank 1 down: its ST of 20 moves to index 0, and NR_BANKS
            // drops to 1 in what is left.
            Assert.True(Bank.RemoveBank(0));
            Assert.Equal(2, Config.ConfigStore.BanksNR);
            Assert.Equal(20, Config.ConfigStore.Banks[0].GetVardata("ST").WValue);
            Assert.Equal(1, Config.ConfigStore.Banks[1].BankNR);
            Assert.False(Config.ConfigStore.Banks.ContainsKey(2));
            Assert.Equal(1, Config.ConfigStore.Banks[0].GetVardata("NR_BANKS").WValue);
        }
    }
}
