/*
 * String names of editor properties, covering grid and snap settings, size and position, key and
 * LED codes, image resources for pressed and mouse-over states, background images, display type,
 * rows and columns, and key events. SECTION and SECTIONHELP give two group names, and the
 * remaining constants give the individual property names. Values are mostly camel-cased copies of
 * the constant names, with several exceptions noted below.
 */
namespace TerminalEditor.Constant
{
    public class PropertyName
    {
        public const string SECTION = "PropertyName";
        public const string SECTIONHELP = "PropertyDesc";
        public const string SNAP = "Snap";
        public const string GRIDX = "GridX";
        public const string GRIDY = "GridY";
        public const string SHOWGRID = "ShowGrid";
        public const string HEIGHT = "Height";
        public const string WIDTH = "Width";
        public const string X = "X";
        public const string Y = "Y";
        public const string LEDISPRESENT = "LedIsPresent";
        public const string TOOLTIP = "ToolTip";
        public const string DESCRIPTION = "Description";
        public const string CODE = "Code";
        public const string CODELED = "CodeLed";
        public const string KEYNAME = "KeyName";
        public const string IMAGECODEPRESSED = "ImageCodePressed";
        public const string IMAGECODENORMAL = "ImageCodeNormal";
        /// <summary>
        /// The values of these four constants use underscores and short word forms such as "Press"
        /// and "NotPress", so text built by joining parts must reproduce this exact form.
        /// </summary>
        public const string IMAGECODEPRESSED_ON = "ImageCode_Press_On";
        public const string IMAGECODEPRESSED_OFF = "ImageCode_Press_Off";
        public const string IMAGECODENOTPRESSED_ON = "ImageCode_NotPress_On";
        public const string IMAGECODENOTPRESSED_OFF = "ImageCode_NotPress_Off";
        public const string IMAGECODEOVER = "ImageCodeOver";
        public const string STATUS = "Status";
        public const string IMAGECODEON = "ImageCodeOn";
        public const string IMAGECODEOFF = "ImageCodeOff";
        public const string IMAGECODEMOUSEOVER = "ImageCodeOnMouseOver";
        public const string NORMALRESOURCE = "NormalResource";
        public const string PRESSEDRESOURCE = "PressedResource";
        public const string ISPRESSED = "IsPressed";
        public const string NAME = "Name";
        public const string IMAGEBACKGROUND = "ImageBackGround";
        /// <summary>
        /// The value keeps the spelling "Trasparent", so any string matched against it must use
        /// that same spelling.
        /// </summary>
        public const string IMAGEBACKGROUNDTRASPARENTCOLOR = "ImageBackGroundTrasparentColor";
        public const string NETIMAGE = "NetImage";
        public const string THUMBIMAGE = "ThumbImage";
        /// <summary>
        /// The value "TypeIntExt" does not follow the constant name, so lookups by string must use
        /// "TypeIntExt".
        /// </summary>
        public const string TERMINALEXTINT = "TypeIntExt";
        public const string TYPEDISPLAY = "TypeDisplay";
        public const string ROWS = "Rows";
        public const string COLS = "Cols";
        public const string COLORS = "Colors";
        public const string GRAPHICS = "Graphics";
        public const string KEYDOWN = "KeyDown";
        public const string KEYUP = "KeyUp";
        public const string KEYENTER = "KeyEnter";
        /// <summary>
        /// "enumSim" is the only value here that starts in lower case, so a case-sensitive
        /// comparison with "EnumSim" fails.
        /// </summary>
        public const string ENUMSIM = "enumSim";
    }
}
