/*
 * Drawing helper contract for control decoration: borders, 3D borders, buttons, check and radio
 * boxes, caption, combo and scroll buttons, grab handles, focus and selection frames, grids, size
 * grips, menu glyphs, and disabled images and text. Every draw method except the reversible ones
 * takes the target ISurface first, and many come in two shapes, with separate x, y, width and
 * height or with one IRectangle. Dark, DarkDark, Light and LightLight derive a Color from a base
 * color, and the three Create methods return IntPtr bitmap handles built from an IBitmap.
 */
using System;
using System.Drawing;


namespace GUIEngine.WorkBench.ControlContainer
{
	public interface IControlPaint
	{
		Color ContrastControlDark{ get;}

		IntPtr CreateHBitmap16Bit(
			IBitmap bitmap, 
			Color background);

		/// <summary>
		/// Unlike the other two Create methods, it takes a second IntPtr, monochromeMask, alongside
		/// the bitmap.
		/// </summary>
		IntPtr CreateHBitmapColorMask(
			IBitmap bitmap, 
			IntPtr monochromeMask);

		IntPtr CreateHBitmapTransparencyMask(
			IBitmap bitmap);

		Color Dark(
			Color baseColor);

		/// <summary>
		/// Adds a float, percOfDarkDark, to the one-argument Dark.
		/// </summary>
		Color Dark(
			Color baseColor, 
			float percOfDarkDark);

		Color DarkDark(
			Color baseColor);

		/// <summary>
		/// Per-side border: left, top, right and bottom each get their own color, width and
		/// ButtonBorderStyle, in that order. Because the four groups share the same types,
		/// arguments passed in the wrong order still compile and style the wrong side.
		/// </summary>
		void DrawBorder(
			ISurface sur,
			IRectangle bounds, 
			Color leftColor, 
			int leftWidth, 
			ButtonBorderStyle leftStyle, 
			Color topColor, 
			int topWidth, 
			ButtonBorderStyle topStyle, 
			Color rightColor, 
			int rightWidth, 
			ButtonBorderStyle rightStyle, 
			Color bottomColor, 
			int bottomWidth, 
			ButtonBorderStyle bottomStyle);

		/// <summary>
		/// Uniform form: one color and one style for all four sides, with no width argument.
		/// </summary>
		void DrawBorder(
			ISurface sur,
			IRectangle bounds, 
			Color color, 
			ButtonBorderStyle style);

		void DrawBorder3D(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height);

		void DrawBorder3D(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			Border3DStyle style);

		/// <summary>
		/// Widest 3D form, taking both a Border3DStyle and a Border3DSide; the shorter overloads
		/// leave out one or both.
		/// </summary>
		void DrawBorder3D(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			Border3DStyle style, 
			Border3DSide sides);

		void DrawBorder3D(
			ISurface sur,
			IRectangle rectangle);

		void DrawBorder3D(
			ISurface sur,
			IRectangle rectangle, 
			Border3DStyle style);

		void DrawBorder3D(
			ISurface sur,
			IRectangle rectangle, 
			Border3DStyle style, 
			Border3DSide sides);

		void DrawButton(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			ButtonState state);

		void DrawButton(
			ISurface sur,
			IRectangle rectangle, 
			ButtonState state);

		void DrawCaptionButton(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			CaptionButton button, 
			ButtonState state);

		void DrawCaptionButton(
			ISurface sur,
			IRectangle rectangle, 
			CaptionButton button, 
			ButtonState state);

		void DrawCheckBox(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			ButtonState state);

		void DrawCheckBox(
			ISurface sur,
			IRectangle rectangle, 
			ButtonState state);

		void DrawComboButton(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			ButtonState state);

		void DrawComboButton(
			ISurface sur,
			IRectangle rectangle, 
			ButtonState state);

		void DrawContainerGrabHandle(
			ISurface sur,
			IRectangle bounds);

		void DrawFocusRectangle(
			ISurface sur,
			IRectangle rectangle, 
			Color foreColor, 
			Color backColor);

		void DrawFocusRectangle(
			ISurface sur,
			IRectangle rectangle);

		void DrawGrabHandle(
			ISurface sur,
			IRectangle rectangle, 
			bool primary, 
			bool enabled);

		/// <summary>
		/// pixelsBetweenDots is an ISize, so horizontal and vertical spacing are given separately.
		/// </summary>
		void DrawGrid(
			ISurface sur,
			IRectangle area, 
			ISize pixelsBetweenDots, 
			Color backColor);

		void DrawImageDisabled(
			ISurface sur,
			IImage image, 
			int x, 
			int y, 
			Color background);

		void DrawLockedFrame(
			ISurface sur,
			IRectangle rectangle, 
			bool primary);

		void DrawMenuGlyph(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			MenuGlyph glyph);

		void DrawMenuGlyph(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			MenuGlyph glyph, 
			Color foreColor, 
			Color backColor);

		void DrawMenuGlyph(
			ISurface sur,
			IRectangle rectangle, 
			MenuGlyph glyph);

		void DrawMenuGlyph(
			ISurface sur,
			IRectangle rectangle, 
			MenuGlyph glyph, 
			Color foreColor, 
			Color backColor);

		void DrawMixedCheckBox(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			ButtonState state);

		void DrawMixedCheckBox(
			ISurface sur,
			IRectangle rectangle, 
			ButtonState state);

		void DrawRadioButton(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			ButtonState state);

		void DrawRadioButton(
			ISurface sur,
			IRectangle rectangle, 
			ButtonState state);

		/// <summary>
		/// DrawReversibleFrame, DrawReversibleLine and FillReversibleRectangle take no ISurface,
		/// unlike the other draw methods.
		/// </summary>
		void DrawReversibleFrame(
			IRectangle rectangle, 
			Color backColor, 
			FrameStyle style);

		void DrawReversibleLine(
			IPoint start, 
			IPoint end, 
			Color backColor);

		void DrawScrollButton(
			ISurface sur,
			int x, 
			int y, 
			int width, 
			int height, 
			ScrollButton button, 
			ButtonState state);

		void DrawScrollButton(
			ISurface sur,
			IRectangle rectangle, 
			ScrollButton button, 
			ButtonState state);

		/// <summary>
		/// Takes an active flag, an outside and an inside rectangle, and a back color.
		/// </summary>
		void DrawSelectionFrame(
			ISurface sur,
			bool active, 
			IRectangle outsideRect, 
			IRectangle insideRect, 
			Color backColor);

		void DrawSizeGrip(
			ISurface sur,
			Color backColor, 
			int x, 
			int y, 
			int width, 
			int height);

		void DrawSizeGrip(
			ISurface sur,
			Color backColor, 
			IRectangle bounds);

		/// <summary>
		/// Lays out text with the IFont, IRectangleF and IStringFormat wrappers instead of
		/// System.Drawing types.
		/// </summary>
		void DrawStringDisabled(
			ISurface sur,
			string s, 
			IFont font, 
			Color color, 
			IRectangleF layoutRectangle, 
			IStringFormat format);

		void DrawVisualStyleBorder(
			ISurface sur,
			IRectangle bounds);
		
		void FillReversibleRectangle(
			IRectangle rectangle, 
			Color backColor);

		Color Light(
			Color baseColor);

		/// <summary>
		/// Adds a float, percOfLightLight, to the one-argument Light.
		/// </summary>
		Color Light(
			Color baseColor, 
			float percOfLightLight);

		Color LightLight(
			Color baseColor);
	}
}
