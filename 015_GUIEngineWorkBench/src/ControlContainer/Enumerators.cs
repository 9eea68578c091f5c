/*
 * Declares enums for drawing, pen, text, layout, docking and form options inside the engine's own
 * namespace. Most of them copy each member's underlying value from the framework enum of the same
 * name in System.Drawing or Windows Forms, so an explicit cast in either direction keeps the
 * meaning. DrawMode, DragDropEffects, DockStyle, HorizontalAlignment and GetChildAtPointSkip give
 * no values, so their members are numbered 0, 1, 2 and so on in declaration order.
 * DocumentControlStyles sets its single value as a literal.
 */
namespace GUIEngine.WorkBench.ControlContainer 
{
	public enum DrawMode
	{
		Normal,
		OwnerDrawFixed,
		OwnerDrawVariable,
	}
	
	public enum CoordinateSpace
	{
		World = System.Drawing.Drawing2D.CoordinateSpace.World,
		Page = System.Drawing.Drawing2D.CoordinateSpace.Page,
		Device = System.Drawing.Drawing2D.CoordinateSpace.Device,
		
    }

	public enum DashCap {
		Flat = System.Drawing.Drawing2D.DashCap.Flat,
		Round = System.Drawing.Drawing2D.DashCap.Round,
		Triangle = System.Drawing.Drawing2D.DashCap.Triangle
	}

	public enum DashStyle {
		Solid = System.Drawing.Drawing2D.DashStyle.Solid,
		Dash = System.Drawing.Drawing2D.DashStyle.Dash,
		Dot = System.Drawing.Drawing2D.DashStyle.Dot,
		DashDot = System.Drawing.Drawing2D.DashStyle.DashDot,
		DashDotDot = System.Drawing.Drawing2D.DashStyle.DashDotDot,
		Custom = System.Drawing.Drawing2D.DashStyle.Custom
	}

	/// <summary>
	/// Members are numbered 0 to 5 in declaration order, with All as 0 and None as 4, and are not
	/// bit flags. Converting to the framework DragDropEffects therefore has to go by member name,
	/// not by cast.
	/// </summary>
	public enum DragDropEffects {
        All,        
        Copy,
        Link,
        Move,
        None,
        Scroll,
    }
	
	/// <summary>
	/// The values are positional: Bottom is 0 and None is 3. So default(DockStyle), or a field that
	/// was never assigned, reads as Bottom, not None.
	/// </summary>
	public enum DockStyle {
		Bottom,
	    Fill,
		Left,
		None,
		Right,
		Top
}


	public enum FillMode {
		Alternate = System.Drawing.Drawing2D.FillMode.Alternate,
		Winding = System.Drawing.Drawing2D.FillMode.Winding
}

	public enum FrameStyle {
		Dashed = System.Windows.Forms.FrameStyle.Dashed,
		Thick = System.Windows.Forms.FrameStyle.Thick
}

	/// <summary>
	/// The initializers need global:: because the member named System is in scope across the whole
	/// enum body. Without it, that member would hide the System namespace.
	/// </summary>
	public enum FlatStyle {
		Flat = global::System.Windows.Forms.FlatStyle.Flat,
		Popup = global::System.Windows.Forms.FlatStyle.Popup,
		Standard = global::System.Windows.Forms.FlatStyle.Standard,
		System = global::System.Windows.Forms.FlatStyle.System
}

 public enum FlushIntention {
		Flush = System.Drawing.Drawing2D.FlushIntention.Flush,
		Sync = System.Drawing.Drawing2D.FlushIntention.Sync
     }

	/// <summary>
	/// The values copied from System.Drawing.FontStyle are single bits, with Regular as 0. So a
	/// combination such as Bold | Italic (3) survives a cast to the framework type, even though
	/// this enum has no Flags attribute.
	/// </summary>
	public enum FontStyle {
		Regular = System.Drawing.FontStyle.Regular,
		Bold = System.Drawing.FontStyle.Bold,
        Italic = System.Drawing.FontStyle.Italic,
        Underline = System.Drawing.FontStyle.Underline,
        Strikeout = System.Drawing.FontStyle.Strikeout
                    }

 public enum FormStartPosition {
		Manual = System.Windows.Forms.FormStartPosition.Manual,
		CenterScreen = System.Windows.Forms.FormStartPosition.CenterScreen,
		WindowsDefaultLocation = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation,
		WindowsDefaultBounds = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds ,
		CenterParent = System.Windows.Forms.FormStartPosition.CenterParent
	}

 public enum FormWindowState {
		Normal = System.Windows.Forms.FormWindowState.Normal,
		Minimized = System.Windows.Forms.FormWindowState.Minimized,
		Maximized = System.Windows.Forms.FormWindowState.Maximized 
 }

	public enum DataSourceUpdateMode 
	{
		OnValidation=System.Windows.Forms.DataSourceUpdateMode.OnValidation,
		OnPropertyChanged=System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged,
		Never=System.Windows.Forms.DataSourceUpdateMode.Never
	}
    
	/// <summary>
	/// Center is listed first, so it is 0 and is the default value.
	/// </summary>
	public enum HorizontalAlignment {
		Center,
		Left,
		Right
	}

	public enum HotkeyPrefix {
		None = System.Drawing.Text.HotkeyPrefix.None,
		Show = System.Drawing.Text.HotkeyPrefix.Show,
		Hide = System.Drawing.Text.HotkeyPrefix.Hide
}

	/// <summary>
	/// The values are sequential: Disabled is 0 and Transparent is 3. None is 2, not 0, so the
	/// default value is Disabled.
	/// </summary>
	public enum GetChildAtPointSkip {
		Disabled,
		Invisible,
		None,
		Transparent
	}
	
	public enum DocumentControlStyles {
											
		Trasparent = 32,
	}
}
