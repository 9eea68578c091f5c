using System;
using System.Collections.Generic;
using System.Drawing;
using File2CFHelper.HighLevel;

namespace CommissioningCommon
{
    /// <summary>
    /// One variable (parameter) of a device as its .2CF describes it, with the values and attributes
    /// last read from the device and those to write to it. Built by the VarManagers from the .2CF;
    /// the attribute values (visibility, uploadability, first startup) travel to and from the device
    /// as numbers, so each enum below has one numeric set, and the other spellings the files use
    /// are members of equal value.
    /// </summary>
    public class VariableData
    {
        #region Enums
        /// <summary>Kind of value.</summary>
        public enum VarType
        {
            Analog = 0,
            ANALOG = Analog,
            Analog1 = Analog,
            Analogic = Analog,

            Digital = 1,
            DIGITAL = Digital,
            Bool = Digital,

            Integer = 2,
            INTEGER = Integer,
            Integer1 = Integer,

            /// <summary>Bits of a word (relays, groups): shown but not edited as a number.</summary>
            BitField = 3,
            Relay = BitField,
            Group = BitField,

            Ascii = 4,
            CustomVar = 5,

            /// <summary>32-bit IEEE value.</summary>
            TREAL = 6,
            Float = TREAL,

            TAREA = 7,
            TEXTFILE = 8,
            TPASSWORD = 9,
            /// <summary>A device's signature byte: not a relay output (the grids tell them apart).</summary>
            SIGNATURE_BYTE = 10,
            /// <summary>A command to the device (written, not kept): not a relay output either.</summary>
            Command = 11,
        }

        /// <summary>How the variable may be accessed.</summary>
        public enum ReadWriteMode
        {
            ReadOnly = 0,
            R = ReadOnly,
            READ = ReadOnly,
            READONLY = ReadOnly,
            READ_ONLY = ReadOnly,
            RO = ReadOnly,

            ReadWrite = 1,
            RW = ReadWrite,
            READWRITE = ReadWrite,

            /// <summary>Written only by the program, not by the user; its attributes are kept.</summary>
            P = 2,
            R_W_PURE = P,
            ReadWriteOnlyForSoftware = P,

            WriteOnly = 3,
            WRITE = WriteOnly,
            OnlyWrite = WriteOnly,

            /// <summary>Read-only everywhere, shown without limits.</summary>
            CONDITIONAL = 4,
            Special = CONDITIONAL,
            ReadOnlyEverywhere = CONDITIONAL,

            NotExisting = 5,
        }

        /// <summary>Visibility attribute (0..3 on the device): the grids' Mask, C, F and A columns.</summary>
        public enum VisibilityOption : ushort
        {
            MASK = 0,
            Mask = MASK,
            AlwaysVisible = MASK,
            VAR_HIDE = MASK,
            HIDDEN = MASK,
            ReadOnly = MASK,

            C = 1,
            Visible = C,
            InsertPassword = C,
            AlwaysVisibleUnlessPassword = C,
            VAR_VISIBLE_SECOND = C,
            READWRITE = C,
            ReadWrite = C,
            FORCED = C,
            Writeable = C,

            F = 2,
            Frequent = F,
            Hidden = F,
            VAR_VISIBLE_FIRST = F,
            READONLY = F,
            VISIBLE = F,

            A = 3,
            AlwaysInvisible = A,
            FACTORY = A,
        }

        /// <summary>Uploadability attribute (0..1 on the device).</summary>
        public enum UploadabilityOption : ushort
        {
            OFF = 0,
            OnlyDownloadable = OFF,
            NOTUPLOAD = OFF,

            ON = 1,
            Uploadable = ON,
            FORCEUPLOAD = ON,
            Allowed = ON,
        }

        /// <summary>First-startup attribute (0..1 on the device).</summary>
        public enum FirstStartupOption : ushort
        {
            OFF = 0,
            None = OFF,
            NOCHANGE = OFF,
            PreFirstStartup = OFF,

            ON = 1,
            SETTOWRITEVALUE = ON,
            PostFirstStartup = ON,
            First = ON,
        }

        /// <summary>State of the read value.</summary>
        public enum ReadStatusOption
        {
            NotRead = 0,
            None = NotRead,
            DEFAULT = NotRead,
            NODATA = NotRead,
            INVALID = NotRead,

            Read = 1,
            OK = Read,
            Ok = Read,
            Valid = Read,
            Updated = Read,
            ReadOk = Read,

            RequestSend = 2,
        }

