using System;
using System.Collections.Generic;

namespace File2CFHelper.HighLevel.CF
{
    /// <summary>
    /// The firmware and hardware that a .2cf describes. Versions are held without dots ("25" for
    /// 2.5); the database version (for families whose driver reports one) as the device shows it.
    /// </summary>
    public class Device
    {
        public string FWVer = "";
        public string HWType = "";
        public string DBVer = "";
    }

    /// <summary>
    /// Values that a driver is told before it writes a device or key (Add_DeviceInfo), by code.
    /// </summary>
    public class DeviceInformation
    {
        /// <summary>
        /// The driver's information code; the files give it as a number.
        /// </summary>
        public enum Info : ushort { }

        public Dictionary<Info, string> Infos = new Dictionary<Info, string>();
    }

    /// <summary>
    /// A memory layout: its size and its variables grouped in categories.
    /// </summary>
    public class Configuration
    {
        public string Name = "";
        public int Size;
        public Dictionary<string, Category> Categories = new Dictionary<string, Category>();
    }

    public class Category
    {
        public string Name = "";
        public string TrasnlationKey = "";
        public Dictionary<string, Variable> Variables = new Dictionary<string, Variable>();
    }

    /// <summary>
    /// One parameter of the device. Type, RW and FunctionType are the names that VariableData
    /// parses; the attributes (visibility, uploadability, first startup) their device numbers.
    /// Addresses that a layout lacks are -1.
    /// </summary>
    public class Variable
    {
        public string Name = "";
        public int Address = -1;
        public int Dimension = 16;
        public int Length = 16;
        public int BitPosition;
        public string Type = "";
        public string RW = "";
        public int AccessLevel;
        public bool Signed;
        public double Min;
        public double Max;
        public string MinRif = "";
        public string MaxRif = "";
        public bool Volatile;
        public double Default;
        public string ViewFormat = "0";
        public int Order;
        public string Description = "";
        public string DescriptionKey = "";
        public bool Virtualizable;
        public string FieldFormat = "";
        public bool Alarm;
        public string Father = "";
        public int Visibility;
        public int Uploadability;
        public int FirstStartup;
        public int VisibilityAddress = -1;
        public int VisibilityLength;
        public int VisibilityBitPosition;
        public int VisibilityDefault;
        public int UploadabilityAddress = -1;
        public int UploadabilityLength;
        public int UploadabilityBitPosition;
        public int UploadabilityDefault;
        public int FirstStartupAddress = -1;
        public int FirstStartupLength;
        public int FirstStartupBitPosition;
        public int FirstStartupDefault;
        public string FunctionType = "";
        public bool Force;
        public int EasyIndex = -1;
        public int ReadSeq;
        public int WriteSeq;
        public Evaluation EvaluateReadCode;
        public Evaluation EvaluateWriteCode;
        public Evaluation EvaluateRawWriteCode;
    }

    /// <summary>
    /// A variable's use of a rule: the rule's name and its arguments in order.
    /// </summary>
    public class Evaluation
    {
        public string Name = "";
        public Dictionary<int, Parameter> Parameters = new Dictionary<int, Parameter>();
    }

    /// <summary>
    /// A rule argument: a named one is a variable (or MYVALUE, the variable itself), an unnamed one
    /// a literal Value.
    /// </summary>
    public class Parameter
    {
        public string Name = "";
        public string Value = "";
    }

    /// <summary>
    /// The integrity data of a layout.
    /// </summary>
    public class Information
    {
        public Dictionary<string, Checksum> Checksums = new Dictionary<string, Checksum>();
    }

    public class Checksum
    {
        public string Name = "";
        public int ParametersAddress;
        public int ParametersLength;
        public int ChecksumAddress;
        public int ChecksumLength;
    }

    public class RulePar
    {
        public string Name = "";
        public Type ParType = typeof(double);
    }

    /// <summary>
    /// A conversion named by variables: Execute takes one argument per Pars entry, in order, and
    /// returns Expression evaluated over them, converted to ReturnType.
    /// </summary>
    public class Rule
    {
        public string Name = "";
        public string Expression = "";
        public Type ReturnType = typeof(double);
        public Dictionary<string, RulePar> Pars = new Dictionary<string, RulePar>();
        public Func<object[], object> Execute;

        public Rule()
        {
            Execute = Run;
        }

        private object Run(object[] args)
        {
            if (args.Length != Pars.Count)
                throw new ArgumentException("Rule " + Name + " takes " + Pars.Count + " arguments, not " + args.Length);
            Dictionary<string, double> values = new Dictionary<string, double>();
            int i = 0;
            foreach (RulePar par in Pars.Values)
                values[par.Name] = Convert.ToDouble(args[i++]);
            double result = File2CFHelper.Expression.Evaluate(Expression, values);
            return Convert.ChangeType(result, ReturnType);
        }
    }
}
