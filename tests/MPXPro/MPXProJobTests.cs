using System.Linq;
using System.Windows.Forms;

using CommissioningMPXPro;
using System.Reflection;
using CommissioningCommon;
using CommissioningMPXPro.Commissioning;
using CommissioningMPXPro.HomePage;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using Starter;
using Xunit;

namespace Tests.Starter.MPXPro
{
    /// <summary>
    /// The MPXPro plug-in's jobs in the started program (tests/Starter/StartedProgram), its driver
    /// reaching the device stand-in (stubs/DriverMPXProDevice: firmware 2.5, hardware 150, at
    /// address 1). The class's name puts it after the other tests and before StartTests, which
    /// closes the program.
    /// </summary>
    [TestCaseOrderer("Tests.Starter.MPXPro.ByNameOrderer", "Tests")]
    public class MPXProJobTests : System.IDisposable
    {
        /// <summary>Each job ends on Home, also when it fails, as a page shown again may ask the user.</summary>
        public void Dispose()
        {
            User.Home();
        }

        internal static IWorkBench WorkBench
        {
            get { return StartedProgram.Host.GUIEngine.WorkBench; }
        }

        /// <summary>The plug-in, its context brought to the front as the Extensions menu does.</summary>
        internal static MPXProPlugin Plugin()
        {
            MPXProPlugin plugin = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro);
            StartedProgram.MenuItem(StarterHost.ITEM_EXTENSION_PREFIX + StartedProgram.MPXPro).PerformClick();
            Application.DoEvents();
            return plugin;
        }

        internal static T Document<T>(string name) where T : class
        {
            IDocumentItem item = WorkBench.DocumentContainer.Search(StartedProgram.MPXPro + "." + name);
            return item == null ? null : item.Document as T;
        }

        /// <summary>The page of the group bar's item, as the item's click hands its tag to the plug-in.</summary>
        internal static T FromGroupBar<T>(MPXProPlugin plugin, int item, string name) where T : class
        {
            typeof(MPXProPlugin).GetMethod("GroupBarManagerItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, new object[] { item });
            return Document<T>(name);
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void A_TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            MPXProPlugin plugin = Plugin();

            Assert.NotNull(plugin);
            Assert.Equal(StartedProgram.MPXPro, WorkBench.ForegroundContext);
            HomePageDocument home = Document<HomePageDocument>("Home");
            Assert.NotNull(home);
            Assert.True(home.Visible);
            // The model template's 2CF, the latest the plug-in's 2CF folder holds.
            Assert.EndsWith("mpxpro_25_150.2cf", Config.ConfigStore.File2CFPath);
            Assert.NotNull(Config.ConfigStore.File2CD);
        }

        [Fact]
        public void B_HomeWithTheRs485SourceReadsTheDevicesFirmwareAndBanks()
        {
            Plugin();
            HomePageDocument home = Document<HomePageDocument>("Home");
            // The user's settings: the front connector's port, the device's address.
            Config.ConfigStore.CommunicationPortRS485 = "COM1";
            Config.ConfigStore.CommunicationAddress = 1;

            Find<RadioButton>(home, "radDirectRs485").PerformClick();
            Application.DoEvents();

            Assert.Equal(Config.Store.DataOption.Rs485, Config.ConfigStore.DataSource);
            Assert.False(Config.ConfigStore.UnknownFW);
            Assert.Equal(7, Config.ConfigStore.MaxBanks);
            Assert.Equal(1, Config.ConfigStore.BanksNR);
            Assert.Contains("2.5", Find<Label>(home, "lblFW").Text);
        }

        [Fact]
        public void C_CommissioningReadsAllRefusesAValueOutOfRangeWritesAllAndReadsItBack()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
            {
                // The page reads the device when it opens (after Home's source changed), then asks
                // (untitled) whether to read it now: yes. (What earlier tests left in the stand-in
                // may not pass its checksum: the read back below comes after a write.)
                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_COMMISSIONING").PerformClick();
                CommissioningDocument page = Document<CommissioningDocument>("Commissioning");
                Assert.True(StartedProgram.PumpUntil(() => user.Messages.Contains("")));
                VariableData st = plugin.VarManager.GetVarData("ST");

                // In place: 60.0 is above ST's maximum (50.0), refused; 12.5 taken.
                Table table = All(page.Controls.Find("tabPages", true).Single().Controls[0]).OfType<Table>().Single();
                StartedProgram.PumpUntil(() => table.TableModel.Rows.Cast<Row>().Any(r => r.Cells[0].Text == "ST"));
                int row = table.TableModel.Rows.Cast<Row>().ToList().FindIndex(r => r.Cells[table.GetInternalIndex(0)].Text == "ST");
                Assert.False(Edit(table, row, "60"));
                Assert.Contains("Value not valid", user.Messages);
                Assert.Equal(st.ReadValue, st.WriteValue);
                Assert.True(Edit(table, row, "12.5"));
                Assert.Equal(125, st.WriteValue);

                // Write all to the device on RS485, then read all back.
                Find<Button>(page, "btnWriteVar").PerformClick();
                Assert.Equal(125, Config.ConfigStore.Banks[0].GetVardata("ST").WValue);
                st.ReadValue = 0;
                Find<Button>(page, "btnReadVar").PerformClick();
                Assert.True(StartedProgram.PumpUntil(() => st.ReadValue == 125));
            }
        }