        /// <summary>State of the value to write.</summary>
        public enum WriteStatusOption
        {
            NotWritten = 0,
            None = NotWritten,
            NONE = NotWritten,
            DEFAULT = NotWritten,
            Default = NotWritten,
            NODATA = NotWritten,
            INVALID = NotWritten,
            Undefined = NotWritten,
            Normal = NotWritten,
            NotWrittenForReadback = NotWritten,

            /// <summary>Equal to the value read from the device.</summary>
            Read = 1,
            OK = Read,
            Ok = Read,
            WriteOk = Read,
            Loaded = Read,

            /// <summary>Changed by the user or a file, still to be written.</summary>
            Modified = 2,
            EDITED = Modified,
            Changed = Modified,
            USER = Modified,
            User = Modified,
            UpdateDa = Modified,
            ToBeWritten = Modified,
            WRITE_PENDING = Modified,
            WM_TAG = Modified,
            New = Modified,
            Custom = Modified,
            NeedUpdate = Modified,
            Unwritten = Modified,
            JustWritten = Modified,
            NOT_SENT = Modified,

            WRITING = 3,

            Written = 4,
            WRITTEN = Written,
            Autostored = Written,
        }

        /// <summary>How the variable takes part in watching: real, or virtualized on the device.</summary>
        public enum RunMode
        {
            Real = 0,
            OnlyRead = Real,
            SemiVirtualized = 1,
            Virtualized = 2,
            ReadWrite = Virtualized,
        }

        /// <summary>Who the variable is meant for.</summary>
        public enum FunctionOption
        {
            None = 0,
            User = 1,
            Customer = User,
            Machine = 2,
            TECHNICAL = Machine,
        }

        /// <summary>Which I/O of the device the variable stands for.</summary>
        public enum IODef
        {
            NotSet = 0,
            CURRENT = 1,
        }

        public enum SpecificationsType
        {
            None = 0,
            /// <summary>A volatile value, read again at each sample.</summary>
            RealTimeVariable = 1,
        }

        /// <summary>The relay outputs' type under its other name.</summary>
        public static class VariableType
        {
            public const VarType RELEOUT = VarType.BitField;
        }

        /// <summary>Structured (bit field) variables under their other name.</summary>
        public static class DataType
        {
            public const VarType STRUCTURE = VarType.BitField;
        }
        #endregion

        #region Constructors
        /// <summary>An empty variable; its members are set one by one.</summary>
        public VariableData()
        {
        }

