/*
 * Plain numeric enums and one delegate that give the control container its own layout, border,
 * dialog, color and drawing options, so callers can pass these settings without platform types.
 * Some enums are bit sets whose members are powers of two and can be combined with bitwise OR.
 * Others are sequential codes, where OR-ing members yields another member rather than a set.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Bit values that combine: Top | Left is 5, and all four sides together are 15.
    /// </summary>
    public enum AnchorStyles
    {
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        None = 0
    }

    public enum AutoScaleMode
    {
        None = 0,
        Font = 1,
        Dpi = 2,
        Inherit = 3
    }

    public enum AutoSizeMode
    {
        GrowAndShrink = 0,
        GrowOnly = 1
    }

    public enum AutoValidate
    {
        Disable = 0,
        EnablePreventFocusChange = 1,
        EnableAllowFocusChange = 2,
        Inherit = -1
    }

    /// <summary>
    /// All is 2063, the sum of the four sides (15) and Middle (2048).
    /// </summary>
    public enum Border3DSide
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        Middle = 2048,
        All = 2063
    }

    /// <summary>
    /// Composite styles are ORs of the edge bits: Raised 5 = RaisedOuter 1 | RaisedInner 4, Sunken
    /// 10 = SunkenOuter 2 | SunkenInner 8, Bump 9 = 1 | 8, Etched 6 = 2 | 4.
    /// </summary>
    public enum Border3DStyle
    {
        Adjust = 8192,
        Bump = 9,
        Etched = 6,
        Flat = 16394,
        Raised = 5,
        RaisedInner = 4,
        RaisedOuter = 1,
        Sunken = 10,
        SunkenInner = 8,
        SunkenOuter = 2
    }

    public enum BorderStyle
    {
        Fixed3D = 0,
        FixedSingle = 1,
        None = 2
    }

    /// <summary>
    /// Sequential codes rather than bit flags, so Height | Location gives 3, which reads back as
    /// None.
    /// </summary>
    public enum BoundsSpecified
    {
        All = 0,
        Height = 1,
        Location = 2,
        None = 3,
        Size = 4,
        Width = 5,
        X = 6,
        Y = 7
    }

    public enum BoxButtons
    {
        OK = 0,
        OKCancel = 1,
        AbortRetryIgnore = 2,
        YesNoCancel = 3,
        YesNo = 4,
        RetryCancel = 5
    }

    /// <summary>
    /// Several names share a value (Hand, Stop and Error are 16; Exclamation and Warning are 48;
    /// Asterisk and Information are 64), so comparisons cannot tell them apart and ToString may
    /// return any of the shared names.
    /// </summary>
    public enum BoxIcon
    {
        None = 0,
        Hand = 16,
        Question = 32,
        Exclamation = 48,
        Asterisk = 64,
        Stop = 16,
        Error = 16,
        Warning = 48,
        Information = 64
    }

    public enum ButtonBorderStyle
    {
        None = 0,
        Dotted = 1,
        Dashed = 2,
        Solid = 3,
        Inset = 4,
        Outset = 5
    }

    /// <summary>
    /// All is 18176, the OR of Checked, Flat, Inactive and Pushed; Normal is 0 and adds nothing.
    /// </summary>
    public enum ButtonState
    {
        Checked = 1024,
        Flat = 16384,
        Inactive = 256,
        Normal = 0,
        Pushed = 512,
        All = 18176
    }

    public enum CaptionButton
    {
        Close = 0,
        Help = 4,
        Maximize = 2,
        Minimize = 1,
        Restore = 3
    }

    public delegate bool CloseRequestHandler(string itemName);

    public enum ColorAdjustType
    {
        Default = 0,
        Bitmap = 1,
        Brush = 2,
        Pen = 3,
        Text = 4,
        Count = 5,
        Any = 6
    }

    public enum ColorChannelFlag
    {
        ColorChannelC = 0,
        ColorChannelM = 1,
        ColorChannelY = 2,
        ColorChannelK = 3,
        ColorChannelLast = 4
    }

    public enum ColorMatrixFlag
    {
        Default = 0,
        SkipGrays = 1,
        AltGrays = 2
    }

    public enum ColumnHeaderStyle
    {
        Clickable = 0,
        Nonclickable = 1,
        None = 2
    }

    public enum CombineMode
    {
        Replace = 0,
        Intersect = 1,
        Union = 2,
        Xor = 3,
        Exclude = 4,
        Complement = 5
    }

    public enum ComboBoxStyle
    {
        Simple = 0,
        DropDown = 1,
        DropDownList = 2
    }

    public enum CompositingMode
    {
        SourceOver = 0,
        SourceCopy = 1
    }

    public enum CompositingQuality
    {
        Invalid = -1,
        Default = 0,
        HighSpeed = 1,
        HighQuality = 2,
        GammaCorrected = 3,
        AssumeLinear = 4
    }

    public enum ContentAlignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024
    }
}
