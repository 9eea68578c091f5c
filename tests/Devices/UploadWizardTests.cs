/*
 * Each test builds a fresh host form and UploadFWControl, starts the wizard on COM3 and COM4 with
 * the MPXPro driver, and then walks its steps by clicking named buttons and answering the modal
 * dialogs those clicks open. The list seen records what happens: the port routine adds "port",
 * each step change adds "from>to", and a started upload adds "upload". Bus reads the nodes'
 * firmware straight from the wrapper, before and after a step. Firmware writes the tests' own
 * firmware files into a scratch folder, which also serves as the config home. Every wait pumps the
 * message loop, so the wizard's work can go on meanwhile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FWULibWrapper;
using MpxProUploadFW;
using MpxProUploadFW.Steps;
using Xunit;

namespace Tests.Devices
{
    /// <summary>
    /// 016's firmware-upload wizard hosted the way 004's UploadFWDocument hosts it (the port routine set
    /// before Start, Start with the configured ports, the plug-in's driver and its 2CF folder; no
    /// VarManager: the devices here need no parameter conversion), on the bus of stubs/FwuLibBus
    /// (fwulib.ini: nodes 1, 2 on hardware 150 and 5 on 151). Earlier uploads of the process stay on
    /// the bus, so the firmware files are made from the firmware the nodes have now.
    /// </summary>
    public class UploadWizardTests : IDisposable
    {
        /// <summary>
        /// Holds the firmware files and, through XDG_CONFIG_HOME, whatever the wizard writes under
        /// the config home; the parameter test looks for a temp file there.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), "fwwizard-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so that Dispose can restore the variable, since the environment is shared by every
        /// test of the process.
        /// </summary>
        private readonly string savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly Form form = new Form { Size = new System.Drawing.Size(720, 680) };
        private readonly UploadFWControl wizard = new UploadFWControl();
        private readonly List<string> seen = new List<string>();
        /// <summary>
        /// Handed to the wizard by the port routine on each call; one test sets it to COM0 so that
        /// opening the port fails.
        /// </summary>
        private string port = "COM3";

        public UploadWizardTests()
        {
            NativeStandIns.Load();
            Directory.CreateDirectory(temp);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", temp);
            wizard.Dock = DockStyle.Fill;
            wizard.AutoScrollMinSize = new System.Drawing.Size(600, 600);
            form.Controls.Add(wizard);
            // Answer skips this host form by reference when it looks for dialogs.
            form.Show();
            // Set before Start; each call is recorded before the port is handed over.
            wizard.UpdatePortRoutine = delegate { seen.Add("port"); wizard.PortRS485 = port; };
            string folder = Path.GetDirectoryName(new Uri(typeof(UploadFWControl).Assembly.CodeBase).LocalPath);
            wizard.Start("COM3", "COM4", null, new DriverMPXPro.Driver(), Path.Combine(folder, "CommissioningMPXPro", "2CF"));
            // Subscribed after Start, so seen holds only what the test itself causes.
            wizard.OnBeforeStep += (from, to) => seen.Add(from + ">" + to);
            wizard.OnStartUpload += delegate { seen.Add("upload"); };
            // Lets the messages queued while starting be handled before the first test step.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Disposing the form removes the wizard; DoEvents handles the messages that follow
            // before the environment is restored and the folder deleted.
            form.Dispose();
            Application.DoEvents();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfigHome);
            Directory.Delete(temp, true);
        }

        // ---- the bus and the firmware files ----

        /// <summary>The firmware of nodes 1, 2 and 5 as the bus has them now.</summary>
        private static Dictionary<int, int> Bus()
        {
            // Read through the wrapper, apart from the wizard, so that a test can compare the
            // nodes before and after an upload.
            var fw = new Dictionary<int, int>();
            // The MPXPro nodes answer on their own protocols only.
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Set_Communication_Protocol(PROTOCOLS.SERIAL_RS485_MPXPRO));
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Connect_Device("COM3"));
            foreach (int address in new[] { 1, 2, 5 })
            {
                node_info node;
                // fw_version is kept as an int such as 205, which the wizard shows as 2.5 (205/100
                // = 2, 205%100 = 5).
                Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Get_Node_info(address, out node));
                fw[address] = (int)node.fw_version;
            }
            // Disconnected before returning, so the wrapper holds no connection when the wizard
            // next uses the bus.
            Wrapper.Disconnect_Device();
            return fw;
        }

        /// <summary>
        /// Writes the shape the wizard reads: a header line, fw=version, the hw lines (the callers
        /// end each with a newline), one from= line per version it upgrades, and then the data
        /// lines.
        /// </summary>
        private string Firmware(int version, string hw, IEnumerable<int> from)
        {
            var text = new StringBuilder("FWU FIRMWARE\nfw=" + version + "\n" + hw);
            // Distinct, since nodes may share a version: from {205, 205} writes a single from=205.
            foreach (int f in from.Distinct())
                text.Append("from=" + f + "\n");
            for (int i = 0; i < 1000; i++) // long enough that the upload is still running at the wizard's first polls
                text.AppendFormat("S113{0:X4}00000000000000000000000000000000EC\n", i * 16);
            string path = Path.Combine(temp, "mpxpro_" + version + ".fwp");
            File.WriteAllText(path, text.ToString());
            return path;
        }

        /// <summary>A firmware newer than every node, for both hardware types, upgrading what they have.</summary>
        private string NewerFirmware(out int version)
        {
            Dictionary<int, int> bus = Bus();
            // One above the highest node: with nodes at 205, 205 and 306, the file is 307 and
            // lists from=205 and from=306.
            version = bus.Values.Max() + 1;
            return Firmware(version, "hw=150,MPXPRO full\nhw=151,MPXPRO light\n", bus.Values);
        }

        // ---- driving the wizard as a user does ----

        private Control Step { get { return wizard.Controls[0]; } }

        /// <summary>
        /// Depth first, each control before its children, so Find and List search the whole current
        /// step however its panels nest.
        /// </summary>
        private static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        private T Find<T>(string name) where T : Control
        {
            // First throws when the step has no such control, which fails the test at once.
            return All(Step).OfType<T>().First(c => c.Name == name);
        }

        /// <summary>
        /// Looked up anew on each use, since each step holds its own list.
        /// </summary>
        private ListView List { get { return All(Step).OfType<ListView>().First(); } }

        private string[] Rows()
        {
            // A row is the item's text followed by its other columns, joined by spaces, such as
            // "001 2.5 150 Yes".
            return List.Items.Cast<ListViewItem>()
                .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)))
                .ToArray();
        }

        private static void WaitFor(Func<bool> condition, string what)
        {
            // Up to 120 seconds; each round pumps messages and then sleeps 10 ms, so that work the
            // wizard posts to this thread can run.
            DateTime end = DateTime.Now.AddSeconds(120);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "waited in vain for: " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Answers the next dialog that <paramref name="match"/> recognises, once it shows.</summary>
        private void Answer(Func<Form, bool> match, Action<Form> answer)
        {
            // The handler removes itself before answering, so it answers one dialog only, even
            // when its click opens another modal loop. It must be registered before the click that
            // opens the dialog, because that click blocks until the dialog closes, and meanwhile
            // only the dialog's loop raises Idle.
            EventHandler idle = null;
            idle = delegate
            {
                // A dialog is matched only once it is visible, and never the host form.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible && match(f));
                if (dialog == null)
                    return;
                Application.Idle -= idle;
                answer(dialog);
            };
            Application.Idle += idle;
        }

        private static Button Button(Form dialog, string text)
        {
            // The & of a keyboard mnemonic is dropped, so "&Yes" matches "Yes".
            return dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text);
        }

        private void ChooseFirmware(string path)
        {
            // The file dialog: the file name typed into its name box, then Open.
            Answer(f => f.Controls.OfType<Button>().Any(b => b.Text == "Open"), dialog =>
            {
                // The name box is taken as the first combo box whose text has no "*." pattern,
                // which the filter box shows.
                dialog.Controls.OfType<ComboBox>().First(c => !c.Text.Contains("*.")).Text = path;
                Button(dialog, "Open").PerformClick();
            });
            // The handler is already in place when btnBrowse opens the file dialog, as Answer
            // requires.
            Find<Button>("btnBrowse").PerformClick();
        }

        private void Next()
        {
            // DoEvents lets the wizard change steps before the caller looks at Step.
            Find<Button>("btnNext").PerformClick();
            Application.DoEvents();
        }

        private void Scan(string firmware)
        {
            ChooseFirmware(firmware);
            Next();
            // The check on ScanControl together with an enabled Next covers both the step change
            // and the end of the scan.
            WaitFor(() => Step is ScanControl && Find<Button>("btnNext").Enabled, "the scan to end");
        }

        private void Check(string address)
        {
            // First throws if no row has that address.
            List.Items.Cast<ListViewItem>().First(i => i.Text == address).Checked = true;
            Application.DoEvents();
        }

        private void AddManually(string address)
        {
            Answer(f => f is AddManually, dialog =>
            {
                // The address is chosen in the dialog's first combo box and then added with
                // btnAdd.
                dialog.Controls.OfType<ComboBox>().First().SelectedItem = address;
                ((Button)dialog.Controls["btnAdd"]).PerformClick();
            });
            Find<Button>("btnAddManually").PerformClick();
        }

        /// <summary>Nodes 1 and 5 selected, 9 (no node on the bus) added by hand, the upload confirmed.</summary>
        private void Upload(string firmware)
        {
            Scan(firmware);
            Next();
            Check("001");
            Check("005");
            AddManually("9");
            Next();
            // The confirmation is matched by its Yes button and registered before btnStartUpload
            // is clicked.
            Answer(f => f.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == "Yes"), dialog => Button(dialog, "Yes").PerformClick());
            Find<Button>("btnStartUpload").PerformClick();
            // The upload is over once Next is enabled again.
            WaitFor(() => Find<Button>("btnNext").Enabled, "the upload to end");
        }

        // ---- one test per step ----

        [Fact]
        public void ChosenFirmwareFileShowsItsVersionAndHardware()
        {
            // 306 is shown as 3.6: 306/100 = 3 and 306%100 = 6.
            ChooseFirmware(Firmware(306, "hw=150,MPXPRO full\nhw=151,MPXPRO light\n", new[] { 205 }));

            Assert.Equal(StepsEnum.SelectFW, wizard.CurrentStep);
            Assert.Equal("Firmware version : 3.6", Find<Label>("lblFWVersion").Text);
            Assert.Equal("150 - MPXPRO full", Find<Label>("lblHW1").Text);
            Assert.Equal("151 - MPXPRO light", Find<Label>("lblHW2").Text);
            Assert.EndsWith("mpxpro_306.fwp", Find<TextBox>("txtFilename").Text);
            Assert.True(Find<Button>("btnNext").Enabled);
            Assert.True(wizard.CanClose());
        }

        [Fact]
        public void ScanListsTheNodesOfTheBusAndStopsByItself()
        {
            // Read before the scan, so the expected rows use the versions the bus has now.
            Dictionary<int, int> bus = Bus();
            int version;
            Scan(NewerFirmware(out version));

            // The port routine runs once, as the wizard leaves SelectFW, and before the change to
            // Scan is recorded.
            Assert.Equal(new[] { "port", "SelectFW>Scan" }, seen);
            Assert.Equal(new[]
            {
                "001 " + (bus[1] / 100) + "." + (bus[1] % 100) + " 150 Yes",
                "002 " + (bus[2] / 100) + "." + (bus[2] % 100) + " 150 Yes",
                "005 " + (bus[5] / 100) + "." + (bus[5] % 100) + " 151 Yes",
            }, Rows());
            Assert.Equal("Idle.", Find<Label>("lblScan").Text);
            Assert.EndsWith("Cycle 3/3", Find<Label>("lblScanStatus").Text);
            // Once the scan has run, the wizard refuses to close.
            Assert.False(wizard.CanClose());
        }

        [Fact]
        public void DevicesAreSelectedAndOneAddedByHand()
        {
            int version;
            Scan(NewerFirmware(out version));
            Next();
            Check("001");
            AddManually("9");

            Assert.Equal(StepsEnum.SelectDevice, wizard.CurrentStep);
            // The node added by hand comes after the scanned ones, though no node 9 answers on the
            // bus.
            Assert.Equal(new[] { "001", "002", "005", "009" }, List.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal(new[] { "001", "009" }, List.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Text));
            // The count covers the checked nodes, scanned and manual alike: 001 and 009.
            Assert.Equal("Current selected 2 items", Find<Label>("lblSel").Text);
            UploadLogic.DeviceInfo manual = ((StepControl)Step).Logic.Devices[9];
            Assert.True(manual.ManualAdded && manual.userSelected);
            Assert.True(Find<Button>("btnNext").Enabled);
        }

        [Fact]
        public void UploadGivesTheSelectedNodesTheFilesFirmware()
        {
            // Node 2 is not selected, so it must keep this version.
            int node2 = Bus()[2];
            int version;
            Upload(NewerFirmware(out version));

            Assert.Equal(StepsEnum.Upload, wizard.CurrentStep);
            Assert.Contains("upload", seen);
            Assert.Equal("Idle.", Find<Label>("lblUpload").Text);
            // Three devices: nodes 1 and 5, and node 9 added by hand.
            Assert.Equal("Selected 3 devices", Find<Label>("lblSelDevices").Text);
            Dictionary<int, int> bus = Bus();
            Assert.Equal(version, bus[1]);
            Assert.Equal(version, bus[5]);
            Assert.Equal(node2, bus[2]);

            // Node 9 (added by hand) is not on the bus: the library ends the upload with
            // NODE_REJECTED, which the poll reports as a failure, not as an upload still running.
            UploadLogic logic = ((StepControl)Step).Logic;
            // The logic is run again directly, outside the wizard's steps, to see how node 9 ends.
            Assert.True(logic.Upload2Start());
            int progress;
            bool ok;
            // The loop stops on the first failed poll or at 100 percent.
            do
                ok = logic.GetUploadStatus(out progress);
            while (ok && progress < 100);
            // Reset runs before the asserts, so the logic is reset even when one of them fails.
            logic.Reset();
            Assert.False(ok);
            Assert.Equal(100, progress);
        }

        [Fact]
        public void VerifyScanShowsEachNodeBeforeAndAfter()
        {
            Dictionary<int, int> before = Bus();
            int version;
            Upload(NewerFirmware(out version));
            Next();
            // The verify scan is over once Previous is enabled on the VerifyControl step.
            WaitFor(() => Step is VerifyControl && Find<Button>("btnPrevious").Enabled, "the verify scan to end");

            Func<int, string> shown = fw => (fw / 100) + "." + (fw % 100);
            // Each row gives the address, the versions before and after, the hardware and the
            // result; node 9, never seen on the bus, shows 0.0, "-" and 0.
            Assert.Equal(new[]
            {
                "001 " + shown(before[1]) + " " + shown(version) + " 150 Updated!",
                "002 " + shown(before[2]) + " " + shown(before[2]) + " 150 Not selected",
                "005 " + shown(before[5]) + " " + shown(version) + " 151 Updated!",
                "009 0.0 - 0 Not updated",
            }, Rows());
            Assert.EndsWith("Cycle 3/3", Find<Label>("lblScanStatus").Text);
            Assert.False(wizard.CanClose());
        }

        // ---- the rules and error paths the steps rest on ----

        [Fact]
        public void FileThatIsNoFirmwareCannotBeChosen()
        {
            string notFirmware = Path.Combine(temp, "notes.fwp");
            // Without the header line and the data lines that Firmware writes, the wizard rejects
            // the file, although its fw and hw lines look right.
            File.WriteAllText(notFirmware, "fw=206\nhw=150\n");
            ChooseFirmware(notFirmware);

            Assert.Equal("Unable to read file.", Find<Label>("lblFWVersion").Text);
            // The name box is cleared and Next stays disabled, so the wizard cannot leave the
            // step.
            Assert.Equal("", Find<TextBox>("txtFilename").Text);
            Assert.False(Find<Button>("btnNext").Enabled);
        }

        [Fact]
        public void PortThatCannotBeOpenedKeepsTheWizardOnTheFirstStep()
        {
            ChooseFirmware(Firmware(306, "hw=150,MPXPRO full\n", new[] { 205 }));
            // Set after the file is chosen; the port routine hands COM0 to the wizard when Next is
            // clicked.
            port = "COM0";
            string message = null;
            // The error box is matched by its OK button, and its title is kept to check the
            // message.
            Answer(f => f.Controls.OfType<Button>().Any(b => b.Text == "OK"), dialog =>
            {
                message = dialog.Text;
                Button(dialog, "OK").PerformClick();
            });
            Next();

            Assert.Equal(StepsEnum.SelectFW, wizard.CurrentStep);
            Assert.Equal("COM0", wizard.PortRS485);
            // Only the port routine ran; no step change was recorded.
            Assert.Equal(new[] { "port" }, seen);
            Assert.Equal("Invalid COM port", message);
        }

        [Fact]
        public void NodeWithNewerFirmwareThanTheFileCannotBeSelected()
        {
            Dictionary<int, int> bus = Bus();
            // Ordering by value picks the nodes with the lowest and the highest firmware; the test
            // needs the two to differ.
            int lowest = bus.OrderBy(n => n.Value).First().Key;
            int highest = bus.OrderBy(n => n.Value).Last().Key;
            Assert.True(bus[highest] > bus[lowest]);
            // A file of the lowest firmware on the bus: updating the newest node would be a downgrade.
            Scan(Firmware(bus[lowest], "hw=150,MPXPRO full\nhw=151,MPXPRO light\n", bus.Values));
            Next();
            // The newest node is checked first; the wizard leaves it unchecked, so only the lowest
            // stays checked.
            Check(highest.ToString("000"));
            Check(lowest.ToString("000"));

            Assert.Equal(new[] { lowest.ToString("000") }, List.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Text));
            Assert.False(((StepControl)Step).Logic.Devices[highest].userSelected);
        }

        /// <summary>
        /// Node 2 (2.5, hardware 150) and a file of 2.6 that upgrades only 2.4: its parameters are
        /// to be saved first (with the 2CFs of 2.5 and 2.6 in the folder, through the plug-in's
        /// VarManager), but the controller stand-in answers at address 1 only.
        /// </summary>
        [Fact]
        public void NodeWhoseParametersCannotBeReadIsNotUpdated()
        {
            // The 2CFs made below are for 2.5 and 2.6 on hardware 150, so node 2 must still be at
            // 205.
            Dictionary<int, int> bus = Bus();
            Assert.Equal(205, bus[2]);
            string shipped = Path.Combine(Path.GetDirectoryName(new Uri(typeof(UploadFWControl).Assembly.CodeBase).LocalPath), "CommissioningMPXPro", "2CF");
            string folder = Path.Combine(temp, "2CF");
            Directory.CreateDirectory(folder);
            // Each of the three shipped 2.5 files is copied and also written as a 2.6 file, with
            // only the FWVer attribute changed from 25 to 26.
            foreach (string ext in new[] { ".2cf", ".2cd", ".2ct" })
            {
                string sample = File.ReadAllText(Path.Combine(shipped, "mpxpro_25_150" + ext));
                File.WriteAllText(Path.Combine(folder, "mpxpro_25_150" + ext), sample);
                File.WriteAllText(Path.Combine(folder, "mpxpro_26_150" + ext), sample.Replace("FWVer=\"25\"", "FWVer=\"26\""));
            }
            var f2cf = new File2CFHelper.HighLevel.File2CF();
            var f2cd = new File2CFHelper.HighLevel.File2CD();
            var f2ct = new File2CFHelper.HighLevel.File2CT();
            Assert.True(f2cf.Load(Path.Combine(folder, "mpxpro_25_150.2cf")) && f2cd.Load(Path.Combine(folder, "mpxpro_25_150.2cd")) && f2ct.Load(Path.Combine(folder, "mpxpro_25_150.2ct")));
            DriverMPXPro.Driver driver = new DriverMPXPro.Driver();
            // Started again, now with the VarManager and the scratch 2CF folder in place of the
            // constructor's null and shipped folder.
            wizard.Start("COM3", "COM4", new CommissioningMPXPro.VarManager(f2cf, f2cd, f2ct, "en", driver), driver, folder);
            Application.DoEvents();

            // The file upgrades only 2.4, so node 2 at 2.5 is listed as not compatible but can
            // still be checked.
            Scan(Firmware(206, "hw=150,MPXPRO full\n", new[] { 204 }));
            Next();
            Assert.Equal("No", List.Items.Cast<ListViewItem>().First(i => i.Text == "002").SubItems[3].Text);
            Check("002");
            Next();
            string message = null;
            // The handler for the failure box is registered only after Yes is clicked, so it
            // cannot take the confirmation and waits for the next dialog with OK.
            Answer(f => f.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == "Yes"), dialog =>
            {
                Button(dialog, "Yes").PerformClick();
                Answer(f => f.Controls.OfType<Button>().Any(b => b.Text == "OK"), failed =>
                {
                    message = failed.Text;
                    Button(failed, "OK").PerformClick();
                });
            });
            Find<Button>("btnStartUpload").PerformClick();
            // message is set only by the answer to the failure box.
            WaitFor(() => message != null, "the upload to stop");

            Assert.Equal("Save Pars Failed", message);
            // The node keeps 205, and the config home holds no temp file for node 2.
            Assert.Equal(205, Bus()[2]);
            Assert.False(File.Exists(Path.Combine(temp, "PRIBERO", "temp", "MpxPro", "2.tmp")));
        }

        [Fact]
        public void NodeOfOtherHardwareIsNotCompatibleAndWarnedAbout()
        {
            Dictionary<int, int> bus = Bus();
            // For hardware 150 only: node 5 (151) is not compatible, and no 2CF describes it.
            Scan(Firmware(bus.Values.Max() + 1, "hw=150,MPXPRO full\n", new[] { bus[1], bus[2] }));

            Assert.EndsWith(" 150 Yes", Rows()[0]);
            Assert.EndsWith(" 151 No", Rows()[2]);
            Next();
            // After Next, the fifth column reads "No info" for node 5 and "Ok" for node 1.
            Assert.Equal("No info", List.Items[2].SubItems[4].Text);
            Assert.Equal("Ok", List.Items[0].SubItems[4].Text);
            Assert.True(Find<Label>("lblWarning").Visible);
        }
    }
}
