/*
 * Keeps display and editor settings in process-wide static properties, together with the string
 * names that identify those settings. OptionName lists the names, DisplayValue holds each current
 * value with its default, and DisplayColor pairs a System.Drawing.Color with a label. DisplayColor
 * converts implicitly to Color, which lets its presets initialise DisplayValue's colour fields.
 * DisplayValue keeps no instance state, so a value set through any setter is what every later read
 * in the process returns.
 */
using System;
using System.Drawing;

namespace FenmeTo.UserInterface
{
    /// <summary>
    /// Each constant's value equals its identifier; for example, GridSize holds "GridSize". The
    /// class stores only names, and the values themselves live in DisplayValue.
    /// </summary>
    public class OptionName
    {
        public const string SnapToGrid = "SnapToGrid";
        public const string ShowGrid = "ShowGrid";
        public const string GridSize = "GridSize";

        // Mask
        public const string PGD01_BackColor = "PGD01_BackColor";

        // 23 CAD Page
        public const string PGD23_BackColor = "PGD23_BackColor";

        // Text
        public const string PGD23Text_FontName = "PGD23Text_FontName";
        public const string PGD23Text_FontHeight = "PGD23Text_FontHeight";
        public const string PGD23Text_ColorFontFore = "PGD23Text_ColorFontFore";
        public const string PGD23Text_ColorFontBack = "PGD23Text_ColorFontBack";
        public const string PGD23Text_Attribute = "PGD23Text_Attribute";

        // Variables
        public const string PGD23Var_FontName = "PGD23Var_FontName";
        public const string PGD23Var_FontHeight = "PGD23Var_FontHeight";
        public const string PGD23Var_ColorFontFore = "PGD23Var_ColorFontFore";
        public const string PGD23Var_ColorFontBack = "PGD23Var_ColorFontBack";
        public const string PGD23Var_Attribute = "PGD23Var_Attribute";

        public const string AllowToConnectMasksOfVariousType = "AllowToConnectMasksOfVariousType";

        // Cad Item watch window
        public const string TextImage_FontType = "TextImage_FontType";
        public const string TextImage_FontHeight = "TextImage_FontHeight";
        public const string TextImage_TextFactor = "TextImage_TextFactor";
        public const string TextImage_ProportionalCharWidth = "TextImage_ProportionalCharWidth";

        public const string PGD23_ActivateAnc = "PGD23_ActivateAnc";
        public const string Mode_Chain = "Mode_Chain";

        public const string KFE_CombinedKeyPress = "KFE_CombinedKeyPress";
        public const string KFE_Text_FontHeight = "KFE_Text_FontHeight";
    }




    /// <summary>
    /// Pairs a Color with a display name. Both setters are private and only the constructor assigns
    /// them, so an instance does not change after it is built.
    /// </summary>
    public class DisplayColor
    {

     

        public Color Color { get; private set; }
        public string Name { get; private set; }

        public DisplayColor(Color color, string name)
        {
            this.Color = color;
            this.Name = name;
        }

        /// <summary>
        /// Each preset getter builds a new instance on every access, so two reads give different
        /// objects that still compare equal through Equals. The border presets reuse the fill's
        /// name: GreenBorder is also named Green, while its colour is (0,150,0) against Green's
        /// (0,160,0).
        /// </summary>
        public static DisplayColor Green { get { return new DisplayColor(Color.FromArgb(0, 160, 0), "Green"); } }
        public static DisplayColor GreenBorder { get { return new DisplayColor(Color.FromArgb(0, 150, 0), "Green"); } }

        public static DisplayColor Blue { get { return new DisplayColor(Color.FromArgb(125, 198, 252), "Blue"); } }
        public static DisplayColor BlueBorder { get { return new DisplayColor(Color.FromArgb(125, 188, 252), "Blue"); } }

