/*
 * xUnit tests that drive the EvdEvo plug-in through one shared EvdEvoProgram: each test calls a
 * job on it that clicks through the program's pages and returns the texts and values it saw, then
 * checks that Unexpected() is empty and compares those strings. Most jobs that touch the device
 * first go Home through RS485 on COM1 at address 1, so the connection they rely on is set up again
 * in every test. Tests that need a model file get a fresh temporary copy of the shipped template
 * from ModelFile, with only the named cells rewritten. In model files the value is stored times
 * ten, so "8196=77" is a superheat set point of 7.7 K and cell 4 on the device.
 */
using System.Linq;
using CommissioningCommon;
using Xunit;

namespace Tests.EvdEvo
{
    /// <summary>
    /// The tests share one program instance, so each test sets up the connection or files it needs
    /// rather than relying on an earlier test.
    /// </summary>
    public class EvdEvoTests
    {
        [Fact]
        public void TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            // Instance is the same object in every test, so what an earlier job leaves open or
            // loaded can still be there when this one starts.
            EvdEvoProgram program = EvdEvoProgram.Instance;

            string[] home = program.Started();

            // Unexpected() must come back empty: anything it lists fails the test before the job's
            // own results are checked.
            Assert.Equal(new string[0], program.Unexpected());
            // The plug-in's name, the type of the document the start opened, then "True".
            Assert.Equal(new[] { EvdEvoProgram.Plugin, "CommissioningEvdEvo.HomePage.HomePageDocument", "True" }, home);
        }