        /// <summary>
        /// A variable of a .2CF as the VarManagers load it. Type, RW and FunctionType come as the
        /// names the .2CF uses (any spelling of the enums above); the attributes as their device
        /// numbers. The description is the .2CT's text for descriptionKey in the language, when it
        /// has one.
        /// </summary>
        public VariableData(string name, int dimension, int length, int bitPosition, int address,
            string type, string rw, int accessLevel, bool signed, double min, double max,
            string minRifName, string maxRifName, bool isVolatile, double defaultValue, string viewFormat,
            int order, string description, string descriptionKey, string configuration, bool virtualizable,
            IODef ioDef, string fieldFormat, bool alarm, bool selected,
            int readVisibility, int writeVisibility, int readUploadability, int writeUploadability,
            int readFirstStartup, int writeFirstStartup, double readValue, double writeValue,
            string lang, string father,
            int visibilityAddress, int visibilityLength, int visibilityBitPosition, int visibilityDefault,
            int uploadabilityAddress, int uploadabilityLength, int uploadabilityBitPosition, int uploadabilityDefault,
            int firstStartupAddress, int firstStartupLength, int firstStartupBitPosition, int firstStartupDefault,
            string functionType, string readRuleName, string[] readRulePars, string writeRuleName,
            string[] writeRulePars, string rawWriteRuleName, string[] rawWriteRulePars, bool force,
            File2CT file2ct, int easyIndex, int[] optionValues)
        {
            Name = name;
            Dimension = dimension;
            Length = length;
            BitPosition = bitPosition;
            Signed = signed;
            Address = address;
            // The key (E2P) and model (TXT) addresses come from the .2CF's own sections for them;
            // a variable they do not list has none there.
            AddressE2P = -1;
            AddressTXT = -1;
            Type = ParseName(type, VarType.Analog);
            RW = ParseName(rw, ReadWriteMode.ReadOnly);
            AccessLevel = accessLevel;
            Min = min;
            Max = max;
            MinRifName = minRifName ?? "";
            MaxRifName = maxRifName ?? "";
            Specifications = isVolatile ? SpecificationsType.RealTimeVariable : SpecificationsType.None;
            Default = defaultValue;
            ViewFormat = viewFormat;
            Description = description ?? "";
            string link = "", image = "";
            T.SetLanguageDescription(file2ct, lang, descriptionKey, ref description, ref link, ref image);
            Description = description ?? "";
            Virtual = virtualizable;
            Selected = selected;
            ReadVisibility = (VisibilityOption)readVisibility;
            WriteVisibility = (VisibilityOption)writeVisibility;
            ReadUploadability = (UploadabilityOption)readUploadability;
            WriteUploadability = (UploadabilityOption)writeUploadability;
            ReadFirstStartup = (FirstStartupOption)readFirstStartup;
            WriteFirstStartup = (FirstStartupOption)writeFirstStartup;
            ReadValue = (int)readValue;
            WriteValue = (int)writeValue;
            Father = father ?? "";
            VisibilityAddress = visibilityAddress;
            VisibilityAddressE2P = VisibilityAddressTXT = -1;
            VisibilityLength = visibilityLength;
            VisibilityBitPosition = visibilityBitPosition;
            VisibilityDefault = (VisibilityOption)visibilityDefault;
            UploadabilityAddress = uploadabilityAddress;
            UploadabilityAddressE2P = UploadabilityAddressTXT = -1;
            UploadabilityLength = uploadabilityLength;
            UploadabilityBitPosition = uploadabilityBitPosition;
            UploadabilityDefault = (UploadabilityOption)uploadabilityDefault;
            FirstStartupAddress = firstStartupAddress;
            FirstStartupAddressE2P = FirstStartupAddressTXT = -1;
            FirstStartupLength = firstStartupLength;
            FirstStartupBitPosition = firstStartupBitPosition;
            FirstStartupDefault = (FirstStartupOption)firstStartupDefault;
            FunctionType = ParseName(functionType, FunctionOption.None);
            ReadRuleName = readRuleName;
            ReadRulePars = readRulePars;
            WriteRuleName = writeRuleName;
            WriteRulePars = writeRulePars;
            RawWriteRuleName = rawWriteRuleName;
            RawWriteRulePars = rawWriteRulePars;
            Force = force;
            EasyIndex = easyIndex;
            foreach (int option in optionValues)
            {
                ValueOptions[option] = option.ToString();
            }
            Mode = RunMode.Real;
            VarOrigin = Origin.FILE;
        }

        /// <summary>The member of the enum named as the text (any spelling, any case); fallback for "".</summary>
        private static TEnum ParseName<TEnum>(string text, TEnum fallback) where TEnum : struct
        {
            TEnum value;
            if (string.IsNullOrEmpty(text) || !Enum.TryParse(text.Trim(), true, out value))
            {
                return fallback;
            }
            return value;
        }
        #endregion

        #region Description
        public string Name { get; set; }
        public VarType Type { get; set; }
        public ReadWriteMode RW { get; set; }
        public int AccessLevel { get; set; }
        public FunctionOption FunctionType { get; set; }
        public string Father { get; set; }
        public string Description { get; set; }
        public string UserDescription { get => Description; set => Description = value; }
        public bool Virtual { get; set; }
        public bool Force { get; set; }
        public int EasyIndex { get; set; }
        public SpecificationsType Specifications { get; set; }

        /// <summary>Bits of the device cell that holds the value (8, 16, 32).</summary>
        public int Dimension { get; set; }
        /// <summary>Bits of the value inside its cell.</summary>
        public int Length { get; set; }
        /// <summary>First bit of the value inside its cell.</summary>
        public int BitPosition { get; set; }
        public bool Signed { get; set; }

        /// <summary>Address on the device; a negative address means none.</summary>
        public int Address { get; set; }
        /// <summary>Address on the programming key.</summary>
        public int AddressE2P { get; set; }
        /// <summary>Address in a model (TXT) file.</summary>
        public int AddressTXT { get; set; }

        public double Min { get; set; }
        public double Max { get; set; }
        /// <summary>Variable whose value is the minimum, "" for none.</summary>
        public string MinRifName { get; set; }
        public string MaxRifName { get; set; }
        public double Default { get; set; }
        public int DefaultValue => (int)Default;

        /// <summary>Format of the shown value, e.g. "0.0".</summary>
        public string ViewFormat
        {
            get { return viewFormat; }
            set
            {
                viewFormat = value;
                int dot = value == null ? -1 : value.IndexOf('.');
                Decimals = dot < 0 ? 0 : value.Length - dot - 1;
            }
        }
        private string viewFormat;

