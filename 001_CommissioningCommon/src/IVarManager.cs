using System.Collections.Generic;
using File2CFHelper.HighLevel;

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
        void SetAccessLevel(string varName, string dest);
        void SetVarUserDescription(string varName, string description);
        void SetWriteVisibility(string varName, VariableData.VisibilityOption visibility);
        void SetWriteUploadability(string varName, VariableData.UploadabilityOption uploadability);
        void SetWriteFirstStartup(string varName, VariableData.FirstStartupOption firstStartup);
        bool AccessLevelChangePassword(string levelName, string newPassword);
        /// <summary>Adds a user level (erasable); a name already there is left as it is.</summary>
        void AccessLevelAdd(string name, string password, int level);
        /// <summary>Removes a level if it is erasable.</summary>
        void AccessLevelRemove(string name);
        /// <summary>Renames an erasable level, unless the new name is taken.</summary>
        void AccessLevelRename(string oldName, string newName);
        /// <summary>True when the current access level may change that level (it has no more rights).</summary>
        bool AccessLevelCanModify(string levelName);
        #endregion

        #region Device values
        bool ReadVariableValue(string varName, bool resetWriteValue, bool checkWritten);
        /// <summary>Writes the variable's write value (and attributes) to the device.</summary>
        bool WriteVariableValue(string varName);
        string VarToShow(string varName, bool readVar, int value);
        string VarToShow(VariableData var, bool readVar, int value);
        string VarToShow(string varName, bool readVar, double value);
        string VarToShow(VariableData var, bool readVar, double value);
        int VarFromEdit(string varName, string valEdit);
        int VarFromEdit(VariableData var, string valEdit);
        bool UpdateMinMax();
        List<string> CheckMinMax(List<string> inList);
        /// <summary>While watching, starts (Mode Virtualized: with its write value) or ends (Mode Real) the variable's virtualization on the device.</summary>
        void Virtualize(string varName);
        #endregion

        #region Watching
        bool WatchRun(int millisecs);
        bool WatchPause();
        bool WatchStop();
        bool WatchStop(bool force);
        bool WatchStep();
        WatchStatus WatchGetStatus();
        event OnNewSampleArrivedDelegate OnNewSampleArrived;
        event OnNewEventSampleArrivedDelegate OnNewEventSampleArrived;
        #endregion
    }
}
