/*
 * Drives the IR33 plug-in through the started program as a user would, one job per fact.
 * IR33StartTests hands each job's name to IR33Program.Instance.Run, which invokes the matching
 * static method of IR33Jobs inside the program's own application domain. Every job works on that
 * one program and on the shared Config.ConfigStore, so each builds on what the earlier ones left
 * (banks, model, level, open pages), and DeclarationOrderer keeps the facts in declared order.
 * Dialogs are answered from Application.Idle while an action's modal loop runs. The key and the
 * controller are reached on COM5 through the driver, both to prepare their contents and to check
 * what a job wrote.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningIR33.Commissioning;
using CommissioningIR33.Relays;
using CommissioningIR33.Setups;
using CommissioningIR33.Summary;
using CommissioningIR33.Upload;
using CommissioningConfAccessLevel;
using GUIEngine.Toolbox;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;

using CommissioningIR33;
using CommissioningIR33.HomePage;
using GUIEngine.WorkBench;
using Starter;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Tests.IR33
{
    /// <summary>
    /// The jobs of the IR33 plug-in (003), run in the program started with it (IR33Program, in its
    /// own application domain): each checks what it did.
    /// </summary>
    public static class IR33Jobs
    {
        /// <summary>
        /// Read anew on each use from the Host that IR33Program's start sets in this domain; every
        /// page and control container a job touches is reached through it.
        /// </summary>
        private static IWorkBench WorkBench
        {
            get { return IR33Program.Host.GUIEngine.WorkBench; }
        }

        private static HomePageDocument Home
        {
            get
            {
                // When Home is not open, it is opened from the Modules menu and then looked up
                // again, so a job that reads Home's controls always gets a live page, whatever
                // earlier jobs closed.
                if (WorkBench.DocumentContainer.Search("CommissioningIR33.Home") == null)
                    IR33Program.MenuItem("CommissioningIR33.ID_MOD_HOME").PerformClick();
                return (HomePageDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Home").Document;
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches every descendant by control name; Single throws when no control or more
            // than one matches, so a renamed or missing control fails the job at this call.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The programming key plugged in: 003's 2CF names its sets' addresses (NR_BANKS at 4108 of
        /// each key set, the highest set in use).
        /// </summary>
        private static void KeyWithBanks(int banks, params uint[] rd)
        {
            // Its own connection is used, so the key's contents are set before the program reads
            // them and independent of what the program holds.
            IDriver.IDriver key = ConnectKey();
            // Runs over max(banks, rd.Length) sets: each gets NR_BANKS = banks - 1, and the first
            // rd.Length sets also get their value at 4097. KeyWithBanks(2, 30, 50) gives sets 0
            // and 1 the value 1 at 4108 and 30 and 50 at 4097; KeyWithBanks(3) writes 2 at 4108
            // into sets 0 to 2 and leaves their other values as they were.
            for (int i = 0; i < Math.Max(banks, rd.Length); i++)
            {
                // Each driver call is asserted to return 0, so a failing call stops the job at the
                // step that failed rather than at a later check.
                Assert.Equal(0, key.Set_Current_ConfigSet((byte)i));
                Assert.Equal(0, key.Set_Variable(4108, 16, 0, false, (uint)(banks - 1)));
                if (i < rd.Length)
                    Assert.Equal(0, key.Set_Variable(4097, 16, 0, false, rd[i]));
            }
            // The checksum position is reset and set again just before Flush_Variables, so it is
            // in place when the sets are flushed.
            Assert.Equal(0, key.Reset_Checksum_Position());
            Assert.Equal(0, key.Set_Checksum_Position(4096, 16, 4112, 2));
            Assert.Equal(0, key.Flush_Variables());
            // The link is closed before returning; later steps and the program connect again on
            // their own.
            key.Disconnect_Device(0, false);
        }

        private static IDriver.IDriver ConnectKey()
        {
            // Protocol 4 and source type 1 are the settings used for the key; OnDevice uses 1 and
            // 2 for the controller. Set 0 is selected so a caller starts from the first set.
            IDriver.IDriver key = new DriverIR33.Driver();
            Assert.Equal(0, key.Set_Communication_Protocol(4));
            Assert.Equal(0, key.Connect_Device("COM5", "", 0, 0, 0, 0, 0));
            Assert.Equal(0, key.SetSourceType(1));
            Assert.Equal(0, key.Set_Current_ConfigSet(0));
            return key;
        }

        private static uint OnKey(int set, int address)
        {
            // Reads one 16-bit value of one set over a fresh connection, so checks see what the
            // key stores and not the program's copy of the banks.
            IDriver.IDriver key = ConnectKey();
            uint value;
            Assert.Equal(0, key.Set_Current_ConfigSet((byte)set));
            Assert.Equal(0, key.Get_Variable(address, 16, 0, false, out value));
            key.Disconnect_Device(0, false);
            return value;
        }

        /// <summary>
        /// Runs the action as the user would, answering the windows it opens with the handler
        /// (true: answered); any other window is closed and its text listed.
        /// </summary>
        internal static List<string> WithDialogs(Action action, Func<Form, bool> handler)
        {
            // Windows the handler declines are described here and closed; callers assert on this
            // list, usually that it is empty.
            List<string> unexpected = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            // A modal dialog runs its own message loop, which raises Application.Idle, so this
            // handler runs while action() is still blocked inside ShowDialog.
            EventHandler idle = delegate
            {
                // Only visible modal forms are answered. ToList copies them first, because closing
                // a form changes Application.OpenForms while it is being walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    // seen.Add runs first, so a form goes to the handler only on the first idle
                    // that finds it; later idles skip it whether it was answered or is still
                    // closing.
                    if (!seen.Add(form) || handler(form))
                        continue;
                    // The entry is "Type: title" and the texts of the form's direct controls, e.g.
                    // "MessageBoxForm: Save txt Ok OK", which jobs compare with whole.
                    unexpected.Add(form.GetType().Name + ": " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    form.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                action();
                // One more pass of the message queue while the handler is still hooked, so a
                // dialog the action only queued is answered as well.
                Application.DoEvents();
            }
            finally
            {
                // Unhooked in finally, so a failing action leaves no handler answering the windows
                // of later jobs.
                Application.Idle -= idle;
            }
            return unexpected;
        }

        /// <summary>The grid's list has no fill running (each fill runs on a thread of its own).</summary>
        internal static bool Filled(Table grid)
        {
            // Climbs the parents to the VarListControl that owns the grid, since the fill thread
            // belongs to that list and not to the table.
            Control list = grid;
            while (!(list is CommissioningCommon.VarListControl))
                list = list.Parent;
            // fillThread is private, so it is read by reflection; null means no fill was started
            // and a thread that has ended means the fill is done.
            System.Threading.Thread fill = (System.Threading.Thread)typeof(CommissioningCommon.VarListControl)
                .GetField("fillThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            return fill == null || !fill.IsAlive;
        }

        /// <summary>The grid's row of the variable (the grid fills on a thread of its own); -1 before.</summary>
        private static int Row(Table grid, string variable)
        {
            // Cell 0 holds the variable's name; rows without cells are skipped. The result is -1
            // until the fill has added the row, so callers pump until it is 0 or more.
            return grid.TableModel.Rows.Cast<Row>().ToList().FindIndex(r => r.Cells.Count > 0 && r.Cells[0].Text == variable);
        }

        /// <summary>Double-clicks the grid's cell, types the text and presses Enter.</summary>
        private static void EditCell(Table table, int row, int column, string text)
        {
            // CellRect is private to Table; its centre is where a user would double-click to open
            // the cell's editor.
            Rectangle r = (Rectangle)typeof(Table).GetMethod("CellRect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table, new object[] { row, column });
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 2, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            // Raising OnMouseDoubleClick with a two-click event opens the editor TextBox inside
            // the table; the one visible TextBox is then given the text.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table, new object[] { click });
            table.Controls.OfType<TextBox>().Single(b => b.Visible).Text = text;
            // 0x100 is the Windows WM_KEYDOWN message with Enter as its key; passing it to
            // ProcessCmdKey commits the editor's text as a real key press would.
            Message enter = Message.Create(table.Handle, 0x100, (IntPtr)(int)Keys.Enter, IntPtr.Zero);
            typeof(Table).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table, new object[] { enter, Keys.Enter });
        }

        public static void TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            // The first job checks the state the start left: the plug-in loaded without manifest
            // errors, its Home page in front and the welcome screen answered with the workspace.
            StarterHost host = IR33Program.Host;

            Assert.False(host.PluginManager.AvailablePlugins["CommissioningIR33"].InternalManifestFile.LoadingHasError);
            Assert.IsType<IR33Plugin>(host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance);
            Assert.IsType<HomePageDocument>(WorkBench.DocumentContainer.Search("CommissioningIR33.Home").Document);
            Assert.Equal("CommissioningIR33", WorkBench.ForegroundContext);
            Assert.Contains(IR33Program.ShownAtStart, s => s.StartsWith("WelcomeScreen"));
            // Its Open: the workspace picked, with its model and level.
            Assert.Equal(IR33Program.Workspace, Config.ConfigStore.File2CWPath);
            Assert.Equal("IR330_R23", Config.ConfigStore.ModelName);
            Assert.Equal("User", Find<ComboBox>(Home, "cbxAccessLevel").Text);
            Assert.Equal("Door alarm delay", ((IR33Plugin)host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance).VarManager.GetVarData("AL_DELAY").Description);
            Assert.Equal("Open 2CF...", IR33Program.MenuItem("CommissioningIR33.ID_MAIN_OPEN_2CF").Text);
            // The model template is the first source: the latest firmware's 2CF and 2CD of the plug-in's folder.
            Assert.Equal(Config.Store.file2xxStatus.Valid, Config.ConfigStore.File2CFStatus);
            Assert.Equal(Config.Store.file2xxStatus.Valid, Config.ConfigStore.File2CDStatus);
            Assert.EndsWith("ir33_23_147.2cf", Config.ConfigStore.File2CFPath);
        }
    
        public static void HomeReadsTheKeysFirmwareAndBankCount()
        {
            StarterHost host = IR33Program.Host;
            // The key holds three banks, each with NR_BANKS 2, and the program's key port is set
            // to COM5 so Home reads this key when the Key source is chosen.
            KeyWithBanks(3);
            Config.ConfigStore.CommunicationPortKey = "COM5";

            Find<RadioButton>(Home, "radKey").PerformClick();
            // One message pass lets Home finish handling the radio click before the source,
            // firmware label and banks are checked.
            Application.DoEvents();

            Assert.Equal(Config.Store.DataOption.Key, Config.ConfigStore.DataSource);
            Assert.Equal("Current Firmware template: 2.3 (key) (latest)", Find<Label>(Home, "lblFW").Text);
            Assert.Equal(3, Config.ConfigStore.BanksNR);
            // NR_BANKS 2 means three banks, keyed 0 to 2.
            Assert.Equal(new[] { 0, 1, 2 }, Config.ConfigStore.Banks.Keys.ToArray());
        }
    
        public static void HomePicksAModelByItsCodeAndLoadsTheBanksOfItsFile()
        {
            StarterHost host = IR33Program.Host;
            // The handler declines every window, so any dialog while choosing the model source and
            // code appears in the list that must stay empty.
            List<string> shown = WithDialogs(() =>
            {
                Find<RadioButton>(Home, "radTxt").PerformClick();
                Find<ComboBox>(Home, "cbxCode").Text = "IR330_R23";
            }, f => false);

            Assert.Empty(shown);
            Assert.Equal(Config.Store.DataOption.Model, Config.ConfigStore.DataSource);
            Assert.Equal("IR330_R23", Config.ConfigStore.ModelName);
            Assert.EndsWith("IR330_R23.txt", Config.ConfigStore.ModelTxtFile);
            // The template's bank count 0 (the highest set): its set 0 alone.
            Assert.Equal(new[] { 0 }, Config.ConfigStore.Banks.Keys.ToArray());
            // 20 is RD's written value in the model file's set 0; with RD's one decimal it shows
            // as 2.0.
            Assert.Equal(20, Config.ConfigStore.Banks[0].GetVardata("RD").WValue);
        }

        public static void CommissioningReadsTheKeysBanksAndWritesAnEditedValueBack()
        {
            StarterHost host = IR33Program.Host;
            // Two banks on the key, RD 30 in set 0 and 50 in set 1, so after the read each bank's
            // RValue can be told apart.
            KeyWithBanks(2, 30, 50);
            Config.ConfigStore.CommunicationPortKey = "COM5";
            Find<RadioButton>(Home, "radKey").PerformClick();

            CommissioningDocument doc = OpenCommissioning();
            // The read must show no dialog; the tabs then list one page per bank read.
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnReadVar").PerformClick(), f => false));
            Assert.Equal(new[] { "Bank 0", "Bank 1" }, Find<TabControl>(doc, "tabPages").TabPages.Cast<TabPage>().Select(t => t.Text));
            Assert.Equal(30, Config.ConfigStore.Banks[0].GetVardata("RD").RValue);
            Assert.Equal(50, Config.ConfigStore.Banks[1].GetVardata("RD").RValue);

            // RD (differential, one decimal) of bank 0 edited in the grid's Written column.
            Table grid = Descendants(Find<TabControl>(doc, "tabPages").SelectedTab).OfType<Table>().Single();
            // The grid fills on its own thread, so the job pumps until the fill is over and RD's
            // row exists before editing.
            Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") >= 0));
            int rd = Row(grid, "RD");
            // Column 6 is the Written column. RD has one decimal, so "4.5" is stored as 45, the
            // value checked on the key's set 0.
            EditCell(grid, rd, 6, "4.5");
            Assert.Equal("4.5", grid.TableModel.Rows[rd].Cells[6].Text);

            string destination = null;
            // The write asks for a destination: the key is chosen and the dialog's advice text is
            // kept to check its wording.
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnWriteVar").PerformClick(), f =>
            {
                DeviceDestinationSelection selection = f as DeviceDestinationSelection;
                if (selection == null)
                    return false;
                destination = Find<Label>(selection, "lblAdvice").Text;
                Find<RadioButton>(selection, "radKey").Checked = true;
                Find<Button>(selection, "btnContinue").PerformClick();
                return true;
            }));
            Assert.StartsWith("Current destination device is", destination);
            Assert.Equal(Config.Store.DataOption.Key, Config.ConfigStore.DataDest);
            // Set 0 holds the edited 45, set 1 keeps 50 and set 0's NR_BANKS stays 1, so both
            // banks were written as two.
            Assert.Equal(45u, OnKey(0, 4097));
            Assert.Equal(50u, OnKey(1, 4097));
            Assert.Equal(1u, OnKey(0, 4108));
        }

        public static void ReadingAKeyOfOtherBanksOffersToTakeItsBankCount()
        {
            StarterHost host = IR33Program.Host;
            // The program reads a two-bank key first; after the page opens, the key is rewritten
            // with three banks to stand for another key plugged in.
            KeyWithBanks(2, 30, 50);
            Config.ConfigStore.CommunicationPortKey = "COM5";
            Find<RadioButton>(Home, "radKey").PerformClick();
            CommissioningDocument doc = OpenCommissioning();
            // Another key, of three banks, plugged in meanwhile.
            KeyWithBanks(3, 31, 51, 71);

            string asked = null;
            // Only the "Not enough space" question is answered, with OK; any other window is
            // unexpected.
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnReadVar").PerformClick(), f =>
            {
                if (f.Text != "Not enough space")
                    return false;
                asked = f.Text;
                ShownDialogsButton(f, "OK").PerformClick();
                return true;
            }));

            Assert.Equal("Not enough space", asked);
            // With OK the key's bank count is taken: three tabs, and bank 2 holds the 71 of set 2.
            Assert.Equal(new[] { "Bank 0", "Bank 1", "Bank 2" }, Find<TabControl>(doc, "tabPages").TabPages.Cast<TabPage>().Select(t => t.Text));
            Assert.Equal(71, Config.ConfigStore.Banks[2].GetVardata("RD").RValue);
        }

        /// <summary>The destination dialog answered: the key or the device (its radio button) chosen.</summary>
        private static bool Destination(Form f, string radio)
        {
            // Declines windows that are not the destination dialog, so other windows still reach
            // WithDialogs' unexpected list; radio names the RadioButton to check, radKey or
            // radDevice.
            DeviceDestinationSelection selection = f as DeviceDestinationSelection;
            if (selection == null)
                return false;
            Find<RadioButton>(selection, radio).Checked = true;
            Find<Button>(selection, "btnContinue").PerformClick();
            return true;
        }

        /// <summary>
        /// The Commissioning page opened from the Modules menu, once its delayed start (a timer
        /// 500 ms after it loads, which puts the bank shown back into the plug-in's variables) has run.
        /// </summary>
        private static CommissioningDocument OpenCommissioning()
        {
            // The menu opens the page, or brings it forward when it is already open.
            IR33Program.MenuItem("CommissioningIR33.ID_MOD_COMMISSIONING").PerformClick();
            CommissioningDocument doc = (CommissioningDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Commissioning").Document;
            BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            // tmrDelay and alreadyLoaded are private fields, read by reflection; started is true
            // once the page has loaded and its timer has stopped, i.e. the delayed start has run.
            Timer delay = (Timer)typeof(CommissioningDocument).GetField("tmrDelay", field).GetValue(doc);
            Func<bool> started = () => (bool)typeof(CommissioningDocument).GetField("alreadyLoaded", field).GetValue(doc) && !delay.Enabled;
            // Not read yet, the page offers to read: the user reads with its Read button.
            Assert.Empty(WithDialogs(() => Assert.True(IR33Program.PumpUntil(started)), f =>
            {
                // Any window with a No button gets No, so the page does not read by itself; a
                // window without one is listed as unexpected.
                Button no = Descendants(f).OfType<Button>().FirstOrDefault(b => b.Text == "No");
                if (no != null)
                    no.PerformClick();
                return no != null;
            }));
            return doc;
        }

        private static Button ShownDialogsButton(Form f, string text)
        {
            // Ampersands are removed before comparing, so a button shown as "&OK" matches "OK";
            // First throws if no button has the text.
            return Descendants(f).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
        }

        public static void TheBanksAreSavedToAModelFileAndLoadedBack()
        {
            StarterHost host = IR33Program.Host;
            string file = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N") + ".txt");
            // The bank count and each bank's RD are taken before saving, to compare with the file
            // and with the banks loaded back.
            int banks = Config.ConfigStore.Banks.Count;
            int[] rd = Config.ConfigStore.Banks.Values.Select(b => b.GetVardata("RD").WValue).ToArray();

            Assert.Equal(new[] { "MessageBoxForm: Save txt Ok OK" },
                WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SAVETXT").PerformClick(), f => AnswerFileDialog(f, file)));
            string[] saved = File.ReadAllLines(file);
            Assert.Contains("[set " + (banks - 1) + "]", saved);
            // The last set's RD is written after its header; with two banks and RD 45 and 50, the
            // file holds "[set 1]" and later "8193=50".
            Assert.Contains("8193=" + rd[banks - 1], saved.SkipWhile(l => l != "[set " + (banks - 1) + "]"));

            // Every bank's RD is set to 1 so loading the file back must restore the values kept
            // before saving.
            foreach (Bank bank in Config.ConfigStore.Banks.Values)
                bank.GetVardata("RD").WValue = 1;
            Assert.Equal(new[] { "MessageBoxForm: Load txt Ok OK" },
                WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_LOADTXT").PerformClick(), f => AnswerFileDialog(f, file)));
            Assert.Equal(rd, Config.ConfigStore.Banks.Values.Select(b => b.GetVardata("RD").WValue).ToArray());
            // After loading, the banks are named from the file's sets: Set0, Set1 and so on.
            Assert.Equal(Enumerable.Range(0, banks).Select(i => "Set" + i), Config.ConfigStore.Banks.Values.Select(b => b.Name));
            File.Delete(file);
        }

        public static void BanksAreAddedRenamedAndRemovedFromTheirTabsMenu()
        {
            StarterHost host = IR33Program.Host;
            // Relies on the Commissioning page left open by the jobs before it.
            CommissioningDocument doc = (CommissioningDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Commissioning").Document;
            TabControl tabs = Find<TabControl>(doc, "tabPages");
            int before = Config.ConfigStore.Banks.Count;

            // The tab's menu items, as ShowBankMenu makes them (their tag: the bank).
            BankMenu(doc, "addBank_Click", null);
            Assert.Equal(before + 1, tabs.TabPages.Count);
            Assert.All(Config.ConfigStore.Banks.Values, b => Assert.Equal(before, b.GetVardata("NR_BANKS").WValue));

            // The bank just added has the index before; the name editor is answered with "Night".
            Assert.Empty(WithDialogs(() => BankMenu(doc, "renameBank_Click", before), f =>
            {
                CommissioningCommon.SimpleTextEditor name = f as CommissioningCommon.SimpleTextEditor;
                if (name == null)
                    return false;
                name.Value = "Night";
                Find<Button>(name, "btnOk").PerformClick();
                return true;
            }));
            Assert.Equal("Night", tabs.TabPages[before].Text);
            Assert.Equal("Night", Config.ConfigStore.Banks[before].Name);

            // Removing bank 0 renumbers the rest, so "Night" moves down one, to index before - 1,
            // and its BankNR follows.
            BankMenu(doc, "removeBankItem_Click", 0);
            Assert.Equal(before, tabs.TabPages.Count);
            Assert.Equal("Night", Config.ConfigStore.Banks[before - 1].Name);
            Assert.Equal(before - 1, Config.ConfigStore.Banks[before - 1].BankNR);
        }

        private static void BankMenu(CommissioningDocument doc, string handler, int? bank)
        {
            // A menu item made here stands for the tab menu's item: its Tag carries the bank index
            // (null for add), and it is passed as the sender to the page's private click handler.
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Tag = bank;
            typeof(CommissioningDocument).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(doc, new object[] { item, EventArgs.Empty });
        }

        public static void RelaysShowTheRelaysOfTheLevelAndGoToEveryBankOnClose()
        {
            StarterHost host = IR33Program.Host;
            KeyWithBanks(2, 30, 50);
            Config.ConfigStore.CommunicationPortKey = "COM5";
            Find<RadioButton>(Home, "radKey").PerformClick();
            // The service technician logs in (Service, password 2222): the relays are of its level.
            ComboBox level = Find<ComboBox>(Home, "cbxAccessLevel");
            Assert.Empty(WithDialogs(() =>
            {
                level.SelectedItem = "Service";
                // Setting SelectedItem alone does not run the level change; it is raised through
                // the private OnDropDownClosed, as when the user closes the list.
                typeof(ComboBox).GetMethod("OnDropDownClosed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(level, new object[] { EventArgs.Empty });
            }, f =>
            {
                CommissioningCommon.SimpleTextEditor password = f as CommissioningCommon.SimpleTextEditor;
                if (password == null)
                    return false;
                password.Value = "2222";
                Find<Button>(password, "btnOk").PerformClick();
                return true;
            }));
            Assert.Equal("Service", level.Text);

            // Items of the group bar are found by their tag; 8 opens the Relays page.
            ClickGroupBarItem(8);
            RelaysDocument relays = (RelaysDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Relays").Document;
            List<RelayControl> shown = Descendants(relays).OfType<RelayControl>().ToList();
            Assert.Equal(new[] { "RL_COMP", "RL_FAN", "RL_ALARM" }, shown.Select(r => r.Text));

            RelayControl fan = shown[1];
            // XOR 4 flips the bit the third check box stands for: RelayValue 1 gives 5 and 5 gives
            // 1. The click must produce exactly that value.
            int value = fan.RelayValue ^ 4;
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<CheckBox>(fan, "chkRelay3"), new object[] { EventArgs.Empty });
            Assert.Equal(value, fan.RelayValue);
            // Going Home closes the Relays page; on its close the fan's value is put into every
            // bank, which the next check reads.
            IR33Program.MenuItem("CommissioningIR33.ID_MOD_HOME").PerformClick();
            Assert.Null(WorkBench.DocumentContainer.Search("CommissioningIR33.Relays"));
            Assert.All(Config.ConfigStore.Banks.Values, b => Assert.Equal(value, b.GetVardata("RL_FAN").WValue));
        }

        public static void SummaryShowsEveryBanksValuesSideBySide()
        {
            IR33Plugin plugin = (IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            // Tag 5 opens the Summary page; the pumping waits for its grid to list RD.
            ClickGroupBarItem(5);
            SummaryDocument summary = (SummaryDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Summary").Document;
            Table grid = Descendants(summary).OfType<Table>().Single();
            Assert.True(IR33Program.PumpUntil(() => Row(grid, "RD") >= 0));

            // Each bank has a value column and a visibility column after the name, so two banks
            // give five columns.
            Assert.Equal(new[] { "Name", "Bank 0", "Vis.", "Bank 1", "Vis." }, grid.ColumnModel.Columns.Cast<Column>().Select(c => c.Text));
            Row rd = grid.TableModel.Rows.Cast<Row>().Single(r => r.Cells[0].Text == "RD");
            // Bank b's value is in cell 1 + 2b: bank 0 in cell 1, bank 1 in cell 3. The expected
            // text uses VarToShow, the same formatting the page uses for the written value.
            for (int bank = 0; bank < 2; bank++)
                Assert.Equal(plugin.VarManager.VarToShow("RD", false, Config.ConfigStore.Banks[bank].GetVardata("RD").WValue), rd.Cells[1 + 2 * bank].Text);
        }

        public static void SetupsShowTheDefaultSetupOfTheLevelsVariablesAndThe2CDsSetups()
        {
            IR33Plugin plugin = (IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            // Tag 6 opens the Setups page.
            ClickGroupBarItem(6);
            SetupDocument setups = (SetupDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Setup").Document;
            // The setups' buttons come on the page's first timer tick, then the first one's variables.
            Func<ToolStrip> bar = () => Descendants(setups).OfType<ToolStrip>().SingleOrDefault(t => t.Items.OfType<ToolStripLabel>().Any(l => l.Text == "Setups :"));
            Table grid = Descendants(setups).OfType<Table>().Single();
            // Those of the user's level (Service): not the manufacturer's NR_BANKS.
            List<string> level = plugin.VarManager.GetVariables().Values.Where(v => v.AccessLevel >= plugin.VarManager.AccessLevel).Select(v => v.Name).OrderBy(n => n).ToList();
            Assert.True(IR33Program.PumpUntil(() => bar() != null && grid.TableModel.Rows.Count == level.Count));

            Assert.Equal(new[] { "Default", "Freezer", "Cooler" }, bar().Items.OfType<ToolStripButton>().Select(b => b.Text));
            Assert.Equal(level, grid.TableModel.Rows.Cast<Row>().Select(r => r.Cells[0].Text).OrderBy(n => n));
        }

        public static void AccessLevelsListTheLevelsOfThe2CD()
        {
            // Tag 3 opens the Access Levels page; the list whose first column is Name holds the
            // 2CD's levels.
            ClickGroupBarItem(3);
            AccessLevelDocument levels = (AccessLevelDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.AccessLevel").Document;
            ListView list = Descendants(levels).OfType<ListView>().Single(l => l.Columns.Count > 0 && l.Columns[0].Text == "Name");

            Assert.Equal(new[] { "Manufacturer", "Service", "User" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        public static void UploadWritesTheModelFilesBanksToTheKey()
        {
            StarterHost host = IR33Program.Host;
            // The key holds one set with RD 99, so a 20 read after the upload shows the model
            // file's value was written.
            KeyWithBanks(1, 99);
            Config.ConfigStore.CommunicationPortKey = "COM5";
            IR33Plugin plugin = (IR33Plugin)host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            string model = Path.Combine(Path.GetTempPath(), "ir33-upload-" + Guid.NewGuid().ToString("N") + ".txt");
            // The upload reads a copy of the model template in the temp folder, deleted at the end
            // of the job.
            File.Copy(Path.Combine(plugin.LocalPath, "TXT", "TXT_32", "IR330_R23.txt"), model);

            ClickGroupBarItem(7);
            UploadDocument upload = (UploadDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Upload").Document;
            Find<ComboBox>(upload, "cbxTxtPath").Text = model;
            Assert.Equal("Source file ok. Connect key or device and proceed with uploading.", Find<Label>(upload, "lblAdvice").Text);
            // The destination dialog is answered with the key; no other window may show.
            Assert.Empty(WithDialogs(() => Find<Button>(upload, "btnUpload").PerformClick(), f => Destination(f, "radKey")));

            Assert.Equal("Upload done.", Find<Label>(upload, "lblAdvice").Text);
            // The template's one set (its bank count 0 is the highest set): set 0's values.
            Assert.Equal(20u, OnKey(0, 4097));
            Assert.Equal(0u, OnKey(0, 4108));
            File.Delete(model);
        }

        public static void WritingAllToTheDeviceLeavesItsClockAlone()
        {
            StarterHost host = IR33Program.Host;
            // The controller is prepared with 33 at address 1, 1 at 10 and 0 at 12; the read below
            // shows 10 as RTC_EN.
            OnDevice(device =>
            {
                Assert.Equal(0, device.Set_Variable(1, 16, 0, false, 33));
                Assert.Equal(0, device.Set_Variable(10, 16, 0, false, 1));
                Assert.Equal(0, device.Set_Variable(12, 16, 0, false, 0));
            });
            Config.ConfigStore.CommunicationPortDevice = "COM5";
            // Home's Device source makes the next read come from the controller on COM5.
            Find<RadioButton>(Home, "radDevice").PerformClick();
            CommissioningDocument doc = OpenCommissioning();
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnReadVar").PerformClick(), f => false));
            // The clock is on (RTC_EN 1), so the later write can show that it is left alone.
            Assert.Equal(1, Config.ConfigStore.Banks[0].GetVardata("RTC_EN").RValue);

            Table grid = Descendants(Find<TabControl>(doc, "tabPages").SelectedTab).OfType<Table>().Single();
            // A refill that the read still has queued takes the values read again: the edits are
            // made again until the plug-in's variables hold them.
            CommissioningCommon.IVarManager vm = ((IR33Plugin)host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance).VarManager;
            // A queued refill can bring back the values read and undo the edits, so they are made
            // again until the variables hold RD 55 and RTC_EN 0; more than three tries fails the
            // job.
            for (int tries = 0; vm.GetVarData("RD").WriteValue != 55 || vm.GetVarData("RTC_EN").WriteValue != 0; tries++)
            {
                Assert.True(tries < 3);
                Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") >= 0));
                // RD "5.5" is 55 with one decimal; RTC_EN is set to 0 so the write would switch
                // the clock off if it were written.
                EditCell(grid, Row(grid, "RD"), 6, "5.5");
                EditCell(grid, Row(grid, "RTC_EN"), 6, "0");
                Application.DoEvents();
            }
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnWriteVar").PerformClick(), f => Destination(f, "radDevice")));

            uint written = 0, clock = 0;
            OnDevice(device =>
            {
                Assert.Equal(0, device.Get_Variable(1, 16, 0, false, out written));
                Assert.Equal(0, device.Get_Variable(10, 16, 0, false, out clock));
            });
            // RD reached the controller as 55, while address 10 still holds 1: the clock was not
            // written although RTC_EN was edited to 0.
            Assert.Equal(55u, written);
            Assert.Equal(1u, clock);
        }

        public static void ExportCsvWritesEveryBanksValuesAndVisibility()
        {
            StarterHost host = IR33Program.Host;
            IR33Plugin plugin = (IR33Plugin)host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            string csv = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N") + ".csv");

            Assert.Equal(new[] { "MessageBoxForm: Completed OK" },
                WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_EXPORTCSV").PerformClick(), f => AnswerFileDialog(f, csv)));

            // The export separates fields with the current culture's list separator, e.g. "," in
            // an English culture, so the expected lines are built with it.
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string[] lines = File.ReadAllLines(csv);
            // The header is Name followed by "Set n" and "Visibility" for each bank, numbered from
            // 1: with banks 0 and 1, "Name,Set 1,Visibility,Set 2,Visibility" where the separator
            // is a comma.
            Assert.Equal(string.Join(sep, new[] { "Name" }.Concat(Config.ConfigStore.Banks.Keys.SelectMany(b => new[] { "Set " + (b + 1), "Visibility" }))), lines[0]);
            string rd = lines.Single(l => l.StartsWith("RD" + sep));
            // RD's line starts with its name and bank 0's value formatted as the program shows it.
            Assert.StartsWith("RD" + sep + plugin.VarManager.VarToShow("RD", false, Config.ConfigStore.Banks[0].GetVardata("RD").WValue) + sep, rd);
            File.Delete(csv);
        }

        public static void AWorkspaceSavedAsIsOpenedWithItsModelAndLevel()
        {
            StarterHost host = IR33Program.Host;
            string workspace = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N") + ".2cw");
            string model = Config.ConfigStore.ModelName;
            int level = Config.ConfigStore.UserAccessLevel;

            // Save As writes the workspace to the path typed; its IR33.ModelName custom must hold
            // the current model.
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SAVEAS").PerformClick(), f => AnswerFileDialog(f, workspace)));
            File2CFHelper.HighLevel.File2CD saved = new File2CFHelper.HighLevel.File2CD();
            Assert.True(saved.Load(workspace));
            Assert.Equal(model, saved.Customs["IR33.ModelName"].Value);

            // Model and level are changed before reopening, so they can only come back from the
            // file.
            Config.ConfigStore.ModelName = "";
            Config.ConfigStore.UserAccessLevel = 3;
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_OPEN_WS").PerformClick(), f => AnswerFileDialog(f, workspace)));
            Assert.Equal(workspace, Config.ConfigStore.File2CWPath);
            Assert.Equal(model, Config.ConfigStore.ModelName);
            Assert.Equal(level, Config.ConfigStore.UserAccessLevel);
            File.Delete(workspace);
        }

        public static void ACustomModelZipIsImportedAmongTheModels()
        {
            IR33Plugin plugin = (IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            string folder = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The template renamed to a new model code is zipped, then imported from the zip
            // through the custom model command.
            File.Copy(Path.Combine(plugin.LocalPath, "TXT", "TXT_32", "IR330_R23.txt"), Path.Combine(folder, "IR33SHOP_R23.txt"));
            string zip = folder + ".zip";
            Assert.True(new ObvaZo.CommonLibraries.ZipLibraryWrapper.ZipLibraryWrapper().Zip(zip, folder, new[] { "IR33SHOP_R23.txt" }));

            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_OPEN_CUSTOM_MODEL").PerformClick(), f => AnswerFileDialog(f, zip)));

            // The import puts the file in the plug-in's TXT/Custom folder and makes its code a
            // valid model of the family Custom.
            Assert.True(File.Exists(Path.Combine(plugin.LocalPath, "TXT", "Custom", "IR33SHOP_R23.txt")));
            Assert.True(plugin.ModelsManager.IsValidModel("IR33SHOP_R23"));
            Assert.Contains("Custom", plugin.ModelsManager.GetFamiliesDescriptions());
            File.Delete(zip);
            Directory.Delete(folder, true);
        }

        public static void ThePropertyGridSetsTheAddressAndTheKeysPort()
        {
            PropertyGrid grid = ConnectionGrid();
            // Device first (the model read-only), then Communication, with the values in use.
            Assert.Equal(new[] { "Device", "Communication" }, All(RootItem(grid)).Where(i => i.GridItemType == GridItemType.Category).Select(i => i.Label.Trim()));
            // Properties are listed depth-first in the grid's order; the two port entries are
            // compared by label only, their values are not checked.
            Assert.Equal(new[] { "Firmware=2.3 (147)", "Model=" + Config.ConfigStore.ModelName, "Address=0", "Port Key", "Port Rs485" },
                All(RootItem(grid)).Where(i => i.GridItemType == GridItemType.Property).Select(i => i.Label.StartsWith("Port") ? i.Label : i.Label + "=" + i.Value));
            // The model is shown but can't be edited from the grid.
            Assert.True(All(RootItem(grid)).Single(i => i.Label == "Model").PropertyDescriptor.IsReadOnly);

            Assert.Empty(WithDialogs(() =>
            {
                // Both edits must show no dialog and go straight to the configuration: address 7
                // and key port COM9.
                ChangeProperty(grid, "Address", "7");
                ChangeProperty(grid, "Port Key", "COM9");
            }, f => false));
            Assert.Equal(7, Config.ConfigStore.CommunicationAddress);
            Assert.Equal("COM9", Config.ConfigStore.CommunicationPortKey);

            // An address out of 0..200 is refused with a message and the grid shows the address kept.
            List<string> refused = WithDialogs(() => ChangeProperty(grid, "Address", "300"), f => false);
            Assert.Equal(new[] { "MessageBoxForm: Invalid Address OK" }, refused);
            Assert.Equal(7, Config.ConfigStore.CommunicationAddress);
            // Address and key port are set back, as later jobs use address 0 and the key on COM5.
            Config.ConfigStore.CommunicationAddress = 0;
            Config.ConfigStore.CommunicationPortKey = "COM5";
        }

        /// <summary>The grid's entry edited as the user would: its value set, then the grid's change raised.</summary>
        internal static void ChangeProperty(PropertyGrid grid, string label, string value)
        {
            // The first entry of that label in the grid's tree; its value before the change goes
            // into the event's arguments.
            GridItem item = All(RootItem(grid)).First(i => i.Label == label);
            object old = item.Value;
            object component = grid.SelectedObject;
            // The descriptor's converter turns the text into the property's type, e.g. "7" into
            // the number 7 for Address, and sets it on the grid's object.
            item.PropertyDescriptor.SetValue(component, item.PropertyDescriptor.Converter.ConvertFromString(value));
            // The private OnPropertyValueChanged raises the grid's change event, as an edit in the
            // grid would, so the program's handler reacts to the new value.
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
        }

        private static IEnumerable<GridItem> All(GridItem item)
        {
            // Depth-first, the item before its children, starting with the item given.
            yield return item;
            foreach (GridItem child in item.GridItems)
                foreach (GridItem i in All(child))
                    yield return i;
        }

        public static void AboutShowsTheProgramsAndTheDriversVersions()
        {
            // The About window is read and closed before asserting, so a failed check does not
            // leave it open.
            IR33Program.MenuItem("CommissioningIR33.ID_MAIN_ABOUT").PerformClick();
            AboutForm about = Application.OpenForms.OfType<AboutForm>().Single();
            string[] shown = new[] { "lblPackage", "lblDllVersion" }.Select(n => Find<Label>(about, n).Text).ToArray();
            about.Close();

            Assert.Equal(new[] { "PRIBERO Virtual Parameter Manager (VPM) Version 1.0.0", "PRIBERO IR33 dll Version " + Config.ConfigStore.DLLVer }, shown);
            // The driver's version was found, not left as "-".
            Assert.NotEqual("-", Config.ConfigStore.DLLVer);
        }

        private static string Lamp()
        {
            // The lamp's text is the one Label inside the online control of the main window.
            return Find<Control>(IR33Program.Host.MainForm, "CommissioningIR33.onLineControl").Controls.OfType<Label>().Single().Text;
        }

        public static void TheOnLineLampFollowsTheLinkTheDriverReports()
        {
            // The lamp starts off line; each change is waited for by pumping, as it arrives from
            // the driver's thread.
            Assert.True(IR33Program.PumpUntil(() => Lamp() == "Off line"));

            // The key plugged in and its link up: the driver library reports it from its own thread.
            IDriver.IDriver key = ConnectKey();
            Assert.True(IR33Program.PumpUntil(() => Lamp() == "On line"));

            key.Disconnect_Device(0, false);
            Assert.True(IR33Program.PumpUntil(() => Lamp() == "Off line"));
        }

        public static void UploadWritesTheModelFilesFirstBankToTheDeviceWithoutItsClock()
        {
            StarterHost host = IR33Program.Host;
            // The controller gets RD 77 and the clock on (1 at address 10) before the upload.
            OnDevice(device =>
            {
                Assert.Equal(0, device.Set_Variable(1, 16, 0, false, 77));
                Assert.Equal(0, device.Set_Variable(10, 16, 0, false, 1));
            });
            Config.ConfigStore.CommunicationPortDevice = "COM5";
            IR33Plugin plugin = (IR33Plugin)host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            // A model file of two banks (its bank count 1): the template's set twice, the clock off (RTC_EN 0) in both.
            string model = Path.Combine(Path.GetTempPath(), "ir33-upload-" + Guid.NewGuid().ToString("N") + ".txt");
            // 8204=0 becomes 8204=1 in the template's text; its [set 0] part, renamed [set 1], is
            // added after the whole template, giving a file of two sets.
            string template = File.ReadAllText(Path.Combine(plugin.LocalPath, "TXT", "TXT_32", "IR330_R23.txt")).Replace("8204=0", "8204=1");
            File.WriteAllText(model, template + template.Substring(template.IndexOf("[set 0]")).Replace("[set 0]", "[set 1]"));

            ClickGroupBarItem(7);
            UploadDocument upload = (UploadDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Upload").Document;
            Find<ComboBox>(upload, "cbxTxtPath").Text = model;
            // The device holds one set: the user is asked, and keeps the first bank.
            string asked = null;
            // Two windows are answered: the "Not enough space" question with OK, then the
            // destination dialog with the device.
            Assert.Empty(WithDialogs(() => Find<Button>(upload, "btnUpload").PerformClick(), f =>
            {
                if (f.Text == "Not enough space")
                {
                    asked = f.Text;
                    ShownDialogsButton(f, "OK").PerformClick();
                    return true;
                }
                return Destination(f, "radDevice");
            }));
            Assert.Equal("Not enough space", asked);

            Assert.Equal("Upload done.", Find<Label>(upload, "lblAdvice").Text);
            uint rd = 0, clock = 0, banks = 0;
            OnDevice(device =>
            {
                Assert.Equal(0, device.Get_Variable(1, 16, 0, false, out rd));
                Assert.Equal(0, device.Get_Variable(10, 16, 0, false, out clock));
                Assert.Equal(0, device.Get_Variable(12, 16, 0, false, out banks));
            });
            // The device got the first bank's RD 20, kept its clock at 1 and holds one set (0 at
            // address 12).
            Assert.Equal(20u, rd);
            Assert.Equal(1u, clock);
            Assert.Equal(0u, banks);
            File.Delete(model);
        }

        public static void RestoreDefaultsPutsEveryVariableBackToItsDefault()
        {
            IR33Plugin plugin = (IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            CommissioningCommon.VariableData rd = plugin.VarManager.GetVarData("RD");
            // RD's written and read values are moved off the default, e.g. 20 becomes 21, so
            // restoring is seen in both.
            rd.WriteValue = rd.ReadValue = (int)rd.Default + 1;

            IR33Program.MenuItem("CommissioningIR33.ID_RESTORE_DEFAULTS").PerformClick();

            Assert.Equal((int)rd.Default, rd.WriteValue);
            Assert.Equal((int)rd.Default, rd.ReadValue);
        }

        public static void SaveWritesTheWorkspaceLastSavedAsOrRefusesWithoutAModel()
        {
            string workspace = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N") + ".2cw");
            string model = Config.ConfigStore.ModelName;
            // Save As makes this the workspace path; the file is deleted so a later Save has to
            // write it again.
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SAVEAS").PerformClick(), f => AnswerFileDialog(f, workspace)));
            File.Delete(workspace);

            Config.ConfigStore.ModelName = "";
            // Without a model, Save refuses with a message and writes no file.
            Assert.Equal(new[] { "MessageBoxForm: Select model before save OK" },
                WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SAVE").PerformClick(), f => false));
            Assert.False(File.Exists(workspace));

            // With a model, saved without asking where it was saved as (a new file then).
            Config.ConfigStore.ModelName = model;
            // With the model back, Save writes to the path saved as without asking, and the file
            // holds the model.
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SAVE").PerformClick(), f => false));
            File2CFHelper.HighLevel.File2CD saved = new File2CFHelper.HighLevel.File2CD();
            Assert.True(saved.Load(workspace));
            Assert.Equal(model, saved.Customs["IR33.ModelName"].Value);
            File.Delete(workspace);
        }

        public static void TheLogFileIsTheOnePicked()
        {
            string log = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N") + ".txt");

            // The log file picked in the file dialog becomes the configured log file.
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_CHANGE_LOG_FILENAME").PerformClick(), f => AnswerFileDialog(f, log)));

            Assert.Equal(log, Config.ConfigStore.LogFilename);
        }

        public static void Open2CFLoadsTheDescriptionPickedWithItsSettings()
        {
            IR33Plugin plugin = (IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            string shipped = Config.ConfigStore.File2CFPath;
            // A copy of the shipped description whose RD defaults to 3.0.
            string folder = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The 2CF is copied with its 2CD and 2CT into one folder, so opening the copy finds
            // its companion files there.
            foreach (string ext in new[] { ".2cf", ".2cd", ".2ct" })
                File.Copy(Path.ChangeExtension(shipped, ext), Path.Combine(folder, Path.GetFileName(Path.ChangeExtension(shipped, ext))));
            string copy = Path.Combine(folder, Path.GetFileName(shipped));
            // RD's range 1 to 199 with default 20 gets default 30 in the copy; 30 read back proves
            // the copy was loaded.
            File.WriteAllText(copy, File.ReadAllText(copy).Replace("Min=\"1\" Max=\"199\" Default=\"20\"", "Min=\"1\" Max=\"199\" Default=\"30\""));
            // The Commissioning page is opened first, so the closing of every page but Home after
            // loading can be seen.
            OpenCommissioning();

            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_OPEN_2CF").PerformClick(), f => AnswerFileDialog(f, copy)));

            Assert.Equal(copy, Config.ConfigStore.File2CFPath);
            // The 2CD opened with the 2CF is the one beside it, with the same name.
            Assert.Equal(Path.ChangeExtension(copy, ".2cd"), Config.ConfigStore.File2CDPath);
            Assert.Equal(30, plugin.VarManager.GetVarData("RD").Default);
            // The pages but Home are closed.
            Assert.Null(WorkBench.DocumentContainer.Search("CommissioningIR33.Commissioning"));

            // The shipped one again, for the jobs after.
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_OPEN_2CF").PerformClick(), f => AnswerFileDialog(f, shipped)));
            Assert.Equal(20, plugin.VarManager.GetVarData("RD").Default);
            Directory.Delete(folder, true);
        }

        public static void Set2CFFolderKeepsTheFolderPicked()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SET_2CF_DIR").PerformClick(), f =>
            {
                // The folder browser's tree: the folder selected in it, then OK.
                TreeView tree = Descendants(f).OfType<TreeView>().SingleOrDefault();
                if (tree == null)
                    return false;
                tree.SelectedNode = FolderNode(tree.Nodes, folder);
                ShownDialogsButton(f, "OK").PerformClick();
                return true;
            }));

            Assert.Equal(folder, Config.ConfigStore.File2CFDefaultDir);
            Directory.Delete(folder);
        }

        /// <summary>The folder browser's node of the folder, its parents' nodes opened on the way.</summary>
        private static TreeNode FolderNode(TreeNodeCollection nodes, string folder)
        {
            foreach (TreeNode node in nodes)
            {
                // RealPath is read by reflection from the node's own type; it is the folder the
                // node stands for.
                string path = (string)node.GetType().GetProperty("RealPath").GetValue(node);
                if (path == folder)
                    return node;
                // A node is opened and searched when the folder lies below its path or it has
                // none: for node "/tmp/" and folder "/tmp/ir33-x", "/tmp" plus "/" is a prefix;
                // node "/" trims to "" and gives "/", a prefix of every path.
                if (string.IsNullOrEmpty(path) || folder.StartsWith(path.TrimEnd('/') + "/"))
                {
                    node.Expand();
                    TreeNode found = FolderNode(node.Nodes, folder);
                    if (found != null)
                        return found;
                }
            }
            // null when no branch holds the folder; the caller then sets no node.
            return null;
        }

        public static void TheOnlineGuideAndF1ShowTheHelpPage()
        {
            // The guide menu opens the help window; it is closed before the page's Help and F1 are
            // tried.
            IR33Program.MenuItem("CommissioningIR33.ID_MAIN_GUIDAINLINEA").PerformClick();
            CommissioningCommon.HelpContainingForm guide = Application.OpenForms.OfType<CommissioningCommon.HelpContainingForm>().Single();
            Assert.Equal("Help", guide.Text);
            guide.Close();

            // The toolbar's Help on a page, then F1 there: the same window.
            ClickGroupBarItem(5);
            SummaryDocument summary = (SummaryDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Summary").Document;
            ToolStripItem help = Descendants(IR33Program.Host.MainForm).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == "CommissioningIR33.ID_TB_HELP");
            help.PerformClick();
            // F1 is raised through the private OnHelpRequested of the Summary page, after the
            // toolbar's Help; the same single help window must be open.
            typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(summary, new object[] { new HelpEventArgs(Point.Empty) });
            guide = Application.OpenForms.OfType<CommissioningCommon.HelpContainingForm>().Single();
            Assert.Equal("Help", guide.Text);
            guide.Close();
        }

        private static PropertyGrid ConnectionGrid()
        {
            // The connection PropertyGrid is the control of the control container's item of that
            // name.
            return (PropertyGrid)((GUIEngine.WorkBench.ControlContainer.ClControlItem)WorkBench.ControlContainer.Search("CommissioningIR33.PropertyConnection")).Control;
        }

        public static void TheFirmwarePickedIsWrittenIntoEveryBank()
        {
            // FW_HI and FW_LO are set to 9 in every bank, so the release picked is seen to
            // overwrite both values.
            foreach (Bank bank in Config.ConfigStore.Banks.Values)
                foreach (string name in new[] { "FW_HI", "FW_LO" })
                    bank.GetVardata(name).WValue = bank.GetVardata(name).RValue = 9;

            // The release picked in the grid's list (versions from the loaded one on).
            Assert.Empty(WithDialogs(() => ChangeProperty(ConnectionGrid(), "Firmware", "2.3 (147)"), f => false));

            Assert.All(Config.ConfigStore.Banks.Values, b =>
            {
                Assert.Equal(new[] { 2, 3, 147 }, new[] { "FW_HI", "FW_LO", "HW_TYPE" }.Select(n => b.GetVardata(n).WValue));
                Assert.Equal(new[] { 2, 3, 147 }, new[] { "FW_HI", "FW_LO", "HW_TYPE" }.Select(n => b.GetVardata(n).RValue));
            });
            Assert.EndsWith("ir33_23_147.2cf", Config.ConfigStore.File2CFPath);
            // Changed by hand: saving the workspace waits for a model picked again.
            Assert.True(Config.ConfigStore.UserChangedFW);
            // Set back, as the flag holds back saving the workspace until a model is picked again.
            Config.ConfigStore.UserChangedFW = false;
        }

        public static void ThePortWizardGivesTheKeyThePortThatCame()
        {
            Func<string[]> machine = ComPortUtility.COM_Port_Utility.PortNames;
            string[] ports = { "COM1" };
            // The lambda captures the local ports, so assigning it a new array while the wizard
            // runs changes the list of ports the wizard gets next.
            ComPortUtility.COM_Port_Utility.PortNames = () => ports;
            try
            {
                Assert.Empty(WithDialogs(() => ChangeProperty(ConnectionGrid(), "Port Key", "Wizard"), f =>
                {
                    if (f.GetType().Namespace != "EggsWizard")
                        return false;
                    Button next = Find<Button>(f, "btnNext");
                    // Next three times: past the first page, the ports with the key unplugged
                    // (COM1), then with it plugged in (COM1 and COM7); COM7 is the port that came.
                    next.PerformClick();
                    // The key unplugged: the ports listed.
                    next.PerformClick();
                    // The key plugged in.
                    ports = new[] { "COM1", "COM7" };
                    next.PerformClick();
                    Find<Button>(f, "btnFinish").PerformClick();
                    return true;
                }));
            }
            finally
            {
                // The machine's port list is put back in finally, even when the wizard fails.
                ComPortUtility.COM_Port_Utility.PortNames = machine;
            }

            Assert.Equal("COM7", Config.ConfigStore.CommunicationPortKey);
            Assert.Equal("COM7", All(RootItem(ConnectionGrid())).First(i => i.Label == "Port Key").Value.ToString());
            // Set back to COM5, the port later jobs use for the key.
            Config.ConfigStore.CommunicationPortKey = "COM5";
        }

        private static GridItem RootItem(PropertyGrid grid)
        {
            // Climbs from the selected item to the grid's root, so All walks every category and
            // property.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            return root;
        }

        public static void TheCategoriesStripShowsOneCategorysVariables()
        {
            CommissioningDocument doc = OpenCommissioning();
            Table grid = Descendants(Find<TabControl>(doc, "tabPages").SelectedTab).OfType<Table>().Single();
            // The strip is found by its "Categories :" label.
            ToolStrip categories = Descendants(doc).OfType<ToolStrip>().Single(t => t.Items.OfType<ToolStripLabel>().Any(l => l.Text.Trim() == "Categories :"));

            // The relays (the 2CF's category Relays) of the user's level.
            CommissioningCommon.IVarManager vm = ((IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance).VarManager;
            // Relays are the RL_ variables of the current level or above; the list must not be
            // empty for the check to mean anything.
            List<string> relays = vm.GetVariables().Values.Where(v => v.Name.StartsWith("RL_") && v.AccessLevel >= vm.AccessLevel).Select(v => v.Name).ToList();
            Assert.NotEmpty(relays);
            categories.Items.OfType<ToolStripButton>().Single(b => b.Name == "Relays").PerformClick();
            // Filtered on Relays, RD is gone and the grid holds exactly the relays; All brings
            // back both RD and RL_FAN.
            Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") < 0 && grid.TableModel.Rows.Count == relays.Count));
            Assert.Equal(relays, grid.TableModel.Rows.Cast<Row>().Select(r => r.Cells[0].Text));

            categories.Items.OfType<ToolStripButton>().Single(b => b.Text == "All").PerformClick();
            Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") >= 0 && Row(grid, "RL_FAN") >= 0));
        }

        public static void AModelFileLoadedBringsItsBankCount()
        {
            // The model file as the source (up to the plug-in's bank count), on the Commissioning page.
            Find<RadioButton>(Home, "radTxt").PerformClick();
            // Home's model file source is chosen first, and the page opened with it.
            CommissioningDocument doc = OpenCommissioning();
            TabControl tabs = Find<TabControl>(doc, "tabPages");
            string three = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N") + ".txt");
            string one = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N") + ".txt");
            // Saved by the program: three banks, bank 2's RD 6.6, then one bank.
            while (tabs.TabCount < 3)
                BankMenu(doc, "addBank_Click", null);
            while (tabs.TabCount > 3)
                BankMenu(doc, "removeBankItem_Click", tabs.TabCount - 1);
            // 66 is RD 6.6 with one decimal; it marks bank 2 in the saved file.
            Config.ConfigStore.Banks[2].GetVardata("RD").WValue = 66;
            // Each save shows one message, so the list has one entry.
            Assert.Single(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SAVETXT").PerformClick(), f => AnswerFileDialog(f, three)));
            while (tabs.TabCount > 1)
                BankMenu(doc, "removeBankItem_Click", tabs.TabCount - 1);
            Assert.Single(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_SAVETXT").PerformClick(), f => AnswerFileDialog(f, one)));

            // One bank now: the file's three come, each with its values.
            Assert.Equal(new[] { "MessageBoxForm: Load txt Ok OK" },
                WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_LOADTXT").PerformClick(), f => AnswerFileDialog(f, three)));
            // Loaded into one bank, the file's three banks come with their values: bank 2's RD is
            // 66 again.
            Assert.Equal(new[] { 0, 1, 2 }, Config.ConfigStore.Banks.Keys.ToArray());
            Assert.Equal(66, Config.ConfigStore.Banks[2].GetVardata("RD").WValue);
            Assert.Equal(new[] { "Set0", "Set1", "Set2" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));

            // Three banks now: the file's one is kept.
            Assert.Equal(new[] { "MessageBoxForm: Load txt Ok OK" },
                WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_LOADTXT").PerformClick(), f => AnswerFileDialog(f, one)));
            // Loaded into three banks, the one-bank file leaves a single bank and tab.
            Assert.Equal(new[] { 0 }, Config.ConfigStore.Banks.Keys.ToArray());
            Assert.Equal(1, tabs.TabCount);
            File.Delete(three);
            File.Delete(one);
        }

        public static void ClosingTheCommissioningPageKeepsTheShownBanksEdits()
        {
            CommissioningDocument doc = OpenCommissioning();
            TabControl tabs = Find<TabControl>(doc, "tabPages");
            Table grid = Descendants(tabs.SelectedTab).OfType<Table>().Single();
            Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") >= 0));
            // "7.7" is RD 77 in the bank shown.
            EditCell(grid, Row(grid, "RD"), 6, "7.7");

            // The page's close button.
            Crownwood.DotNetMagic.Controls.TabbedGroups pages = (Crownwood.DotNetMagic.Controls.TabbedGroups)WorkBench.DocumentContainer.MDIManagerControl;
            Assert.True(pages.ClosePage(pages.SelectedPage));

            Assert.Null(WorkBench.DocumentContainer.Search("CommissioningIR33.Commissioning"));
            // The tab control is still held after the page closed; its selected index names the
            // bank that must keep 77.
            Assert.Equal(77, Config.ConfigStore.Banks[tabs.SelectedIndex].GetVardata("RD").WValue);
        }

        public static void UpdatesFindNothingToFetch()
        {
            // The maker's update site is not here: the command connects and disconnects, showing nothing.
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_UPDATES").PerformClick(), f => false));
        }

        /// <summary>The last job: the program closes, asking first whether to save the workspace.</summary>
        public static void ExitAsksToSaveThenClosesTheProgram()
        {
            Form main = IR33Program.Host.MainForm;
            // Makes a handler that presses the named button on the "Save project" question and
            // declines other windows.
            Func<string, Func<Form, bool>> answer = button => f =>
            {
                if (f.Text != "Save project")
                    return false;
                ShownDialogsButton(f, button).PerformClick();
                return true;
            };
            // Cancel keeps the program open.
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_EXIT").PerformClick(), answer("Cancel")));
            Assert.True(main.Visible);

            string workspace = Config.ConfigStore.File2CWPath;
            // The workspace file is deleted, so finding it again proves Yes saved it before the
            // program closed.
            File.Delete(workspace);
            Assert.Empty(WithDialogs(() => IR33Program.MenuItem("CommissioningIR33.ID_MAIN_EXIT").PerformClick(), answer("Yes")));

            Assert.True(File.Exists(workspace));
            // Closed: the main window is disposed or hidden.
            Assert.True(main.IsDisposed || !main.Visible);
        }

        /// <summary>The grid's row menu (as a right click on the rows of the variables builds it).</summary>
        private static ToolStripMenuItem RowMenu(Table grid, string path, params string[] variables)
        {
            // Climbs to the VarListCommissioningControl that owns the grid, as the row menu
            // belongs to it.
            Control list = grid;
            while (!(list is VarListCommissioningControl))
                list = list.Parent;
            // The selection is set in the private selectedVarNames, as a right click on those rows
            // would leave it.
            typeof(VarListCommissioningControl).GetField("selectedVarNames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(list, variables.ToList());
            // ShowMenu builds and returns the menu; the path is then walked by item text, e.g.
            // "Apply Setup/Cooler" takes Apply Setup then Cooler. Single throws when a step is
            // missing.
            ContextMenuStrip menu = (ContextMenuStrip)typeof(VarListCommissioningControl).GetMethod("ShowMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, null);
            ToolStripItemCollection items = menu.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path.Split('/'))
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        public static void TheRowMenuAppliesAModelsDefaultsASetupOrAnotherBank()
        {
            IR33Plugin plugin = (IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            // The key holds RD 33 in set 0 and 55 in set 1, read into two banks.
            KeyWithBanks(2, 33, 55);
            Config.ConfigStore.CommunicationPortKey = "COM5";
            Find<RadioButton>(Home, "radKey").PerformClick();
            CommissioningDocument doc = OpenCommissioning();
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnReadVar").PerformClick(), f => false));
            Table grid = Descendants(Find<TabControl>(doc, "tabPages").SelectedTab).OfType<Table>().Single();
            Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") >= 0));
            CommissioningCommon.VariableData rd = plugin.VarManager.GetVarData("RD"), st = plugin.VarManager.GetVarData("ST");
            Assert.Equal(33, rd.WriteValue);
            int stRead = st.WriteValue;

            // The model's values for RD alone: the model picked by its code.
            Assert.Empty(WithDialogs(() => RowMenu(grid, "Apply default values/Only to selected parameters", "RD").PerformClick(), f =>
            {
                if (!(f is CommissioningIR33.Commissioning.ModelSelectionForm))
                    return false;
                Find<ComboBox>(f, "cbxCode").Text = "IR330_R23";
                Find<Button>(f, "btnOk").PerformClick();
                return true;
            }));
            Assert.Equal(20, rd.WriteValue);
            Assert.Equal(stRead, st.WriteValue);

            // The 2CD's setup Cooler: ST 2.0, RD 3.0.
            RowMenu(grid, "Apply Setup/Cooler", "RD").PerformClick();
            Assert.Equal(new[] { 20, 30 }, new[] { st.WriteValue, rd.WriteValue });

            // Bank 1's values.
            RowMenu(grid, "Copy from Bank/Bank 1", "RD").PerformClick();
            Assert.Equal(55, rd.WriteValue);
            // RD takes bank 1's 55, shown once the refill is over as 5.5 in the Written column.
            Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") >= 0 && grid.TableModel.Rows[Row(grid, "RD")].Cells[6].Text == "5.5"));
        }

        /// <summary>Clicks the grid's cell (button down, up, click).</summary>
        private static void ClickCell(Table table, int row, int column)
        {
            // Down, up and click are raised in that order at the cell's centre, as a single left
            // click would raise them.
            Rectangle r = (Rectangle)typeof(Table).GetMethod("CellRect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table, new object[] { row, column });
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Table).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table, new object[] { click });
        }

        public static void AVisibilityPickedInTheGridIsWrittenToTheKey()
        {
            IR33Plugin plugin = (IR33Plugin)IR33Program.Host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance;
            KeyWithBanks(1, 30);
            Config.ConfigStore.CommunicationPortKey = "COM5";
            Find<RadioButton>(Home, "radKey").PerformClick();
            CommissioningDocument doc = OpenCommissioning();
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnReadVar").PerformClick(), f => false));
            Table grid = Descendants(Find<TabControl>(doc, "tabPages").SelectedTab).OfType<Table>().Single();
            Assert.True(IR33Program.PumpUntil(() => Filled(grid) && Row(grid, "RD") >= 0));

            // RD's written visibility F (its column after Mask and C).
            ClickCell(grid, Row(grid, "RD"), 9);
            Assert.Equal(CommissioningCommon.VariableData.VisibilityOption.F, plugin.VarManager.GetVarData("RD").WriteVisibility);
            Assert.Empty(WithDialogs(() => Find<Button>(doc, "btnWriteVar").PerformClick(), f => Destination(f, "radKey")));

            IDriver.IDriver key = ConnectKey();
            ushort visibility;
            Assert.Equal(0, key.Get_Visibility(4609, 2, 0, out visibility));
            key.Disconnect_Device(0, false);
            // After writing to the key, 2 is read back from its visibility for the F picked.
            Assert.Equal(2, visibility);
        }

        /// <summary>Types the path into the file dialog and confirms it.</summary>
        private static bool AnswerFileDialog(Form f, string path)
        {
            // The file dialog's name box is its first editable combo box; a window without one is
            // declined.
            ComboBox name = Descendants(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (name == null)
                return false;
            name.Text = path;
            // Save or Open, whichever the dialog has, confirms the path typed.
            Descendants(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            return true;
        }

        /// <summary>The controller on the serial line (protocol 1, source 2, its only set).</summary>
        private static void OnDevice(Action<IDriver.IDriver> action)
        {
            // A new driver on COM5 with protocol 1 and source type 2, the controller's settings;
            // the action runs on it, then the link is closed.
            IDriver.IDriver device = new DriverIR33.Driver();
            Assert.Equal(0, device.Set_Communication_Protocol(1));
            Assert.Equal(0, device.Connect_Device("COM5", "", 0, 0, 0, 0, 0));
            Assert.Equal(0, device.SetSourceType(2));
            action(device);
            device.Disconnect_Device(0, false);
        }

        /// <summary>Clicks the group bar's item of that tag (in its only group).</summary>
        private static void ClickGroupBarItem(int tag)
        {
            ToolBox bar = (ToolBox)((GUIEngine.WorkBench.ControlContainer.ClControlItem)WorkBench.ControlContainer.Search("CommissioningIR33.GroupBar1")).Control;
            ToolBoxTab group = bar[0];
            int index = 0;
            // Items are searched by the string of their Object, e.g. tag 8 matches the item whose
            // object is 8.
            while (Convert.ToString(group.Items[index].Object) != tag.ToString())
                index++;
            // ItemBounds and OnMouseUp are private to ToolBox; releasing the left button at the
            // item's centre opens its page, as a click would.
            Rectangle r = (Rectangle)typeof(ToolBox).GetMethod("ItemBounds", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { index });
            typeof(ToolBox).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Depth-first, each child before its own children.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control c in Descendants(child))
                    yield return c;
            }
        }
    }

    /// <summary>
    /// The IR33 plug-in (003) as the program's start loads it from its manifest beside the program,
    /// and its jobs, one after the other as the user would do them.
    /// </summary>
    [TestCaseOrderer("Tests.IR33.DeclarationOrderer", "Tests")]
    public class IR33StartTests
    {
        [Fact]
        public void TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            // The first use of Instance starts the program in its domain; Run then invokes the job
            // there and rethrows a failure with the inner exception's text, which carries the
            // assertion message back.
            IR33Program.Instance.Run(nameof(IR33Jobs.TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage));
        }

        [Fact]
        public void HomeReadsTheKeysFirmwareAndBankCount()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.HomeReadsTheKeysFirmwareAndBankCount));
        }

        [Fact]
        public void HomePicksAModelByItsCodeAndLoadsTheBanksOfItsFile()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.HomePicksAModelByItsCodeAndLoadsTheBanksOfItsFile));
        }

        [Fact]
        public void CommissioningReadsTheKeysBanksAndWritesAnEditedValueBack()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.CommissioningReadsTheKeysBanksAndWritesAnEditedValueBack));
        }

        [Fact]
        public void ReadingAKeyOfOtherBanksOffersToTakeItsBankCount()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.ReadingAKeyOfOtherBanksOffersToTakeItsBankCount));
        }

        [Fact]
        public void TheBanksAreSavedToAModelFileAndLoadedBack()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.TheBanksAreSavedToAModelFileAndLoadedBack));
        }

        [Fact]
        public void BanksAreAddedRenamedAndRemovedFromTheirTabsMenu()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.BanksAreAddedRenamedAndRemovedFromTheirTabsMenu));
        }

        [Fact]
        public void RelaysShowTheRelaysOfTheLevelAndGoToEveryBankOnClose()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.RelaysShowTheRelaysOfTheLevelAndGoToEveryBankOnClose));
        }

        [Fact]
        public void SummaryShowsEveryBanksValuesSideBySide()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.SummaryShowsEveryBanksValuesSideBySide));
        }

        [Fact]
        public void SetupsShowTheDefaultSetupOfTheLevelsVariablesAndThe2CDsSetups()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.SetupsShowTheDefaultSetupOfTheLevelsVariablesAndThe2CDsSetups));
        }

        [Fact]
        public void AccessLevelsListTheLevelsOfThe2CD()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.AccessLevelsListTheLevelsOfThe2CD));
        }

        [Fact]
        public void UploadWritesTheModelFilesBanksToTheKey()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.UploadWritesTheModelFilesBanksToTheKey));
        }

        [Fact]
        public void WritingAllToTheDeviceLeavesItsClockAlone()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.WritingAllToTheDeviceLeavesItsClockAlone));
        }

        [Fact]
        public void ExportCsvWritesEveryBanksValuesAndVisibility()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.ExportCsvWritesEveryBanksValuesAndVisibility));
        }

        [Fact]
        public void AWorkspaceSavedAsIsOpenedWithItsModelAndLevel()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.AWorkspaceSavedAsIsOpenedWithItsModelAndLevel));
        }

        [Fact]
        public void ACustomModelZipIsImportedAmongTheModels()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.ACustomModelZipIsImportedAmongTheModels));
        }

        [Fact]
        public void ThePropertyGridSetsTheAddressAndTheKeysPort()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.ThePropertyGridSetsTheAddressAndTheKeysPort));
        }

        [Fact]
        public void AboutShowsTheProgramsAndTheDriversVersions()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.AboutShowsTheProgramsAndTheDriversVersions));
        }
        [Fact]
        public void TheOnLineLampFollowsTheLinkTheDriverReports()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.TheOnLineLampFollowsTheLinkTheDriverReports));
        }
        [Fact]
        public void UploadWritesTheModelFilesFirstBankToTheDeviceWithoutItsClock()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.UploadWritesTheModelFilesFirstBankToTheDeviceWithoutItsClock));
        }

        [Fact]
        public void RestoreDefaultsPutsEveryVariableBackToItsDefault()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.RestoreDefaultsPutsEveryVariableBackToItsDefault));
        }

        [Fact]
        public void SaveWritesTheWorkspaceLastSavedAsOrRefusesWithoutAModel()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.SaveWritesTheWorkspaceLastSavedAsOrRefusesWithoutAModel));
        }

        [Fact]
        public void TheLogFileIsTheOnePicked()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.TheLogFileIsTheOnePicked));
        }

        [Fact]
        public void Open2CFLoadsTheDescriptionPickedWithItsSettings()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.Open2CFLoadsTheDescriptionPickedWithItsSettings));
        }

        [Fact]
        public void Set2CFFolderKeepsTheFolderPicked()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.Set2CFFolderKeepsTheFolderPicked));
        }

        [Fact]
        public void TheOnlineGuideAndF1ShowTheHelpPage()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.TheOnlineGuideAndF1ShowTheHelpPage));
        }

        [Fact]
        public void TheFirmwarePickedIsWrittenIntoEveryBank()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.TheFirmwarePickedIsWrittenIntoEveryBank));
        }

        [Fact]
        public void ThePortWizardGivesTheKeyThePortThatCame()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.ThePortWizardGivesTheKeyThePortThatCame));
        }

        [Fact]
        public void TheCategoriesStripShowsOneCategorysVariables()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.TheCategoriesStripShowsOneCategorysVariables));
        }

        [Fact]
        public void AModelFileLoadedBringsItsBankCount()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.AModelFileLoadedBringsItsBankCount));
        }
        [Fact]
        public void ClosingTheCommissioningPageKeepsTheShownBanksEdits()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.ClosingTheCommissioningPageKeepsTheShownBanksEdits));
        }
        [Fact]
        public void TheRowMenuAppliesAModelsDefaultsASetupOrAnotherBank()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.TheRowMenuAppliesAModelsDefaultsASetupOrAnotherBank));
        }

        [Fact]
        public void AVisibilityPickedInTheGridIsWrittenToTheKey()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.AVisibilityPickedInTheGridIsWrittenToTheKey));
        }

        [Fact]
        public void UpdatesFindNothingToFetch()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.UpdatesFindNothingToFetch));
        }
        [Fact]
        public void ExitAsksToSaveThenClosesTheProgram()
        {
            IR33Program.Instance.Run(nameof(IR33Jobs.ExitAsksToSaveThenClosesTheProgram));
        }
    }

    /// <summary>
    /// The jobs one after the other, as the user would do them: in the order they are declared.
    /// </summary>
    public class DeclarationOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            // Ordering by metadata token runs the facts in their declared order; ToList fixes that
            // order before xUnit walks it.
            return testCases.OrderBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken).ToList();
        }
    }
}
