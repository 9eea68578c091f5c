/*
 * Holds the rest of the wrapper layer's enum converters, one small class per enum. Each method
 * forwards to EnumByName, so a value is matched by member name and not by number. Classes with
 * both an I2W and a W2I method convert both ways; those with only W2I turn a wrapper value into
 * the WinForms, System.Drawing, Imaging or Drawing2D one, and nothing converts back. The last six
 * classes take and return the same native type.
 */
using System;
using WF = System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
    // The converters of the wrapper layer, by member name as EnumByName does (EnumConverters.cs).

    internal class EnumAnchorStyles
    {
        /// <summary>
        /// AnchorStyles is a flag set. A native Top | Left reaches EnumByName as the text "Top,
        /// Left" and is rebuilt from the mirror's own numbers for those names, so the two enums may
        /// number them differently.
        /// </summary>
        public static AnchorStyles I2W_AnchorStyles(WF.AnchorStyles value) { return EnumByName.Convert<AnchorStyles>(value); }
        public static WF.AnchorStyles W2I_AnchorStyles(AnchorStyles value) { return EnumByName.Convert<WF.AnchorStyles>(value); }
    }

    internal class EnumAutoScaleMode
    {
        /// <summary>
        /// The lookup ignores case, so a mirror member whose name differs from the native one only
        /// in letter case still matches.
        /// </summary>
        public static AutoScaleMode I2W_AutoScaleMode(WF.AutoScaleMode value) { return EnumByName.Convert<AutoScaleMode>(value); }
        public static WF.AutoScaleMode W2I_AutoScaleMode(AutoScaleMode value) { return EnumByName.Convert<WF.AutoScaleMode>(value); }
    }

    internal class EnumAutoSizeMode
    {
        public static AutoSizeMode I2W_AutoSizeMode(WF.AutoSizeMode value) { return EnumByName.Convert<AutoSizeMode>(value); }
        public static WF.AutoSizeMode W2I_AutoSizeMode(AutoSizeMode value) { return EnumByName.Convert<WF.AutoSizeMode>(value); }
    }

    internal class EnumAutoValidate
    {
        public static AutoValidate I2W_AutoValidate(WF.AutoValidate value) { return EnumByName.Convert<AutoValidate>(value); }
        public static WF.AutoValidate W2I_AutoValidate(AutoValidate value) { return EnumByName.Convert<WF.AutoValidate>(value); }
    }

    internal class EnumBorderStyle
    {
        /// <summary>
        /// The unqualified BorderStyle is the mirror in this namespace; the native one is reached
        /// only through the WF alias.
        /// </summary>
        public static BorderStyle I2W_BorderStyle(WF.BorderStyle value) { return EnumByName.Convert<BorderStyle>(value); }
        public static WF.BorderStyle W2I_BorderStyle(BorderStyle value) { return EnumByName.Convert<WF.BorderStyle>(value); }
    }

    internal class EnumComboBoxStyle
    {
        public static ComboBoxStyle I2W_ComboBoxStyle(WF.ComboBoxStyle value) { return EnumByName.Convert<ComboBoxStyle>(value); }
        public static WF.ComboBoxStyle W2I_ComboBoxStyle(ComboBoxStyle value) { return EnumByName.Convert<WF.ComboBoxStyle>(value); }
    }

    internal class EnumContentAlignment
    {
        /// <summary>
        /// The native ContentAlignment is written out in full because this file does not import
        /// System.Drawing, and the bare name means the mirror.
        /// </summary>
        public static ContentAlignment I2W_ContentAlignment(System.Drawing.ContentAlignment value) { return EnumByName.Convert<ContentAlignment>(value); }
        public static System.Drawing.ContentAlignment W2I_ContentAlignment(ContentAlignment value) { return EnumByName.Convert<System.Drawing.ContentAlignment>(value); }
    }

    internal class EnumFlatStyle
    {
        public static FlatStyle I2W_FlatStyle(WF.FlatStyle value) { return EnumByName.Convert<FlatStyle>(value); }
        public static WF.FlatStyle W2I_FlatStyle(FlatStyle value) { return EnumByName.Convert<WF.FlatStyle>(value); }
    }

    internal class EnumImageLayout
    {
        public static ImageLayout I2W_ImageLayout(WF.ImageLayout value) { return EnumByName.Convert<ImageLayout>(value); }
        public static WF.ImageLayout W2I_ImageLayout(ImageLayout value) { return EnumByName.Convert<WF.ImageLayout>(value); }
    }

    internal class EnumRightToLeft
    {
        public static RightToLeft I2W_RightToLeft(WF.RightToLeft value) { return EnumByName.Convert<RightToLeft>(value); }
        public static WF.RightToLeft W2I_RightToLeft(RightToLeft value) { return EnumByName.Convert<WF.RightToLeft>(value); }
    }

    internal class EnumBorder3DSide
    {
        /// <summary>
        /// One way only: a mirror Border3DSide becomes the native value, and nothing converts a
        /// native one back.
        /// </summary>
        public static WF.Border3DSide W2I_Border3DSide(Border3DSide value) { return EnumByName.Convert<WF.Border3DSide>(value); }
    }

    internal class EnumBorder3DStyle
    {
        public static WF.Border3DStyle W2I_Border3DStyle(Border3DStyle value) { return EnumByName.Convert<WF.Border3DStyle>(value); }
    }

    internal class EnumButtonBorderStyle
    {
        public static WF.ButtonBorderStyle W2I_ButtonBorderStyle(ButtonBorderStyle value) { return EnumByName.Convert<WF.ButtonBorderStyle>(value); }
    }

    internal class EnumButtonState
    {
        public static WF.ButtonState W2I_ButtonState(ButtonState value) { return EnumByName.Convert<WF.ButtonState>(value); }
    }

    internal class EnumCaptionButton
    {
        public static WF.CaptionButton W2I_CaptionButton(CaptionButton value) { return EnumByName.Convert<WF.CaptionButton>(value); }
    }

    internal class EnumColorAdjustType
    {
        public static System.Drawing.Imaging.ColorAdjustType W2I_ColorAdjustType(ColorAdjustType value) { return EnumByName.Convert<System.Drawing.Imaging.ColorAdjustType>(value); }
    }

    internal class EnumColorChannelFlag
    {
        /// <summary>
        /// A mirror value that has no member name turns into digits in ToString, and Enum.Parse
        /// keeps it as that same number.
        /// </summary>
        public static System.Drawing.Imaging.ColorChannelFlag W2I_ColorChannelFlag(ColorChannelFlag value) { return EnumByName.Convert<System.Drawing.Imaging.ColorChannelFlag>(value); }
    }

    internal class EnumColorMatrixFlag
    {
        public static System.Drawing.Imaging.ColorMatrixFlag W2I_ColorMatrixFlag(ColorMatrixFlag value) { return EnumByName.Convert<System.Drawing.Imaging.ColorMatrixFlag>(value); }
    }

    internal class EnumFrameStyle
    {
        public static WF.FrameStyle W2I_FrameStyle(FrameStyle value) { return EnumByName.Convert<WF.FrameStyle>(value); }
    }

    internal class EnumGetChildAtPointSkip
    {
        /// <summary>
        /// GetChildAtPointSkip is a flag set in WinForms. A combined value such as Invisible |
        /// Disabled travels as "Invisible, Disabled" and converts only if the mirror has members
        /// with those names.
        /// </summary>
        public static WF.GetChildAtPointSkip W2I_GetChildAtPointSkip(GetChildAtPointSkip value) { return EnumByName.Convert<WF.GetChildAtPointSkip>(value); }
    }

    internal class EnumGraphicsUnit
    {
        public static System.Drawing.GraphicsUnit W2I_GraphicsUnit(GraphicsUnit value) { return EnumByName.Convert<System.Drawing.GraphicsUnit>(value); }
    }

    internal class EnumMenuGlyph
    {
        public static WF.MenuGlyph W2I_MenuGlyph(MenuGlyph value) { return EnumByName.Convert<WF.MenuGlyph>(value); }
    }

    internal class EnumRotateFlipType
    {
        /// <summary>
        /// System.Drawing gives some RotateFlipType numbers more than one name, for example
        /// Rotate180FlipXY and RotateNoneFlipNone. Whichever of these names comes in, the result is
        /// the same native number.
        /// </summary>
        public static System.Drawing.RotateFlipType W2I_RotateFlipType(RotateFlipType value) { return EnumByName.Convert<System.Drawing.RotateFlipType>(value); }
    }

    internal class EnumScrollButton
    {
        public static WF.ScrollButton W2I_ScrollButton(ScrollButton value) { return EnumByName.Convert<WF.ScrollButton>(value); }
    }

    internal class EnumWrapMode
    {
        public static System.Drawing.Drawing2D.WrapMode W2I_WrapMode(WrapMode value) { return EnumByName.Convert<System.Drawing.Drawing2D.WrapMode>(value); }
    }

    internal class EnumDragDropEffects
    {
        /// <summary>
        /// WF.DragDropEffects has All as a named combination. A native value equal to it turns into
        /// the single name All, so the mirror needs that member too, or Enum.Parse throws.
        /// </summary>
        public static DragDropEffects I2W_DragDropEffects(WF.DragDropEffects value) { return EnumByName.Convert<DragDropEffects>(value); }
        public static WF.DragDropEffects W2I_EnumDragDropEffects(DragDropEffects value) { return EnumByName.Convert<WF.DragDropEffects>(value); }
    }

    // No mirror of these: the wrappers name the native types, which pass through.

    internal class EnumControlStyles
    {
        /// <summary>
        /// These return their argument unchanged. Any number, named or not, passes through with no
        /// name lookup and no exception.
        /// </summary>
        public static WF.ControlStyles I2W_ControlStyles(WF.ControlStyles value) { return value; }
        public static WF.ControlStyles W2I_ControlStyles(WF.ControlStyles value) { return value; }
    }

    internal class EnumEmfPlusRecordType
    {
        public static System.Drawing.Imaging.EmfPlusRecordType I2W_EmfPlusRecordType(System.Drawing.Imaging.EmfPlusRecordType value) { return value; }
        public static System.Drawing.Imaging.EmfPlusRecordType W2I_EmfPlusRecordType(System.Drawing.Imaging.EmfPlusRecordType value) { return value; }
    }

    internal class EnumMenuMerge
    {
        public static WF.MenuMerge I2W_MenuMerge(WF.MenuMerge value) { return value; }
        public static WF.MenuMerge W2I_MenuMerge(WF.MenuMerge value) { return value; }
    }

    internal class EnumPictureBoxSizeMode
    {
        /// <summary>
        /// The same native type is on both sides, so I2W and W2I differ only in name and behave the
        /// same.
        /// </summary>
        public static WF.PictureBoxSizeMode I2W_PictureBoxSizeMode(WF.PictureBoxSizeMode value) { return value; }
        public static WF.PictureBoxSizeMode W2I_PictureBoxSizeMode(WF.PictureBoxSizeMode value) { return value; }
    }

    internal class EnumPixelFormat
    {
        public static System.Drawing.Imaging.PixelFormat I2W_PixelFormat(System.Drawing.Imaging.PixelFormat value) { return value; }
        public static System.Drawing.Imaging.PixelFormat W2I_PixelFormat(System.Drawing.Imaging.PixelFormat value) { return value; }
    }

    internal class EnumShortcut
    {
        /// <summary>
        /// Both directions return the same WF.Shortcut value; nothing is looked up.
        /// </summary>
        public static WF.Shortcut I2W_Shortcut(WF.Shortcut value) { return value; }
        public static WF.Shortcut W2I_Shortcut(WF.Shortcut value) { return value; }
    }
}
