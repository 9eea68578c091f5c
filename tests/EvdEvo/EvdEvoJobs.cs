using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningCommon;
using CommissioningEvdEvo;
using CommissioningEvdEvo.HomePage;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.DocumentContainer;
using static CommissioningEvdEvo.Config;

namespace Tests.EvdEvo
{
    /// <summary>The jobs the tests run in the started program's domain.</summary>
    public partial class EvdEvoProgram
    {
        private EvdEvoPlugin EvdEvo
        {
            get { return (EvdEvoPlugin)host.PluginManager.AvailablePlugins[Plugin].Instance; }
        }

        /// <summary>The foreground context, and the Home page's type and visibility, once started.</summary>
        public string[] Started()
        {
            return started;
        }

        private string[] Home()
        {
            IDocumentItem home = host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".Home");
            return new[] { host.GUIEngine.WorkBench.ForegroundContext, home == null ? "" : home.Document.GetType().FullName, home == null ? "" : ((Control)home.Document).Visible.ToString() };
        }

        private HomePageDocument HomePage
        {
            get { return (HomePageDocument)host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".Home").Document; }
        }

        /// <summary>
        /// The user gives the serial port of the RS485 line (the machine's ports: portNames) and the
        /// device's address in the property grid, then chooses RS485 as the source on Home: the
        /// device's firmware and hardware are read. The source, the firmware text Home shows, and
        /// the status bar's.
        /// </summary>
        public string[] HomeFromRs485(string[] portNames, string port, int address)
        {
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            Application.DoEvents();
            ComPortUtility.COM_Port_Utility.PortNames = () => portNames;
            ChangeProperty(EvdEvoPlugin.PROPPORTRS485, new CustomComboProperty(port, ConfigStore.GetCOMPorts()));
            ChangeProperty(EvdEvoPlugin.PROPADDRESS, address);
            Find<RadioButton>(HomePage, "radDirectRs485").PerformClick();
            Application.DoEvents();
            return new[] { ConfigStore.DataSource.ToString(), Find<Label>(HomePage, "lblFW").Text, StatusText(Plugin + ".FW") };
        }

        /// <summary>
        /// With RS485 as the source the user opens the Commissioning page (Modules, Setup device):
        /// the link comes up (reported by the driver library's callback), everything is read. The
        /// user types a new value of variable in its Written cell, writes all, and the page reads
        /// the device back. Whether all was read, the on-line lamp's text, the variable's status
        /// once edited, then its Read and Written cells.
        /// </summary>
        public string[] CommissioningReadEditWriteReadBack(string variable, string value)
        {
            MenuItem(Plugin + ".ID_MOD_COMMISSIONING").PerformClick();
            IVarManager vars = EvdEvo.VarManager;
            bool read = PumpUntil(() => vars.GetVariables().Values.All(v => v.ReadStatus == VariableData.ReadStatusOption.OK));
            string lamp = Find<Control>(host.MainForm, Plugin + ".onLineControl").Controls.OfType<Label>().Single().Text;
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Single();
            Find<TabControl>(host.MainForm, "tabPages").SelectedIndex = 1;
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);

            EditCell(grid, variable, 6, value);
            string edited = vars.GetVarData(variable).WriteStatus.ToString();
            Find<Button>(host.MainForm, "btnWriteVar").PerformClick();
            // Read back: the value written is the device's again.
            PumpUntil(() => vars.GetVarData(variable).WriteStatus == VariableData.WriteStatusOption.OK);
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            return new[] { read.ToString(), lamp, edited, Cell(grid, variable, 4), Cell(grid, variable, 6) };
        }

        /// <summary>
        /// On the Commissioning page, all read, the user types a new value of variable in its Written
        /// cell and chooses the toolbar's Read: the page reads the device again. The Written cell
        /// once typed, then once read.
        /// </summary>
        public string[] CommissioningToolbarRead(string variable, string value)
        {
            Control grid = CommissioningAllRead(variable);
            EditCell(grid, variable, 6, value);
            string edited = Cell(grid, variable, 6);

            ToolBarItem(Plugin + ".ID_VAR_READ").PerformClick();

            PumpUntil(() => RowOf(Table(grid), variable) >= 0 && Cell(grid, variable, 6) != value);
            return new[] { edited, Cell(grid, variable, 6) };
        }

        /// <summary>
        /// The Commissioning page (Modules, Setup device) once all is read, its Configuration tab
        /// showing the variable: its grid.
        /// </summary>
        private Control CommissioningAllRead(string variable)
        {
            MenuItem(Plugin + ".ID_MOD_COMMISSIONING").PerformClick();
            IVarManager vars = EvdEvo.VarManager;
            PumpUntil(() => vars.GetVariables().Values.All(v => v.ReadStatus == VariableData.ReadStatusOption.OK));
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Single();
            Find<TabControl>(host.MainForm, "tabPages").SelectedIndex = 1;
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            return grid;
        }

        /// <summary>
        /// The user opens a workspace (EVD Evolution, Open workspace...) and picks the file in the
        /// file dialog. The workspace's file name and the setups then known.
        /// </summary>
        public string[] OpenWorkspace(string file)
        {
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            MenuItem(Plugin + ".ID_MAIN_OPEN_WS").PerformClick();
            Application.DoEvents();
            return new[] { System.IO.Path.GetFileName(ConfigStore.File2CWPath), string.Join(", ", ConfigStore.Setups.Keys.OrderBy(k => k)) };
        }

        /// <summary>The user types the file's path in a file dialog and accepts it.</summary>
        private static void AnswerFileDialog(Form dialog, string file)
        {
            Descendants(dialog).OfType<ComboBox>().Single(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox)).Text = file;
            Descendants(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        private ToolStripMenuItem MenuItem(string name)
        {
            return All(host.MainForm.MainMenuStrip.Items).Single(i => i.Name == name);
        }

        private static IEnumerable<ToolStripMenuItem> All(ToolStripItemCollection items)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (ToolStripMenuItem child in All(item.DropDownItems))
                    yield return child;
            }
        }

        private static GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table Table(Control grid)
        {
            return grid.Controls.OfType<GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table>().Single();
        }

        private static int RowOf(GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table table, string variable)
        {
            int name = table.GetInternalIndex(0);
            for (int i = 0; i < table.TableModel.Rows.Count; i++)
                if (table.TableModel.Rows[i].Cells[name].Text == variable)
                    return i;
            return -1;
        }

        /// <summary>The text of a variable's cell in the column at that position as added.</summary>
        private static string Cell(Control grid, string variable, int column)
        {
            GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table table = Table(grid);
            return table.TableModel.Rows[RowOf(table, variable)].Cells[table.GetInternalIndex(column)].Text;
        }

        /// <summary>The user double-clicks the cell, types the text and presses Enter.</summary>
        private static void EditCell(Control grid, string variable, int column, string text)
        {
            GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table table = Table(grid);
            Type type = typeof(GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table);
            System.Drawing.Rectangle r = (System.Drawing.Rectangle)type.GetMethod("CellRect", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(table, new object[] { RowOf(table, variable), table.GetInternalIndex(column) });
            System.Drawing.Point p = new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                Mouse(table, step, p, 1);
            foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDoubleClick" })
                Mouse(table, step, p, 2);
            table.Controls.OfType<TextBox>().Single(b => b.Visible).Text = text;
            Message msg = Message.Create(table.Handle, 0x100, (System.IntPtr)(int)Keys.Enter, System.IntPtr.Zero);
            Keys key = Keys.Enter;
            type.GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, new object[] { msg, key });
            Application.DoEvents();
        }

        /// <summary>The user clicks the check box (as its mouse click raises Click).</summary>
        private static void Click(CheckBox box)
        {
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });
        }

        private static void Mouse(Control control, string step, System.Drawing.Point p, int clicks)
        {
            typeof(Control).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0) });
        }

        /// <summary>
        /// The user has given the RS485 line's device address in the property grid, gives the tLAN
        /// port and chooses tLAN as the source on Home (its device answers at address 1). The
        /// source, the firmware text Home shows, and the address the property grid then shows.
        /// </summary>
        public string[] HomeFromTlan(string port, int rs485Address)
        {
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            Application.DoEvents();
            ChangeProperty(EvdEvoPlugin.PROPADDRESS, rs485Address);
            ChangeProperty(EvdEvoPlugin.PROPPORTTLAN, new CustomComboProperty(port, ConfigStore.GetCOMPorts()));
            Find<RadioButton>(HomePage, "radDirectTLan").PerformClick();
            Application.DoEvents();
            return new[] { ConfigStore.DataSource.ToString(), Find<Label>(HomePage, "lblFW").Text, EvdEvo.PropertyGrid.GetPropertyValue(EvdEvoPlugin.PROPADDRESS).ToString() };
        }

        /// <summary>
        /// With the RS485 line's port and address given, the user opens Upload (group bar), picks
        /// a model file, uploads it and chooses RS485 as the destination. The page's message, and
        /// the cell of the device at address then read back from the device.
        /// </summary>
        public string[] UploadToRs485(string file, string port, int address, int cell)
        {
            return Upload(file, EvdEvoPlugin.PROPPORTRS485, port, address, "radRs485", 1, address, cell);
        }

        /// <summary>
        /// On Home the user gives the port (property portProperty) and the RS485 line's address,
        /// opens Upload (group bar), picks a model file, uploads it and chooses the destination
        /// (its radio button). The page's message, and the cell then read back from the device
        /// through protocol at deviceAddress.
        /// </summary>
        private string[] Upload(string file, string portProperty, string port, int address, string destination, ushort protocol, int deviceAddress, int cell)
        {
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            ChangeProperty(portProperty, new CustomComboProperty(port, ConfigStore.GetCOMPorts()));
            ChangeProperty(EvdEvoPlugin.PROPADDRESS, address);
            ClickGroupBarItem(6);
            Control upload = (Control)host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".Upload").Document;
            Find<ComboBox>(upload, "cbxTxtPath").Text = file;
            WhenShown<DeviceDestinationSelection>(d =>
            {
                Find<RadioButton>(d, destination).PerformClick();
                Find<Button>(d, "btnContinue").PerformClick();
            });
            Find<Button>(upload, "btnUpload").PerformClick();
            Application.DoEvents();
            return new[] { Find<Label>(upload, "lblAdvice").Text, DeviceCell(protocol, port, deviceAddress, cell).ToString() };
        }

        /// <summary>
        /// With the RS485 line's port and address given, the user picks a model file as the source
        /// on Home (Device Model Template, then the file), opens the Commissioning page and writes
        /// all, choosing RS485 as the destination. The written status of the variable, and the
        /// device's cell then read back from the device.
        /// </summary>
        public string[] ModelWrittenToRs485(string file, string port, int address, string variable, int cell)
        {
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            Application.DoEvents();
            ChangeProperty(EvdEvoPlugin.PROPPORTRS485, new CustomComboProperty(port, ConfigStore.GetCOMPorts()));
            ChangeProperty(EvdEvoPlugin.PROPADDRESS, address);
            ModelOnCommissioning(file);
            WhenShown<DeviceDestinationSelection>(d =>
            {
                Find<RadioButton>(d, "radRs485").PerformClick();
                Find<Button>(d, "btnContinue").PerformClick();
            });
            Find<Button>(host.MainForm, "btnWriteVar").PerformClick();
            Application.DoEvents();
            return new[] { EvdEvo.VarManager.GetVarData(variable).WriteStatus.ToString(), DeviceCell(port, address, cell).ToString() };
        }

        /// <summary>The Summary page (group bar): each variable with the value to write.</summary>
        public string[] Summary()
        {
            ClickGroupBarItem(4);
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Summary.VarListSummaryControl>().Single();
            PumpUntil(() => Table(grid).TableModel.Rows.Count == EvdEvo.VarManager.GetVarCount());
            return Table(grid).TableModel.Rows.Cast<GUIEngine.WorkBench.ControlContainer.ListTable.Models.Row>()
                .Select(r => r.Cells[0].Text + "=" + r.Cells[1].Text).ToArray();
        }

        /// <summary>
        /// The Setups page (group bar): the setups on its bar; the user chooses one, and its
        /// variables are listed with their values.
        /// </summary>
        public string[] Setups(string setup)
        {
            ClickGroupBarItem(5);
            ToolStrip bar = Find<ToolStrip>(host.MainForm, "tsCategories");
            // The page fills its bar once shown (its own timer).
            PumpUntil(() => bar.Items.Count > 1);
            string[] setups = bar.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            ToolStripItem chosen = bar.Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == setup);
            if (chosen == null)
                return setups;
            chosen.PerformClick();
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Setups.VarListSetupControl>().Single();
            PumpUntil(() => Table(grid).TableModel.Rows.Count == ConfigStore.Setups[setup].GetVarList().Count);
            return setups.Concat(Table(grid).TableModel.Rows.Cast<GUIEngine.WorkBench.ControlContainer.ListTable.Models.Row>()
                .Select(r => r.Cells[0].Text + "=" + r.Cells[4].Text)).ToArray();
        }

        /// <summary>The Access levels page (group bar): its levels, each with its number.</summary>
        public string[] AccessLevels()
        {
            ClickGroupBarItem(3);
            ListView levels = Descendants(host.MainForm).OfType<ListView>().First(l => l.Visible && l.Columns.Count == 3);
            return levels.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
        }

        /// <summary>
        /// With RS485 as the source, the Synoptic page (group bar): a cell of the device has been
        /// changed on the device itself; the user runs the page until it shows that value, then
        /// stops it. Whether it did, and the texts of the page's items.
        /// </summary>
        public string[] Synoptic(string port, int address, int cell, uint value, string shown)
        {
            SetDeviceCell(port, address, cell, value);
            ClickGroupBarItem(8);
            Control sinoptic = Find<Control>(host.MainForm, "sinoptic");
            Click(Find<CheckBox>(host.MainForm, "chkRun"));
            bool run = PumpUntil(() => Descendants(sinoptic).Any(c => c.Text == shown));
            Click(Find<CheckBox>(host.MainForm, "chkStop"));
            Application.DoEvents();
            return new[] { run.ToString() }.Concat(Descendants(sinoptic).Where(c => c.Text != "").Select(c => c.Text)).ToArray();
        }

        /// <summary>
        /// On the Synoptic page (group bar) stopped, the user double-clicks the picture with the
        /// middle button, without and then with the file allow.edit beside the program. Edit mode
        /// each time, and whether the file was still there after.
        /// </summary>
        public string[] SynopticEditMode()
        {
            ClickGroupBarItem(8);
            CommissioningCommon.Sinoptic.Sinoptic sinoptic = Find<CommissioningCommon.Sinoptic.Sinoptic>(host.MainForm, "sinoptic");
            MethodInfo doubleClick = typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
            MouseEventArgs middle = new MouseEventArgs(MouseButtons.Middle, 2, 5, 5, 0);
            string allow = System.IO.Path.Combine(Application.StartupPath, "allow.edit");
            doubleClick.Invoke(sinoptic, new object[] { middle });
            bool without = sinoptic.EditMode;
            System.IO.File.WriteAllText(allow, "");
            try
            {
                doubleClick.Invoke(sinoptic, new object[] { middle });
                return new[] { without.ToString(), sinoptic.EditMode.ToString(), System.IO.File.Exists(allow).ToString() };
            }
            finally
            {
                System.IO.File.Delete(allow);
                sinoptic.EditMode = false;
            }
        }

        /// <summary>The Upload FW page (group bar): the firmware-upload wizard's first step.</summary>
        public string[] UploadFirmware()
        {
            ClickGroupBarItem(7);
            Control page = (Control)host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".UploadFW").Document;
            return Descendants(page).Where(c => c.Visible && (c is Label || c is RadioButton) && c.Text != "").Select(c => c.Text).ToArray();
        }

        /// <summary>
        /// On the Upload FW page (group bar) the user picks a firmware file newer than the bus's
        /// nodes (the bus of the firmware-upload library's stand-in), scans the bus on the RS485
        /// port, selects the node at address, starts the upload and confirms it, then exits the
        /// wizard. The upload step's status, whether the node then has the file's firmware, and
        /// the wizard's step after Exit.
        /// </summary>
        public string[] UploadFirmwareToNode(string folder, int address)
        {
            ClickGroupBarItem(7);
            Control page = (Control)host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".UploadFW").Document;
            MpxProUploadFW.UploadFWControl wizard = Descendants(page).OfType<MpxProUploadFW.UploadFWControl>().Single();
            Func<string, Control> step = name => Descendants(wizard.Controls[0]).First(c => c.Name == name);
            Descendants(wizard).OfType<RadioButton>().Single(r => r.Text == "Rs485 (Front Connector)").PerformClick();
            Dictionary<int, int> bus = Bus(new[] { 1, 2, 5 });
            int version = bus.Values.Max() + 1;
            string firmware = System.IO.Path.Combine(folder, "mpxpro_" + version + ".fwp");
            System.IO.File.WriteAllText(firmware, "FWU FIRMWARE\nfw=" + version + "\nhw=150,MPXPRO full\nhw=151,MPXPRO light\n"
                + string.Concat(bus.Values.Distinct().Select(f => "from=" + f + "\n")) + "S113000000000000000000000000000000000000EC\n");
            WhenShown<Form>(f => AnswerFileDialog(f, firmware));
            ((Button)step("btnBrowse")).PerformClick();
            Application.DoEvents();
            ((Button)step("btnNext")).PerformClick();
            PumpUntil(() => wizard.CurrentStep == MpxProUploadFW.Steps.StepsEnum.Scan && step("btnNext").Enabled);
            ((Button)step("btnNext")).PerformClick();
            Application.DoEvents();
            Descendants(wizard.Controls[0]).OfType<ListView>().First().Items.Cast<ListViewItem>().First(i => i.Text == address.ToString("000")).Checked = true;
            Application.DoEvents();
            ((Button)step("btnNext")).PerformClick();
            Application.DoEvents();
            WhenShown<Form>(f => Descendants(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick());
            ((Button)step("btnStartUpload")).PerformClick();
            PumpUntil(() => step("btnNext").Enabled);
            string[] uploaded = { wizard.CurrentStep.ToString(), step("lblUpload").Text, (Bus(new[] { address })[address] == version).ToString() };
            // Exit: back to the first step, where the page can be left.
            Descendants(wizard.Controls[0]).OfType<Button>().Single(b => b.Text == "Exit").PerformClick();
            Application.DoEvents();
            return uploaded.Concat(new[] { wizard.CurrentStep.ToString() }).ToArray();
        }

        /// <summary>The firmware of the bus's nodes at those addresses, as the upload library reads them.</summary>
        private static Dictionary<int, int> Bus(int[] addresses)
        {
            Dictionary<int, int> fw = new Dictionary<int, int>();
            // On the protocol the wizard uses (the bus's MPXPro nodes answer on it).
            FWULibWrapper.Wrapper.Set_Communication_Protocol(FWULibWrapper.PROTOCOLS.SERIAL_RS485_MPXPRO);
            FWULibWrapper.Wrapper.Connect_Device("COM1");
            foreach (int address in addresses)
            {
                FWULibWrapper.node_info node;
                FWULibWrapper.Wrapper.Get_Node_info(address, out node);
                fw[address] = (int)node.fw_version;
            }
            FWULibWrapper.Wrapper.Disconnect_Device();
            return fw;
        }

        /// <summary>
        /// The user chooses the folder of the descriptions (EVD Evolution, 2CF folder...): in the
        /// folder dialog, the folder of that name under the tree's first node (My Computer), then
        /// OK. The folder then set.
        /// </summary>
        public string Set2CFFolder(string folder)
        {
            WhenShown<Form>(f =>
            {
                TreeView tree = Descendants(f).OfType<TreeView>().Single();
                tree.Nodes[0].Expand();
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == folder);
                Application.DoEvents();
                Descendants(f).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            });
            MenuItem(Plugin + ".ID_MAIN_SET_2CF_DIR").PerformClick();
            Application.DoEvents();
            return ConfigStore.File2CFDefaultDir;
        }

        /// <summary>
        /// With a model file as the source, the user closes the Commissioning page's tab (its
        /// close button), then opens Home (Modules). The plug-in's pages after each.
        /// </summary>
        public string[] CloseCommissioningTab(string file)
        {
            ModelOnCommissioning(file);
            Crownwood.DotNetMagic.Controls.TabbedGroups tabs = (Crownwood.DotNetMagic.Controls.TabbedGroups)host.GUIEngine.WorkBench.DocumentContainer.MDIManagerControl;
            tabs.ClosePage(tabs.SelectedPage);
            Application.DoEvents();
            Func<string> pages = () => string.Join(", ", host.GUIEngine.WorkBench.DocumentContainer.Documents().Where(d => d.Context == Plugin).Select(d => d.Name));
            string closed = pages();
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            Application.DoEvents();
            return new[] { closed, pages() };
        }

        /// <summary>
        /// The user gives the address in the property grid and answers the warnings with OK. The
        /// warnings' texts, and the address then kept.
        /// </summary>
        public string[] Address(int address)
        {
            List<string> warnings = new List<string>();
            for (int i = 0; i < 2; i++)
                WhenShown<Form>(f =>
                {
                    warnings.Add(f.Text);
                    Descendants(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "OK").PerformClick();
                });
            ChangeProperty(EvdEvoPlugin.PROPADDRESS, address);
            answers.Clear();
            return warnings.Concat(new[] { ConfigStore.CommunicationAddress.ToString() }).ToArray();
        }

        /// <summary>
        /// The user saves the workspace under a new name (Save workspace as...), then opens it again:
        /// the workspace's file name once saved as, then the tool's own entries it holds, as the open file reads them.
        /// </summary>
        public string[] SaveWorkspaceAsAndOpen(string file)
        {
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            MenuItem(Plugin + ".ID_MAIN_SAVEAS").PerformClick();
            Application.DoEvents();
            string saved = System.IO.Path.GetFileName(ConfigStore.File2CWPath);
            OpenWorkspace(file);
            return new[] { saved }.Concat(ConfigStore.File2CW.Customs.Values.Select(c => c.App + "." + c.Name + "=" + c.Value).OrderBy(c => c)).ToArray();
        }

        /// <summary>
        /// The user saves the workspace as file (Save workspace as...), opens it from the toolbar
        /// (Open workspace, the file picked in the file dialog), and after the file has gone saves
        /// the workspace (Save workspace), which asks for no file. The workspace's file name once
        /// opened, and whether Save wrote the file again.
        /// </summary>
        public string[] SaveWorkspaceAfterOpeningItFromToolbar(string file)
        {
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            MenuItem(Plugin + ".ID_MAIN_SAVEAS").PerformClick();
            Application.DoEvents();
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            ToolBarItem(Plugin + ".ID_TB_OPEN").PerformClick();
            Application.DoEvents();
            string opened = System.IO.Path.GetFileName(ConfigStore.File2CWPath);
            System.IO.File.Delete(file);
            MenuItem(Plugin + ".ID_MAIN_SAVE").PerformClick();
            Application.DoEvents();
            return new[] { opened, System.IO.File.Exists(file).ToString() };
        }

        /// <summary>The plug-in's folder beside the program.</summary>
        public string PluginFolder()
        {
            return EvdEvo.LocalPath;
        }

        private ToolStripItem ToolBarItem(string name)
        {
            return Descendants(host.MainForm).OfType<ToolStrip>().Where(s => !(s is MenuStrip))
                .SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Name == name);
        }

        /// <summary>
        /// On the Commissioning page the user opens a description (EVD Evolution, Open 2CF...) and
        /// picks the file: the pages but Home close, and the variables are the file's. The
        /// description's file name, the pages then open and the number of variables.
        /// </summary>
        public string[] Open2CF(string file)
        {
            MenuItem(Plugin + ".ID_MOD_COMMISSIONING").PerformClick();
            Application.DoEvents();
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            MenuItem(Plugin + ".ID_MAIN_OPEN_2CF").PerformClick();
            Application.DoEvents();
            string pages = string.Join(", ", host.GUIEngine.WorkBench.DocumentContainer.Documents().Where(d => d.Context == Plugin).Select(d => d.Name));
            return new[] { System.IO.Path.GetFileName(ConfigStore.File2CFPath), pages, EvdEvo.VarManager.GetVarCount().ToString() };
        }

        /// <summary>
        /// The user chooses the log file (EVD Evolution, Log file...): a new file typed in the file
        /// dialog. The log file then set.
        /// </summary>
        public string LogFile(string file)
        {
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            MenuItem(Plugin + ".ID_CHANGE_LOG_FILENAME").PerformClick();
            Application.DoEvents();
            return ConfigStore.LogFilename;
        }

        /// <summary>
        /// With a model file as the source, the user types a new value of the variable on the
        /// Commissioning page, then chooses Restore defaults. The value to write before and after.
        /// </summary>
        public string[] RestoreDefaults(string file, string variable, string value)
        {
            ModelOnCommissioning(file);
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Single();
            Find<TabControl>(host.MainForm, "tabPages").SelectedIndex = 1;
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            EditCell(grid, variable, 6, value);
            IVarManager vars = EvdEvo.VarManager;
            string edited = vars.VarToShow(vars.GetVarData(variable), false, (int)vars.GetVarData(variable).WriteValue);
            MenuItem(Plugin + ".ID_RESTORE_DEFAULTS").PerformClick();
            Application.DoEvents();
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            return new[] { edited, vars.VarToShow(vars.GetVarData(variable), false, (int)vars.GetVarData(variable).WriteValue) };
        }

        /// <summary>
        /// The user opens EVD Evolution help, Help: the help window opens (its browser shows the
        /// plug-in's help page, which the browser here cannot read back); then, on Home, the
        /// toolbar's Help and F1. The windows' titles, and the help page with whether it is there.
        /// </summary>
        public string[] HelpWindows()
        {
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            MenuItem(Plugin + ".ID_MAIN_GUIDAINLINEA").PerformClick();
            Application.DoEvents();
            List<string> shown = Application.OpenForms.OfType<HelpContainingForm>().Select(f => f.Text).ToList();
            foreach (HelpContainingForm f in Application.OpenForms.OfType<HelpContainingForm>().ToList())
                f.Close();
            ToolBarItem(Plugin + ".ID_TB_HELP").PerformClick();
            typeof(Control).GetMethod("OnHelpRequested", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(HomePage, new object[] { new HelpEventArgs(System.Drawing.Point.Empty) });
            Application.DoEvents();
            shown.AddRange(Application.OpenForms.OfType<HelpContainingForm>().Select(f => f.Text));
            foreach (HelpContainingForm f in Application.OpenForms.OfType<HelpContainingForm>().ToList())
                f.Close();
            string page = ((CommissioningCommon.Help)typeof(EvdEvoPlugin).GetField("help", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(EvdEvo)).GetDefaultPage();
            shown.Add(System.IO.Path.GetFileName(page) + " " + System.IO.File.Exists(page));
            return shown.ToArray();
        }

        /// <summary>
        /// The commands that have nothing to do in this plug-in, on the Commissioning page:
        /// Connect, Disconnect (toolbar), Updates (help menu). The page then in front.
        /// </summary>
        public string NoOpCommands()
        {
            MenuItem(Plugin + ".ID_MOD_COMMISSIONING").PerformClick();
            Application.DoEvents();
            foreach (string id in new[] { "ID_CON_CONNECT", "ID_CON_DISCONNECT" })
                ToolBarItem(Plugin + "." + id).PerformClick();
            MenuItem(Plugin + ".ID_MAIN_UPDATES").PerformClick();
            Application.DoEvents();
            return host.GUIEngine.WorkBench.DocumentContainer.Selected(Plugin).Name;
        }

        /// <summary>
        /// The user chooses Exit and answers Cancel to the question whether to save the project.
        /// The question's title and text, and whether the program's window is still open.
        /// </summary>
        public string[] ExitCancelled()
        {
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            Application.DoEvents();
            List<string> asked = new List<string>();
            WhenShown<Form>(f =>
            {
                asked.Add(f.Text);
                asked.AddRange(Descendants(f).OfType<Label>().Select(l => l.Text).Where(t => t != ""));
                Descendants(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Cancel").PerformClick();
            });
            MenuItem(Plugin + ".ID_MAIN_EXIT").PerformClick();
            Application.DoEvents();
            return asked.Concat(new[] { (host.MainForm.Visible && !host.MainForm.IsDisposed).ToString() }).ToArray();
        }

        /// <summary>
        /// The user chooses Wizard as the tLAN port in the property grid: with the key unplugged
        /// the machine has the ports before; plugged in, also the port. The wizard's steps, Next
        /// after each, Finish at the end. The titles of the steps seen, the tLAN port then set
        /// and the one the grid shows.
        /// </summary>
        public string[] TlanPortWizard(string[] before, string port)
        {
            List<string> steps = new List<string>();
            WhenShown<Form>(wizard =>
            {
                Button next = Find<Button>(wizard, "btnNext");
                steps.Add(wizard.Text);
                ComPortUtility.COM_Port_Utility.PortNames = () => before;
                next.PerformClick();
                steps.Add(Find<Label>(wizard, "lblStep").Text);
                next.PerformClick();
                steps.Add(Find<Label>(wizard, "lblStep").Text);
                ComPortUtility.COM_Port_Utility.PortNames = () => before.Concat(new[] { port }).ToArray();
                next.PerformClick();
                steps.Add(Find<Label>(wizard, "lblStep").Text);
                Find<Button>(wizard, "btnFinish").PerformClick();
            });
            ChangeProperty(EvdEvoPlugin.PROPPORTTLAN, new CustomComboProperty(EvdEvoPlugin.WIZARD, ConfigStore.GetCOMPorts()));
            return steps.Concat(new[] { ConfigStore.CommunicationPortTLAN, EvdEvo.PropertyGrid.GetPropertyValue(EvdEvoPlugin.PROPPORTTLAN).ToString() }).ToArray();
        }

        /// <summary>
        /// The user imports a custom model (EVD Evolution, Import custom model...): the zip picked
        /// in the file dialog. The custom models then known, and the firmware versions the
        /// property grid offers.
        /// </summary>
        public string[] ImportCustomModel(string zip)
        {
            WhenShown<Form>(f => AnswerFileDialog(f, zip));
            MenuItem(Plugin + ".ID_MAIN_OPEN_CUSTOM_MODEL").PerformClick();
            Application.DoEvents();
            string custom = System.IO.Path.Combine(EvdEvo.LocalPath, "TXT", "Custom");
            string[] models = System.IO.Directory.Exists(custom) ? System.IO.Directory.GetFiles(custom).Select(System.IO.Path.GetFileName).ToArray() : new string[0];
            return models.Concat(EvdEvo.FWManager.GetFWList()).ToArray();
        }

        /// <summary>
        /// With the workspace's values, the user picks another firmware in the property grid: each
        /// variable then out of its range is asked again (the value typed is the range's minimum).
        /// Then the firmware before is picked again. The variables asked for, the description
        /// then loaded, and the one loaded once the firmware before is picked again.
        /// </summary>
        public string[] SwitchFirmware(string firmware)
        {
            string previous = EvdEvo.PropertyGrid.GetPropertyValue(EvdEvoPlugin.PROPFIRMWARE).ToString();
            List<string> asked = new List<string>();
            for (int i = 0; i < 4; i++)
                WhenShown<CommissioningMPXPro.VarEditMinMax>(edit =>
                {
                    asked.Add(edit.Text);
                    Find<TextBox>(edit, "txtVal").Text = Find<Label>(edit, "lblMin").Text;
                    Find<Button>(edit, "btnOk").PerformClick();
                });
            ChangeProperty(EvdEvoPlugin.PROPFIRMWARE, new CustomComboProperty(firmware, EvdEvo.FWManager.GetFWList()));
            string switched = System.IO.Path.GetFileName(ConfigStore.File2CFPath);
            answers.Clear();
            for (int i = 0; i < 4; i++)
                WhenShown<CommissioningMPXPro.VarEditMinMax>(edit =>
                {
                    Find<TextBox>(edit, "txtVal").Text = Find<Label>(edit, "lblMin").Text;
                    Find<Button>(edit, "btnOk").PerformClick();
                });
            ChangeProperty(EvdEvoPlugin.PROPFIRMWARE, new CustomComboProperty(previous, EvdEvo.FWManager.GetFWList()));
            answers.Clear();
            return asked.Concat(new[] { switched, System.IO.Path.GetFileName(ConfigStore.File2CFPath) }).ToArray();
        }

        /// <summary>
        /// With the RS485 line's address given, the user gives the tLAN port, opens Upload (group
        /// bar), picks a model file, uploads it and chooses tLAN as the destination. The page's
        /// message, and the cell of the device on the tLAN line (at its address, 1) read back.
        /// </summary>
        public string[] UploadToTlan(string file, string port, int rs485Address, int cell)
        {
            return Upload(file, EvdEvoPlugin.PROPPORTTLAN, port, rs485Address, "radTLan", 7, 1, cell);
        }

        /// <summary>
        /// With a model file as the source, on the Commissioning page the user types a new value of
        /// the variable and saves the model file (EVD Evolution, Save model file...) as file; then
        /// types another value and loads the file saved (toolbar, Load model file). The messages'
        /// titles, the file's line for the cell at address, and the value to write then.
        /// </summary>
        public string[] SaveAndLoadModelFile(string source, string file, string variable, string saved, string other, int address)
        {
            ModelOnCommissioning(source);
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Single();
            Find<TabControl>(host.MainForm, "tabPages").SelectedIndex = 1;
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            EditCell(grid, variable, 6, saved);
            List<string> shown = new List<string>();
            Action<Form> ok = f =>
            {
                shown.Add(f.Text);
                Descendants(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "OK").PerformClick();
            };
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            WhenShown<Form>(ok);
            MenuItem(Plugin + ".ID_MAIN_SAVETXT").PerformClick();
            Application.DoEvents();
            shown.Add(System.IO.File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith(address + "=")));
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            EditCell(grid, variable, 6, other);
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            WhenShown<Form>(ok);
            ToolBarItem(Plugin + ".ID_TB_LOADTXT").PerformClick();
            Application.DoEvents();
            IVarManager vars = EvdEvo.VarManager;
            shown.Add(vars.VarToShow(vars.GetVarData(variable), false, (int)vars.GetVarData(variable).WriteValue));
            return shown.ToArray();
        }

        /// <summary>
        /// With a model file as the source (its values are the defaults), on the Commissioning
        /// page the user types new values (edits: name=value), right-clicks the variable's row
        /// and applies the default values to the selected parameters, then applies the setup,
        /// then the default values to all parameters. The shown values to write of the variables
        /// after each step.
        /// </summary>
        public string[] DefaultsAndSetupOnTheModel(string file, string[] edits, string variable, string setup, params string[] shown)
        {
            ModelOnCommissioning(file);
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Single();
            Find<TabControl>(host.MainForm, "tabPages").SelectedIndex = 1;
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            foreach (string edit in edits)
            {
                EditCell(grid, edit.Split('=')[0], 6, edit.Split('=')[1]);
                PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            }
            List<string> values = new List<string> { string.Join(" ", shown.Select(Shown)) };
            RowMenu(grid, variable, "Apply default values", "Only to selected parameters");
            values.Add(string.Join(" ", shown.Select(Shown)));
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            RowMenu(grid, variable, "Apply Setup", setup);
            values.Add(string.Join(" ", shown.Select(Shown)));
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            RowMenu(grid, variable, "Apply default values", "To all parameters");
            values.Add(string.Join(" ", shown.Select(Shown)));
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            return values.ToArray();
        }

        /// <summary>
        /// With RS485 as the source the Commissioning page has read the device; the user
        /// right-clicks the variable's row, applies the default values to all parameters and
        /// picks the model by its code in the dialog. The variable's shown value to write before
        /// and after.
        /// </summary>
        public string[] DefaultsFromAModel(string variable, string code)
        {
            Control grid = CommissioningAllRead(variable);
            string before = Shown(variable);
            WhenShown<CommissioningEvdEvo.Commissioning.ModelSelectionForm>(f =>
            {
                ComboBox codes = Find<ComboBox>(f, "cbxCode");
                codes.SelectedIndex = codes.Items.Cast<object>().ToList().FindIndex(i => i.ToString().Contains(code));
                Find<Button>(f, "btnOk").PerformClick();
            });
            RowMenu(grid, variable, "Apply default values", "To all parameters");
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            return new[] { before, Shown(variable) };
        }

        /// <summary>
        /// With a model file as the source, on the Commissioning page's parameters the user clicks
        /// the category's button, then All. Whether the category bar is enabled, and its texts;
        /// then the variables listed after each click (by name).
        /// </summary>
        public string[] Categories(string file, string category)
        {
            ModelOnCommissioning(file);
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Single();
            TabControl tabs = Find<TabControl>(host.MainForm, "tabPages");
            tabs.SelectedIndex = 1;
            ToolStrip bar = Find<ToolStrip>(host.MainForm, "tsCategories");
            PumpUntil(() => bar.Items.Count > 2 && Table(grid).TableModel.Rows.Count > 0);
            List<string> shown = new List<string> { bar.Enabled + ": " + string.Join(", ", bar.Items.Cast<ToolStripItem>().Select(i => i.Text)) };
            foreach (string text in new[] { category, "All" })
            {
                bar.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
                List<string> filtered = EvdEvo.VarManager.CurrentFilter.GetFiltered() ?? EvdEvo.VarManager.GetVariables().Keys.ToList();
                Func<string> names = () => string.Join(", ", Table(grid).TableModel.Rows.Cast<GUIEngine.WorkBench.ControlContainer.ListTable.Models.Row>().Select(r => r.Cells[Table(grid).GetInternalIndex(0)].Text).OrderBy(n => n));
                PumpUntil(() => names() == string.Join(", ", filtered.OrderBy(n => n)));
                shown.Add(names());
            }
            return shown.ToArray();
        }

        /// <summary>A cell of the device changed on the device itself (with a driver of its own).</summary>
        public void SetDeviceCell(string port, int address, int cell, uint value)
        {
            IDriver.IDriver driver = new DriverEvdEvo.Driver();
            driver.Set_Communication_Protocol(1);
            driver.Connect_Device(port, "", 0, 0, (uint)address, 0, 0);
            driver.Set_Current_ConfigSet(0);
            driver.Set_VariableEx(cell, 16, 0, 16, false, value);
            driver.Disconnect_Device((uint)address, false);
        }

        /// <summary>The variable's value to write as shown.</summary>
        private string Shown(string variable)
        {
            IVarManager vars = EvdEvo.VarManager;
            return vars.VarToShow(vars.GetVarData(variable), false, (int)vars.GetVarData(variable).WriteValue);
        }

        /// <summary>
        /// The user right-clicks the variable's row (it is selected and the grid's menu shows)
        /// and clicks the item at that path of the menu.
        /// </summary>
        private static void RowMenu(Control grid, string variable, params string[] path)
        {
            GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table table = Table(grid);
            System.Drawing.Rectangle r = (System.Drawing.Rectangle)typeof(GUIEngine.WorkBench.ControlContainer.ListTable.Models.Table).GetMethod("CellRect", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(table, new object[] { RowOf(table, variable), table.GetInternalIndex(0) });
            System.Drawing.Point p = new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(table, new object[] { new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0) });
            // The menu the right click showed (the grid makes it anew each time).
            ContextMenuStrip menu = (ContextMenuStrip)grid.GetType().GetMethod("ShowMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            ToolStripItemCollection items = menu.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>The user opens EVD Evolution help, About: the window's texts.</summary>
        public string[] About()
        {
            MenuItem(Plugin + ".ID_MAIN_ABOUT").PerformClick();
            Application.DoEvents();
            AboutForm about = Application.OpenForms.OfType<AboutForm>().Single();
            string[] texts = new[] { about.Text }.Concat(Descendants(about).OfType<Label>().Select(l => l.Text)).ToArray();
            about.Close();
            return texts;
        }

        /// <summary>
        /// The user picks a model file as the source on Home, opens the Commissioning page, types a
        /// new value of variable in its Written cell and writes all to the model file. The file's
        /// line for the cell at address.
        /// </summary>
        public string ModelEditedAndWrittenBack(string file, string variable, string value, int address)
        {
            ModelOnCommissioning(file);
            Control grid = Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Single();
            Find<TabControl>(host.MainForm, "tabPages").SelectedIndex = 1;
            PumpUntil(() => RowOf(Table(grid), variable) >= 0);
            EditCell(grid, variable, 6, value);
            WhenShown<DeviceDestinationSelection>(d =>
            {
                Find<RadioButton>(d, "radModel").PerformClick();
                Find<Button>(d, "btnContinue").PerformClick();
            });
            Find<Button>(host.MainForm, "btnWriteVar").PerformClick();
            Application.DoEvents();
            return System.IO.File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith(address + "="));
        }

        /// <summary>
        /// On Home the user chooses the model source and picks the file, then opens the
        /// Commissioning page (Modules, Setup device).
        /// </summary>
        private void ModelOnCommissioning(string file)
        {
            MenuItem(Plugin + ".ID_MOD_HOME").PerformClick();
            Application.DoEvents();
            Find<RadioButton>(HomePage, "radTxt").PerformClick();
            WhenShown<Form>(f => AnswerFileDialog(f, file));
            Find<Button>(HomePage, "btnFilename").PerformClick();
            Application.DoEvents();
            MenuItem(Plugin + ".ID_MOD_COMMISSIONING").PerformClick();
            PumpUntil(() => Descendants(host.MainForm).OfType<CommissioningEvdEvo.Commissioning.VarListCommissioningControl>().Any());
        }

        /// <summary>A cell of the device, read with a driver of its own once the program has let go of it.</summary>
        private static uint DeviceCell(string port, int address, int cell)
        {
            return DeviceCell(1, port, address, cell);
        }

        /// <summary>As DeviceCell, through the protocol given (1 RS485, 7 tLAN).</summary>
        private static uint DeviceCell(ushort protocol, string port, int address, int cell)
        {
            IDriver.IDriver driver = new DriverEvdEvo.Driver();
            uint value;
            driver.Set_Communication_Protocol(protocol);
            driver.Connect_Device(port, "", 0, 0, (uint)address, 0, 0);
            driver.Set_Current_ConfigSet(0);
            driver.Get_VariableEx(cell, 16, 0, 16, false, out value);
            driver.Disconnect_Device((uint)address, false);
            return value;
        }

        /// <summary>The user clicks the item of the group bar that has that tag.</summary>
        private void ClickGroupBarItem(int tag)
        {
            GUIEngine.Toolbox.ToolBox bar = (GUIEngine.Toolbox.ToolBox)((ClControlItem)host.GUIEngine.WorkBench.ControlContainer.Search(Plugin + ".GroupBar1")).Control;
            int index = 0;
            while (bar.SelectedTab.Items[index].Object.ToString() != tag.ToString())
                index++;
            System.Drawing.Rectangle r = (System.Drawing.Rectangle)typeof(GUIEngine.Toolbox.ToolBox).GetMethod("ItemBounds", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { index });
            System.Drawing.Point p = new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            Mouse(bar, "OnMouseDown", p, 1);
            Mouse(bar, "OnMouseUp", p, 1);
            Application.DoEvents();
        }

        private string StatusText(string name)
        {
            StatusStrip strip = (StatusStrip)((IControlItem_StatusStrip)host.GUIEngine.WorkBench.ControlContainer.Search("GLOBAL.StatusStrip1")).StatusStripControl;
            return strip.Items[name].Text;
        }

        /// <summary>
        /// A property of the plug-in's property grid changed as the user does: the grid's value,
        /// then its change event.
        /// </summary>
        private void ChangeProperty(string name, object value)
        {
            PropertyGrid grid = (PropertyGrid)((ClControlItem)host.GUIEngine.WorkBench.ControlContainer.Search(Plugin + ".PropertyConnection")).Control;
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            GridItem item = Items(root).First(g => g.PropertyDescriptor != null && g.PropertyDescriptor.Name == name);
            object old = item.Value;
            item.PropertyDescriptor.SetValue(grid.SelectedObject, value);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
            Application.DoEvents();
        }

        private static IEnumerable<GridItem> Items(GridItem parent)
        {
            foreach (GridItem item in parent.GridItems)
            {
                yield return item;
                foreach (GridItem child in Items(item))
                    yield return child;
            }
        }
    }
}
