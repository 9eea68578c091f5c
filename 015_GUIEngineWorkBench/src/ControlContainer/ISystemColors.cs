/*
 * Exposes the standard Windows system colors as static properties, each read straight from
 * System.Drawing.SystemColors on every call, with nothing cached here. The returned values are
 * Color structs for named system colors, so their ARGB values follow the user's current color
 * scheme rather than being fixed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUIEngine.WorkBench.ControlContainer
{
	public static class ISystemColors
	{
		/// <summary>
		/// Border of the active window; InactiveBorder covers the others.
		/// </summary>
		public static Color ActiveBorder
		{
			get
			{return SystemColors.ActiveBorder;}
		}
		
		public static Color ActiveCaption
		{
			get
			{return SystemColors.ActiveCaption;}
			
		}
		
		public static Color ActiveCaptionText
		{
			get
			{return  System.Drawing.SystemColors.ActiveCaptionText;}
		}
		
		public static Color AppWorkspace
		{
			get{ return System.Drawing.SystemColors.AppWorkspace;}
		}
		
		/// <summary>
		/// ButtonFace, ButtonHighlight and ButtonShadow are the face and bevel edges of
		/// three-dimensional elements.
		/// </summary>
		public static Color ButtonFace
		{
			get{ return System.Drawing.SystemColors.ButtonFace;}
		}
		
		public static Color ButtonHighlight
		{
			get{return System.Drawing.SystemColors.ButtonHighlight;}
		}
		
		public static Color ButtonShadow
		{
			get{return System.Drawing.SystemColors.ButtonShadow;}
		}
		
		public static Color Control
		{
			get {return System.Drawing.SystemColors.Control;}
		}
		
		/// <summary>
		/// ControlDark and ControlDarkDark are shadow shades of Control, and ControlLight and
		/// ControlLightLight are its highlight shades.
		/// </summary>
		public static Color ControlDark
		{
			get {return System.Drawing.SystemColors.ControlDark;}
		}
		
		public static Color ControlDarkDark
		{
			get{return System.Drawing.SystemColors.ControlDarkDark;}
		}
		
		public static Color ControlLight
		{
			get{return System.Drawing.SystemColors.ControlLight;}
		}
		
		public static Color ControlLightLight
		{
			get{return System.Drawing.SystemColors.ControlLightLight;}
		}
		
		public static Color ControlText
		{
			get{return System.Drawing.SystemColors.ControlText;}
			
		}
		
		public static Color Desktop
		{
			get{return System.Drawing.SystemColors.Desktop;}
		}
		
		/// <summary>
		/// Second color of the title bar gradient, paired with ActiveCaption;
		/// GradientInactiveCaption pairs with InactiveCaption.
		/// </summary>
		public static Color GradientActiveCaption
		{
			get{return System.Drawing.SystemColors.GradientActiveCaption;}
		}
		
		public static Color GradientInactiveCaption
		{
			get{return System.Drawing.SystemColors.GradientInactiveCaption;}
		}
		
		/// <summary>
		/// Text of disabled elements.
		/// </summary>
		public static Color GrayText
		{
			get{return System.Drawing.SystemColors.GrayText;}
		}
		
		/// <summary>
		/// Background and text of selected items; HotTrack colors items under the pointer.
		/// </summary>
		public static Color Highlight
		{
			get{return System.Drawing.SystemColors.Highlight;}
		}
		
		public static Color HighlightText
		{
			get{return System.Drawing.SystemColors.HighlightText;}
		}
		
		public static Color HotTrack
		{
			get{return System.Drawing.SystemColors.HotTrack;}
		}
		
		public static Color InactiveBorder
		{
			get{return System.Drawing.SystemColors.InactiveBorder;}
		}
		
		public static Color InactiveCaption
		{
			get{return System.Drawing.SystemColors.InactiveCaption;}
		}
		
		public static Color InactiveCaptionText
		{
			get{return System.Drawing.SystemColors.InactiveCaptionText;}
		}
		
		/// <summary>
		/// Info and InfoText are the background and text of tooltips.
		/// </summary>
		public static Color Info
		{
			get{return System.Drawing.SystemColors.Info;}
		}
		
		public static Color InfoText
		{
			get{return System.Drawing.SystemColors.InfoText;}
		}
		
		public static Color Menu
		{
			get{return System.Drawing.SystemColors.Menu;}
		}
		
		/// <summary>
		/// MenuBar and MenuHighlight apply when menus are drawn as flat menus.
		/// </summary>
		public static Color MenuBar
		{
			get{return System.Drawing.SystemColors.MenuBar;}
		}
		
		public static Color MenuHighlight
		{
			get{return System.Drawing.SystemColors.MenuHighlight;}
		}
		
		public static Color MenuText
		{
			get{return System.Drawing.SystemColors.MenuText;}
		}
		
		public static Color ScrollBar
		{
			get{return System.Drawing.SystemColors.ScrollBar;}
		}
		
		public static Color Window
		{
			get{return System.Drawing.SystemColors.Window;}
		}
		
		public static Color WindowFrame
		{
			get{return System.Drawing.SystemColors.WindowFrame;}
		}
		
		public static Color WindowText
		{
			get{return System.Drawing.SystemColors.WindowText;}
		}
		
	}
}
