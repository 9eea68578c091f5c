/*
 * Builds the main window and the workbench over it, puts the GLOBAL items in place, and then acts
 * as a factory whose New methods return engine objects behind interfaces, mostly wrapping new
 * WinForms or GDI+ objects. The constructor's steps run in order: it sets up the form and its
 * icon, then the workbench over the form, then the host areas and visual style of both containers.
 * It then adds the GLOBAL bars, status strip and image list, and ends with Show of the GLOBAL
 * context. BindEventData and the named NewPictureBox and NewPanel overloads work through the same
 * workbench containers.
 */
namespace GUIEngine
{
	using System;
	using System.Drawing;
	using System.IO;
	using GUIEngine.WorkBench;
	using GUIEngine.WorkBench.ControlContainer;
	using GUIEngine.WorkBench.MenuContainer;

	/// <summary>
	/// The GUI engine GUIEngineLoader finds: builds the main window and the workbench over it,
	/// with the GLOBAL items (main menu bar, application toolbar, status strip, plugin image list),
	/// binds plugin handlers by name, makes the engine-neutral value objects and the wrappers of
	/// the wrapper layer (controls, documents and GDI+ objects behind interfaces).
	/// </summary>
	public class ClGUIEngine : IGUIEngine
	{
		/// <summary>
		/// Office 2007 blue, the style the menu and docking code know.
		/// </summary>
		public const int DefaultVisualStyle = (int)Crownwood.DotNetMagic.Common.VisualStyle.Office2007Blue;

		private readonly WorkBenchForm mainForm;
		private readonly ClWorkBench workBench;

		public ClGUIEngine()
		{
			mainForm = new WorkBenchForm();
			// The icon is looked up in the application's base directory, not the working
			// directory; if the file is missing the form keeps its default icon.
			string iconFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, IGUIEngineConstants.GLOBAL_ICON);
			if (File.Exists(iconFile))
				mainForm.Icon = new Icon(iconFile);

			// The workbench is built over the form before either container is used. Both
			// containers then get their host areas from the form and the same visual style, ahead
			// of the Add calls below.
			workBench = new ClWorkBench(mainForm);
			workBench.MenuContainer.InitializeMainFrameBarManagement(mainForm.BarPanel, DefaultVisualStyle);
			workBench.ControlContainer.InitializeDockingManagement(mainForm.DockingPanel, mainForm.DocumentArea, DefaultVisualStyle);

			IMenuContainer menus = workBench.MenuContainer;
			// Both bars go in under GLOBAL_CONTEXT; the last argument is the item kind from
			// GlobalDefinitions (1 menu bar, 2 toolbar).
			menus.Add(IGUIEngineConstants.GLOBAL_MAINBAR, "Main", IGUIEngineConstants.GLOBAL_CONTEXT, GlobalDefinitions.GUIE_MENUITEM_MENUBAR);
			menus.Add(IGUIEngineConstants.GLOBAL_TOOLBARAPP, "Application", IGUIEngineConstants.GLOBAL_CONTEXT, GlobalDefinitions.GUIE_MENUITEM_TOOLBAR);

			IControlContainer controls = workBench.ControlContainer;
			controls.Add(IGUIEngineConstants.GLOBAL_STATUSSTRIP_1, "Status", IGUIEngineConstants.GLOBAL_CONTEXT, (short)GUIEngine.WorkBench.ControlContainer.CONSTANTS.CONTROLS.StatusStrip);
			controls.Add(IGUIEngineConstants.GLOBAL_PLUGINIMAGELIST, "Plugins", IGUIEngineConstants.GLOBAL_CONTEXT, (short)GUIEngine.WorkBench.ControlContainer.CONSTANTS.CONTROLS.ImageList);
			// Search returns the item just added. The cast throws InvalidCastException if that
			// item is not a status strip item, and a null result would throw on the next line. The
			// strip is docked at the bottom of StatusPanel, which the designer makes AutoSize and
			// bottom-docked, so the panel takes the strip's height.
			IControlItem_StatusStrip status = (IControlItem_StatusStrip)controls.Search(IGUIEngineConstants.GLOBAL_STATUSSTRIP_1);
			System.Windows.Forms.Control strip = (System.Windows.Forms.Control)status.StatusStripControl;
			strip.Dock = System.Windows.Forms.DockStyle.Bottom;
			mainForm.StatusPanel.Controls.Add(strip);

			// Called last, once every GLOBAL item exists.
			workBench.Show(IGUIEngineConstants.GLOBAL_CONTEXT);
		}

		public IWorkBench WorkBench
		{
			get { return workBench; }
		}

		public IControlContainer Controls
		{
			get { return workBench.ControlContainer; }
		}

