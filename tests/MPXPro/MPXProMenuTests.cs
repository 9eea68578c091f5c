using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningMPXPro;
using Xunit;
using static Tests.Starter.MPXPro.MPXProJobTests;

namespace Tests.Starter.MPXPro
{
    /// <summary>
    /// The MPXPro plug-in's menu commands and property grid in the started program (after
    /// MPXProJobTests, before StartTests), the files the user picks typed into the file dialogs.
    /// </summary>
    [TestCaseOrderer("Tests.Starter.MPXPro.ByNameOrderer", "Tests")]
    public class MPXProMenuTests : IDisposable
    {
        private readonly string temp = Path.Combine(Path.GetTempPath(), "mpxmenu-" + Guid.NewGuid().ToString("N"));

        public MPXProMenuTests()
        {
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            User.Home();
            Directory.Delete(temp, true);
        }

        [Fact]
        public void A_AWorkspaceSavedAsSavedAndOpenedAgainBringsBackItsSetupsAndLevel()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                string workspace = Path.Combine(temp, "site.2cw");
                // From the model template, a model must be picked first.
                Find<RadioButton>(Home(), "radTxt").PerformClick();
                Config.ConfigStore.ModelName = "";
                WithFile(workspace, ".ID_MAIN_SAVEAS");
                Assert.Equal(new[] { "Select model before save" }, user.Messages);
                Assert.False(File.Exists(workspace));
                user.Messages.Clear();
                Find<ComboBox>(Home(), "cbxCode").Text = "MX30M_R25";
                Application.DoEvents();
                Setup mine = new Setup("Mine");
                mine.AddVariable(new VarArray.Variable("ST", 33, CommissioningCommon.VariableData.VisibilityOption.Writeable,
                    CommissioningCommon.VariableData.UploadabilityOption.Allowed, CommissioningCommon.VariableData.FirstStartupOption.None));
                Config.ConfigStore.Setups["Mine"] = mine;


                WithFile(workspace, ".ID_MAIN_SAVEAS");
                Assert.Contains("\"Mine\"", File.ReadAllText(workspace));

                Config.ConfigStore.Setups.Remove("Mine");
                WithFile(workspace, ".ID_MAIN_OPEN_WS");
                Assert.Equal(workspace, Config.ConfigStore.File2CWPath);
                Assert.Equal(33, Config.ConfigStore.Setups["Mine"].GetVardata("ST").WValue);
                Assert.Equal("MX30M_R25", Config.ConfigStore.ModelName);

                // Save: the workspace open, no dialog (one would get the other file).
                Config.ConfigStore.Setups["Mine"].GetVardata("ST").WValue = 34;
                WithFile(Path.Combine(temp, "other.2cw"), ".ID_MAIN_SAVE");
                Assert.False(File.Exists(Path.Combine(temp, "other.2cw")));
                Assert.Contains("Name=\"ST\" Value=\"34\"", File.ReadAllText(workspace));
                Assert.Empty(user.Messages);
                Config.ConfigStore.Setups.Remove("Mine");
            }
        }

        [Fact]
        public void B_TheModelFileSavedWithTwoBanksLoadsBothBack()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                string model = Path.Combine(temp, "model.txt");
                CommissioningMPXPro.Commissioning.CommissioningDocument page = Commissioning();
                while (Config.ConfigStore.Banks.Count > 1)
                    Invoke(page, "removeBankItem_Click", new ToolStripMenuItem { Tag = Config.ConfigStore.Banks.Count - 1 });
                Invoke(page, "addBank_Click", new ToolStripMenuItem());
                Config.ConfigStore.Banks[1].GetVardata("ST").WValue = 77;
                WithFile(model, ".ID_MAIN_SAVETXT");
                Assert.Equal(new[] { "Save txt Ok" }, user.Messages);

                // One bank left, then the file loaded: its two banks, the second's ST read.
                Invoke(page, "removeBankItem_Click", new ToolStripMenuItem { Tag = 1 });
                Assert.Equal(1, Config.ConfigStore.Banks.Count);
                WithFile(model, ".ID_MAIN_LOADTXT");
                Assert.Equal(new[] { "Save txt Ok", "Load txt Ok" }, user.Messages);
                Assert.Equal(2, Config.ConfigStore.Banks.Count);
                Assert.Equal(2, Config.ConfigStore.BanksNR);
                Assert.Equal(77, Config.ConfigStore.Banks[1].GetVardata("ST").WValue);
            }
        }

        /// <summary>The Setup device page (the menu's Commissioning), its questions answered yes.</summary>
        private static CommissioningMPXPro.Commissioning.CommissioningDocument Commissioning()
        {
            StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_COMMISSIONING").PerformClick();
            Application.DoEvents();
            return Document<CommissioningMPXPro.Commissioning.CommissioningDocument>("Commissioning");
        }

        private static Control Home()
        {
            StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_HOME").PerformClick();
            return Document<Control>("Home");
        }

        /// <summary>The menu command; the file dialog it opens is answered with the path.</summary>
        internal static void WithFile(string path, string command)
        {
            HashSet<Form> seen = new HashSet<Form>();
            EventHandler idle = delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && seen.Add(f)).ToList())
                {
                    ComboBox name = All(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox));
                    Button ok = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save");
                    if (name == null || ok == null)
                    {
                        seen.Remove(form);
                        continue;
                    }
                    name.Text = path;
                    ok.PerformClick();
                }
            };
            Application.Idle += idle;
            try
            {
                StartedProgram.MenuItem(StartedProgram.MPXPro + command).PerformClick();
                Application.DoEvents();
            }
            finally
            {
                Application.Idle -= idle;
            }
        }
    }
}
