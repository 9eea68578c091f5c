using System.Collections.Generic;
using CommissioningCommon;

namespace File2CFHelper.HighLevel.CD
{
    /// <summary>
    /// The .2cf that a .2cd/.2cw belongs to.
    /// </summary>
    public class Header
    {
        public string Filename2CF = "";
        public string Version2CF = "";
    }

    /// <summary>
    /// A user level; Password is held encrypted, as the program's login compares it.
    /// </summary>
    public class AccessLevel
    {
        public string Name = "";
        public string Password = "";
        public int Level;

        public AccessLevel(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A per-variable override: the access level and the user's note.
    /// </summary>
    public class Variable
    {
        public string VarName = "";
        public int AccessLevel;
        public string Note = "";

        public Variable(string varName)
        {
            VarName = varName;
        }
    }

    /// <summary>
    /// A named set of values (and attributes) to apply to the variables.
    /// </summary>
    public class Setup
    {
        public string Name = "";
        public Dictionary<string, SetupVariable> Variables = new Dictionary<string, SetupVariable>();

        public Setup(string name)
        {
            Name = name;
        }
    }

    public class SetupVariable
    {
        public string Name = "";
        public double Value;
        public VariableData.VisibilityOption Visibility;
        public VariableData.UploadabilityOption Uploadability;
        public VariableData.FirstStartupOption FirstStartup;

        public SetupVariable(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A value that an application keeps in the file; the files key it as App.Name.
    /// </summary>
    public class Custom
    {
        public string App = "";
        public string Name = "";
        public string Value = "";
    }
}