		/// <summary>
		/// Binds the plugin's non-public method methodName to the event eventName of the menu bar,
		/// toolbar or popup menu named controlName, or else of the control container's item of
		/// that name. False when the item, event or method is not found.
		/// </summary>
		public bool BindEventData(object pluginObject, string controlName, string eventName, string methodName)
		{
			// The menu container is searched first, so when a menu bar and a control item share a
			// name, the menu item gets the binding. A name found in neither container returns
			// false without calling EventBinder.
			object target = workBench.MenuContainer.Search(controlName);
			if (target == null)
				target = workBench.ControlContainer.Search(controlName);
			if (target == null)
				return false;
			return EventBinder.BindEventByName(pluginObject, target, eventName, methodName);
		}

		public IBox NewBox() { return new GUIEngine.WorkBench.Global.Box(); }

		public IPoint NewPoint() { return new ClPoint(); }
		public IPoint NewPoint(int x, int y) { return new ClPoint(x, y); }
		public IPoint NewPoint(object objPoint) { return new ClPoint(objPoint); }
		public IPointF NewPointF() { return new ClPointF(); }
		public IPointF NewPointF(float x, float y) { return new ClPointF(x, y); }
		public IRectangle NewRectangle() { return new ClRectangle(); }
		public IRectangle NewRectangle(IPoint pt, ISize sz) { return new ClRectangle(pt, sz); }
		public IRectangle NewRectangle(int x, int y, int width, int height) { return new ClRectangle(x, y, width, height); }
		public IRectangleF NewRectangleF() { return new ClRectangleF(); }
		public IRectangleF NewRectangleF(IPointF pf, ISizeF sf) { return new ClRectangleF(pf, sf); }
		public IRectangleF NewRectangleF(float x, float y, float width, float height) { return new ClRectangleF(x, y, width, height); }
		public ISize NewSize() { return new ClSize(); }
		public ISize NewSize(int width, int height) { return new ClSize(width, height); }
		public ISize NewSize(object objSize) { return new ClSize(objSize); }
		public ISizeF NewSizeF() { return new ClSizeF(); }
		public ISizeF NewSizeF(float width, float height) { return new ClSizeF(width, height); }
		/// <summary>
		/// Returns the default Color struct, which equals Color.Empty, not a wrapper.
		/// </summary>
		public Color NewColor() { return new Color(); }
		public IFont NewFont(string fontName, float fontSize) { return new ClFont(fontName, fontSize); }
		public IFont NewFont(string fontName, float fontSize, GUIEngine.WorkBench.ControlContainer.FontStyle style) { return new ClFont(fontName, fontSize, style); }
		public IFont NewFont(object objFont) { return new ClFont(objFont); }
		public IColorConverter NewColorConverter() { return new ClColorConverter(); }
		public IFontConverter NewFontConverter() { return new ClFontConverter(); }
		public IControlItem_PropertyGrid NewPropertyGrid() { return new ClControlItem_PropertyGrid(); }
		public IControlItem_TreeView NewTreeView() { return new ClControlItem_TreeView(); }
		public IControlItem_TreeNode NewTreeNode() { return new ClControlItem_TreeNode(); }
		public IControlItem_ListViewItem NewListViewItem() { return new ClControlItem_ListViewItem(); }
		public IControlItem_ListViewSubItem NewListViewSubItem() { return new ClControlItem_ListViewSubItem(); }

		#region Wrapper layer: controls, documents and GDI+ objects behind interfaces

		/// <summary>
		/// All three document factories create the same Document type; only the returned interface
		/// differs.
		/// </summary>
		public IDocument NewDocument() { return new Document(); }
		public IOTDocument NewOTDocument() { return new Document(); }
		public IDocument NewDocumentGraph() { return new Document(); }
		public IPanel NewPanelGraph() { return new ClPanel(); }

		/// <summary>
		/// The given object goes through ClControlCollection.Native, and the result becomes a child
		/// of the new panel's control. This panel is not added to the control container, unlike one
		/// made by NewPanel with a name.
		/// </summary>
		public IPanel NewPanelGraph(object controlToAdd)
		{
			ClPanel panel = new ClPanel();
			panel.Control.Controls.Add(ClControlCollection.Native(controlToAdd));
			return panel;
		}

		/// <summary>
		/// Registered in the control container under its name and context, as the factory's
		/// items are.
		/// </summary>
		public IPictureBox NewPictureBox(string Name, string Text, string Context)
		{
			// The box's own ID is passed as its kind in the container. The parameterless overload
			// below makes a picture box that is not added to the container.
			ClPictureBox box = new ClPictureBox(Name, Text, Context);
			workBench.ControlContainer.Add(Name, Context, box.ID, box);
			return box;
		}

		public IPictureBox NewPictureBox() { return new ClPictureBox(); }

		public IPanel NewPanel(string Name, string Text, string Context)
		{
			ClPanel panel = new ClPanel(Name, Text, Context);
			workBench.ControlContainer.Add(Name, Context, panel.ID, panel);
			return panel;
		}

		public IControlCollection NewControlCollection(object parentControl)
		{
			// What gets wrapped is the Controls collection of the parent's native control.
			return new ClControlCollection(ClControlCollection.Native(parentControl).Controls);
		}


