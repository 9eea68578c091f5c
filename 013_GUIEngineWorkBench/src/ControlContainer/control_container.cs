/*
 * Wraps a Windows Forms MainMenu and a GDI+ ImageAttributes behind the workbench's own interfaces.
 * Each wrapper holds one native object, either created by its parameterless constructor or handed
 * in, and forwards its members to it. Workbench enum values are converted through the W2I and I2W
 * helpers, and interface arguments are unwrapped by casting them to the matching wrapper and
 * reading NativeObject. Native menus, menu items and forms that come back are wrapped anew on each
 * call. The menu wrapper subscribes to the native Collapse and Disposed events when it is built
 * and re-raises them to its own subscribers with the native sender.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;
using GUIEngine.WorkBench.Global;

namespace GUIEngine.WorkBench.ControlContainer
{
	#region  Main Menu

	internal class ClMainMenu : IMainMenu, IDisposable
	{
		/// <summary>
		/// The wrapped menu, set only in the constructors; every other member reads it.
		/// </summary>
		private MainMenu internalObject;

		/// <summary>
		/// Lets other wrappers reach the native menu when they must pass it to a Windows Forms
		/// call.
		/// </summary>
		internal MainMenu NativeObject
		{ 
			get
			{
				return internalObject;
			}
		}
		
		public ClMainMenu()
		{
			internalObject = new MainMenu();
			// Each constructor must call InitEvents, or subscribers to Collapse and Disposed would
			// never be called.
			InitEvents();
		}

		/// <summary>
		/// Wraps an existing menu; a null obj throws a NullReferenceException inside InitEvents,
		/// before any member is used.
		/// </summary>
		public ClMainMenu(MainMenu obj)
		{
			internalObject = obj;
			InitEvents();
		}

		public RightToLeft RightToLeft
		{ 
			get
			{
				// Converts between the native and workbench RightToLeft values in each direction.
				return EnumRightToLeft.I2W_RightToLeft(internalObject.RightToLeft);
			}
			set
			{ 
				internalObject.RightToLeft = EnumRightToLeft.W2I_RightToLeft(value);
			}
		}

		public IntPtr Handle
		{ 
			get
			{ 
				return internalObject.Handle;
			}
		}

		public bool IsParent
		{ 
			get
			{ 
				return internalObject.IsParent;
			}
		}

		public IMenuItem MdiListItem
		{ 
			get
			{ 
				System.Windows.Forms.MenuItem item = internalObject.MdiListItem;
				// The native property is null when no MDI list item is set, and null is passed on
				// instead of being wrapped.
				return item == null ? null : new ClMenuItem(item);
			}
		}

		public string Name
		{ 
			get
			{ 
				return internalObject.Name;
			}
			set
			{ 
				internalObject.Name = value;
			}
		}

		public IMenuItem[] MenuItems
		{
			get
			{ 
				// Builds a fresh array of new wrappers on each read, in the native order; a menu
				// with three items yields three wrappers, an empty menu a zero-length array, and
				// changes to the array do not reach the menu.
				Menu.MenuItemCollection objects = internalObject.MenuItems;
				ClMenuItem[] res = new ClMenuItem[objects.Count];

				for (int i = 0; i < objects.Count; i++)
					res[i] = new ClMenuItem(objects[i]);
				
				return res;
			}
		}

		public object Tag
		{ 
			get
			{ 
				return internalObject.Tag;
			}
			set
			{ 
				internalObject.Tag = value;
			}
		}

		public System.ComponentModel.ISite Site
		{ 
			get
			{ 
				return internalObject.Site;
			}
			set
			{ 
				internalObject.Site = value;
			}
		}
		
		public System.ComponentModel.IContainer Container
		{ 
			get
			{ 
				return internalObject.Container;
			}
		}

		public IMainMenu CloneMenu()
		{
			// The native clone is a separate menu, so the returned wrapper does not share items
			// with this one.
			return new ClMainMenu(internalObject.CloneMenu());
		}

		public IDocument GetForm()
		{
			return new Document(internalObject.GetForm());
		}

		public override string ToString()
		{
			return internalObject.ToString();
		}

		public IMenuItem FindMenuItem(int type, IntPtr value)
		{
			System.Windows.Forms.MenuItem item = internalObject.FindMenuItem(type, value);
			// A null result means no item matched the given type and value.
			return item == null ? null : new ClMenuItem(item);
		}

		public IContextMenu GetContextMenu()
		{
			return new ClContextMenu(internalObject.GetContextMenu());
		}

		public IMainMenu GetMainMenu()
		{
			return new ClMainMenu(internalObject.GetMainMenu());
		}

		public void MergeMenu(IMenu menuSrc)
		{
			// menuSrc must be a ClMenu: any other IMenu makes the cast return null, and reading
			// NativeObject then throws a NullReferenceException.
			ClMenu obj = menuSrc as ClMenu;

			internalObject.MergeMenu(obj.NativeObject);
		}
		
		public void Dispose()
		{
			// Disposing the native menu raises its Disposed event, which reaches WE_Disposed and
			// from there the Disposed subscribers.
			internalObject.Dispose();
		}
		
		#region Nested members

		/// <summary>
		/// Backing delegate for Collapse; it is replaced as a whole on each add or remove, never
		/// changed in place.
		/// </summary>
		private event EventCollapse collapseHandlers;

		public event EventCollapse Collapse
		{ 
			add
			{
				// Reads the current delegate, builds the combined one and stores it only if the
				// field is still unchanged; otherwise it retries, so concurrent adds and removes
				// do not drop each other's handlers.
				EventCollapse eh;

				do
				{
					eh = collapseHandlers;
				}while (System.Threading.Interlocked.CompareExchange(
					ref collapseHandlers, 
					eh + value,
					eh) != eh);
			}
			remove
			{
				// Same retry loop as add; removing a handler that was never added leaves the
				// delegate as it was.
				EventCollapse eh;

				do
				{
					eh = collapseHandlers;
				}while (System.Threading.Interlocked.CompareExchange(
					ref collapseHandlers, 
					eh - value,
					eh) != eh);
			}
		}
		private void WE_Collapse(object sender, EventArgs e)
		{
			// Copying the field to a local before the null test keeps a concurrent removal of the
			// last handler from causing a call through null.
			EventCollapse handler = collapseHandlers;
			if (handler != null)
				handler(sender, e);
		}

		/// <summary>
		/// Backing delegate for Disposed, handled with the same lock-free add and remove as
		/// Collapse.
		/// </summary>
		private event EventDisposed disposedHandlers;

		public event EventDisposed Disposed
		{ 
			add
			{
				EventDisposed eh;

				do
				{
					eh = disposedHandlers;
				}while (System.Threading.Interlocked.CompareExchange(
					ref disposedHandlers, 
					eh + value,
					eh) != eh);
			}
			remove
			{
				EventDisposed eh;

				do
				{
					eh = disposedHandlers;
				}while (System.Threading.Interlocked.CompareExchange(
					ref disposedHandlers, 
					eh - value,
					eh) != eh);
			}
		}
		private void WE_Disposed(object sender, EventArgs e)
		{
			EventDisposed handler = disposedHandlers;
			if (handler != null)
				handler(sender, e);
		}
		#endregion Nested members

		/// <summary>
		/// Routes the native events to the WE_ methods; they stay attached for the wrapper's
		/// lifetime.
		/// </summary>
		private void InitEvents()
		{
			internalObject.Collapse += new System.EventHandler(WE_Collapse);
			internalObject.Disposed += new System.EventHandler(WE_Disposed);
		}
	}
	#endregion  Main Menu

	#region Image and image attribute stuff

	internal class ClImageAttributes : IImageAttributes
	{
		/// <summary>
		/// The wrapped attributes object; each setting and clearing call goes straight to it.
		/// </summary>
		private ImageAttributes internalObject;

		internal ImageAttributes NativeObject
		{
			get
			{ 
				return internalObject;
			}
		}

		public ClImageAttributes()
		{
			internalObject = new ImageAttributes();
		}

		public ClImageAttributes(ImageAttributes obj)
		{
			internalObject = obj;
		}

		public void Dispose()
		{
			internalObject.Dispose();
		}

		public object Clone()
		{
			// Returns the native clone itself, not a ClImageAttributes around it.
			return internalObject.Clone();
		}

		public void SetColorMatrix(IColorMatrix newColorMatrix)
		{
			// The argument must be a ClColorMatrix; any other IColorMatrix gives null here and a
			// NullReferenceException on NativeObject.
			ClColorMatrix obj = newColorMatrix as ClColorMatrix;
			
			internalObject.SetColorMatrix(obj.NativeObject);
		}

		public void SetColorMatrix(IColorMatrix newColorMatrix, ColorMatrixFlag flags)
		{
			ClColorMatrix obj = newColorMatrix as ClColorMatrix;

			// The workbench flag is converted before it reaches GDI+, as the other ColorMatrixFlag
			// and ColorAdjustType arguments are below.
			internalObject.SetColorMatrix(obj.NativeObject, EnumColorMatrixFlag.W2I_ColorMatrixFlag(flags));
		}

		public void SetColorMatrix(IColorMatrix newColorMatrix, ColorMatrixFlag mode, ColorAdjustType type)
		{
			ClColorMatrix obj = newColorMatrix as ClColorMatrix;
			
			internalObject.SetColorMatrix(obj.NativeObject, EnumColorMatrixFlag.W2I_ColorMatrixFlag(mode), EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearColorMatrix()
		{
			internalObject.ClearColorMatrix();
		}

		public void ClearColorMatrix(ColorAdjustType type)
		{ 
			internalObject.ClearColorMatrix(EnumColorAdjustType.W2I_ColorAdjustType(type));;
		}

		public void SetColorMatrices(IColorMatrix newColorMatrix, IColorMatrix grayMatrix)
		{
			// Both matrices must be ClColorMatrix wrappers, or the unwrap below throws.
			ClColorMatrix obj1 = newColorMatrix as ClColorMatrix;
			ClColorMatrix obj2 = grayMatrix as ClColorMatrix;
			
			internalObject.SetColorMatrices(obj1.NativeObject, obj2.NativeObject);
		}

		public void SetColorMatrices(IColorMatrix newColorMatrix, IColorMatrix grayMatrix, ColorMatrixFlag flags)
		{
			ClColorMatrix obj1 = newColorMatrix as ClColorMatrix;
			ClColorMatrix obj2 = grayMatrix as ClColorMatrix;
			
			internalObject.SetColorMatrices(obj1.NativeObject, obj2.NativeObject, EnumColorMatrixFlag.W2I_ColorMatrixFlag(flags));
		}

		public void SetColorMatrices(IColorMatrix newColorMatrix, IColorMatrix grayMatrix, ColorMatrixFlag mode, ColorAdjustType type)
		{
			ClColorMatrix obj1 = newColorMatrix as ClColorMatrix;
			ClColorMatrix obj2 = grayMatrix as ClColorMatrix;
			
			internalObject.SetColorMatrices(obj1.NativeObject, obj2.NativeObject, EnumColorMatrixFlag.W2I_ColorMatrixFlag(mode), EnumColorAdjustType.W2I_ColorAdjustType(type));;
		}

		public void SetThreshold(float threshold)
		{
			internalObject.SetThreshold(threshold);
		}

		public void SetThreshold(float threshold, ColorAdjustType type)
		{
			internalObject.SetThreshold(threshold, EnumColorAdjustType.W2I_ColorAdjustType(type));
		}
		
		public void ClearThreshold()
		{
			internalObject.ClearThreshold();
		}

		public void ClearThreshold(ColorAdjustType type)
		{
			internalObject.ClearThreshold(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void SetGamma(float gamma)
		{
			internalObject.SetGamma(gamma);
		}

		public void SetGamma(float gamma, ColorAdjustType type)
		{
			internalObject.SetGamma(gamma, EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearGamma()
		{
			internalObject.ClearGamma();
		}

		public void ClearGamma(ColorAdjustType type)
		{
			internalObject.ClearGamma(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void SetNoOp()
		{
			internalObject.SetNoOp();
		}

		public void SetNoOp(ColorAdjustType type)
		{
			internalObject.SetNoOp(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearNoOp()
		{ 
			internalObject.ClearNoOp();
		}

		public void ClearNoOp(ColorAdjustType type)
		{ 
			internalObject.ClearNoOp(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void SetColorKey(Color colorLow, Color colorHigh)
		{ 
			internalObject.SetColorKey(colorLow, colorHigh);
		}

		public void SetColorKey(Color colorLow, Color colorHigh, ColorAdjustType type)
		{ 
			internalObject.SetColorKey(colorLow, colorHigh, EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearColorKey()
		{ 
			internalObject.ClearColorKey();
		}

		public void ClearColorKey(ColorAdjustType type)
		{ 
			internalObject.ClearColorKey(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void SetOutputChannel(ColorChannelFlag flags)
		{
			internalObject.SetOutputChannel(EnumColorChannelFlag.W2I_ColorChannelFlag(flags));
		}

		public void SetOutputChannel(ColorChannelFlag flags, ColorAdjustType type)
		{ 
			internalObject.SetOutputChannel(EnumColorChannelFlag.W2I_ColorChannelFlag(flags), EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearOutputChannel()
		{ 
			internalObject.ClearOutputChannel();
		}

		public void ClearOutputChannel(ColorAdjustType type)
		{ 
			internalObject.ClearOutputChannel(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void SetOutputChannelColorProfile(string colorProfileFilename)
		{ 
			internalObject.SetOutputChannelColorProfile(colorProfileFilename);
		}

		public void SetOutputChannelColorProfile(string colorProfileFilename, ColorAdjustType type)
		{ 
			internalObject.SetOutputChannelColorProfile(colorProfileFilename, EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearOutputChannelColorProfile()
		{ 
			internalObject.ClearOutputChannelColorProfile();
		}

		public void ClearOutputChannelColorProfile(ColorAdjustType type)
		{ 
			internalObject.ClearOutputChannelColorProfile(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearRemapTable()
		{ 
			internalObject.ClearRemapTable();
		}

		public void ClearRemapTable(ColorAdjustType type)
		{ 
			internalObject.ClearRemapTable(EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		public void ClearBrushRemapTable()
		{ 
			internalObject.ClearBrushRemapTable();
		}

		public void SetWrapMode(WrapMode mode)
		{ 
			// The workbench wrap mode is converted to the native one; color and clamp in the
			// overloads below pass through unchanged.
			internalObject.SetWrapMode(EnumWrapMode.W2I_WrapMode(mode));
		}

		public void SetWrapMode(WrapMode mode, Color color)
		{ 
			internalObject.SetWrapMode(EnumWrapMode.W2I_WrapMode(mode), color);
		}

		public void SetWrapMode(WrapMode mode, Color color, bool clamp)
		{ 
			internalObject.SetWrapMode(EnumWrapMode.W2I_WrapMode(mode), color, clamp);
		}

		public void GetAdjustedPalette(IColorPalette palette, ColorAdjustType type)
		{
			// palette must be a ClColorPalette; GDI+ writes the adjusted colors into the wrapped
			// native palette, so the caller sees them through the same wrapper.
			ClColorPalette obj = palette as ClColorPalette;
			
			internalObject.GetAdjustedPalette(obj.NativeObject, EnumColorAdjustType.W2I_ColorAdjustType(type));
		}

		/// <summary>
		/// Compares the native object with obj; when obj is a wrapper, its wrapped object is
		/// compared instead.
		/// </summary>
		public override bool Equals(object obj)
		{
			ClImageAttributes other = obj as ClImageAttributes;
			// Two wrappers built around one ImageAttributes compare that object with itself.
			return internalObject.Equals(other != null ? other.NativeObject : obj);
		}

		public override int GetHashCode()
		{
			// Uses the native hash, so a wrapper hashes the same as any other wrapper around the
			// same native object, which keeps it consistent with Equals.
			return internalObject.GetHashCode();
		}

		/// <summary>
		/// The explicit interface member calls object.GetType, so it reports ClImageAttributes, not
		/// ImageAttributes.
		/// </summary>
		Type IImageAttributes.GetType()
		{
			return this.GetType();
		}
	}
	#endregion Image and image attribute stuff
}
