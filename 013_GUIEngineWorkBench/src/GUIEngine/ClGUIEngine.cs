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
	/// binds plugin handlers by name, and makes the engine-neutral value objects. The factories of
	/// the wrapper layer (controls, documents and GDI+ objects behind interfaces) are not here:
	/// they throw NotImplementedException.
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
			string iconFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, IGUIEngineConstants.GLOBAL_ICON);
			if (File.Exists(iconFile))
				mainForm.Icon = new Icon(iconFile);

			workBench = new ClWorkBench(mainForm);
			workBench.MenuContainer.InitializeMainFrameBarManagement(mainForm.BarPanel, DefaultVisualStyle);
			workBench.ControlContainer.InitializeDockingManagement(mainForm.DockingPanel, mainForm.DocumentArea, DefaultVisualStyle);

			IMenuContainer menus = workBench.MenuContainer;
			menus.Add(IGUIEngineConstants.GLOBAL_MAINBAR, "Main", IGUIEngineConstants.GLOBAL_CONTEXT, GlobalDefinitions.GUIE_MENUITEM_MENUBAR);
			menus.Add(IGUIEngineConstants.GLOBAL_TOOLBARAPP, "Application", IGUIEngineConstants.GLOBAL_CONTEXT, GlobalDefinitions.GUIE_MENUITEM_TOOLBAR);

			IControlContainer controls = workBench.ControlContainer;
			controls.Add(IGUIEngineConstants.GLOBAL_STATUSSTRIP_1, "Status", IGUIEngineConstants.GLOBAL_CONTEXT, (short)GUIEngine.WorkBench.ControlContainer.CONSTANTS.CONTROLS.StatusStrip);
			controls.Add(IGUIEngineConstants.GLOBAL_PLUGINIMAGELIST, "Plugins", IGUIEngineConstants.GLOBAL_CONTEXT, (short)GUIEngine.WorkBench.ControlContainer.CONSTANTS.CONTROLS.ImageList);
			IControlItem_StatusStrip status = (IControlItem_StatusStrip)controls.Search(IGUIEngineConstants.GLOBAL_STATUSSTRIP_1);
			System.Windows.Forms.Control strip = (System.Windows.Forms.Control)status.StatusStripControl;
			strip.Dock = System.Windows.Forms.DockStyle.Bottom;
			mainForm.StatusPanel.Controls.Add(strip);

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

		#region Wrapper layer (not in this engine)

		private static NotImplementedException WrapperLayer()
		{
			return new NotImplementedException("The wrapper layer (controls, documents and GDI+ objects behind interfaces) is not part of this engine.");
		}

		public IDocument NewDocument() { throw WrapperLayer(); }
		public IOTDocument NewOTDocument() { throw WrapperLayer(); }
		public IDocument NewDocumentGraph() { throw WrapperLayer(); }
		public IPanel NewPanelGraph() { throw WrapperLayer(); }
		public IPanel NewPanelGraph(object controlToAdd) { throw WrapperLayer(); }
		public IPictureBox NewPictureBox(string Name, string Text, string Context) { throw WrapperLayer(); }
		public IPictureBox NewPictureBox() { throw WrapperLayer(); }
		public IPanel NewPanel(string Name, string Text, string Context) { throw WrapperLayer(); }
		public IControlCollection NewControlCollection(object parentControl) { throw WrapperLayer(); }
		public ISurface NewSurface(IDocument doc) { throw WrapperLayer(); }
		public ISurface NewSurface(IBitmap bitmap) { throw WrapperLayer(); }
		public ISurface NewSurface(object objControl) { throw WrapperLayer(); }
		public ISurface NewSurface(IImage img) { throw WrapperLayer(); }
		public IBitmap NewBitmap(int width, int height) { throw WrapperLayer(); }
		public IBitmap NewBitmap(string imagePath) { throw WrapperLayer(); }
		public IBitmap NewBitmap(object bitmapObj) { throw WrapperLayer(); }
		public IBitmap NewBitmap(IImage source, ISize size) { throw WrapperLayer(); }
		public IBitmap NewBitmap(IImage source, int width, int height) { throw WrapperLayer(); }
		public IControl NewControl() { throw WrapperLayer(); }
		public IPen NewPen(Color col, float penWidth) { throw WrapperLayer(); }
		public IRegion NewRegion() { throw WrapperLayer(); }
		public IGraphicsPath NewGraphicsPath() { throw WrapperLayer(); }
		public IIcon NewIcon(string fileName) { throw WrapperLayer(); }
		public IMainMenu NewMainMenu() { throw WrapperLayer(); }
		public GUIEngine.WorkBench.ControlContainer.IMenuItem NewMenuItem(string menuItemText) { throw WrapperLayer(); }
		public IControlPaint NewControlPaint() { throw WrapperLayer(); }
		public IImageAttributes NewImageAttributes() { throw WrapperLayer(); }
		public IColorMatrix NewColorMatrix(float[][] ptsArray) { throw WrapperLayer(); }
		public ICursor NewCursor(IntPtr handle) { throw WrapperLayer(); }
		public ICursor NewCursor() { throw WrapperLayer(); }
		public IStatusBarPanel NewStatusBarPanel() { throw WrapperLayer(); }
		public IStatusBar NewStatusBar() { throw WrapperLayer(); }
		public IScreen NewScreen() { throw WrapperLayer(); }
		public IPluginApplication NewPluginApplication() { throw WrapperLayer(); }
		public IDocumentControl NewDocumentControl() { throw WrapperLayer(); }
		public ITextBox NewTextBox() { throw WrapperLayer(); }
		public ISystemInformation NewSystemInformation() { throw WrapperLayer(); }
		public IButton NewButton() { throw WrapperLayer(); }
		public IComboBox NewComboBox() { throw WrapperLayer(); }
		public IGroupBox NewGroupBox() { throw WrapperLayer(); }
		public ILabel NewLabel() { throw WrapperLayer(); }
		public IColorDialog NewColorDialog() { throw WrapperLayer(); }
		public IOpenFileDialog NewFileDialog() { throw WrapperLayer(); }
		public IListBox NewListBox() { throw WrapperLayer(); }

		#endregion
	}
}
