/*
 * Loads the configuration, description and text files shipped in each plug-in's 2CF folder, and
 * each family's XML settings file, through File2CF, File2CD, File2CT, FWManagement,
 * SettingsManager and EvdEvo's Cfg, and asserts what they hold. Files are located relative to the
 * folder of the File2CF assembly, so each plug-in's folder must sit beside it. Each test instance
 * gets a fresh temporary folder, created in the constructor and deleted with its contents in
 * Dispose, for saved workspaces, firmware imports and altered copies of shipped files. Because
 * xUnit creates a new instance for every test, no test sees another's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommissioningCommon;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CD;
using File2CFHelper.HighLevel.CF;
using Xunit;

namespace Tests.ParameterFiles
{
    /// <summary>
    /// The shipped .2cf/.2cd/.2ct/&lt;Family&gt;.XML, read where the build puts them beside the program
    /// (each plug-in's folder), through File2CFHelper, FWManagement and SettingsManager.
    /// </summary>
    public class ParameterFileTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps separate runs and instances from sharing one folder.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), "f2cf-" + Guid.NewGuid().ToString("N"));

        public ParameterFileTests()
        {
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            // The recursive delete removes everything the test wrote there.
            Directory.Delete(temp, true);
        }

        private static string PluginFolder(string plugin)
        {
            // CodeBase is a URI, so it is turned into a local path before its directory is taken;
            // each plug-in has a subfolder there named after it.
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(File2CF).Assembly.CodeBase).LocalPath), plugin);
        }

        private static string Shipped(string plugin, string file)
        {
            return Path.Combine(PluginFolder(plugin), "2CF", file);
        }

        /// <summary>
        /// Each row gives the plug-in folder, the base file name, the expected firmware and
        /// hardware, one variable with its category, and the total variable count of the Default
        /// configuration.
        /// </summary>
        [Theory]
        [InlineData("CommissioningEvdEvo", "evdevo_12_172", "12", "172", "SH_SET", "Control", 16)]
        [InlineData("CommissioningIR33", "ir33_23_147", "23", "147", "RL_COMP", "Relays", 16)]
        [InlineData("CommissioningMPXPro", "mpxpro_25_150", "25", "150", "RL_ALARM", "Relays", 23)]
        [InlineData("CommissioningPJEZ", "pjez_12_258", "12", "258", "RL_AUX1", "Relays", 13)]
        public void ShippedFilesLoadWithTheirVariablesLevelsSetupsAndTexts(string plugin, string name, string fw, string hw,
            string variable, string category, int count)
        {
            File2CF cf = new File2CF();
            Assert.True(cf.Load(Shipped(plugin, name + ".2cf")));
            Assert.Equal(fw, cf.Device.FWVer);
            Assert.Equal(hw, cf.Device.HWType);
            Configuration conf = cf.Configurations["Default"];
            // Sums the variables over all categories; the same total must equal the Parameters
            // checksum length.
            int vars = 0;
            foreach (File2CFHelper.HighLevel.CF.Category c in conf.Categories.Values)
                vars += c.Variables.Count;
            Assert.Equal(count, vars);
            File2CFHelper.HighLevel.CF.Variable v = conf.Categories[category].Variables[variable];
            Assert.True(v.Address >= 0);
            // The E2PROM and text-file configurations must place the same variable at its address
            // plus 0x1000 and 0x2000; with an address of 5 they must read 0x1005 and 0x2005.
            Assert.Equal(v.Address + 0x1000, cf.E2PROM_Configurations["Default"].Categories[category].Variables[variable].Address);
            Assert.Equal(v.Address + 0x2000, cf.File_Txt_Configurations["Default"].Categories[category].Variables[variable].Address);
            Assert.Equal(count, cf.File_Txt_informations.Checksums["Parameters"].ParametersLength);

            File2CD cd = new File2CD();
            Assert.True(cd.Load(Shipped(plugin, name + ".2cd")));
            // The description names its configuration file as the base name plus .2cf.
            Assert.Equal(name + ".2cf", cd.Header.Filename2CF);
            // Access levels come back in file order, and Service is level 2.
            Assert.Equal(new[] { "Manufacturer", "Service", "User" }, new List<string>(cd.AccessLevels.Keys));
            Assert.Equal(2, cd.AccessLevels["Service"].Level);
            Assert.Equal(2, cd.Setups.Count);
            // Every variable used by either setup must exist in some category of the
            // configuration; its name is given as the assertion's message.
            foreach (Setup s in cd.Setups.Values)
                foreach (SetupVariable sv in s.Variables.Values)
                    Assert.True(VariableExists(cf, sv.Name), sv.Name);

            File2CT ct = new File2CT();
            Assert.True(ct.Load(Shipped(plugin, name + ".2ct")));
            // Initialised because GetText fills these by ref.
            string description = "", link = "", image = "";
            // The Italian text for the category's key must differ from the category's own name.
            Assert.True(ct.GetText("it", conf.Categories[category].TrasnlationKey, ref description, ref link, ref image));
            Assert.NotEqual(category, description);
            // The English text for the variable's description key must match the Description the
            // configuration gives it.
            Assert.True(ct.GetText("en", v.DescriptionKey, ref description, ref link, ref image));
            Assert.Equal(v.Description, description);
        }

        private static bool VariableExists(File2CF cf, string name)
        {
            // Searches only the Default configuration and returns at the first category that holds
            // the name.
            foreach (File2CFHelper.HighLevel.CF.Category c in cf.Configurations["Default"].Categories.Values)
                if (c.Variables.ContainsKey(name))
                    return true;
            return false;
        }

        [Fact]
        public void WorkspaceSavedFromTheDefaultsLoadsBackUnchanged()
        {
            File2CD cw = new File2CD();
            Assert.True(cw.Load(Shipped("CommissioningMPXPro", "mpxpro_25_150.2cd")));
            // Adds a fourth access level and a variable whose note holds angle brackets, an
            // ampersand and quotes, to see them survive a save and load.
            File2CFHelper.HighLevel.CD.AccessLevel al = new File2CFHelper.HighLevel.CD.AccessLevel("Installer");
            al.Password = "abc=";
            al.Level = 2;
            cw.AccessLevels.Add(al.Name, al);
            File2CFHelper.HighLevel.CD.Variable v = new File2CFHelper.HighLevel.CD.Variable("ST");
            v.AccessLevel = 1;
            v.Note = "shop <front> & \"back\"";
            cw.Variables.Add(v.VarName, v);
            // Customs are keyed as App.Name, here MPXPro.ModelName.
            Custom c = new Custom();
            c.App = "MPXPro";
            c.Name = "ModelName";
            c.Value = "MX30M";
            cw.Customs.Add("MPXPro.ModelName", c);
            string path = Path.Combine(temp, "shop.2cw");
            Assert.True(cw.Save(path));

            File2CD back = new File2CD();
            Assert.True(back.Load(path));
            Assert.Equal(cw.Header.Filename2CF, back.Header.Filename2CF);
            Assert.Equal(cw.Header.Version2CF, back.Header.Version2CF);
            // The three shipped levels plus Installer.
            Assert.Equal(4, back.AccessLevels.Count);
            Assert.Equal("abc=", back.AccessLevels["Installer"].Password);
            // The shipped Service password must also come back unchanged.
            Assert.Equal(cw.AccessLevels["Service"].Password, back.AccessLevels["Service"].Password);
            Assert.Equal(v.Note, back.Variables["ST"].Note);
            Assert.Equal(1, back.Variables["ST"].AccessLevel);
            Assert.Equal("MX30M", back.Customs["MPXPro.ModelName"].Value);
            // Setups are compared through one shipped entry: RD in the Night setup.
            SetupVariable before = cw.Setups["Night"].Variables["RD"];
            SetupVariable after = back.Setups["Night"].Variables["RD"];
            Assert.Equal(before.Value, after.Value);
            Assert.Equal(before.Visibility, after.Visibility);
            Assert.Equal(before.Uploadability, after.Uploadability);
            // Saving what was loaded must give exactly the text of the first save, so one load and
            // save round trip leaves the file unchanged.
            Assert.Equal(File.ReadAllText(path), SaveAgain(back));
        }

        private string SaveAgain(File2CD cd)
        {
            // Writes to a second path in the same temporary folder and returns the file's text; a
            // failed save fails the test.
            string path = Path.Combine(temp, "again.2cw");
            Assert.True(cd.Save(path));
            return File.ReadAllText(path);
        }

        [Fact]
        public void FWManagementPicksTheFileOfAFirmwareHardwarePairAndNoneForAnUnknownPair()
        {
            // Indexed by firmware, the manager finds a file from the dotted firmware and the exact
            // hardware; a pair it does not know gives an empty string.
            FWManagement byFirmware = new FWManagement(PluginFolder("CommissioningEvdEvo") + "/2CF");
            string path = byFirmware.Get2CF("1.2", "172");
            Assert.Equal("evdevo_12_172.2cf", Path.GetFileName(path));
            Assert.Equal("12", byFirmware.GetFirmware(path));
            Assert.Equal("172", byFirmware.GetDevice(path));
            Assert.Equal("", byFirmware.Get2CF("1.3", "172"));
            Assert.Equal("", byFirmware.Get2CF("1.2", "173"));

            // The database-indexed manager finds the file under the driver's "12" and the combo's "1.2".
            FWManagement byDatabase = new FWManagement(PluginFolder("CommissioningPJEZ") + "/2CF", true);
            // The same path must come back for both forms of the version.
            path = byDatabase.Get2CF("12", "258");
            Assert.Equal("pjez_12_258.2cf", Path.GetFileName(path));
            Assert.Equal(path, byDatabase.Get2CF("1.2", "258"));
            Assert.Equal("1.2", byDatabase.GetDatabase(path));
            Assert.Equal("1.2", byDatabase.LatestDB);
        }

        [Fact]
        public void ImportedFirmwaresAreListedFromTheCurrentOneOn()
        {
            // The 2CF folder under temp is not created beforehand, and the empty manager reports
            // an empty LatestFW.
            string folder = Path.Combine(temp, "2CF");
            FWManagement manager = new FWManagement(folder);
            Assert.Equal("", manager.LatestFW);
            string shipped = Shipped("CommissioningMPXPro", "mpxpro_25_150.2cf");
            Assert.True(manager.Import2CF(shipped));
            foreach (string fw in new[] { "24", "31" })
            {
                string copy = Path.Combine(temp, "mpxpro_" + fw + ".2cf");
                // Copies of the shipped file with FWVer changed to 24 and 31 are imported beside
                // the shipped 25.
                File.WriteAllText(copy, File.ReadAllText(shipped).Replace("FWVer=\"25\"", "FWVer=\"" + fw + "\""));
                Assert.True(manager.Import2CF(copy));
            }
            // Importing the shipped .2cf also put its .2cd into the folder.
            Assert.True(File.Exists(Path.Combine(folder, "mpxpro_25_150.2cd")));
            // The list is in version order, each dotted and followed by the hardware in brackets.
            Assert.Equal(new[] { "2.4 (150)", "2.5 (150)", "3.1 (150)" }, manager.GetFWList());
            // GetNewerFWList("25") keeps 2.5 itself and drops only the older 2.4.
            Assert.Equal(new[] { "2.5 (150)", "3.1 (150)" }, manager.GetNewerFWList("25"));
            Assert.Equal("3.1", manager.LatestFW);
            Assert.Equal("150", manager.LatestHW);
            // The newest firmware resolves to the copy under the name it was imported with.
            Assert.Equal(Path.Combine(folder, "mpxpro_31.2cf"), manager.Get2CF(manager.LatestFW, manager.LatestHW));
        }

        [Fact]
        public void VersionsAreFormattedWithOneDigitAfterTheDot()
        {
            // The last digit goes after the dot: 25 becomes 2.5 and 123 becomes 12.3, a single 5
            // gets a leading 0, and a value that already has a dot is kept.
            Assert.Equal("2.5", FWManagement.GetFormatVer("25"));
            Assert.Equal("2.5", FWManagement.GetFormatVer("2.5"));
            Assert.Equal("12.3", FWManagement.GetFormatVer("123"));
            Assert.Equal("0.5", FWManagement.GetFormatVer("5"));
            Assert.Equal("2.5 (150)", FWManagement.GetFormatVerDevice("25", "150"));
            // GetHiVer and GetLoVer give the parts before and after that dot, from dotted or plain
            // input.
            Assert.Equal(12, FWManagement.GetHiVer("12.3"));
            Assert.Equal(3, FWManagement.GetLoVer("123"));
        }

        /// <summary>
        /// Each row gives the plug-in, its settings file, a setting name with its expected value
        /// (empty for PJEZ's NrRelays), a model family key and a model class key.
        /// </summary>
        [Theory]
        [InlineData("CommissioningEvdEvo", "EvdEvo.XML", "FWHiVarName", "FW_HI", "EVD0", "S")]
        [InlineData("CommissioningIR33", "IR33.XML", "NrBankVarName", "NR_BANKS", "IR33", "0")]
        [InlineData("CommissioningMPXPro", "MPXPro.XML", "HWVarName", "HW_TYPE", "MX30", "M")]
        [InlineData("CommissioningPJEZ", "PJEZ.XML", "NrRelays", "", "PJEZ", "S")]
        public void EachFamilySettingsFileGivesSettingsFamiliesAndClasses(string plugin, string file, string setting, string value,
            string family, string cls)
        {
            SettingsManager settings = new SettingsManager(Path.Combine(PluginFolder(plugin), file));
            Assert.Equal(value, settings.GetSetting(setting));
            // An unknown setting gives an empty string rather than throwing.
            Assert.Equal("", settings.GetSetting("NoSuchSetting"));
            Assert.Equal(2, settings.ModelFamilies.Count);
            Assert.NotEqual("", settings.ModelFamilies[family].Description);
            Assert.Equal(2, settings.ModelClasses.Count);
            Assert.NotEqual("", settings.ModelClasses[cls].Description);
        }

        [Fact]
        public void EvdEvoReadsItsSettingsFileThroughItsOwnReader()
        {
            // EvdEvo reads the same kind of file through its own Cfg, which adds integer settings
            // and path-based lists.
            CommissioningEvdEvo.Common.Cfg cfg = new CommissioningEvdEvo.Common.Cfg(Path.Combine(PluginFolder("CommissioningEvdEvo"), "EvdEvo.XML"));
            Assert.Equal("HW_TYPE", cfg.GetSetting("HWVarName"));
            Assert.Equal(1, cfg.GetIntSetting("NrRelays"));
            // CustomVarSettings holds a comma-separated list of setting names, and the first of
            // them is looked up in turn.
            string custom = cfg.GetSetting(cfg.GetSetting("CustomVarSettings").Split(',')[0]);
            Assert.Equal("DI1_CFG", custom);
            Assert.Equal(3, cfg.GetSetting("DI1Options").Split(',').Length);
            Assert.Equal(2, cfg.GetList("EvdEvo/Models/Families").Count);
            // List entries are XML nodes; the name attribute of the second class is read.
            Assert.Equal("P", cfg.GetList("EvdEvo/Models/Classes")[1].Attributes["name"].Value);
        }

        [Fact]
        public void RelaySettingsTranslateAndConvertThroughTheirRules()
        {
            SettingsManager settings = new SettingsManager(Path.Combine(PluginFolder("CommissioningMPXPro"), "MPXPro.XML"));
            Assert.Equal(6, settings.GetIntSetting("MaxBanks"));
            Assert.False(settings.InOut.AllowMultipleSelection);
            // The show rule maps a raw 64 for RL_ALARM to 4 and leaves RL_LIGHT's 5 unchanged.
            Assert.Equal(4, settings.InOut.ApplyOnShowRule("RL_ALARM", 64));
            Assert.Equal(5, settings.InOut.ApplyOnShowRule("RL_LIGHT", 5));
            File2CT ct = new File2CT();
            Assert.True(ct.Load(Shipped("CommissioningMPXPro", "mpxpro_25_150.2ct")));
            // Translate replaces the family descriptions with the given language's texts, and a
            // later call with another language replaces them again.
            settings.Translate("it", ct);
            Assert.Equal("MPXPRO completo", settings.ModelFamilies["MX30"].Description);
            Assert.Equal("MPXPRO light", settings.ModelFamilies["MX10"].Description);
            settings.Translate("en", ct);
            Assert.Equal("MPXPRO full", settings.ModelFamilies["MX30"].Description);
        }

        [Fact]
        public void TheRulesOfAVariableConvertARawValueBothWays()
        {
            File2CF cf = new File2CF();
            Assert.True(cf.Load(Shipped("CommissioningMPXPro", "mpxpro_25_150.2cf")));
            File2CFHelper.HighLevel.CF.Variable cal = cf.Configurations["Default"].Categories["Control"].Variables["CAL"];
            // The variable's read and write codes name rules in the file's rule table.
            Rule read = cf.Rules[cal.EvaluateReadCode.Name];
            Rule write = cf.Rules[cal.EvaluateWriteCode.Name];
            // The read code's second parameter is an offset given as text, and its first is the
            // MYVALUE placeholder for the raw value.
            int offset = int.Parse(cal.EvaluateReadCode.Parameters[1].Value);
            Assert.Equal("MYVALUE", cal.EvaluateReadCode.Parameters[0].Name);
            Assert.Equal(typeof(int), read.ReturnType);
            // With that offset a raw 185 reads as -15, and -15 writes back as 185, so the two
            // rules undo each other.
            Assert.Equal(-15, read.Execute.Invoke(new object[] { 185, offset }));
            Assert.Equal(185, write.Execute.Invoke(new object[] { -15, offset }));

            File2CFHelper.HighLevel.CF.Variable mode = cf.Configurations["Default"].Categories["Control"].Variables["DEF_MODE"];
            Rule raw = cf.Rules[mode.EvaluateRawWriteCode.Name];
            Assert.Equal(0x4, raw.Execute.Invoke(new object[] { 0x1234, int.Parse(mode.EvaluateRawWriteCode.Parameters[1].Value) }));
            // Called with too few arguments, the rule throws ArgumentException.
            Assert.Throws<ArgumentException>(() => raw.Execute.Invoke(new object[] { 1 }));
        }

        [Fact]
        public void AMalformedFileIsRefusedAndLeavesTheLoadedOneInPlace()
        {
            string shipped = Shipped("CommissioningIR33", "ir33_23_147.2cf");
            File2CF cf = new File2CF();
            Assert.True(cf.Load(shipped));
            string text = File.ReadAllText(shipped);
            string truncated = Path.Combine(temp, "truncated.2cf");
            // Three broken copies: half of the text, a Size that is not a number, and an unknown
            // Type name.
            File.WriteAllText(truncated, text.Substring(0, text.Length / 2));
            string badNumber = Path.Combine(temp, "badnumber.2cf");
            File.WriteAllText(badNumber, text.Replace("Size=\"32\"", "Size=\"large\""));
            string badRule = Path.Combine(temp, "badrule.2cf");
            File.WriteAllText(badRule, text.Replace("Type=\"Int32\"", "Type=\"NoSuchType\""));

            // Each bad load returns false rather than throwing, including a missing file and a
            // .2cd given to the .2cf reader.
            Assert.False(cf.Load(truncated));
            Assert.False(cf.Load(badNumber));
            Assert.False(cf.Load(badRule));
            Assert.False(cf.Load(Path.Combine(temp, "missing.2cf")));
            Assert.False(cf.Load(Shipped("CommissioningIR33", "ir33_23_147.2cd")));
            // The first good load is still in place after all the refusals.
            Assert.Equal("23", cf.Device.FWVer);
            Assert.Equal(16 * 2, cf.Configurations["Default"].Size);

            // The other readers refuse the truncated file too, and a manager over the temp folder,
            // which holds only the broken copies, finds no file for 2.3 and 147.
            Assert.False(new File2CD().Load(truncated));
            Assert.False(new File2CT().Load(truncated));
            Assert.Equal("", new FWManagement(temp).Get2CF("2.3", "147"));
        }
    }
}
