using System.Collections.Generic;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CF;

namespace CommissioningCommon
{
    /// <summary>
    /// The variable model of a plug-in: the variables of its .2CF with their categories, access
    /// levels and workspace settings, their reading and writing through the driver, the conversion
    /// between raw and shown values, and the watching (sampling) of values. Implemented by each
    /// family's VarManager.
    /// </summary>
    public interface IVarManager
    {
        #region Model
        /// <summary>Builds the model from the .2CF, the .2CD (access levels, setups) and the .2CT (texts).</summary>
        void Init(File2CF file2CF, File2CD file2CD, File2CT file2ct);
        string[] GetConfigurations(Dictionary<string, Configuration> configs);
        void InitLogger(string filename);
        LoggerStatus GetLoggerStatus();
        void InitCategories2CF(string configuration);
        void InitCategories2CD();
        void RestoreDefaults();
        Dictionary<string, Category> GetCategories();
        Dictionary<string, UserRight> GetAccessLevels();
        Dictionary<string, VariableData> GetVariables();
        List<string> GetSortedVariablesForRead(List<string> list);
        List<string> GetSortedVariablesForWrite(List<string> list);
        ICollection<string> GetFiltered();
        VariableData GetVarData(string varName);
        int GetAccessLevelFromName(string name);
        string GetAccessLevelFromValue(int level);
        int GetVarCount();
        string GetCategoryTranslation(string categoryName);
        bool HasBeenModified();
        bool HasBeenModified(VariableData var);
        List<string> GetChilds(string father);
        IVarFilter CurrentFilter { get; }
        int AccessLevel { get; set; }
        #endregion

        #region Workspace settings
        /// <summary>Applies a workspace (.2CW): access levels, categories and variable settings.</summary>
        void ApplyWorkspace(File2CD file2CW);
        /// <summary>Writes the user's settings into the workspace.</summary>
        File2CD FillWorkspace(File2CD file2cd);
        void SetCategoryHide(string category, bool hide);
        void SetFlagSave(string varName, bool value);
        void SetAccessLevel(string varName, string dest);
        void SetVarToCategory(string varName, string categoryName);
        void SetVarWriteValue(string varName, int newValue);
        void SetVarMode(string varName, VariableData.RunMode mode);
        void SetVarUserDescription(string varName, string description);
        void SetWriteVisibility(string varName, VariableData.VisibilityOption visibility);
        void SetWriteUploadability(string varName, VariableData.UploadabilityOption uploadability);
        void SetWriteFirstStartup(string varName, VariableData.FirstStartupOption firstStartup);
        bool AccessLevelCanModify(string levelName);
        bool AccessLevelChangePassword(string levelName, string newPassword);
        bool AccessLevelChangeLevelitem(string levelName, int newLevel);
        void AccessLevelAdd(string name, string password, int level);
        void AccessLevelRemove(string name);
        void AccessLevelRename(string oldName, string newName);
        void CategoryAdd(string categoryName);
        void CategoryRemove(string categoryName);
        void CategoryRename(string oldName, string newName);
        void RemoveVarFromCategory(string varName, string categoryName);
        bool CategoryContainsTheOnlyCopyOfVar(string category, string varName);
        #endregion

        #region Device values
        bool ReadVariableValue(string varName, bool resetWriteValue, bool checkWritten);
        bool WriteVariableValue(string varName);
        string VarToShow(string varName, bool readVar, int value);
        string VarToShow(VariableData var, bool readVar, int value);
        string VarToShow(string varName, bool readVar, double value);
        string VarToShow(VariableData var, bool readVar, double value);
        int VarFromEdit(string varName, string valEdit);
        int VarFromEdit(VariableData var, string valEdit);
        double VarFromEditD(string varName, string valEdit);
        double VarFromEditD(VariableData var, string valEdit);
        bool UpdateMinMax();
        List<string> CheckMinMax(List<string> inList);
        #endregion

        #region Watching
        bool WatchRun(int millisecs);
        bool WatchPause();
        bool WatchStop();
        bool WatchStop(bool force);
        bool WatchStep();
        WatchStatus WatchGetStatus();
        void WatchAddVarOnTheFly(string varName, bool watch, bool @event);
        void WatchRemoveVarOnTheFly(string varName, bool watch, bool @event);
        void Virtualize(string varName);
        event OnNewSampleArrivedDelegate OnNewSampleArrived;
        event OnNewEventSampleArrivedDelegate OnNewEventSampleArrived;
        IWatch CurrentWatch { get; }
        void SetCondition(ICondition condition);
        Dictionary<string, ICondition> ConditionList { get; }
        #endregion
    }
}
