/*
 * Exposes the WinForms ControlPaint drawing helpers behind IControlPaint, so engine code can paint
 * standard control chrome without handling WinForms types directly. Each method unwraps its engine
 * arguments by casting them to the concrete wrappers (Surface, ClRectangle, ClPoint, ClSize,
 * ClImage, ClFont, ClRectangleF, ClStringFormat, ClBitmap) and reading their NativeObject. It
 * converts enum arguments through the matching Enum helper and then calls the static ControlPaint
 * method. Every call is static, so results never depend on which instance is used. Arguments must
 * be those concrete wrappers, because the as cast gives null for any other implementation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    public class ClControlPaint : IControlPaint
    {
        private System.Windows.Forms.ControlPaint internalObject;

        internal System.Windows.Forms.ControlPaint NativeObject
        {
            get
            {
                return internalObject;
            }
        }

        /// <summary>
        /// Leaves the native field null, which is fine here because every method calls ControlPaint
        /// statically and an instance made this way behaves the same as one that wraps an object.
        /// </summary>
        public ClControlPaint()
        {
            
        }

        /// <summary>
        /// Stores the given object only so NativeObject can return it; no drawing method reads it.
        /// </summary>
        public ClControlPaint(System.Windows.Forms.ControlPaint obj)
        {
            internalObject = obj;
        }

        /// <summary>
        /// Reads the static ControlPaint value on every access, so it follows the current system
        /// colour settings rather than a stored copy.
        /// </summary>
        public Color ContrastControlDark
        {
            get
            {
                return System.Windows.Forms.ControlPaint.ContrastControlDark;
            }
        }

        /// <summary>
        /// Builds a native monochrome mask from the wrapped GDI+ bitmap and returns its handle;
        /// this class keeps no record of the handle, so the caller must release it.
        /// </summary>
        public IntPtr CreateHBitmapTransparencyMask(IBitmap bitmap)
        {
            ClBitmap tmpBitmap = bitmap as ClBitmap;
            return System.Windows.Forms.ControlPaint.CreateHBitmapTransparencyMask(tmpBitmap.NativeObject);                        
        }

        /// <summary>
        /// Produces a 16-bit native bitmap handle, with background passed through as the bitmap's
        /// background colour.
        /// </summary>
        public IntPtr CreateHBitmap16Bit(IBitmap bitmap, Color background)
        {
            ClBitmap tmpBitmap = bitmap as ClBitmap;
            return System.Windows.Forms.ControlPaint.CreateHBitmap16Bit(tmpBitmap.NativeObject, background);                        
        }

        /// <summary>
        /// monochromeMask is an existing native handle passed through untouched, and the returned
        /// handle is new and not tracked here.
        /// </summary>
        public IntPtr CreateHBitmapColorMask(IBitmap bitmap, IntPtr monochromeMask)
        {
            ClBitmap tmpBitmap = bitmap as ClBitmap;
            return System.Windows.Forms.ControlPaint.CreateHBitmapColorMask(tmpBitmap.NativeObject, monochromeMask);                        
        }

        /// <summary>
        /// A pure colour computation: the float goes unchanged to ControlPaint.Dark, which uses it
        /// to decide how far to darken.
        /// </summary>
        public Color Dark(Color baseColor, float percOfDarkDark)
        {
            return System.Windows.Forms.ControlPaint.Dark(baseColor, percOfDarkDark);                        
        }

        /// <summary>
        /// The single-argument forms use ControlPaint's default darkening, and DarkDark below gives
        /// a darker shade than Dark for the same base colour.
        /// </summary>
        public Color Dark(Color baseColor)
        {
            return System.Windows.Forms.ControlPaint.Dark(baseColor);                        
        }

        public Color DarkDark(Color baseColor)
        {
            return System.Windows.Forms.ControlPaint.DarkDark(baseColor);                        
        }

        /// <summary>
        /// The style passes through EnumButtonBorderStyle.W2I_ButtonBorderStyle before WinForms
        /// sees it, and one colour and style apply to all four edges.
        /// </summary>
        public void DrawBorder(ISurface sur, IRectangle bounds, Color color, ButtonBorderStyle style)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpBounds = bounds as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawBorder(tmpSur.NativeObject, tmpBounds.NativeObject, color, 
            EnumButtonBorderStyle.W2I_ButtonBorderStyle(style));                                                 
        }

        /// <summary>
        /// Each edge gets its own colour, width and style; the four styles are converted separately
        /// and handed over in WinForms' left, top, right, bottom order, so swapping arguments here
        /// would paint the wrong edge.
        /// </summary>
        public void DrawBorder(ISurface sur, IRectangle bounds, Color leftColor, int leftWidth, ButtonBorderStyle leftStyle, Color topColor, int topWidth, ButtonBorderStyle topStyle, Color rightColor, int rightWidth, ButtonBorderStyle rightStyle, Color bottomColor, int bottomWidth, ButtonBorderStyle bottomStyle)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpBounds = bounds as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawBorder(tmpSur.NativeObject, tmpBounds.NativeObject, leftColor, leftWidth, 
            EnumButtonBorderStyle.W2I_ButtonBorderStyle(leftStyle), topColor, topWidth, 
            EnumButtonBorderStyle.W2I_ButtonBorderStyle(topStyle), rightColor, rightWidth, 
            EnumButtonBorderStyle.W2I_ButtonBorderStyle(rightStyle), bottomColor, bottomWidth, 
            EnumButtonBorderStyle.W2I_ButtonBorderStyle(bottomStyle));                                                 
        }

        /// <summary>
        /// With no style given, ControlPaint applies its own default style and sides.
        /// </summary>
        public void DrawBorder3D(ISurface sur, IRectangle rectangle)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawBorder3D(tmpSur.NativeObject, tmpRect.NativeObject);                        
        }

        public void DrawBorder3D(ISurface sur, IRectangle rectangle, Border3DStyle style)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawBorder3D(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumBorder3DStyle.W2I_Border3DStyle(style));                        
        }

        /// <summary>
        /// Limits drawing to the chosen sides, with both the style and the sides value passing
        /// through their Enum helpers.
        /// </summary>
        public void DrawBorder3D(ISurface sur, IRectangle rectangle, Border3DStyle style, Border3DSide sides)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawBorder3D(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumBorder3DStyle.W2I_Border3DStyle(style), EnumBorder3DSide.W2I_Border3DSide(sides)); 
            
        }

        /// <summary>
        /// The coordinate overloads skip the ClRectangle cast, so only the surface needs to be the
        /// concrete Surface wrapper.
        /// </summary>
        public void DrawBorder3D(ISurface sur, int x, int y, int width, int height, Border3DStyle style)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawBorder3D(tmpSur.NativeObject, x, y,width, height,
            EnumBorder3DStyle.W2I_Border3DStyle(style));                        
        }

        public void DrawBorder3D(ISurface sur, int x, int y, int width, int height)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawBorder3D(tmpSur.NativeObject, x, y,width, height);             
        }

        public void DrawBorder3D(ISurface sur, int x, int y, int width, int height, Border3DStyle style, Border3DSide sides)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawBorder3D(tmpSur.NativeObject, x, y,width, height,
            EnumBorder3DStyle.W2I_Border3DStyle(style), EnumBorder3DSide.W2I_Border3DSide(sides)); 
        }

        /// <summary>
        /// The look of the button, such as pushed, checked or inactive, comes from the WinForms
        /// state that EnumButtonState.W2I_ButtonState maps to; every button-like method below uses
        /// the same conversion.
        /// </summary>
        public void DrawButton(ISurface sur, IRectangle rectangle, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawButton(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumButtonState.W2I_ButtonState(state));                                    
        }

        public void DrawButton(ISurface sur, int x, int y, int width, int height, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawButton(tmpSur.NativeObject, x, y, width, height, 
            EnumButtonState.W2I_ButtonState(state));                        
        }

        /// <summary>
        /// Two enums are converted here: button picks which caption glyph to draw, such as close or
        /// minimize, and state picks how it appears.
        /// </summary>
        public void DrawCaptionButton(ISurface sur, IRectangle rectangle, CaptionButton button, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawCaptionButton(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumCaptionButton.W2I_CaptionButton(button), EnumButtonState.W2I_ButtonState(state));
        }

        public void DrawCaptionButton(ISurface sur, int x, int y, int width, int height, CaptionButton button, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawCaptionButton(tmpSur.NativeObject, x, y, width, height,
            EnumCaptionButton.W2I_CaptionButton(button), EnumButtonState.W2I_ButtonState(state));                        
        }

        /// <summary>
        /// Whether the box appears ticked comes from the converted state, not from a separate flag.
        /// </summary>
        public void DrawCheckBox(ISurface sur, IRectangle rectangle, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawCheckBox(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumButtonState.W2I_ButtonState(state));                                    
        }

        public void DrawCheckBox(ISurface sur, int x, int y, int width, int height, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawCheckBox(tmpSur.NativeObject, x, y, width, height, 
            EnumButtonState.W2I_ButtonState(state));                        
        }

        /// <summary>
        /// Draws a combo box's drop-down button in the given bounds, using the same state
        /// conversion as DrawButton.
        /// </summary>
        public void DrawComboButton(ISurface sur, IRectangle rectangle, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawComboButton(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumButtonState.W2I_ButtonState(state));                                    
        }

        public void DrawComboButton(ISurface sur, int x, int y, int width, int height, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawComboButton(tmpSur.NativeObject, x, y, width, height, 
            EnumButtonState.W2I_ButtonState(state));                        
        }

        /// <summary>
        /// Draws the grab handle glyph used on container controls; it needs only a surface and
        /// bounds.
        /// </summary>
        public void DrawContainerGrabHandle(ISurface sur, IRectangle bounds)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = bounds as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawContainerGrabHandle(tmpSur.NativeObject, tmpRect.NativeObject);                                                
        }

        /// <summary>
        /// This short form lets WinForms choose the focus colours, while the overload below draws
        /// with the foreColor and backColor given.
        /// </summary>
        public void DrawFocusRectangle(ISurface sur, IRectangle rectangle)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawFocusRectangle(tmpSur.NativeObject, tmpRect.NativeObject);
        }

        public void DrawFocusRectangle(ISurface sur, IRectangle rectangle, Color foreColor, Color backColor)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawFocusRectangle(tmpSur.NativeObject, tmpRect.NativeObject, foreColor, backColor);
        }

        /// <summary>
        /// primary and enabled go straight through and change how the handle is drawn, so no enum
        /// conversion is needed.
        /// </summary>
        public void DrawGrabHandle(ISurface sur, IRectangle rectangle, bool primary, bool enabled)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawGrabHandle(tmpSur.NativeObject, tmpRect.NativeObject, primary, enabled);            
        }

        /// <summary>
        /// pixelsBetweenDots must be a ClSize wrapper, and its native Size sets the dot spacing
        /// across area.
        /// </summary>
        public void DrawGrid(ISurface sur, IRectangle area, ISize pixelsBetweenDots, Color backColor)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpArea = area as ClRectangle;
            ClSize tmpSize = pixelsBetweenDots as ClSize;
            System.Windows.Forms.ControlPaint.DrawGrid(tmpSur.NativeObject, tmpArea.NativeObject, tmpSize.NativeObject, backColor);
        }

        /// <summary>
        /// Draws the image greyed out at x, y; image must be a ClImage so its native Image can be
        /// passed.
        /// </summary>
        public void DrawImageDisabled(ISurface sur, IImage image, int x, int y, Color background)
        {
            Surface tmpSur = sur as Surface;
            ClImage tmpImage = image as ClImage;
            System.Windows.Forms.ControlPaint.DrawImageDisabled(tmpSur.NativeObject, tmpImage.NativeObject, x,
            y, background);                                                        
        }

        public void DrawLockedFrame(ISurface sur, IRectangle rectangle, bool primary)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawLockedFrame(tmpSur.NativeObject, tmpRect.NativeObject, primary);
        }

        /// <summary>
        /// All four overloads share one conversion through EnumMenuGlyph.W2I_MenuGlyph; the colour
        /// forms pass foreColor and backColor through, and the others let WinForms pick colours.
        /// </summary>
        public void DrawMenuGlyph(ISurface sur, IRectangle rectangle, MenuGlyph glyph)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawMenuGlyph(tmpSur.NativeObject, tmpRect.NativeObject, 
            EnumMenuGlyph.W2I_MenuGlyph(glyph));
        }

        public void DrawMenuGlyph(ISurface sur, IRectangle rectangle, MenuGlyph glyph, Color foreColor, Color backColor)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawMenuGlyph(tmpSur.NativeObject, tmpRect.NativeObject, 
            EnumMenuGlyph.W2I_MenuGlyph(glyph), foreColor, backColor);
        }

        public void DrawMenuGlyph(ISurface sur, int x, int y, int width, int height, MenuGlyph glyph)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawMenuGlyph(tmpSur.NativeObject, x, y, width, height, 
            EnumMenuGlyph.W2I_MenuGlyph(glyph));
        }

        public void DrawMenuGlyph(ISurface sur, int x, int y, int width, int height, MenuGlyph glyph, Color foreColor, Color backColor)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawMenuGlyph(tmpSur.NativeObject, x, y, width, height, 
            EnumMenuGlyph.W2I_MenuGlyph(glyph), foreColor, backColor);
        }

        /// <summary>
        /// Like DrawCheckBox, but drawn in the mixed, indeterminate look WinForms uses for
        /// three-state boxes.
        /// </summary>
        public void DrawMixedCheckBox(ISurface sur, IRectangle rectangle, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawMixedCheckBox(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumButtonState.W2I_ButtonState(state));                                                
        }

        public void DrawMixedCheckBox(ISurface sur, int x, int y, int width, int height, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawMixedCheckBox(tmpSur.NativeObject, x, y, width, height,
            EnumButtonState.W2I_ButtonState(state));                                                
        }

        /// <summary>
        /// Draws the round radio glyph, taking checked or unchecked from the converted state.
        /// </summary>
        public void DrawRadioButton(ISurface sur, IRectangle rectangle, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawRadioButton(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumButtonState.W2I_ButtonState(state));                                                
        }

        public void DrawRadioButton(ISurface sur, int x, int y, int width, int height, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawRadioButton(tmpSur.NativeObject, x, y, width, height,
            EnumButtonState.W2I_ButtonState(state));                        
        }

        /// <summary>
        /// Takes no surface because WinForms draws reversible shapes directly on the screen in
        /// screen coordinates; drawing the same frame again with the same arguments erases it, and
        /// backColor is the colour behind the frame.
        /// </summary>
        public void DrawReversibleFrame(IRectangle rectangle, Color backColor, FrameStyle style)
        {
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawReversibleFrame(tmpRect.NativeObject, backColor,
            EnumFrameStyle.W2I_FrameStyle(style));                        
        }

        /// <summary>
        /// Both points must be ClPoint wrappers in screen coordinates, and repeating the call with
        /// the same points removes the line.
        /// </summary>
        public void DrawReversibleLine(IPoint start, IPoint end, Color backColor)
        {
            ClPoint tmpStart = start as ClPoint;
            ClPoint tmpEnd = end as ClPoint;
            System.Windows.Forms.ControlPaint.DrawReversibleLine(tmpStart.NativeObject, tmpEnd.NativeObject, backColor);
        }

        /// <summary>
        /// Scroll buttons need two conversions: one for which arrow to draw, through
        /// EnumScrollButton, and one for the state.
        /// </summary>
        public void DrawScrollButton(ISurface sur, IRectangle rectangle, ScrollButton button, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawScrollButton(tmpSur.NativeObject, tmpRect.NativeObject,
            EnumScrollButton.W2I_ScrollButton(button), EnumButtonState.W2I_ButtonState(state));            
        }

        public void DrawScrollButton(ISurface sur, int x, int y, int width, int height, ScrollButton button, ButtonState state)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawScrollButton(tmpSur.NativeObject, x, y, width, height,
            EnumScrollButton.W2I_ScrollButton(button), EnumButtonState.W2I_ButtonState(state));  
        }

        /// <summary>
        /// Both rectangles must be ClRectangle wrappers; the frame is drawn between outsideRect and
        /// insideRect, and active passes through unchanged.
        /// </summary>
        public void DrawSelectionFrame(ISurface sur, bool active, IRectangle outsideRect, IRectangle insideRect, Color backColor)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpOutsideRect = outsideRect as ClRectangle;
            ClRectangle tmpInsideRect = insideRect as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawSelectionFrame(tmpSur.NativeObject, active, tmpOutsideRect.NativeObject,
            tmpInsideRect.NativeObject, backColor);
        }

        /// <summary>
        /// The size grip is the diagonal resize glyph in a window's corner, and backColor is the
        /// colour it is drawn against.
        /// </summary>
        public void DrawSizeGrip(ISurface sur, Color backColor, IRectangle bounds)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = bounds as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawSizeGrip(tmpSur.NativeObject, backColor, tmpRect.NativeObject);
        }

        public void DrawSizeGrip(ISurface sur, Color backColor, int x, int y, int width, int height)
        {
            Surface tmpSur = sur as Surface;
            System.Windows.Forms.ControlPaint.DrawSizeGrip(tmpSur.NativeObject, backColor, x, y, width, height);
        }

        /// <summary>
        /// Every reference argument except the string must be its concrete wrapper (Surface,
        /// ClFont, ClRectangleF and ClStringFormat); the text is laid out in the float rectangle
        /// and drawn in the disabled look.
        /// </summary>
        public void DrawStringDisabled(ISurface sur,string s, IFont font, Color color, IRectangleF layoutRectangle, IStringFormat format)
        {
            Surface tmpSur = sur as Surface;
            ClFont tmpFont = font as ClFont;
            ClRectangleF tmpRectangle = layoutRectangle as ClRectangleF;
            ClStringFormat tmpFormat = format as ClStringFormat;
            System.Windows.Forms.ControlPaint.DrawStringDisabled(tmpSur.NativeObject, s, tmpFont.NativeObject, color,
            tmpRectangle.NativeObject, tmpFormat.NativeObject);            
        }

        /// <summary>
        /// The border's look comes from the system's current visual style, and bounds must be a
        /// ClRectangle.
        /// </summary>
        public void DrawVisualStyleBorder(ISurface sur, IRectangle bounds)
        {
            Surface tmpSur = sur as Surface;
            ClRectangle tmpRect = bounds as ClRectangle;
            System.Windows.Forms.ControlPaint.DrawVisualStyleBorder(tmpSur.NativeObject, tmpRect.NativeObject);
        }

        /// <summary>
        /// Like DrawReversibleFrame, this paints straight onto the screen and is undone by filling
        /// the same rectangle again.
        /// </summary>
        public void FillReversibleRectangle(IRectangle rectangle, Color backColor)
        {
            ClRectangle tmpRect = rectangle as ClRectangle;
            System.Windows.Forms.ControlPaint.FillReversibleRectangle(tmpRect.NativeObject, backColor);            
        }

        /// <summary>
        /// Lighter counterparts of Dark and DarkDark: pure colour math on the argument, with no
        /// surface involved.
        /// </summary>
        public Color Light(Color baseColor, float percOfLightLight)
        {
            return System.Windows.Forms.ControlPaint.Light(baseColor, percOfLightLight);
        }

        public Color Light(Color baseColor)
        {
            return System.Windows.Forms.ControlPaint.Light(baseColor);
        }

        /// <summary>
        /// Gives the lightest of the three shades for a base colour.
        /// </summary>
        public Color LightLight(Color baseColor)
        {
            return System.Windows.Forms.ControlPaint.LightLight(baseColor);
        }




    }
}