        [Fact]
        public void HomeReadsTheDevicesFirmwareThroughRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Both ports are offered and COM1 is picked at address 1; the result is the connection
            // kind, the firmware template line and the firmware the device reports.
            string[] home = program.HomeFromRs485(new[] { "COM3", "COM1" }, "COM1", 1);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Rs485", "Current Firmware template: 1.2 (latest)", "V.12 " }, home);
        }

        [Fact]
        public void CommissioningReadsAllThenWritesAnEditedValueAndReadsItBack()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // Reads all, edits SH_SET to 12.5, writes it and reads it back.
            string[] job = program.CommissioningReadEditWriteReadBack("SH_SET", "12.5");

            Assert.Equal(new string[0], program.Unexpected());
            // Read all done, the connection shown as on line, the row marked Modified after the
            // edit, the edited text and the value read back from the device.
            Assert.Equal(new[] { "True", "On line", VariableData.WriteStatusOption.Modified.ToString(), "12.5", "12.5" }, job);
        }

        [Fact]
        public void TheToolbarsReadOnTheCommissioningPageReadsTheDeviceAgain()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);
            // Leaves 12.5 on the device, so the toolbar's read below has a known value to bring
            // back over the 7.0 edit.
            program.CommissioningReadEditWriteReadBack("SH_SET", "12.5");

            string[] job = program.CommissioningToolbarRead("SH_SET", "7.0");

            Assert.Equal(new string[0], program.Unexpected());
            // First the unwritten 7.0, then 12.5 once the toolbar has read the device again.
            Assert.Equal(new[] { "7.0", "12.5" }, job);
        }

        [Fact]
        public void ChoosingTlanKeepsTheAddressGivenForRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Address 5 is given for RS485 and is still shown after switching to TLAN.
            string[] home = program.HomeFromTlan("COM2", 5);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "TLAN", "Current Firmware template: 1.2 (device) (latest)", "5" }, home);
        }

        [Fact]
        public void UploadWritesAModelFilesValuesToTheDeviceThroughRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // The device's own address, and a superheat set point of 7.7 K.
            string file = ModelFile("8192=1", "8196=77");

            string[] upload = program.UploadToRs485(file, "COM1", 1, 4);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Uploading process completed successfully.", "77" }, upload);
        }

        [Fact]
        public void CommissioningWritesAModelsValuesToTheDeviceThroughRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // The device's own address, and a superheat set point of 8.8 K.
            string file = ModelFile("8192=1", "8196=88");

            // After the model's values are written, the SH_SET row is marked NotWrittenForReadback
            // and cell 4 holds 88, which is 8.8 K.
            string[] written = program.ModelWrittenToRs485(file, "COM1", 1, "SH_SET", 4);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { VariableData.WriteStatusOption.NotWrittenForReadback.ToString(), "88" }, written);
        }

        [Fact]
        public void CommissioningWritesAnEditedValueIntoTheModelFile()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // With no cells given, the copy is the template unchanged.
            string file = ModelFile();

            // Returns the model file's line for address 8196 after SH_SET is edited to 9.9 and
            // written into the file.
            string line = program.ModelEditedAndWrittenBack(file, "SH_SET", "9.9", 8196);

            Assert.Equal(new string[0], program.Unexpected());
            // 9.9 is stored times ten: 99.
            Assert.Equal("8196=99", line);
        }

        /// <summary>A copy of the shipped model template with these cells changed (address=value).</summary>
        private static string ModelFile(params string[] cells)
        {
            // A new GUID on every call means each test gets its own file and the shipped template
            // is never written.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EVD0S_R12-" + System.Guid.NewGuid().ToString("N") + ".hex");
            // The template comes from the plug-in folder next to the test binaries, under
            // TXT/TXT_32.
            string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, EvdEvoProgram.Plugin, "TXT", "TXT_32", "EVD0S_R12.hex"));
            foreach (string cell in cells)
                lines = lines.Select(l => l.Split('=')[0] == cell.Split('=')[0] ? cell : l).ToArray();
            System.IO.File.WriteAllLines(file, lines);
            // The caller owns the temporary file; no test here deletes it.
            return file;
        }

        [Fact]
        public void SummaryListsEveryVariableWithItsValueToWrite()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Summary returns one "NAME=value" entry for each variable the plug-in defines.
            string[] summary = program.Summary();

            Assert.Equal(new string[0], program.Unexpected());
            // Sixteen variables, the same count the Categories test finds under All.
            Assert.Equal(16, summary.Length);
            Assert.Contains("ALARM_DELAY=300", summary);
        }

        [Fact]
        public void SetupsShowsTheSetupsOfTheDefaultsAndEachOnesValues()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Picks the named setup and returns the list's heading, the setups offered, the
            // setup's name and its values.
            string[] setups = program.Setups("Low superheat");

            Assert.Equal(new string[0], program.Unexpected());
            // The "Low superheat" setup holds refrigerant R404A, SH_SET 6.0 and LOWSH_THR 3.0.
            Assert.Equal(new[] { "Setups :", "Default", "Low superheat", "R404A", "SH_SET=6.0", "LOWSH_THR=3.0" }, setups);
        }

        [Fact]
        public void AccessLevelsListsTheLevelsOfTheDefaults()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            string[] levels = program.AccessLevels();

            Assert.Equal(new string[0], program.Unexpected());
            // Each level's name followed by its number.
            Assert.Equal(new[] { "Manufacturer 1", "Service 2", "User 3" }, levels);
        }

        [Fact]
        public void SynopticShowsTheDevicesValuesWhileRunning()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // The Synoptic job below reads the device on COM1 address 1, so that connection has to
            // be made first.
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // The PID gain set to 23.4 on the device.
            string[] synoptic = program.Synoptic("COM1", 1, 6, 234, "23.4");

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal("True", synoptic[0]);
            // The job's result also holds the texts the synoptic shows, and this item's label must
            // be one of them.
            Assert.Contains("PID proportional gain", synoptic);
        }

        [Fact]
        public void SynopticEditModeOpensOnlyWithTheAllowEditFile()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // Returns whether edit mode opened without the allow-edit file, with it, and with it
            // again after that.
            string[] edit = program.SynopticEditMode();

            Assert.Equal(new string[0], program.Unexpected());
            // Refused without the file; open with it, which serves once.
            Assert.Equal(new[] { "False", "True", "False" }, edit);
        }

        [Fact]
        public void UploadFirmwareStartsTheWizardWithTheRs485AndTlanPorts()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Returns the texts of the firmware wizard's first page.
            string[] wizard = program.UploadFirmware();

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Contains("Select Firmware to upload", wizard);
            Assert.Contains("Rs485 (Front Connector)", wizard);
            Assert.Contains("TLan (Rear Connector)", wizard);
        }

        [Fact]
        public void AddressZeroIsWarnedOnceAndKeptWhenTheUserAgreesOneAbove200Refused()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // Address 0 asks for a warning; the job agrees, so 0 is kept.
            string[] address = program.Address(0);
            // This runs after the call above, so the address already in place when 300 is refused
            // is the 0 just kept.
            string[] refused = program.Address(300);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Warning. Broadcast/Invalid adddress!", "0" }, address);
            // The refusal message, with the address still 0.
            Assert.Equal(new[] { "Invalid Address", "0" }, refused);
        }

        [Fact]
        public void AboutShowsThePluginsAndItsDriversVersions()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Returns the texts of the About window.
            string[] about = program.About();

            Assert.Equal(new string[0], program.Unexpected());
            // One line for the plug-in's version and one for its VPM driver's.
            Assert.Contains("PRIBERO EvdEvo Manager Version 1.0", about);
            Assert.Contains("PRIBERO Virtual Parameter Manager (VPM) Version 1.0.0", about);
        }

        [Fact]
        public void AWorkspaceSavedAsIsOpenedWithTheToolsEntries()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);
            // A .2cw path that does not exist yet, made unique with a GUID.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N") + ".2cw");

            string[] job = program.SaveWorkspaceAsAndOpen(file);

            Assert.Equal(new string[0], program.Unexpected());
            // The file saved as is the workspace that Save writes.
            Assert.Equal(System.IO.Path.GetFileName(file), job[0]);
            // Every entry after the file name is one of the workspace's custom "key=value"
            // entries.
            string[] customs = job.Skip(1).ToArray();
            // Exactly these three tool entries, in this order.
            Assert.Equal(new[] { "EvdEvo.AccessLevel", "EvdEvo.Autologon", "EvdEvo.ModelName" }, customs.Select(c => c.Split('=')[0]));
            // The access level saved is 1.
            Assert.Equal("EvdEvo.AccessLevel=1", customs[0]);
        }

        [Fact]
        public void AWorkspaceWithoutTheToolsOwnEntriesOpens()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N") + ".2cw");
            // The shipped .2cd is copied under a .2cw name, which gives a workspace that has none
            // of the tool's own entries.
            System.IO.File.Copy(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, EvdEvoProgram.Plugin, "2CF", "evdevo_12_172.2cd"), file);

            string[] opened = program.OpenWorkspace(file);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(System.IO.Path.GetFileName(file), opened[0]);
            // The second result lists the setups, and the workspace's setup and refrigerant are
            // among them.
            Assert.Contains("Low superheat, R404A", opened[1]);
        }
    
        [Fact]
        public void TheToolbarOpensAWorkspaceAndSaveWritesItToItsFile()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N") + ".2cw");

            // Opens the workspace from the toolbar, saves it and returns its file name and whether
            // the save reached the file.
            string[] job = program.SaveWorkspaceAfterOpeningItFromToolbar(file);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { System.IO.Path.GetFileName(file), "True" }, job);
        }

        [Fact]
        public void Open2CFClosesTheCommissioningPageAndLoadsTheFilesVariables()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // Returns the loaded file's name, the page then open ("" for none) and the number of
            // variables loaded.
            string[] job = program.Open2CF(System.IO.Path.Combine(program.PluginFolder(), "2CF", "evdevo_12_172.2cf"));

            Assert.Equal(new string[0], program.Unexpected());
            // The Commissioning page closed (Home had closed when it opened).
            Assert.Equal(new[] { "evdevo_12_172.2cf", "", "16" }, job);

            // A file that is no description: the one loaded stays. Open 2CF also takes the missing
            // broken.2cd as the parameters' file, so the description is opened again after it.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string file = System.IO.Path.Combine(folder, "broken.2cf");
            System.IO.File.WriteAllText(file, "not a description");
            string[] broken = program.Open2CF(file);
            System.IO.Directory.Delete(folder, true);
            program.Open2CF(System.IO.Path.Combine(program.PluginFolder(), "2CF", "evdevo_12_172.2cf"));

            Assert.Equal(new string[0], program.Unexpected());
            // The name reported after the broken file is still the shipped description's.
            Assert.Equal("evdevo_12_172.2cf", broken[0]);
        }

        [Fact]
        public void TheLogFileIsTheOneChosen()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N") + ".csv");

            // Returns the log file path the program keeps after this path is chosen.
            string log = program.LogFile(file);

            Assert.Equal(new string[0], program.Unexpected());
            // The program's log path is exactly the chosen one, full path included.
            Assert.Equal(file, log);
        }

        [Fact]
        public void RestoreDefaultsGivesBackTheDefinitionsValues()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Edits SH_SET to 12.5 on a fresh model, then restores the defaults.
            string[] values = program.RestoreDefaults(ModelFile(), "SH_SET", "12.5");

            Assert.Equal(new string[0], program.Unexpected());
            // 12.5 before the restore, then 11.0: the default of 110 in the shipped description,
            // divided by ten.
            Assert.Equal(new[] { "12.5", "11.0" }, values);
        }

        [Fact]
        public void HelpShowsThePluginsHelpPageFromTheMenuAndF1()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Titles of the help windows opened from the menu and by F1, then the page shown and
            // whether it loaded.
            string[] help = program.HelpWindows();

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Help", "Help", "CommissioningEvdEvo.htm True" }, help);
        }

        [Fact]
        public void TheConnectionAndUpdatesCommandsLeaveThePageAsItIs()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // Runs the connection and updates commands and returns the name of the page open
            // afterwards.
            string page = program.NoOpCommands();

            Assert.Equal(new string[0], program.Unexpected());
            // Still the Commissioning page, which these commands did not change.
            Assert.Equal(EvdEvoProgram.Plugin + ".Commissioning", page);
        }

        [Fact]
        public void ExitAsksToSaveTheProjectAndCancelKeepsTheProgramOpen()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // The texts seen after choosing Exit and then Cancel.
            string[] exit = program.ExitCancelled();

            Assert.Equal(new string[0], program.Unexpected());
            // The first text is the title of the save question.
            Assert.Equal("Save project", exit[0]);
            // The last text tells whether the program is still open after Cancel.
            Assert.Equal("True", exit[exit.Length - 1]);
        }

        [Fact]
        public void ThePortWizardGivesTheTlanPortThatAppeared()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // COM1 and COM2 are present before the adapter is plugged in, and COM7 is the port
            // that then appears.
            string[] wizard = program.TlanPortWizard(new[] { "COM1", "COM2" }, "COM7");

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal("COM port", wizard[0]);
            // Each step shows its title from the plug-in's dictionary.
            Assert.Equal(new[] { "Unplug the adapter", "Plug the adapter in", "Port found" }, wizard.Skip(1).Take(3));
            // The last two entries are both the new port, COM7.
            Assert.Equal(new[] { "COM7", "COM7" }, wizard.Skip(wizard.Length - 2));
        }

        /// <summary>
        /// A custom model zip: a model file and the description of an older firmware, 1.1, whose
        /// superheat set point may not pass 1.5 K; the workspace's set point is out of that range.
        /// </summary>
        [Fact]
        public void ACustomModelsFirmwareIsPickedInThePropertyGridAndEachValueOutOfRangeAskedOnce()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);
            // A private folder for the custom model's files; the zip is built beside it with the
            // same name.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string shipped = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, EvdEvoProgram.Plugin);
            // A copy of the 1.2 model template named for firmware 1.1, with its fw= line set to
            // 11.
            System.IO.File.WriteAllLines(System.IO.Path.Combine(folder, "EVDTP_R11.hex"), System.IO.File.ReadAllLines(System.IO.Path.Combine(shipped, "TXT", "TXT_32", "EVD0S_R12.hex"))
                .Select(l => l.StartsWith("fw=") ? "fw=11" : l));
            // The 1.2 description relabeled as firmware 1.1, with the range 20..250 that has
            // default 110 narrowed to 10..15, so the default of 11.0 is outside the range
            // 1.0..1.5.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "evdevo_11_172.2cf"), System.IO.File.ReadAllText(System.IO.Path.Combine(shipped, "2CF", "evdevo_12_172.2cf"))
                .Replace("FWVer=\"12\"", "FWVer=\"11\"").Replace("Min=\"20\" Max=\"250\" Default=\"110\"", "Min=\"10\" Max=\"15\" Default=\"110\""));
            // The .2cd and .2ct files are copied unchanged under the 1.1 name, so the custom model
            // has the same set of files as the shipped one.
            foreach (string ext in new[] { ".2cd", ".2ct" })
                System.IO.File.Copy(System.IO.Path.Combine(shipped, "2CF", "evdevo_12_172" + ext), System.IO.Path.Combine(folder, "evdevo_11_172" + ext));
            string zip = folder + ".zip";
            // Only file names are passed, so all four files sit at the root of the zip; a failed
            // zip stops the test here.
            Assert.True(new ObvaZo.CommonLibraries.ZipLibraryWrapper.ZipLibraryWrapper().Zip(zip, folder, System.IO.Directory.GetFiles(folder).Select(System.IO.Path.GetFileName).ToArray()));

            string[] imported = program.ImportCustomModel(zip);
            // Picks firmware 1.1 in the property grid, which brings in the narrowed range.
            string[] switched = program.SwitchFirmware("1.1 (172)");

            Assert.Equal(new string[0], program.Unexpected());
            // The model file imported, the new firmware entry, and the shipped 1.2 entry that is
            // still offered.
            Assert.Equal(new[] { "EVDTP_R11.hex", "1.1 (172)", "1.2 (172)" }, imported);
            // SH_SET is the one value asked about, followed by the two description files named.
            Assert.Equal(new[] { "SH_SET (Superheat set point (K))", "evdevo_11_172.2cf", "evdevo_12_172.2cf" }, switched);
        }

        [Fact]
        public void UploadWritesAModelFilesValuesToTheDeviceThroughTlan()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // A superheat set point of 6.6 K; the RS485 line's address, 5, is not the tLAN device's (1).
            string file = ModelFile("8192=1", "8196=66");

            // Cell 4 is again read back, this time through TLAN on COM2.
            string[] upload = program.UploadToTlan(file, "COM2", 5, 4);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Uploading process completed successfully.", "66" }, upload);
        }

        [Fact]
        public void TheValuesSavedToAModelFileAreLoadedBackFromIt()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // The target path for Save; it does not exist until the job writes it.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EVD0S_R12-" + System.Guid.NewGuid().ToString("N") + ".hex");

            string[] job = program.SaveAndLoadModelFile(ModelFile(), file, "SH_SET", "9.7", "5.0", 8196);

            Assert.Equal(new string[0], program.Unexpected());
            // Save, the 8196 line holding 97 (9.7 times ten), load, and then 9.7 again instead of
            // 5.0.
            Assert.Equal(new[] { "Save txt Ok", "8196=97", "Load txt Ok", "9.7" }, job);
        }

        [Fact]
        public void OnAModelTheRowMenuAppliesItsValuesToTheSelectedThenASetupThenItsValuesToAll()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // A superheat set point of 7.7 K, a low superheat threshold of 4.0 K, refrigerant 5.
            string file = ModelFile("8193=5", "8196=77", "8200=40");

            // Each snapshot gives SH_SET, LOWSH_THR and REFRIGERANT, separated by spaces.
            string[] values = program.DefaultsAndSetupOnTheModel(file, new[] { "SH_SET=12.5", "LOWSH_THR=6.0" }, "SH_SET", "R404A", "SH_SET", "LOWSH_THR", "REFRIGERANT");

            Assert.Equal(new string[0], program.Unexpected());
            // The last snapshot is the model file itself: 8196=77, 8200=40 and 8193=5 give 7.7,
            // 4.0 and 5.
            Assert.Equal(new[] { "12.5 6.0 5", "7.7 6.0 5", "10.0 6.0 4", "7.7 4.0 5" }, values);
        }

        [Fact]
        public void TheRowMenuAppliesAModelsValuesToWhatTheDeviceGave()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);
            // The device's superheat set point: 13.3 K.
            program.SetDeviceCell("COM1", 1, 4, 133);

            // Applies the EVD0S_R12 model's values to the SH_SET row that was read from the
            // device.
            string[] values = program.DefaultsFromAModel("SH_SET", "EVD0S_R12");

            Assert.Equal(new string[0], program.Unexpected());
            // 13.3 from the device, then 11.0 from the model template.
            Assert.Equal(new[] { "13.3", "11.0" }, values);
        }

        [Fact]
        public void ACategorysButtonListsItsParametersAndAllListsThemAll()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Returns the category bar's texts, the parameters listed under Control, then those
            // listed under All.
            string[] shown = program.Categories(ModelFile(), "Control");

            Assert.Equal(new string[0], program.Unexpected());
            // The Control category lists its four parameters in alphabetical order.
            Assert.Equal(new[] { "True:  Categories :, All, Configuration, Control, Alarms, Information", "MOP_TEMP, PID_KP, SH_SET, VALVE_CMD" }, shown.Take(2));
            // All lists every parameter: sixteen, separated by commas.
            Assert.Equal(16, shown[2].Split(',').Length);
        }

        [Fact]
        public void UploadFirmwareGivesTheSelectedNodeTheFilesFirmware()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N"));
            // An empty folder made for this test is passed to the job.
            System.IO.Directory.CreateDirectory(folder);

            // Uploads firmware from that folder to node 2 and returns what the node then shows.
            string[] upload = program.UploadFirmwareToNode(folder, 2);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Upload", "Idle.", "True", "SelectFW" }, upload);
        }

        [Fact]
        public void The2CFFolderIsTheOneChosen()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Chooses the Personal folder as the 2CF folder.
            string folder = program.Set2CFFolder("Personal");

            Assert.Equal(new string[0], program.Unexpected());
            // The folder kept is the user's Personal folder, resolved by the operating system.
            Assert.Equal(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), folder);
        }

        [Fact]
        public void TheCommissioningPagesTabClosesAndHomeOpensAgain()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            // Returns the page open once the Commissioning tab is closed, then the page open after
            // Home.
            string[] pages = program.CloseCommissioningTab(ModelFile());

            Assert.Equal(new string[0], program.Unexpected());
            // No page is open after the tab closes, and Home opens again after that.
            Assert.Equal(new[] { "", EvdEvoProgram.Plugin + ".Home" }, pages);
        }
}
}
