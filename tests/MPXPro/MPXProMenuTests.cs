/*
 * Drives the started program's MPXPro plug-in through its menu commands, toolbar, property grid
 * and dialogs, and checks the shared Config.ConfigStore after each action. Modal dialogs are
 * answered by handlers hooked to Application.Idle, which run while the dialog's own loop pumps
 * messages: each finds its visible form, fills it in, clicks a button, and is unhooked in a
 * finally so a later step does not meet it. WithFile is the common path for file dialogs. Every
 * test shares one plug-in and store, so each test puts back what it changed, and later tests build
 * on what earlier ones leave, such as the model C imports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningMPXPro;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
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
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder; the GUID in
        /// "N" format keeps two runs from colliding.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), "mpxmenu-" + Guid.NewGuid().ToString("N"));

        public MPXProMenuTests()
        {
            // Created before any test writes its workspace, model or zip files into it.
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            // The program goes back to its Home page before the folder, whose files a test may
            // have opened, is removed along with everything in it.
            User.Home();
            Directory.Delete(temp, true);
        }

        [Fact]
        public void A_AWorkspaceSavedAsSavedAndOpenedAgainBringsBackItsSetupsAndLevel()
        {
            // user.Messages gathers the message texts shown while the User lives, and the
            // assertions compare against that list.
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                string workspace = Path.Combine(temp, "site.2cw");
                // From the model template, a model must be picked first.
                Find<RadioButton>(Home(), "radTxt").PerformClick();
                // The model is emptied after the template is chosen, so the first Save As meets no
                // model and must refuse.
                Config.ConfigStore.ModelName = "";
                // The dialog is answered, but the save is refused, which the next two asserts
                // check: one message and no file.
                WithFile(workspace, ".ID_MAIN_SAVEAS");
                Assert.Equal(new[] { "Select model before save" }, user.Messages);
                Assert.False(File.Exists(workspace));
                user.Messages.Clear();
                // DoEvents lets the combo's change handlers run, so the pick reaches the store
                // before saving; the reopened file later brings back this model name.
                Find<ComboBox>(Home(), "cbxCode").Text = "MX30M_R25";
                Application.DoEvents();
                // A setup with one variable, ST at 33, that the saved workspace must carry.
                Setup mine = new Setup("Mine");
                mine.AddVariable(new VarArray.Variable("ST", 33, CommissioningCommon.VariableData.VisibilityOption.Writeable,
                    CommissioningCommon.VariableData.UploadabilityOption.Allowed, CommissioningCommon.VariableData.FirstStartupOption.None));
                Config.ConfigStore.Setups["Mine"] = mine;


                // The second Save As succeeds, and the file names the setup in quotes.
                WithFile(workspace, ".ID_MAIN_SAVEAS");
                Assert.Contains("\"Mine\"", File.ReadAllText(workspace));
                // The file saved as is the workspace that Save writes.
                Assert.Equal(workspace, Config.ConfigStore.File2CWPath);

                // Removed before reopening, so finding Mine with ST 33 afterwards proves it came
                // from the file and not from memory.
                Config.ConfigStore.Setups.Remove("Mine");
                WithFile(workspace, ".ID_MAIN_OPEN_WS");
                Assert.Equal(workspace, Config.ConfigStore.File2CWPath);
                Assert.Equal(33, Config.ConfigStore.Setups["Mine"].GetVardata("ST").WValue);
                Assert.Equal("MX30M_R25", Config.ConfigStore.ModelName);

                // Save: the workspace open, no dialog (one would get the other file).
                Config.ConfigStore.Setups["Mine"].GetVardata("ST").WValue = 34;
                // Another path is offered in case Save opens a dialog. other.2cw not existing and
                // the value 34 in the first workspace show that Save wrote File2CWPath without
                // asking.
                WithFile(Path.Combine(temp, "other.2cw"), ".ID_MAIN_SAVE");
                Assert.False(File.Exists(Path.Combine(temp, "other.2cw")));
                Assert.Contains("Name=\"ST\" Value=\"34\"", File.ReadAllText(workspace));
                Assert.Empty(user.Messages);
                // Taken out so that later tests do not see the setup.
                Config.ConfigStore.Setups.Remove("Mine");
            }
        }

        [Fact]
        public void B_TheModelFileSavedWithTwoBanksLoadsBothBack()
        {
            // Banks are cut down to one and then one is added, so exactly two are saved.
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                string model = Path.Combine(temp, "model.txt");
                CommissioningMPXPro.Commissioning.CommissioningDocument page = Commissioning();
                // Each pass removes the last bank by its index in the menu item's Tag. For
                // example, with 3 banks: Tag 2, then Tag 1, leaving 1.
                while (Config.ConfigStore.Banks.Count > 1)
                    Invoke(page, "removeBankItem_Click", new ToolStripMenuItem { Tag = Config.ConfigStore.Banks.Count - 1 });
                // One bank is added, leaving exactly two.
                Invoke(page, "addBank_Click", new ToolStripMenuItem());
                // 77 marks the second bank, so the load can be shown to restore that bank and not
                // just the first.
                Config.ConfigStore.Banks[1].GetVardata("ST").WValue = 77;
                WithFile(model, ".ID_MAIN_SAVETXT");
                Assert.Equal(new[] { "Save txt Ok" }, user.Messages);

                // One bank left, then the file loaded: its two banks, the second's ST read.
                Invoke(page, "removeBankItem_Click", new ToolStripMenuItem { Tag = 1 });
                Assert.Equal(1, Config.ConfigStore.Banks.Count);
                WithFile(model, ".ID_MAIN_LOADTXT");
                // Messages accumulate across both commands, so the list holds both results in
                // order.
                Assert.Equal(new[] { "Save txt Ok", "Load txt Ok" }, user.Messages);
                Assert.Equal(2, Config.ConfigStore.Banks.Count);
                // BanksNR is checked along with the list so the count and the banks agree after
                // loading.
                Assert.Equal(2, Config.ConfigStore.BanksNR);
                Assert.Equal(77, Config.ConfigStore.Banks[1].GetVardata("ST").WValue);
            }
        }

        [Fact]
        public void C_ACustomModelZipBringsItsModelAndFirmwareWhichThePropertyGridSwitchesTo()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                // The zip: a model of release 2.6 and the 2CF, 2CD and 2CT of firmware 2.6.
                string folder = Path.Combine(temp, "zip");
                Directory.CreateDirectory(folder);
                // The model text is the shipped R25 one, with "fw=25" replaced so the model asks
                // for firmware 26.
                File.WriteAllText(Path.Combine(folder, "MX30M_R26.txt"),
                    File.ReadAllText(Path.Combine(plugin.LocalPath, "TXT", "TXT_32", "MX30M_R25.txt")).Replace("fw=25", "fw=26"));
                // The 2CF, 2CD and 2CT are copied under a 26 name, with their FWVer attribute
                // rewritten to match.
                foreach (string ext in new[] { ".2cf", ".2cd", ".2ct" })
                    File.WriteAllText(Path.Combine(folder, "mpxpro_26_150" + ext),
                        File.ReadAllText(Path.Combine(plugin.LocalPath, "2CF", "mpxpro_25_150" + ext)).Replace("FWVer=\"25\"", "FWVer=\"26\""));
                string zip = Path.Combine(temp, "custom.zip");
                // Entries are the bare file names, taken relative to the folder, so the archive
                // has no subfolders.
                Assert.True(new ObvaZo.CommonLibraries.ZipLibraryWrapper.ZipLibraryWrapper().Zip(zip, folder, Directory.GetFiles(folder).Select(Path.GetFileName).ToArray()));

                // Importing shows no message, and the new model and firmware files are then usable
                // from the plug-in's own folders.
                WithFile(zip, ".ID_MAIN_OPEN_CUSTOM_MODEL");
                Assert.Empty(user.Messages);
                Assert.True(plugin.ModelsManager.IsValidModel("MX30M_R26"));
                Assert.True(File.Exists(Path.Combine(plugin.LocalPath, "2CF", "mpxpro_26_150.2cd")));

                // The firmware switched to 2.6: its 2CF and 2CD, the banks' firmware variables.
                PropertyGrid grid = (PropertyGrid)((GUIEngine.WorkBench.ControlContainer.ClControlItem)WorkBench.ControlContainer.Search(StartedProgram.MPXPro + ".PropertyConnection")).Control;
                // The finally switches the firmware back to 2.5, so the later tests keep working
                // on the shipped files.
                try
                {
                    // Choosing the firmware entry repoints the 2CF and 2CD paths and updates the
                    // banks' firmware variable.
                    ChangeProperty(grid, "Firmware", "2.6 (150)");
                    Assert.EndsWith("mpxpro_26_150.2cf", Config.ConfigStore.File2CFPath);
                    Assert.EndsWith("mpxpro_26_150.2cd", Config.ConfigStore.File2CDPath);
                    Assert.Equal(6, Config.ConfigStore.Banks[0].GetVardata(Config.ConfigStore.FwLoVarName).WValue);
                    // Marks that the user, not the model, chose the firmware.
                    Assert.True(Config.ConfigStore.UserChangedFW);
                }
                finally
                {
                    ChangeProperty(grid, "Firmware", "2.5 (150)");
                }
                Assert.EndsWith("mpxpro_25_150.2cd", Config.ConfigStore.File2CDPath);
            }
        }

        /// <summary>The release 2.6 model that C imported, loaded on the Setup device page.</summary>
        [Fact]
        public void D_AModelFileOfAnotherFirmwareSwitchesToThatFirmwaresFilesOnceTheUserAgrees()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                // Opening the page first puts the load on the Setup device page; the messages from
                // opening it are then cleared.
                Commissioning();
                user.Messages.Clear();
                try
                {
                    // The R26 model asks for another firmware: the question is recorded, the load
                    // goes on, and so the question was answered yes.
                    WithFile(plugin.ModelsManager.GetTxtFile("MX30M_R26"), ".ID_MAIN_LOADTXT");
                    Assert.Equal(new[] { "Continue?", "Load txt Ok" }, user.Messages);
                    Assert.EndsWith("mpxpro_26_150.2cf", Config.ConfigStore.File2CFPath);
                    Assert.EndsWith("mpxpro_26_150.2cd", Config.ConfigStore.File2CDPath);
                    Assert.True(Config.ConfigStore.UserChangedFW);
                }
                finally
                {
                    // Reloading the shipped R25 model goes back to the firmware 2.5 files, as
                    // checked after the finally.
                    WithFile(Path.Combine(plugin.LocalPath, "TXT", "TXT_32", "MX30M_R25.txt"), ".ID_MAIN_LOADTXT");
                }
                Assert.EndsWith("mpxpro_25_150.2cd", Config.ConfigStore.File2CDPath);
            }
        }

        [Fact]
        public void E_FormatKeyWritesTheModelPickedToTheKey()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                // The key is reached on COM2, the port OnKey connects to.
                Config.ConfigStore.CommunicationPortKey = "COM2";
                IDriver.IDriver driver = plugin.Driver;
                // 0 is written to the variable read back at the end, so a non-zero value there can
                // only come from formatting.
                OnKey(driver, () => Assert.Equal(0, driver.Set_VariableEx(4096, 16, 0, 16, true, 0)));
                // Answers the model picker that formatting opens. A form whose DialogResult is
                // already set has been answered, so later idle passes leave it alone.
                EventHandler pick = delegate
                {
                    CommissioningMPXPro.Commissioning.ModelSelectionForm form = Application.OpenForms.OfType<CommissioningMPXPro.Commissioning.ModelSelectionForm>().FirstOrDefault(f => f.Visible);
                    if (form == null || form.DialogResult != DialogResult.None)
                        return;
                    Find<ComboBox>(form, "cbxCode").Text = "MX30M_R25";
                    Find<Button>(form, "btnOk").PerformClick();
                };
                Application.Idle += pick;
                try
                {
                    // PerformClick returns only once the picker is closed and the format has run.
                    StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MAIN_FORMAT_KEY").PerformClick();
                }
                finally
                {
                    Application.Idle -= pick;
                }

                Assert.Equal(new[] { "Init OK" }, user.Messages);
                uint st = 0;
                OnKey(driver, () => Assert.Equal(0, driver.Get_VariableEx(4096, 16, 0, 16, true, out st)));
                // Reading back 40 where 0 was written shows the format wrote to the key after the
                // model was picked.
                Assert.Equal(40u, st);
            }
        }

        /// <summary>The key (protocol 4, source 1) on its port, its first set.</summary>
        private static void OnKey(IDriver.IDriver driver, Action action)
        {
            // Each driver call is expected to return 0. The order is protocol, source type,
            // connect, then the config set, and only then the action; afterwards variables are
            // flushed before disconnecting.
            Assert.Equal(0, driver.Set_Communication_Protocol(4));
            Assert.Equal(0, driver.SetSourceType(1));
            Assert.Equal(0, driver.Connect_Device("COM2", "", 0, 0, 0, 0, 0));
            Assert.Equal(0, driver.Set_Current_ConfigSet(0));
            action();
            driver.Flush_Variables();
            driver.Disconnect_Device(0, false);
        }

        [Fact]
        public void F_AdvancedWritingIsEnabledAndDisabledAgain()
        {
            MPXProJobTests.Plugin();
            // Enabling and then disabling uses the same dialog. Each pass also checks that the box
            // opens showing the other state, the one left by the pass before.
            foreach (bool enable in new[] { true, false })
            {
                EventHandler answer = delegate
                {
                    // Returns until the dialog shows, since idle also fires before and after it.
                    AdvancedWriting form = Application.OpenForms.OfType<AdvancedWriting>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    Assert.Equal(!enable, Find<CheckBox>(form, "chkEnable").Checked);
                    Find<CheckBox>(form, "chkEnable").Checked = enable;
                    Find<Button>(form, "btnConfirm").PerformClick();
                };
                Application.Idle += answer;
                try
                {
                    StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MAIN_ENABLE_ADV_UPLOAD").PerformClick();
                }
                finally
                {
                    Application.Idle -= answer;
                }
                // The confirmed choice is the value the store keeps.
                Assert.Equal(enable, Config.ConfigStore.EnabledCompleteWriting);
            }
        }

        [Fact]
        public void G_HelpShowsThePluginsHelpPage()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            // The help window opens without blocking, so it is found right after the click; Single
            // also checks that only one is open.
            StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MAIN_GUIDAINLINEA").PerformClick();
            CommissioningCommon.HelpContainingForm help = Application.OpenForms.OfType<CommissioningCommon.HelpContainingForm>().Single();
            // Closed now, so that the Single after F1 counts only the window F1 opens.
            help.Close();
            // The page asked for (Mono's browser, with no engine here, shows none): the plug-in's own.
            string page = ((CommissioningCommon.Help)typeof(MPXProPlugin).GetField("help", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin)).GetDefaultPage();
            Assert.Equal(Path.Combine(plugin.LocalPath, "en", "CommissioningMPXPro.htm"), page);
            Assert.True(File.Exists(page));

            // The toolbar's help: F1 on the page shows it.
            ToolButton(".ID_TB_HELP").PerformClick();
            typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Document<Control>("Home"), new object[] { new HelpEventArgs(System.Drawing.Point.Empty) });
            help = Application.OpenForms.OfType<CommissioningCommon.HelpContainingForm>().Single();
            help.Close();
        }

        [Fact]
        public void H_TheLogFileIsChosen()
        {
            MPXProJobTests.Plugin();
            string log = Path.Combine(temp, "mpx.log.txt");
            // The log-file command uses a save-style dialog, which WithFile answers with the path.
            WithFile(log, ".ID_CHANGE_LOG_FILENAME");
            Assert.Equal(log, Config.ConfigStore.LogFilename);
        }

        [Fact]
        public void J_ThePropertyGridWarnsOfAddress0RefusesOneOutOfRangeAndFindsTheKeysPortWithTheWizard()
        {
            MPXProJobTests.Plugin();
            PropertyGrid grid = (PropertyGrid)((GUIEngine.WorkBench.ControlContainer.ClControlItem)WorkBench.ControlContainer.Search(StartedProgram.MPXPro + ".PropertyConnection")).Control;
            // The address and the port-listing delegate are saved, so the finally can restore them
            // whatever fails.
            int address = Config.ConfigStore.CommunicationAddress;
            Func<string[]> ports = ComPortUtility.COM_Port_Utility.PortNames;
            try
            {
                using (User user = new User())
                {
                    // From 1: 0 (broadcast) taken once the user agrees; 300 refused.
                    ChangeProperty(grid, "Address", "1");
                    Assert.Equal(1, Config.ConfigStore.CommunicationAddress);
                    ChangeProperty(grid, "Address", "0");
                    Assert.Equal(0, Config.ConfigStore.CommunicationAddress);
                    // 300 is refused and the address stays 0; the two messages show one warning
                    // for 0 and one refusal for 300.
                    ChangeProperty(grid, "Address", "300");
                    Assert.Equal(0, Config.ConfigStore.CommunicationAddress);
                    Assert.Equal(new[] { "Warning. Broadcast/Invalid adddress!", "Invalid Address" }, user.Messages);
                }

                // The port's Wizard entry: the key unplugged, then plugged in, brings its port.
                string[] present = { "COM1" };
                // The lambda reads the variable present each time it is called, so assigning a new
                // array later changes the ports the wizard sees.
                ComPortUtility.COM_Port_Utility.PortNames = () => present;
                int next = 0;
                EventHandler wizard = delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Namespace == "EggsWizard");
                    if (form == null)
                        return;
                    // Finish, once enabled, ends the wizard; until then Next is pressed. At the
                    // third Next, COM7 appears just before the click: presses 1 and 2 see only
                    // COM1, and press 3 sees COM1 and COM7.
                    if (form.Controls["btnFinish"].Enabled)
                        ((Button)form.Controls["btnFinish"]).PerformClick();
                    else
                    {
                        if (++next == 3)
                            present = new[] { "COM1", "COM7" };
                        ((Button)form.Controls["btnNext"]).PerformClick();
                    }
                };
                Application.Idle += wizard;
                try
                {
                    // Choosing the Wizard entry starts the wizard; the change returns once it is
                    // finished.
                    ChangeProperty(grid, "Port Rs485", MPXProPlugin.WIZARD);
                }
                finally
                {
                    Application.Idle -= wizard;
                }
                Assert.Equal("COM7", Config.ConfigStore.CommunicationPortRS485);
                // The grid's shown value is checked too: Items walks every entry below the
                // selected item's grandparent, depth-first, to find the port's row.
                Assert.Equal("COM7", Items(grid.SelectedGridItem.Parent.Parent).First(i => i.Label == "Port Rs485").Value.ToString());
            }
            finally
            {
                // The real port listing, the address and port COM1 go back in place for the later
                // tests.
                ComPortUtility.COM_Port_Utility.PortNames = ports;
                Config.ConfigStore.CommunicationAddress = address;
                Config.ConfigStore.CommunicationPortRS485 = "COM1";
            }
        }

        [Fact]
        public void K_TheCategoriesBarFiltersTheGridAndHidesAndShowsACategory()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                CommissioningMPXPro.Commissioning.CommissioningDocument page = Commissioning();
                ToolStrip bar = Find<ToolStrip>(page, "tsCategories");
                // Looked up again on each call, since the grid on the selected tab may be rebuilt
                // as the filter changes.
                Func<Table> table = () =>
                    All(Find<TabControl>(page, "tabPages").SelectedTab).OfType<Table>().Single();
                // Names in column 0 (by internal index), sorted, so they can be compared with the
                // sorted filtered list.
                Func<string[]> shown = () => table().TableModel.Rows.Cast<Row>()
                    .Select(r => r.Cells[table().GetInternalIndex(0)].Text).OrderBy(n => n).ToArray();

                // Control: its variables only; then All.
                bar.Items["Control"].PerformClick();
                // Every filtered name must belong to the Control category, and ST must be among
                // them.
                string[] control = plugin.VarManager.GetFiltered().OrderBy(n => n).ToArray();
                Assert.Contains("ST", control);
                Assert.True(control.All(n => plugin.VarManager.GetCategories()["Control"].Variables.Contains(n)));
                // The grid fills after the click, so messages are pumped until it shows exactly
                // the filtered names.
                Assert.True(StartedProgram.PumpUntil(() => shown().SequenceEqual(control)));
                // The bar's item at index 1 widens the grid again, to more rows than Control
                // alone.
                bar.Items[1].PerformClick();
                Assert.True(StartedProgram.PumpUntil(() => shown().Length > control.Length));

                // Hidden from the bar's menu (a right click on it), then shown again from the menu's Unhide.
                typeof(ToolStripItem).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(bar.Items["Control"], new object[] { new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0) });
                // The menu's Hide clicked (Mono's PerformClick on a menu item does not tell the menu).
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(bar.ContextMenuStrip, new object[] { new ToolStripItemClickedEventArgs(bar.ContextMenuStrip.Items[0]) });
                // Hiding is kept in the category itself and also takes the button off the bar.
                Assert.True(plugin.VarManager.GetCategories()["Control"].Hide);
                Assert.False(Find<ToolStrip>(page, "tsCategories").Items["Control"].Available);
                ToolStripMenuItem unhide = (ToolStripMenuItem)Find<ToolStrip>(page, "tsCategories").ContextMenuStrip.Items[1];
                // The Unhide submenu lists hidden categories, each tagged with its name; clicking
                // Control's entry puts it back.
                unhide.DropDownItems.Cast<ToolStripItem>().Single(i => (string)i.Tag == "Control").PerformClick();
                Assert.False(plugin.VarManager.GetCategories()["Control"].Hide);
                Assert.True(Find<ToolStrip>(page, "tsCategories").Items["Control"].Available);
            }
        }

        [Fact]
        public void L_TheGridsMenuAppliesASetupCopiesABankAndAppliesTheDefaults()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                CommissioningMPXPro.Commissioning.CommissioningDocument page = Commissioning();
                // Copy from Bank needs a second bank, so one is added unless two are already
                // there.
                if (Config.ConfigStore.Banks.Count < 2)
                    Invoke(page, "addBank_Click", new ToolStripMenuItem());
                // Tab 0 is bank 0's grid; DoEvents lets the tab switch take effect before the grid
                // is searched.
                Find<TabControl>(page, "tabPages").SelectedIndex = 0;
                Application.DoEvents();
                CommissioningMPXPro.Commissioning.VarListCommissioningControl grid = All(Find<TabControl>(page, "tabPages").SelectedTab)
                    .OfType<CommissioningMPXPro.Commissioning.VarListCommissioningControl>().Single();
                CommissioningCommon.VariableData st = plugin.VarManager.GetVarData("ST");
                // ShowMenu is called by reflection each time for a freshly built menu, and the
                // path is walked one level per "/". For example, "Apply Setup/Night" finds the top
                // item "Apply Setup", then "Night" in its drop-down; Single fails if a level has
                // no such item or more than one.
                Func<string, ToolStripMenuItem> menu = path =>
                {
                    ToolStripItemCollection items = ((ContextMenuStrip)typeof(CommissioningMPXPro.Commissioning.VarListCommissioningControl)
                        .GetMethod("ShowMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, null)).Items;
                    ToolStripMenuItem item = null;
                    foreach (string text in path.Split('/'))
                    {
                        item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                        items = item.DropDownItems;
                    }
                    return item;
                };

                // The 2CD's setup Night: ST 2.0.
                menu("Apply Setup/Night").PerformClick();
                Assert.Equal(20, st.WriteValue);

                // Bank 1's ST copied into bank 0.
                Config.ConfigStore.Banks[1].GetVardata("ST").WValue = 55;
                menu("Copy from Bank/Bank 1").PerformClick();
                Assert.Equal(55, st.WriteValue);
                Assert.Equal(55, Config.ConfigStore.Banks[0].GetVardata("ST").WValue);

                // The defaults (the model as source: the 2CF's).
                Assert.Equal(Config.Store.DataOption.Model, Config.ConfigStore.DataSource);
                menu("Apply default values/To all parameters").PerformClick();
                // Every message-free run ends with ST at its declared default.
                Assert.Equal((int)st.Default, st.WriteValue);
                Assert.Empty(user.Messages);
            }
        }

        [Fact]
        public void I_A2CFOpenedFromTheMenuBringsItsOwn2CDAndThe2CFFolderIsSet()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                // The shipped 2CF is kept so the finally can reopen it.
                string shipped = Config.ConfigStore.File2CFPath;
                // Another 2CF: the user logs in again at the level Home shows (the sample's passwords).
                string level = Find<ComboBox>(Home(), "cbxAccessLevel").Text;
                // Stays hooked through both opens, since reopening the shipped 2CF asks for the
                // login again.
                EventHandler login = delegate
                {
                    CommissioningCommon.SimpleTextEditor form = Application.OpenForms.OfType<CommissioningCommon.SimpleTextEditor>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    Find<TextBox>(form, "txtName").Text = new Dictionary<string, string> { { "Manufacturer", "1111" }, { "Service", "2222" }, { "User", "3333" } }[level];
                    Find<Button>(form, "btnOk").PerformClick();
                };
                Application.Idle += login;
                // Copies the shipped 2CF, 2CD and 2CT beside each other in the temp folder, with
                // the Night setup renamed, so the opened set differs from the shipped one.
                foreach (string ext in new[] { ".2cf", ".2cd", ".2ct" })
                    File.WriteAllText(Path.Combine(temp, "Site" + ext), File.ReadAllText(Path.ChangeExtension(shipped, ext)).Replace("Name=\"Night\"", "Name=\"Site night\""));
                try
                {
                    WithFile(Path.Combine(temp, "Site.2cf"), ".ID_MAIN_OPEN_2CF");
                    // The 2CD is taken from the same folder and base name as the 2CF opened.
                    Assert.Equal(Path.Combine(temp, "Site.2cf"), Config.ConfigStore.File2CFPath);
                    Assert.Equal(Path.Combine(temp, "Site.2cd"), Config.ConfigStore.File2CDPath);
                    Assert.Empty(user.Messages);
                }
                finally
                {
                    // Reopens the shipped files before the login handler is removed.
                    WithFile(shipped, ".ID_MAIN_OPEN_2CF");
                    Application.Idle -= login;
                }
                Assert.Equal(shipped, Config.ConfigStore.File2CFPath);

                // The folder picked in the folder dialog.
                string library = Path.Combine(temp, "library");
                Directory.CreateDirectory(library);
                // The handler cannot fail the test itself, so it keeps the failure here for the
                // assert after the dialog closes.
                string failure = null;
                EventHandler pick = delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Browse For Folder");
                    if (form == null)
                        return;
                    try
                    {
                        // Mono's dialog opens at My Computer: the user walks down to the folder.
                        TreeView folders = All(form).OfType<TreeView>().Single();
                        // The tree may still be empty on an early idle pass; the handler returns
                        // and tries on the next one.
                        if (folders.Nodes.Count == 0)
                            return;
                        TreeNode node = folders.Nodes[0];
                        node.Expand();
                        node = node.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("HDD"));
                        // Each path segment is one level down. For example, /tmp/x/library opens
                        // tmp, then x, then library, under the HDD node.
                        foreach (string folder in library.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            node.Expand();
                            node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == folder);
                        }
                        folders.SelectedNode = node;
                    }
                    catch (Exception e)
                    {
                        // A tree other than Mono's (or no such folder): cancelled, the failure kept.
                        failure = e.Message;
                        All(form).OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                        return;
                    }
                    All(form).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                };
                Application.Idle += pick;
                try
                {
                    StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MAIN_SET_2CF_DIR").PerformClick();
                }
                finally
                {
                    Application.Idle -= pick;
                }
                Assert.Null(failure);
                Assert.Equal(library, Config.ConfigStore.File2CFDefaultDir);
            }
        }

        /// <summary>
        /// The welcome screen the Home page shows once the main window is first shown (the program's
        /// start answered New): here the user opens a workspace from it.
        /// </summary>
        [Fact]
        public void M_TheWelcomeScreensOpenLoadsTheWorkspaceChosen()
        {
            MPXProPlugin plugin = MPXProJobTests.Plugin();
            using (User user = new User())
            {
                // A workspace is first saved so that the welcome screen has one to open.
                string workspace = Path.Combine(temp, "welcome.2cw");
                string level = Find<ComboBox>(Home(), "cbxAccessLevel").Text;
                // The workspace path is cleared, so finding it set afterwards proves the open set
                // it.
                Config.ConfigStore.File2CWPath = "";
                // The model picked (saving needs it, not changed since).
                Find<ComboBox>(Home(), "cbxCode").Text = "";
                Find<ComboBox>(Home(), "cbxCode").Text = "MX30M_R25";
                Setup mine = new Setup("Welcome");
                mine.AddVariable(new VarArray.Variable("RD", 25, CommissioningCommon.VariableData.VisibilityOption.Writeable,
                    CommissioningCommon.VariableData.UploadabilityOption.Allowed, CommissioningCommon.VariableData.FirstStartupOption.None));
                Config.ConfigStore.Setups["Welcome"] = mine;
                WithFile(workspace, ".ID_MAIN_SAVEAS");
                Assert.True(File.Exists(workspace), string.Join("|", user.Messages));
                Config.ConfigStore.Setups.Remove("Welcome");

                // Each welcome form has Open clicked once; later idle passes on the same form do
                // nothing.
                HashSet<Form> welcomed = new HashSet<Form>();
                EventHandler open = delegate
                {
                    CommissioningCommon.WelcomeScreen welcome = Application.OpenForms.OfType<CommissioningCommon.WelcomeScreen>().FirstOrDefault(f => f.Visible);
                    if (welcome != null && welcomed.Add(welcome))
                        Find<Button>(welcome, "btnOpen").PerformClick();
                };
                Application.Idle += open;
                try
                {
                    // Declared before being assigned, so the handler can be unhooked in the
                    // finally.
                    EventHandler answer = delegate { };
                    HashSet<Form> seen = new HashSet<Form>();
                    answer = delegate
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Open 2CW (Workspace) file");
                        if (dialog == null)
                            return;
                        // The same dialog seen again means the file was refused, so it is
                        // cancelled to let the test go on.
                        if (!seen.Add(dialog))
                        {
                            All(dialog).OfType<Button>().First(b => b.Text == "Cancel").PerformClick();
                            return;
                        }
                        // The editable combo of exactly type ComboBox is the file-name box; its
                        // subclasses are not.
                        All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox)).Text = workspace;
                        All(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
                    };
                    Application.Idle += answer;
                    try
                    {
                        // The document's Shown handler is raised by reflection to bring up the
                        // welcome screen as at the first show.
                        typeof(CommissioningMPXPro.HomePage.HomePageDocument).GetMethod("HomePageDocument_Shown", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(Home(), new object[] { StartedProgram.Host.MainForm, EventArgs.Empty });
                    }
                    finally
                    {
                        Application.Idle -= answer;
                    }
                }
                finally
                {
                    Application.Idle -= open;
                }

                Assert.Equal(workspace, Config.ConfigStore.File2CWPath);
                // The setup and its RD value come back only from the opened file, since they were
                // removed after saving.
                Assert.Equal(25, Config.ConfigStore.Setups["Welcome"].GetVardata("RD").WValue);
                Config.ConfigStore.Setups.Remove("Welcome");

                // The workspace opened from the welcome screen leaves the lowest level: the user picks
                // the level the later jobs use again and types its password (the sample's).
                EventHandler login = delegate
                {
                    CommissioningCommon.SimpleTextEditor form = Application.OpenForms.OfType<CommissioningCommon.SimpleTextEditor>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        Find<TextBox>(form, "txtName").Text = "1111";
                        Find<Button>(form, "btnOk").PerformClick();
                    }
                };
                Application.Idle += login;
                try
                {
                    ComboBox levels = Find<ComboBox>(Home(), "cbxAccessLevel");
                    levels.Text = level;
                    // DropDownClosed is raised as if the user closed the list on the level, which
                    // asks for the password.
                    typeof(CommissioningMPXPro.HomePage.HomePageDocument).GetMethod("cbxAccessLevel_DropDownClosed", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Home(), new object[] { levels, EventArgs.Empty });
                }
                finally
                {
                    Application.Idle -= login;
                }
                Assert.Equal(level, Find<ComboBox>(Home(), "cbxAccessLevel").Text);
            }
        }

        [Fact]
        public void N_RestoreDefaultsOnTheSetupDevicePageShowsTheDefaultsAtOnce()
        {
            MPXProJobTests.Plugin();
            using (User user = new User())
            {
                // The first visible table on the Setup device page is bank 0's grid.
                Table table = All(Commissioning()).OfType<Table>().First(t => t.Visible);
                // The grid fills after opening, so messages are pumped until ST's row appears.
                Assert.True(StartedProgram.PumpUntil(() => SetPointWritten(table) != null));
                // A value other than the default, so the restore has something to change.
                Assert.True(Edit(table, SetPointRow(table), "12.5"));

                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_RESTORE_DEFAULTS").PerformClick();

                // The grid must show the default without any other action; on failure, the value
                // shown is given as the message.
                Assert.True(StartedProgram.PumpUntil(() => SetPointWritten(table) == "4.0"), SetPointWritten(table));
            }
        }

        /// <summary>ST's row in the grid, and its Written cell as shown (null while the grid has no ST).</summary>
        private static int SetPointRow(Table table)
        {
            // FindIndex gives -1 when no row is named ST.
            return table.TableModel.Rows.Cast<Row>().ToList().FindIndex(r => r.Cells[table.GetInternalIndex(0)].Text == "ST");
        }

        /// <summary>
        /// Column 9 by internal index is the Written column; null while ST's row is missing, which
        /// lets PumpUntil wait for it.
        /// </summary>
        private static string SetPointWritten(Table table)
        {
            int row = SetPointRow(table);
            return row < 0 ? null : table.TableModel.Rows[row].Cells[table.GetInternalIndex(9)].Text;
        }

        /// <summary>The grid's entry edited as the user would: its value set, then the grid's change raised.</summary>
        private static void ChangeProperty(PropertyGrid grid, string label, string value)
        {
            // DoEvents afterwards lets the handlers the change sets off run before the caller
            // checks the store.
            Tests.IR33.IR33Jobs.ChangeProperty(grid, label, value);
            Application.DoEvents();
        }

        /// <summary>
        /// Depth-first: the item itself, then each child's subtree in order.
        /// </summary>
        private static IEnumerable<GridItem> Items(GridItem item)
        {
            yield return item;
            foreach (GridItem child in item.GridItems)
                foreach (GridItem i in Items(child))
                    yield return i;
        }

        /// <summary>The Setup device page (the menu's Commissioning), its questions answered yes.</summary>
        private static CommissioningMPXPro.Commissioning.CommissioningDocument Commissioning()
        {
            // From the model template, the page needs a model picked.
            if (Config.ConfigStore.DataSource == Config.Store.DataOption.Model && Config.ConfigStore.ModelName == "")
                Find<ComboBox>(Home(), "cbxCode").Text = "MX30M_R25";
            StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_COMMISSIONING").PerformClick();
            CommissioningMPXPro.Commissioning.CommissioningDocument page = Document<CommissioningMPXPro.Commissioning.CommissioningDocument>("Commissioning");
            // Its delayed start (a timer) done: the categories bar filled.
            Assert.True(StartedProgram.PumpUntil(() => Find<ToolStrip>(page, "tsCategories").Items.Count > 1));
            return page;
        }

        /// <summary>The plug-in's toolbar button.</summary>
        private static ToolStripItem ToolButton(string command)
        {
            // Searches every toolstrip on the main form; Single fails if the name is missing or
            // repeated.
            return All(StartedProgram.Host.MainForm).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>())
                .Single(i => i.Name == StartedProgram.MPXPro + command);
        }

        private static Control Home()
        {
            // Shows the Home page by its menu command, then returns that document.
            StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_HOME").PerformClick();
            return Document<Control>("Home");
        }

        /// <summary>The menu command; the file dialog it opens is answered with the path.</summary>
        internal static void WithFile(string path, string command)
        {
            // Holds the dialogs already given the path, so a dialog still open on a later pass is
            // cancelled, not answered again.
            HashSet<Form> answered = new HashSet<Form>();
            EventHandler idle = delegate
            {
                // A snapshot, since clicking can close forms while OpenForms is being looked
                // through.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    // A file dialog is recognised by an editable plain ComboBox and an Open or
                    // Save button, with "&" mnemonics removed; the main window is skipped even if
                    // it has both.
                    ComboBox name = All(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox));
                    Button ok = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save");
                    if (name == null || ok == null || form == StartedProgram.Host.MainForm)
                        continue;
                    if (!answered.Add(form))
                    {
                        // Still open after the answer (the file refused): cancelled, the test goes on.
                        All(form).OfType<Button>().First(b => b.Text == "Cancel").PerformClick();
                        continue;
                    }
                    name.Text = path;
                    ok.PerformClick();
                }
            };
            Application.Idle += idle;
            try
            {
                // The click blocks while a dialog is shown; DoEvents then runs what the command
                // left queued. A command that opens no dialog leaves the handler unused.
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