        /// <summary>Decimals of the shown value: the digits after the point of ViewFormat.</summary>
        public int Decimals { get; private set; }

        public string ReadRuleName { get; set; }
        public string[] ReadRulePars { get; set; }
        public string WriteRuleName { get; set; }
        public string[] WriteRulePars { get; set; }
        public string RawWriteRuleName { get; set; }
        public string[] RawWriteRulePars { get; set; }

        /// <summary>Texts of the values of an option variable, by value.</summary>
        public Dictionary<int, string> ValueOptions { get; } = new Dictionary<int, string>();
        #endregion

        #region Attribute addresses
        public int VisibilityAddress { get; set; }
        public int VisibilityAddressE2P { get; set; }
        public int VisibilityAddressTXT { get; set; }
        public int VisibilityLength { get; set; }
        public int VisibilityBitPosition { get; set; }
        public VisibilityOption VisibilityDefault { get; set; }

        public int UploadabilityAddress { get; set; }
        public int UploadabilityAddressE2P { get; set; }
        public int UploadabilityAddressTXT { get; set; }
        public int UploadabilityLength { get; set; }
        public int UploadabilityBitPosition { get; set; }
        public UploadabilityOption UploadabilityDefault { get; set; }

        public int FirstStartupAddress { get; set; }
        public int FirstStartupAddressE2P { get; set; }
        public int FirstStartupAddressTXT { get; set; }
        public int FirstStartupLength { get; set; }
        public int FirstStartupBitPosition { get; set; }
        public FirstStartupOption FirstStartupDefault { get; set; }
        #endregion

        #region Values and state
        private readonly GenericValue readValueG = new GenericValue();
        private readonly GenericValue writeValueG = new GenericValue();

        /// <summary>The value last read, as bits.</summary>
        public GenericValue ReadValueG => readValueG;
        /// <summary>The value to write, as bits.</summary>
        public GenericValue WriteValueG => writeValueG;

        public int ReadValue
        {
            get { return readValueG.GetInt32(this); }
            set { readValueG.SetInt32(value, this); }
        }

        public int WriteValue
        {
            get { return writeValueG.GetInt32(this); }
            set { writeValueG.SetInt32(value, this); }
        }

        public VisibilityOption ReadVisibility { get; set; }
        public VisibilityOption WriteVisibility { get; set; }
        public UploadabilityOption ReadUploadability { get; set; }
        public UploadabilityOption WriteUploadability { get; set; }
        public FirstStartupOption ReadFirstStartup { get; set; }
        public FirstStartupOption WriteFirstStartup { get; set; }
        public FirstStartupOption FirstStartupValue => WriteFirstStartup;

        public ReadStatusOption ReadStatus { get; set; }
        public WriteStatusOption WriteStatus { get; set; }

        public RunMode Mode { get; set; }
        public bool Watched { get; set; }
        public bool Logged { get; set; }
        public bool Graphed { get; set; }
        public bool Selected { get; set; }
        public Origin VarOrigin { get; set; }
        /// <summary>When the read value was last sampled.</summary>
        public DateTime Timestamp { get; set; }
        #endregion

        /// <summary>Forgets the read state: the value counts as not read and not written.</summary>
        public void StatReset()
        {
            ReadStatus = ReadStatusOption.NotRead;
            WriteStatus = WriteStatusOption.NotWritten;
        }

        /// <summary>Text colour of the read value: black once read, gray before.</summary>
        public Color GetReadCellColor()
        {
            return ReadStatus == ReadStatusOption.Read ? Color.Black : Color.Gray;
        }

        /// <summary>
        /// Text colour of the value to write: blue while to be written, orange while writing, green
        /// once written, black when equal to the device, gray before anything is known.
        /// </summary>
        public Color GetWriteCellColor()
        {
            switch (WriteStatus)
            {
                case WriteStatusOption.Modified: return Color.Blue;
                case WriteStatusOption.WRITING: return Color.DarkOrange;
                case WriteStatusOption.Written: return Color.Green;
                case WriteStatusOption.Read: return Color.Black;
                default: return Color.Gray;
            }
        }

        /// <summary>The text of an option value, or the value itself when it has none.</summary>
        public string GetSafeValueOption(int value)
        {
            string text;
            return ValueOptions.TryGetValue(value, out text) ? text : value.ToString();
        }
    }

    /// <summary>The variable types under the name the IR33 relays page gives them.</summary>
    public static class VarType
    {
        public const VariableData.VarType Bool = VariableData.VarType.Bool;
    }
}