        [Fact]
        public void D_UploadWritesTheParameterFilesBanksToTheDevice()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
                Assert.Equal(40u, UploadAndReadST(plugin, 1, 0, "COM1", 0));
        }

        [Fact]
        public void E_SetupsShowsTheDefaultSetupWithItsVariables()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
            {
                CommissioningMPXPro.Setups.SetupDocument page = FromGroupBar<CommissioningMPXPro.Setups.SetupDocument>(plugin, 5, "Setup");
                Assert.NotNull(page);
                ToolStrip setups = Find<ToolStrip>(page, "tsCategories");
                Assert.True(StartedProgram.PumpUntil(() => setups.Items.OfType<ToolStripButton>().Any(b => b.Checked)));
                Assert.Equal(plugin.SETUP_NAME_DEFAULTS, setups.Items.OfType<ToolStripButton>().Single(b => b.Checked).Text);
                Table table = All(page).OfType<Table>().Single();
                Assert.True(StartedProgram.PumpUntil(() => table.TableModel.Rows.Count > 0));
            }
        }

        [Fact]
        public void F_SummaryListsEveryVariableWithItsValueInEachBank()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
            {
                CommissioningMPXPro.Summary.SummaryDocument page = FromGroupBar<CommissioningMPXPro.Summary.SummaryDocument>(plugin, 4, "Summary");
                Table table = All(page).OfType<Table>().Single();
                int variables = plugin.VarManager.GetFiltered().Count;
                Assert.True(StartedProgram.PumpUntil(() => table.TableModel.Rows.Count == variables));

                // The name, then value, visibility, uploadability and first startup of each bank.
                Assert.Equal(1 + 4 * Config.ConfigStore.Banks.Count, table.ColumnModel.Columns.Count);
                Row st = table.TableModel.Rows.Cast<Row>().Single(r => r.Cells[table.GetInternalIndex(0)].Text == "ST");
                int bank = 0;
                foreach (Bank b in Config.ConfigStore.Banks.Values)
                    Assert.Equal((b.GetVardata("ST").WValue / 10.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture),
                        st.Cells[table.GetInternalIndex(1 + 4 * bank++)].Text);
            }
        }

        [Fact]
        public void G_UploadWritesTheParameterFilesBanksToTheKey()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User { Destination = "radKey" })
            {
                Config.ConfigStore.CommunicationPortKey = "COM2";
                // ST in the key's set (the .2cf's E2PROM_Configurations).
                Assert.Equal(40u, UploadAndReadST(plugin, 4, 1, "COM2", 4096));
                Assert.Equal(Config.Store.DataOption.Key, Config.ConfigStore.DataDestination);
            }
        }

        [Fact]
        public void H_RelaysShowsTheRelayVariablesSetsARelayAndRefusesOneAlreadyUsed()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
            {
                CommissioningMPXPro.Relays.RelaysDocument page = FromGroupBar<CommissioningMPXPro.Relays.RelaysDocument>(plugin, 8, "Relays");
                Assert.True(StartedProgram.PumpUntil(() => All(page).OfType<CommissioningCommon.Controls.RelayControl>().Any()));
                var relays = All(page).OfType<CommissioningCommon.Controls.RelayControl>().ToDictionary(r => r.VarName);
                Assert.Equal(new[] { "RL_ALARM", "RL_DEFROST", "RL_LIGHT" }, relays.Keys.OrderBy(n => n));
                Click(Find<CheckBox>(page, "chkEnable"));
                Assert.True(Find<FlowLayoutPanel>(page, "panLayout").Enabled);

                // The stored values: light on relay 1, defrost on relay 2, alarm (high nibble, the
                // sample's onShow rule) on relay 3; relay 4 is free.
                relays["RL_LIGHT"].SetValue(1);
                relays["RL_DEFROST"].SetValue(2);
                relays["RL_ALARM"].SetValue(64);

                Click(Find<CheckBox>(relays["RL_LIGHT"], "chkRelay4"));
                Assert.Equal(1 | 8, relays["RL_LIGHT"].GetValue());
                Assert.True(Find<CheckBox>(relays["RL_LIGHT"], "chkRelay4").Checked);

                // Single selection (the sample's allowMultipleSelection="false"): relays in use refused.
                Assert.False(Config.ConfigStore.Settings.InOut.AllowMultipleSelection);
                Click(Find<CheckBox>(relays["RL_DEFROST"], "chkRelay1"));
                Assert.Equal(2, relays["RL_DEFROST"].GetValue());
                Click(Find<CheckBox>(relays["RL_ALARM"], "chkRelay1"));
                Assert.Equal(64, relays["RL_ALARM"].GetValue());
            }
        }

        [Fact]
        public void I_UploadFwOpensTheWizardOnItsFirstStep()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
            {
                CommissioningMPXPro.UploadFW.UploadFWDocument page = FromGroupBar<CommissioningMPXPro.UploadFW.UploadFWDocument>(plugin, 7, "UploadFW");
                MpxProUploadFW.UploadFWControl wizard = All(page).OfType<MpxProUploadFW.UploadFWControl>().Single();
                Assert.Equal(MpxProUploadFW.Steps.StepsEnum.SelectFW, wizard.CurrentStep);
                Assert.True(All(wizard).OfType<MpxProUploadFW.Steps.SelectFWControl>().Single().Visible);
            }
        }

        [Fact]
        public void J_CommissioningAddsABankAndRemovesIt()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
            {
                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_COMMISSIONING").PerformClick();
                CommissioningDocument page = Document<CommissioningDocument>("Commissioning");
                TabControl banks = Find<TabControl>(page, "tabPages");
                int before = Config.ConfigStore.Banks.Count;
                Assert.Equal(before, banks.TabPages.Count);

                Invoke(page, "addBank_Click", new ToolStripMenuItem());
                Assert.Equal(before + 1, Config.ConfigStore.Banks.Count);
                Assert.Equal(before + 1, Find<TabControl>(page, "tabPages").TabPages.Count);

                Invoke(page, "removeBankItem_Click", new ToolStripMenuItem { Tag = before });
                Assert.Equal(before, Config.ConfigStore.Banks.Count);
                Assert.Equal(before, Find<TabControl>(page, "tabPages").TabPages.Count);
            }
        }

        [Fact]
        public void K_TheMenuShowsAboutAndRestoresTheDefaults()
        {
            MPXProPlugin plugin = Plugin();
            using (User user = new User())
            {
                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MAIN_ABOUT").PerformClick();
                AboutForm about = Application.OpenForms.OfType<AboutForm>().Single();
                Assert.Contains("1.0.0", Find<Label>(about, "lblPackage").Text);
                about.Close();

                VariableData st = plugin.VarManager.GetVarData("ST");
                st.WriteValue = st.ReadValue = (int)st.Default + 1;
                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_RESTORE_DEFAULTS").PerformClick();
                Assert.Equal((int)st.Default, st.WriteValue);
                Assert.Equal((int)st.Default, st.ReadValue);

                // Home again, as the program's later tests find it (the Commissioning page would ask
                // to read the device when shown again).
                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_HOME").PerformClick();
                Assert.NotNull(Document<HomePageDocument>("Home"));
            }
        }

        /// <summary>
        /// Uploads the model template shipped beside the plug-in (ST 4.0 in its bank 0) to the
        /// destination the user picks, then reads ST back from there (protocol, source, port) at the
        /// address the plug-in now uses for it (the written one).
        /// </summary>
        private static uint UploadAndReadST(MPXProPlugin plugin, ushort protocol, ushort source, string port, int stAddress)
        {
            CommissioningMPXPro.Upload.UploadDocument page = FromGroupBar<CommissioningMPXPro.Upload.UploadDocument>(plugin, 6, "Upload");
            Find<ComboBox>(page, "cbxTxtPath").Text = System.IO.Path.Combine(plugin.LocalPath, "TXT", "TXT_32", "MX30M_R25.txt");
            Assert.True(Find<Button>(page, "btnUpload").Enabled, Find<Label>(page, "lblAdvice").Text);

            Find<Button>(page, "btnUpload").PerformClick();

            Assert.Equal("Uploading process completed successfully.", Find<Label>(page, "lblAdvice").Text);
            IDriver.IDriver driver = plugin.Driver;
            uint value;
            uint address = (uint)Config.ConfigStore.CommunicationAddress;
            Assert.Equal(0, driver.Set_Communication_Protocol(protocol));
            Assert.Equal(0, driver.SetSourceType(source));
            Assert.Equal(0, driver.Connect_Device(port, "", 0, 0, address, 0, 0));
            Assert.Equal(0, driver.Set_Current_ConfigSet(0));
            Assert.Equal(0, driver.Get_VariableEx(stAddress, 16, 0, 16, true, out value));
            driver.Disconnect_Device(address, false);
            return value;
        }

        internal static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { System.EventArgs.Empty });
            Application.DoEvents();
        }

        internal static void Invoke(Control control, string handler, object sender)
        {
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { sender, System.EventArgs.Empty });
            Application.DoEvents();
        }

        internal static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        /// <summary>The value typed into ST's Write cell; false when the grid refused it.</summary>
        internal static bool Edit(Table table, int row, string text)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(Table).GetMethod("EditCell", flags).Invoke(table, new object[] { row, table.GetInternalIndex(9) });
            table.Controls.OfType<TextBox>().Single(t => t.Visible).Text = text;
            bool stopped = (bool)typeof(Table).GetMethod("StopEditing", flags).Invoke(table, null);
            if (!stopped)
                typeof(Table).GetMethod("CancelEditing", flags).Invoke(table, null);
            return stopped;
        }
    }

    /// <summary>
    /// Answers the windows the program opens while in use, as the user would: the destination
    /// dialog is answered RS485 (or the Destination's button), a value out of its range takes the value proposed, a question
    /// is answered yes, a message is closed (its title kept).
    /// </summary>
    internal sealed class User : System.IDisposable
    {
        public readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
        public string Destination = "radRs485";
        private readonly System.Collections.Generic.HashSet<Form> seen = new System.Collections.Generic.HashSet<Form>();
        // Looks again while a window waits with nothing to do (the idle event may come before it shows).
        private readonly Timer look = new Timer { Interval = 100 };

        /// <summary>The Home page, the program's questions answered on the way.</summary>
        public static void Home()
        {
            using (new User())
            {
                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_HOME").PerformClick();
                // And the group bar's Home item, so that its next item opens again.
                typeof(MPXProPlugin).GetMethod("GroupBarManagerItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro), new object[] { 1 });
                Application.DoEvents();
            }
        }

        public User()
        {
            Application.Idle += Idle;
            look.Tick += Idle;
            look.Start();
        }

        private void Idle(object sender, System.EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != StartedProgram.Host.MainForm).ToList())
            {
                if (form is DeviceDestinationSelection && seen.Add(form))
                {
                    ((RadioButton)form.Controls.Find(Destination, true).Single()).PerformClick();
                    ((Button)form.Controls.Find("btnContinue", true).Single()).PerformClick();
                }
                else if (form is VarEditMinMax && seen.Add(form))
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                else if (form.GetType().FullName.Contains("MessageBox") && seen.Add(form))
                {
                    Messages.Add(form.Text);
                    Button answer = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes")
                        ?? form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "OK");
                    answer.PerformClick();
                }
            }
        }

        public void Dispose()
        {
            Application.Idle -= Idle;
            look.Dispose();
        }
    }

    public class ByNameOrderer : Xunit.Sdk.ITestCaseOrderer
    {
        public System.Collections.Generic.IEnumerable<TTestCase> OrderTestCases<TTestCase>(System.Collections.Generic.IEnumerable<TTestCase> testCases) where TTestCase : Xunit.Abstractions.ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name).ToList();
        }
    }
}