        /// <summary>
        /// Name is ignored, so two instances with the same colour and different names are equal,
        /// and null gives false. For a non-DisplayColor obj the result comes from Color.Equals,
        /// which is true only for a boxed Color of the same value. The reverse call, a Color's
        /// Equals given a DisplayColor, returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Compares the stored Color with another DisplayColor's Color, or with obj itself.
            DisplayColor other = obj as DisplayColor;
            return other != null ? Color.Equals(other.Color) : Color.Equals(obj);
        }

        /// <summary>
        /// Hashes only the Color, matching Equals, so equal instances produce the same hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Color.GetHashCode();
        }

        /// <summary>
        /// Lets a DisplayColor stand wherever a Color is expected, as the DisplayValue field
        /// initialisers do. The label is dropped, and a null argument throws NullReferenceException
        /// on the member access.
        /// </summary>
        public static implicit operator Color(DisplayColor displayColor)
        {
            return displayColor.Color;
        }


    }


    /// <summary>
    /// Every member is static, so one set of values is shared by all callers in the process. The
    /// fields start from the defaults below, and no lock guards reads or writes.
    /// </summary>
    public class DisplayValue
    {
        #region GRAFICA
        private static bool showgrid = true;
        public static bool Showgrid
        {
            get { return DisplayValue.showgrid; }
            set { DisplayValue.showgrid = value; }
        }

        /// <summary>
        /// The default grid spacing is 8 by 8. Size is a struct, so the getter returns a copy; a
        /// single dimension cannot be changed through the property, and a whole new Size must go
        /// through the setter.
        /// </summary>
        private static System.Drawing.Size gridsize = new Size(8, 8);
        public static System.Drawing.Size Gridsize
        {
            get { return DisplayValue.gridsize; }
            set { DisplayValue.gridsize = value; }
        }

        private static bool snaptogrid = true;
        public static bool Snaptogrid
        {
            get { return DisplayValue.snaptogrid; }
            set { DisplayValue.snaptogrid = value; }
        }
        #endregion

        #region Multitype connect masks
        private static bool allowToConnectMasksOfVariousType = false;
        public static bool AllowToConnectMasksOfVariousType
        {
            get { return DisplayValue.allowToConnectMasksOfVariousType; }
            set { DisplayValue.allowToConnectMasksOfVariousType = value; }
        }
        #endregion

        #region Color CAD

        private static Color mPGD23_BackColor = Color.Black;
        public static Color PGD23_BackColor
        {
            get { return mPGD23_BackColor; }
            set { mPGD23_BackColor = value; }
        }

        /// <summary>
        /// The implicit conversion keeps only the colour (125,198,252) from the Blue preset, not
        /// its name.
        /// </summary>
        private static Color mPGD01_BackColor = DisplayColor.Blue;
        public static Color PGD01_BackColor
        {
            get { return mPGD01_BackColor; }
            set { mPGD01_BackColor = value; }
        }

        /// <summary>
        /// The border default is (125,188,252), the Blue fill with its green component 10 lower.
        /// </summary>
        private static Color mPGD01_colorBorder = DisplayColor.BlueBorder;
        public static Color PGD01_colorBorder
        {
            get { return mPGD01_colorBorder; }
            set { mPGD01_colorBorder = value; }
        }

        private static Color mPGD01_colorAlert = Color.Yellow;
        public static Color PGD01_colorAlert
        {
            get { return mPGD01_colorAlert; }
            set { mPGD01_colorAlert = value; }
        }

        /// <summary>
        /// The setter stores whatever string it receives without a check, so null or an unknown
        /// font name is kept as is.
        /// </summary>
        private static String mPGD23Text_FontName = "Microsoft Sans Serif";
        public static String PGD23Text_FontName
        {
            get { return mPGD23Text_FontName; }
            set { mPGD23Text_FontName = value; }
        }

        /// <summary>
        /// The setter has no range check, so zero or a negative height is stored unchanged.
        /// </summary>
        private static int mPGD23Text_FontHeight = 15;
        public static int PGD23Text_FontHeight
        {
            get { return mPGD23Text_FontHeight; }
            set { mPGD23Text_FontHeight = value; }
        }

        private static Color mPGD23Text_ColorFontFore = Color.White;
        public static Color PGD23Text_ColorFontFore
        {
            get { return mPGD23Text_ColorFontFore; }
            set { mPGD23Text_ColorFontFore = value; }
        }

        private static Color mPGD23Text_ColorBackFore = Color.Black;
        public static Color PGD23Text_ColorBackFore
        {
            get { return mPGD23Text_ColorBackFore; }
            set { mPGD23Text_ColorBackFore = value; }
        }

        private static int mPGD23Text_Attribute = 0;
        public static int PGD23Text_Attribute
        {
            get { return mPGD23Text_Attribute; }
            set { mPGD23Text_Attribute = value; }
        }

        private static String mPGD23Var_FontName = "Microsoft Sans Serif";
        public static String PGD23Var_FontName
        {
            get { return mPGD23Var_FontName; }
            set { mPGD23Var_FontName = value; }
        }

        private static int mPGD23Var_FontHeight = 15;
        public static int PGD23Var_FontHeight
        {
            get { return mPGD23Var_FontHeight; }
            set { mPGD23Var_FontHeight = value; }
        }

        private static Color mPGD23Var_ColorFontFore = Color.White;
        public static Color PGD23Var_ColorFontFore
        {
            get { return mPGD23Var_ColorFontFore; }
            set { mPGD23Var_ColorFontFore = value; }
        }

        private static Color mPGD23Var_ColorBackFore = Color.Black;
        public static Color PGD23Var_ColorBackFore
        {
            get { return mPGD23Var_ColorBackFore; }
            set { mPGD23Var_ColorBackFore = value; }
        }

        private static int mPGD23Var_Attribute = 0;
        public static int PGD23Var_Attribute
        {
            get { return mPGD23Var_Attribute; }
            set { mPGD23Var_Attribute = value; }
        }
        #endregion


        #region CadItemWatchWindow Paramatres

        private static String mTextImage_FontType = "Microsoft Sans Serif";
        public static String TextImage_FontType
        {
            get { return mTextImage_FontType; }
            set { mTextImage_FontType = value; }
        }


        private static int mTextImage_FontHeight = 14;
        public static int TextImage_FontHeight
        {
            get { return mTextImage_FontHeight; }
            set { mTextImage_FontHeight = value; }
        }


        private static int mTextImage_TextFactor = 2;
        public static int TextImage_TextFactor
        {
            get { return mTextImage_TextFactor; }
            set { mTextImage_TextFactor = value; }
        }


        private static Boolean mTextImage_ProportionalCharWidth = true;
        public static Boolean TextImage_ProportionalCharWidth
        {
            get { return mTextImage_ProportionalCharWidth; }
            set { mTextImage_ProportionalCharWidth = value; }
        }

        #endregion

        #region animazioni

        private static Boolean mAnc_Animation = true;
        public static Boolean Anc_Animation
        {
            get { return mAnc_Animation; }
            set { mAnc_Animation = value; }
        }
        #endregion



        #region Text Box Mimic

        private static bool mMode_Chain = true;
        public static bool Mode_Chain 
        { 
            
            get { return mMode_Chain; } 
            set { mMode_Chain = value; } 
        
        }

        /// <summary>
        /// CTRLSPACE has the underlying value 0 and CTRLJ 1, and CTRLSPACE is the default set
        /// below.
        /// </summary>
        public enum EnumCombinedKeyPress
        {
            CTRLSPACE,
            CTRLJ
        }

        private static EnumCombinedKeyPress eKeyCombinedKeyPress = EnumCombinedKeyPress.CTRLSPACE;
        public static EnumCombinedKeyPress KeyCombinedKeyPress 
        { 
            get { return eKeyCombinedKeyPress; }
            set { eKeyCombinedKeyPress = value; }
        }

        /// <summary>
        /// The default height is 20, larger than the 15 used for the PGD23 text and variable fonts.
        /// </summary>
        private static int mKFEText_FontHeight = 20;
        public static int KFEText_FontHeight
        {
            get { return mKFEText_FontHeight; }
            set { mKFEText_FontHeight = value; }
        }

        #endregion
    }
}