		/// <summary>
		/// Throws InvalidCastException for an IDocument that is not a Document. A Graphics from
		/// CreateGraphics draws straight onto the screen, and the drawing is lost at the control's
		/// next repaint.
		/// </summary>
		public ISurface NewSurface(IDocument doc) { return new Surface(((Document)doc).NativeObject.CreateGraphics()); }
		public ISurface NewSurface(IBitmap bitmap) { return new Surface(Graphics.FromImage(((ClBitmap)bitmap).NativeObject)); }

		/// <summary>
		/// Over a control (native or engine item) or an image.
		/// </summary>
		public ISurface NewSurface(object objControl)
		{
			// The Image check comes first, so a bitmap passed here is drawn into rather than
			// treated as a control. Graphics.FromImage throws for an image with an indexed pixel
			// format.
			Image image = objControl as Image;
			if (image != null)
				return new Surface(Graphics.FromImage(image));
			return new Surface(ClControlCollection.Native(objControl).CreateGraphics());
		}

		public ISurface NewSurface(IImage img) { return new Surface(Graphics.FromImage((Image)img.InternalObject)); }
		public IBitmap NewBitmap(int width, int height) { return new ClBitmap(new Bitmap(width, height)); }
		/// <summary>
		/// A Bitmap loaded from a file keeps that file open until the bitmap is disposed.
		/// </summary>
		public IBitmap NewBitmap(string imagePath) { return new ClBitmap(new Bitmap(imagePath)); }

		/// <summary>
		/// Over a native image (a bitmap wraps that same bitmap) or a copy of an engine image.
		/// </summary>
		public IBitmap NewBitmap(object bitmapObj)
		{
			// An engine image is first unwrapped to its native object. A Bitmap is wrapped as it
			// is, so both wrappers share one native bitmap; any other Image, such as a Metafile,
			// is copied into a new Bitmap of its size. A non-Image argument throws
			// InvalidCastException.
			if (bitmapObj is IImage)
				bitmapObj = ((IImage)bitmapObj).InternalObject;
			Bitmap bitmap = bitmapObj as Bitmap;
			return new ClBitmap(bitmap ?? new Bitmap((Image)bitmapObj));
		}

		/// <summary>
		/// Both overloads build a copy of the source scaled to the requested size; the ISize must
		/// be a ClSize, or the cast throws.
		/// </summary>
		public IBitmap NewBitmap(IImage source, ISize size) { return new ClBitmap(new Bitmap((Image)source.InternalObject, ((ClSize)size).NativeObject)); }
		public IBitmap NewBitmap(IImage source, int width, int height) { return new ClBitmap(new Bitmap((Image)source.InternalObject, width, height)); }
		public IControl NewControl() { return new ClControl(new System.Windows.Forms.Control()); }
		public IPen NewPen(Color col, float penWidth) { return new ClPen(col, penWidth); }
		public IRegion NewRegion() { return new ClRegion(); }
		public IGraphicsPath NewGraphicsPath() { return new ClGraphicsPath(); }
		public IIcon NewIcon(string fileName) { return new ClIcon(new Icon(fileName)); }
		public IMainMenu NewMainMenu() { return new ClMainMenu(); }
		public GUIEngine.WorkBench.ControlContainer.IMenuItem NewMenuItem(string menuItemText) { return new GUIEngine.WorkBench.ControlContainer.ClMenuItem(menuItemText); }
		public IControlPaint NewControlPaint() { return new ClControlPaint(); }
		public IImageAttributes NewImageAttributes() { return new ClImageAttributes(); }
		public IColorMatrix NewColorMatrix(float[][] ptsArray) { return new ClColorMatrix(ptsArray); }
		public ICursor NewCursor(IntPtr handle) { return new ClCursor(handle); }
		public ICursor NewCursor() { return new ClCursor(); }
		public IStatusBarPanel NewStatusBarPanel() { return new ClStatusBarPanel(); }
		public IStatusBar NewStatusBar() { return new ClStatusBar(); }
		public IScreen NewScreen() { return new ClScreen(); }
		public IPluginApplication NewPluginApplication() { return new ClPluginApplication(); }
		public IDocumentControl NewDocumentControl() { return new DocumentControl(); }
		public ITextBox NewTextBox() { return new ClTextBox(); }
		public ISystemInformation NewSystemInformation() { return new ClSystemInformation(); }
		public IButton NewButton() { return new ClButton(); }
		public IComboBox NewComboBox() { return new ClComboBox(); }
		public IGroupBox NewGroupBox() { return new ClGroupBox(); }
		public ILabel NewLabel() { return new ClLabel(); }
		public IColorDialog NewColorDialog() { return new ClColorDialog(); }
		public IOpenFileDialog NewFileDialog() { return new ClOpenFileDialog(); }
		public IListBox NewListBox() { return new ClListBox(); }

		#endregion
	}
}
