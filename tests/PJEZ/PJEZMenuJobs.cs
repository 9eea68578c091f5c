/*
 * Drives the PJEZ plug-in's menu commands in the running program. Each job first brings the
 * program to a known page, then clicks a menu item by id and answers the forms it opens. The
 * results are checked in the shared configuration store, the plug-in's variable manager and files
 * under temp paths. IR33Jobs.WithDialogs runs an action while a callback answers each form that
 * appears, and returns one line per message box, so an empty result means none was shown.
 * PJEZMenuTests has one fact per job, each running the job by its method name through
 * PJEZProgram.Instance.Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CommissioningPJEZ;

using Xunit;

namespace Tests.PJEZ
{
    /// <summary>
    /// The PJEZ plug-in's menu commands, from the program's start.
    /// </summary>
    public static partial class PJEZJobs
    {
        private static void Menu(string id)
        {
            // Menu ids carry the plug-in's "CommissioningPJEZ." prefix; PerformClick runs the
            // command as a click would.
            PJEZProgram.MenuItem("CommissioningPJEZ." + id).PerformClick();
        }

        /// <summary>ST in the EZ sets' list, each set to write its own value (set k: 10 k).</summary>
        private static void SetPointInTheEzSets()
        {
            Easy easy = Config.ConfigStore.EasyObj;
            // ST is added only when it is not already in the list, so the job can follow another
            // job that added it.
            if (easy.EasyConf.GetIndex("ST") < 0)
                Assert.True(easy.EasyConf.AddVar("ST", Plugin.VarManager.GetVarData("ST").EasyIndex, (VarManager)Plugin.VarManager));
            for (int set = 1; set <= easy.GetSetupCount(); set++)
                Assert.True(easy.SetSetupVariableW(set, "ST", 10 * set));
        }

        public static void TheModelIsSavedToAFileAndLoadedBack()
        {
            HomeWithTheModel();
            SetPointInTheEzSets();
            ((VarManager)Plugin.VarManager).SetVarWriteValue("ST", 77);
            // The main set's ST is 77 and the sets' STs are 10 to 40 when the file is saved.
            string file = Temp(".hex");

            Assert.Equal(new[] { "MessageBoxForm: Save txt Ok OK" }, Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_SAVETXT"), f => AnswerFileDialog(f, file)));
            ((VarManager)Plugin.VarManager).SetVarWriteValue("ST", 1);
            // Both values are changed after saving, so the load must bring back 77 and set 2's 20
            // (10 times 2).
            Config.ConfigStore.EasyObj.SetSetupVariableW(2, "ST", 1);
            Assert.Equal(new[] { "MessageBoxForm: Load txt Ok OK" }, Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_LOADTXT"), f => AnswerFileDialog(f, file)));

            Assert.Equal(77, Plugin.VarManager.GetVarData("ST").WriteValue);
            int read, written;
            // The index is looked up by name, and only the written value is checked.
            Config.ConfigStore.EasyObj.GetSetupVariable(2, Config.ConfigStore.EasyObj.EasyConf.GetIndex("ST"), out read, out written);
            Assert.Equal(20, written);
            File.Delete(file);
        }

        public static void ExportCsvWritesTheMainSetAndTheEzSetsToWrite()
        {
            HomeWithTheModel();
            SetPointInTheEzSets();
            ((VarManager)Plugin.VarManager).SetVarWriteValue("ST", 77);
            string csv = Temp(".csv");

            Assert.Equal(new[] { "MessageBoxForm: Completed OK" }, Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_EXPORTCSV"), f => AnswerFileDialog(f, csv)));

            // The CSV uses the current culture's list separator, so the expected lines are joined
            // with it.
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal(string.Join(sep, "Name", "Main Set Value", "Visibility", "Set 1", "Set 2", "Set 3", "Set 4"), lines[0]);
            // Values are shown divided by ten with one decimal: the main set's 77 as "7.7" and
            // sets 1 to 4 (10 to 40) as "1.0" to "4.0". ST's visibility column is empty.
            Assert.Equal(string.Join(sep, "ST", "7.7", "", "1.0", "2.0", "3.0", "4.0"), lines.Single(l => l.StartsWith("ST" + sep)));
            File.Delete(csv);
        }

        public static void AWorkspaceSavedAsIsOpenedWithItsModelAndLevel()
        {
            HomeWithTheModel();
            string workspace = Temp(".2cw");
            int level = Config.ConfigStore.UserAccessLevel;

            // Save As opens only the file dialog and shows no message box; the workspace records
            // the model name.
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_SAVEAS"), f => AnswerFileDialog(f, workspace)));
            File2CFHelper.HighLevel.File2CD saved = new File2CFHelper.HighLevel.File2CD();
            Assert.True(saved.Load(workspace));
            Assert.Equal("PJEZS_R12", saved.Customs["PJEZ.ModelName"].Value);

            // Save writes the same file, without asking.
            Config.ConfigStore.Autologon = true;
            // With a path already known, Save opens no form, and the callback handles none.
            // Autologon set just before must be in the rewritten file.
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_SAVE"), f => false));
            Assert.True(saved.Load(workspace));
            Assert.Equal("True", saved.Customs["PJEZ.Autologon"].Value);

            // Autologon, model and level are changed so that opening the workspace must restore
            // each one from the file.
            Config.ConfigStore.Autologon = false;
            Config.ConfigStore.ModelName = "";
            Config.ConfigStore.UserAccessLevel = 3;
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_OPEN_WS"), f => AnswerFileDialog(f, workspace)));
            Assert.True(Config.ConfigStore.Autologon);
            // Autologon is a shared setting, so it is cleared again after the check to keep later
            // jobs unaffected.
            Config.ConfigStore.Autologon = false;
            Assert.Equal(workspace, Config.ConfigStore.File2CWPath);
            Assert.Equal("PJEZS_R12", Config.ConfigStore.ModelName);
            Assert.Equal(level, Config.ConfigStore.UserAccessLevel);
            File.Delete(workspace);
        }

        /// <summary>
        /// Format key: the model chosen in the model selection is written to the key.
        /// </summary>
        public static void FormatKeyWritesTheChosenModelToTheKey()
        {
            OpenCommissioningOnTheKey();
            ((VarManager)Plugin.VarManager).SetVarWriteValue("ST", 123);
            // ST 123 is written to the key, answering Yes and then Ok.
            Answer(() => Find<Button>(PJEZProgram.Host.MainForm, "btnWriteVar").PerformClick(), "Yes", "Ok");

            // Only the model selection form is answered, with PJEZS_R12. Double spaces in the
            // message text are collapsed before comparing.
            Assert.Equal(new[] { "MessageBoxForm: Init OK OK" }, Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_FORMAT_KEY"), f =>
            {
                ModelSelectionForm models = f as ModelSelectionForm;
                if (models == null)
                    return false;
                Find<ComboBox>(models, "cbxCode").Text = "PJEZS_R12";
                return Press(models, "Ok");
            }).Select(s => s.Replace("  ", " ")));

            OpenCommissioningOnTheKey();
            // ST reads 40, not the 123 written before, so formatting replaced the key's values.
            Assert.Equal(40, Plugin.VarManager.GetVarData("ST").ReadValue);
        }

        public static void ExitAsksToSaveTheProjectAndCancelKeepsTheProgram()
        {
            HomeWithTheKey();

            string asked = null;
            // The callback records the title of the form that asks, then cancels it.
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_EXIT"), f => { asked = f.Text; return Press(f, "Cancel"); }));
            Assert.Equal("Save project", asked);
            // After Cancel the main form and the home page are still there.
            Assert.False(PJEZProgram.Host.MainForm.IsDisposed);
            Assert.NotNull(Home);
        }

        public static void AboutTheGuideAndUpdatesShowWhatTheyHave()
        {
            HomeWithTheKey();
            Menu("ID_MAIN_ABOUT");
            AboutForm about = Application.OpenForms.OfType<AboutForm>().Single();
            // Both labels are read before the form is closed.
            string[] shown = new[] { "lblPackage", "lblDllVersion" }.Select(n => Find<Label>(about, n).Text).ToArray();
            about.Close();
            Assert.Equal(new[] { "PRIBERO Virtual Parameter Manager (VPM) Version 1.0.0", "PRIBERO PJEZ dll Version " + Config.ConfigStore.DLLVer }, shown);

            Menu("ID_MAIN_GUIDAINLINEA");
            CommissioningCommon.HelpContainingForm guide = Application.OpenForms.OfType<CommissioningCommon.HelpContainingForm>().Single();
            string title = guide.Text;
            guide.Close();
            Assert.Equal("Help", title);

            // No update site is reached (001's Ksa): nothing is shown.
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_UPDATES"), f => false));
        }

        public static void Open2CFTakesTheChosenFileAndItsTwin2CD()
        {
            HomeWithTheKey();
            // LocalPath may use backslashes, so they become the platform separator to match the
            // path the store keeps.
            string chosen = Path.Combine(Plugin.LocalPath.Replace('\\', Path.DirectorySeparatorChar), "2CF", "pjez_12_258.2cf");

            // The user's level is asked again, with its password (the sample's: level n, "nnnn").
            string password = new string((char)('0' + Config.ConfigStore.UserAccessLevel), 4);
            // The digit is '0' plus the level, so this works for levels 0 to 9: level 2 gives
            // "2222".
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_OPEN_2CF"), f =>
            {
                CommissioningCommon.SimpleTextEditor editor = f as CommissioningCommon.SimpleTextEditor;
                // Any form other than the password editor is answered as the file dialog.
                if (editor == null)
                    return AnswerFileDialog(f, chosen);
                editor.Value = password;
                return Press(f, "Ok");
            }));
            Assert.Equal(chosen, Config.ConfigStore.File2CFPath);
            // The twin has the same path with the ".2cd" extension.
            Assert.Equal(Path.ChangeExtension(chosen, ".2cd"), Config.ConfigStore.File2CDPath);
            Assert.Equal(Config.Store.file2xxStatus.Valid, Config.ConfigStore.File2CFStatus);
        }

        /// <summary>
        /// A custom model from a zip (PJEZC_R12, the template renamed) and from a .hex (PJEZD_R12)
        /// goes among the models, in TXT/Custom.
        /// </summary>
        public static void ACustomModelIsImportedFromAZipOrAHexFile()
        {
            string folder = Temp("");
            Directory.CreateDirectory(folder);
            string template = Path.Combine(Plugin.LocalPath, "TXT", "TXT_32", "PJEZS_R12.hex");
            File.Copy(template, Path.Combine(folder, "PJEZC_R12.hex"));
            File.Copy(template, Path.Combine(folder, "PJEZD_R12.hex"));
            string zip = folder + ".zip";
            // The zip holds only PJEZC_R12.hex; PJEZD_R12 is imported from the .hex file itself.
            Assert.True(new ObvaZo.CommonLibraries.ZipLibraryWrapper.ZipLibraryWrapper().Zip(zip, folder, new[] { "PJEZC_R12.hex" }));
            HomeWithTheKey();

            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_OPEN_CUSTOM_MODEL"), f => AnswerFileDialog(f, zip)));
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_OPEN_CUSTOM_MODEL"), f => AnswerFileDialog(f, Path.Combine(folder, "PJEZD_R12.hex"))));

            foreach (string model in new[] { "PJEZC_R12", "PJEZD_R12" })
            {
                // Each imported model must be copied under TXT/Custom and accepted as a model.
                Assert.True(File.Exists(Path.Combine(Plugin.LocalPath, "TXT", "Custom", model + ".hex")));
                Assert.True(Plugin.ModelsManager.IsValidModel(model));
            }
            File.Delete(zip);
            Directory.Delete(folder, true);
        }

        public static void TheLogFileAndThe2CFFolderAreChosen()
        {
            HomeWithTheKey();
            string log = Temp(".txt");
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_CHANGE_LOG_FILENAME"), f => AnswerFileDialog(f, log)));
            Assert.Equal(log, Config.ConfigStore.LogFilename);

            // The folder shown first is the one set before: confirmed, it stays.
            string folder = Path.GetDirectoryName(log);
            // The folder is set beforehand, so confirming the dialog with OK must leave it
            // unchanged.
            Config.ConfigStore.File2CFDefaultDir = folder;
            string asked = null;
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_SET_2CF_DIR"), f => { asked = f.Text; return Press(f, "OK"); }));
            Assert.NotNull(asked);
            Assert.Equal(folder, Config.ConfigStore.File2CFDefaultDir);
        }

        /// <summary>
        /// The property grid: the key's port picked with the port wizard (the key plugged in on
        /// COM7), and the firmware template chosen by the user.
        /// </summary>
        public static void ThePropertyGridSetsTheKeysPortAndTheFirmware()
        {
            HomeWithTheKey();
            PropertyGrid grid = (PropertyGrid)((GUIEngine.WorkBench.ControlContainer.ClControlItem)WorkBench.ControlContainer.Search("CommissioningPJEZ.PropertyConnection")).Control;
            string[] plugged = { "COM1" };
            // Port names come from a delegate that reads the captured array on each call. The
            // callback replaces the array between Next clicks, so the wizard sees COM7 appear as
            // if the key were plugged in.
            ComPortUtility.COM_Port_Utility.PortNames = () => plugged;
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Tests.IR33.IR33Jobs.ChangeProperty(grid, "Port Key", "Wizard"), f =>
            {
                // Only forms from the wizard's namespace are answered.
                if (f.GetType().Namespace != "EggsWizard")
                    return false;
                ((Button)f.Controls["btnNext"]).PerformClick();
                ((Button)f.Controls["btnNext"]).PerformClick();
                plugged = new[] { "COM1", "COM7" };
                ((Button)f.Controls["btnNext"]).PerformClick();
                ((Button)f.Controls["btnFinish"]).PerformClick();
                return true;
            }));
            Assert.Equal("COM7", Config.ConfigStore.CommunicationPortKey);

            // Picking a firmware marks it as chosen by the user and selects the matching firmware
            // file.
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Tests.IR33.IR33Jobs.ChangeProperty(grid, "Firmware", "1.2 (258)"), f => false));
            Assert.True(Config.ConfigStore.UserChangedFW);
            Assert.EndsWith("pjez_12_258.2cf", Config.ConfigStore.File2CFPath);
            // The shared settings are put back for later jobs.
            Config.ConfigStore.UserChangedFW = false;
            Config.ConfigStore.CommunicationPortKey = "COM1";
        }

        public static void TheHelpButtonGivesThePageItsHelpOnF1()
        {
            HomeWithTheKey();
            Tool("ID_TB_HELP").PerformClick();

            // OnHelpRequested raises the HelpRequested event as F1 does; it is protected, so it is
            // called by reflection.
            typeof(Control).GetMethod("OnHelpRequested", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Home, new object[] { new HelpEventArgs(System.Drawing.Point.Empty) });
            CommissioningCommon.HelpContainingForm help = Application.OpenForms.OfType<CommissioningCommon.HelpContainingForm>().Single();
            help.Close();
        }

        /// <summary>
        /// The Summary and Commissioning pages closed by their tab's close button (the user not
        /// saving): each leaves, with its own tab.
        /// </summary>
        public static void SummaryAndCommissioningCloseByTheirTabs()
        {
            Crownwood.DotNetMagic.Controls.TabbedGroups tabs = (Crownwood.DotNetMagic.Controls.TabbedGroups)WorkBench.DocumentContainer.MDIManagerControl;
            // 4 opens Summary and 2 opens Commissioning, as the page choice below shows.
            foreach (int item in new[] { 4, 2 })
            {
                HomeWithTheKey();
                Answer(() => GroupBarItem(item), "Yes", "Ok");
                string page = item == 4 ? "CommissioningPJEZ.Summary" : "CommissioningPJEZ.Commissioning";
                Control document = (Control)WorkBench.DocumentContainer.Search(page).Document;
                // The tab to close is the one containing the page's control; "No" answers the save
                // prompt.
                Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => tabs.ClosePage(tabs.TabPages.Cast<TabPage>().Single(t => t.Controls.Contains(document))), f => Press(f, "No")));

                Assert.Null(WorkBench.DocumentContainer.Search(page));
                // Closing removes the page from the container and leaves no tab.
                Assert.Empty(tabs.TabPages);
            }
        }
    }

    /// <summary>
    /// Each fact runs the PJEZJobs method of the same name inside the program.
    /// </summary>
    public class PJEZMenuTests
    {
        [Fact]
        public void TheModelIsSavedToAFileAndLoadedBack()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.TheModelIsSavedToAFileAndLoadedBack));
        }

        [Fact]
        public void ExportCsvWritesTheMainSetAndTheEzSetsToWrite()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.ExportCsvWritesTheMainSetAndTheEzSetsToWrite));
        }

        [Fact]
        public void AWorkspaceSavedAsIsOpenedWithItsModelAndLevel()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.AWorkspaceSavedAsIsOpenedWithItsModelAndLevel));
        }

        [Fact]
        public void FormatKeyWritesTheChosenModelToTheKey()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.FormatKeyWritesTheChosenModelToTheKey));
        }

        [Fact]
        public void ExitAsksToSaveTheProjectAndCancelKeepsTheProgram()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.ExitAsksToSaveTheProjectAndCancelKeepsTheProgram));
        }

        [Fact]
        public void AboutTheGuideAndUpdatesShowWhatTheyHave()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.AboutTheGuideAndUpdatesShowWhatTheyHave));
        }

        [Fact]
        public void Open2CFTakesTheChosenFileAndItsTwin2CD()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.Open2CFTakesTheChosenFileAndItsTwin2CD));
        }

        [Fact]
        public void ACustomModelIsImportedFromAZipOrAHexFile()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.ACustomModelIsImportedFromAZipOrAHexFile));
        }

        [Fact]
        public void TheLogFileAndThe2CFFolderAreChosen()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.TheLogFileAndThe2CFFolderAreChosen));
        }

        [Fact]
        public void ThePropertyGridSetsTheKeysPortAndTheFirmware()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.ThePropertyGridSetsTheKeysPortAndTheFirmware));
        }

        [Fact]
        public void TheHelpButtonGivesThePageItsHelpOnF1()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.TheHelpButtonGivesThePageItsHelpOnF1));
        }

        [Fact]
        public void SummaryAndCommissioningCloseByTheirTabs()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.SummaryAndCommissioningCloseByTheirTabs));
        }
    }
}
