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
            PJEZProgram.MenuItem("CommissioningPJEZ." + id).PerformClick();
        }

        /// <summary>ST in the EZ sets' list, each set to write its own value (set k: 10 k).</summary>
        private static void SetPointInTheEzSets()
        {
            Easy easy = Config.ConfigStore.EasyObj;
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
            string file = Temp(".hex");

            Assert.Equal(new[] { "MessageBoxForm: Save txt Ok OK" }, WithDialogs(() => Menu("ID_MAIN_SAVETXT"), f => AnswerFileDialog(f, file)));
            ((VarManager)Plugin.VarManager).SetVarWriteValue("ST", 1);
            Config.ConfigStore.EasyObj.SetSetupVariableW(2, "ST", 1);
            Assert.Equal(new[] { "MessageBoxForm: Load txt Ok OK" }, WithDialogs(() => Menu("ID_MAIN_LOADTXT"), f => AnswerFileDialog(f, file)));

            Assert.Equal(77, Plugin.VarManager.GetVarData("ST").WriteValue);
            int read, written;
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

            Assert.Equal(new[] { "MessageBoxForm: Completed OK" }, WithDialogs(() => Menu("ID_MAIN_EXPORTCSV"), f => AnswerFileDialog(f, csv)));

            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal(string.Join(sep, "Name", "Main Set Value", "Visibility", "Set 1", "Set 2", "Set 3", "Set 4"), lines[0]);
            Assert.Equal(string.Join(sep, "ST", "7.7", "", "1.0", "2.0", "3.0", "4.0"), lines.Single(l => l.StartsWith("ST" + sep)));
            File.Delete(csv);
        }

        public static void AWorkspaceSavedAsIsOpenedWithItsModelAndLevel()
        {
            HomeWithTheModel();
            string workspace = Temp(".2cw");
            int level = Config.ConfigStore.UserAccessLevel;

            Assert.Empty(WithDialogs(() => Menu("ID_MAIN_SAVEAS"), f => AnswerFileDialog(f, workspace)));
            File2CFHelper.HighLevel.File2CD saved = new File2CFHelper.HighLevel.File2CD();
            Assert.True(saved.Load(workspace));
            Assert.Equal("PJEZS_R12", saved.Customs["PJEZ.ModelName"].Value);

            Config.ConfigStore.ModelName = "";
            Config.ConfigStore.UserAccessLevel = 3;
            Assert.Empty(WithDialogs(() => Menu("ID_MAIN_OPEN_WS"), f => AnswerFileDialog(f, workspace)));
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
            Answer(() => Find<Button>(PJEZProgram.Host.MainForm, "btnWriteVar").PerformClick(), "Yes", "Ok");

            Assert.Equal(new[] { "MessageBoxForm: Init OK OK" }, WithDialogs(() => Menu("ID_MAIN_FORMAT_KEY"), f =>
            {
                ModelSelectionForm models = f as ModelSelectionForm;
                if (models == null)
                    return false;
                Find<ComboBox>(models, "cbxCode").Text = "PJEZS_R12";
                return Press(models, "Ok");
            }).Select(s => s.Replace("  ", " ")));

            OpenCommissioningOnTheKey();
            Assert.Equal(40, Plugin.VarManager.GetVarData("ST").ReadValue);
        }
    }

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
    }
}
