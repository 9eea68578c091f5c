using System;
using System.Drawing;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer;

namespace GUIEngine
{
    /// <summary>
    /// This is the factory through which plugins create GUI objects without referencing Windows
    /// Forms types directly.
    /// </summary>
    public interface IGUIEngine
    {
        IWorkBench WorkBench { get; }

        IControlContainer Controls { get; }

        /// <summary>
        /// Binds the event data.
        /// </summary>
        /// <param name="pluginObject">The plugin object.</param>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns></returns>
        bool BindEventData(object pluginObject, string controlName, string eventName, string methodName);

        /// <summary>
        /// NEW the document.
        /// Call this to request a new document from the the workbench.
        /// </summary>
        /// <returns></returns>
        IDocument NewDocument();
        /// <summary>
        /// NEWs the _ OT document.
        /// Call this to request a new open tool document from the workbench.
        /// </summary>
        /// <returns></returns>
        IOTDocument NewOTDocument();
        /// <summary>
        /// NEW Document Graph.
        /// Call this to request a new document for the usage with graph systems(i.e. topologyeditor)
        /// </summary>
        /// <returns></returns>
        IDocument NewDocumentGraph();
        /// <summary>
        /// NEW Panel Graph.
        /// Call this to request a new panel for the usage with graph systems(i.e. topologyeditor)
        /// </summary>
        /// <returns></returns>
        IPanel NewPanelGraph();
        /// <summary>
        /// NEW Panel Graph.
        /// Call this to request a new panel for the usage with graph systems(i.e. topologyeditor)
        /// Whereas the parameter is another control to add to p panel's controlcollection
        /// </summary>
        /// <returns></returns>
        IPanel NewPanelGraph(object controlToAdd);

        /// <summary>
        /// The name, text and context register the picture box so that Show and Hide on the
        /// workbench can switch it by context.
        /// </summary>
        IPictureBox NewPictureBox(string Name, string Text, string Context);

        IPictureBox NewPictureBox();

        IPanel NewPanel(string Name, string Text, string Context);
        
        /// <summary>
        /// NEW Control Collection.
        /// Call this to request a new control list to use for adding controls to parent object
        /// </summary>
        /// <returns></returns>
        IControlCollection NewControlCollection(object parentControl);
        /// <summary>
        /// The New* members return interface wrappers. Pass values from the same engine back in,
        /// because its implementations cast arguments to their own concrete types.
        /// </summary>
        IPoint NewPoint();
        IPoint NewPoint(int x, int y);
        IPoint NewPoint(object objPoint);
        IPointF NewPointF();
        IPointF NewPointF(float x, float y);
        IRectangle NewRectangle();
        IRectangle NewRectangle(IPoint pt, ISize sz);
        IRectangle NewRectangle(int x, int y, int width, int height);
        IRectangleF NewRectangleF();
        IRectangleF NewRectangleF(IPointF pf, ISizeF sf);
        IRectangleF NewRectangleF(float x, float y, float width, float height);
        ISurface NewSurface(IDocument doc);
        ISurface NewSurface(IBitmap bitmap);
        ISurface NewSurface(object objControl);
        ISurface NewSurface(IImage img);
        IBitmap NewBitmap(int width, int height);
        IBitmap NewBitmap(string imagePath);
        IBitmap NewBitmap(object bitmapObj);
        IBitmap NewBitmap(IImage source, ISize size);
        IBitmap NewBitmap(IImage source, int width, int height);
        ISize NewSize();
        ISize NewSize(int width, int height);
        ISize NewSize(object objSize);
        ISizeF NewSizeF();
        ISizeF NewSizeF(float width, float height);
        Color NewColor();
        IControl NewControl();
        IFont NewFont(string fontName, float fontSize);
        /// <summary>
        /// The style is the workbench's FontStyle, not System.Drawing.FontStyle.
        /// </summary>
        IFont NewFont(string fontName, float fontSize, GUIEngine.WorkBench.ControlContainer.FontStyle style);
        IFont NewFont(object objFont);
        IPen NewPen(Color col, float penWidth);
        IRegion NewRegion();
        IGraphicsPath NewGraphicsPath();
        IIcon NewIcon(string fileName);
        IMainMenu NewMainMenu();
        IMenuItem NewMenuItem(string menuItemText);
        IControlPaint NewControlPaint();
        IImageAttributes NewImageAttributes();
        IColorMatrix NewColorMatrix(float[][] ptsArray);
        /// <summary>
        /// The handle is passed to the cursor being created.
        /// </summary>
        ICursor NewCursor(IntPtr handle);

        /// <summary>
        /// Creates an empty cursor object.
        /// </summary>
        /// <returns>ICursor implementation</returns>
        ICursor NewCursor();
        IColorConverter NewColorConverter();
        IStatusBarPanel NewStatusBarPanel();
        IStatusBar NewStatusBar();
        IBox NewBox();
        IScreen NewScreen();
        IPluginApplication NewPluginApplication();
        IDocumentControl NewDocumentControl();
        ITextBox NewTextBox();
        IFontConverter NewFontConverter();
        ISystemInformation NewSystemInformation();
        IButton NewButton();
        IComboBox NewComboBox();
        IGroupBox NewGroupBox();
        IControlItem_PropertyGrid NewPropertyGrid();
        ILabel NewLabel();
        IColorDialog NewColorDialog();
        IOpenFileDialog NewFileDialog();
        IControlItem_TreeView NewTreeView();
        IControlItem_TreeNode NewTreeNode();
        IListBox NewListBox();

        IControlItem_ListViewItem NewListViewItem();
        IControlItem_ListViewSubItem NewListViewSubItem();
    }
}
