/*
 * Drives the engine that Bench loads through its work bench, menu, control and document
 * containers, and then checks the WinForms and DotNetMagic controls behind them. Items are named
 * with their context as prefix, such as "Ctx.ID_DOC" or "GLOBAL.ID_FILE", and WorkBench.Show
 * brings a context to the foreground. FakePlugin stands for a plugin whose handler the engine
 * binds by method name, and it records what each click reports. Each test builds its own Bench and
 * disposes of it, so windows, contexts and the layout folder start fresh every time.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.MenuContainer;
using Crownwood.DotNetMagic.Controls;
using Xunit;
using CONSTANTS = GUIEngine.WorkBench.ControlContainer.CONSTANTS;

namespace Tests.GUI
{
	/// <summary>
	/// A plugin's handlers, bound by name through the engine.
	/// </summary>
	public class FakePlugin
	{
		/// <summary>
		/// These are the ITEM parameters of the clicks in the order they arrived; the click test
		/// compares them with the clicked items' names.
		/// </summary>
		public readonly List<string> Items = new List<string>();

		/// <summary>
		/// This method is private and is named only as a string to BindEventData, so the engine
		/// must find it by name despite its visibility; renaming it makes the three binds expected
		/// to succeed return false.
		/// </summary>
		private void Menu_Click(object sender, IEventArgs e, IEventElementParams otherParams)
		{
			// ITEM is the Name of the clicked strip item, for example "Ctx.ID_MAIN_OPEN" when Open
			// is clicked.
			Items.Add((string)otherParams["ITEM"]);
		}
	}

	public class WorkBenchTests
	{
		/// <summary>
		/// The Name set here is what FindItem, ItemEnable, the ITEM parameter and
		/// MenuBar.Items[...] look up; the text is only the caption.
		/// </summary>
		private static ToolStripMenuItem MenuItem(string name, string text)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.Name = name;
			return item;
		}

		/// <summary>
		/// The name also serves as the item's text. ShowControl runs before Search, so the returned
		/// item's control is already placed when the caller checks its visibility and form.
		/// </summary>
		private static IControlItem AddPanel(IControlContainer cc, string name, string context, CONSTANTS.CONTROLS type)
		{
			cc.Add(name, name, context, (short)type);
			cc.ShowControl(name);
			return cc.Search(name);
		}

		[Fact]
		public void LoaderFindsTheEngineWithItsGlobalItems()
		{
			using (Bench b = new Bench())
			{
				// The loader picks the engine type from the assemblies beside the program, not
				// from a type the test names.
				Assert.Equal("ClGUIEngine", b.Engine.GetType().Name);
				IMenuItem_MenuBar main = (IMenuItem_MenuBar)b.WorkBench.MenuContainer.Search(IGUIEngineConstants.GLOBAL_MAINBAR);
				// The engine's main bar must be the very strip the form uses as its main menu.
				Assert.Same(((ClMenuItem_MenuBar)main).MenuBar, b.Form.MainMenuStrip);
				Assert.IsAssignableFrom<IMenuItem_ToolBar>(b.WorkBench.MenuContainer.Search(IGUIEngineConstants.GLOBAL_TOOLBARAPP));
				IControlItem_StatusStrip status = (IControlItem_StatusStrip)b.Engine.Controls.Search(IGUIEngineConstants.GLOBAL_STATUSSTRIP_1);
				Assert.Same(b.Form, ((Control)status.StatusStripControl).FindForm());
				Assert.IsAssignableFrom<IControlItem_ImageList>(b.Engine.Controls.Search(IGUIEngineConstants.GLOBAL_PLUGINIMAGELIST));
			}
		}

		[Fact]
		public void ClicksOnMenuToolbarAndPopupReachTheHandlerBoundByName()
		{
			using (Bench b = new Bench())
			{
				IMenuContainer menus = b.WorkBench.MenuContainer;
				// The toolbar and popup are registered in context Ctx empty; their items are put
				// straight onto the underlying strips below, after registration.
				menus.Add("Ctx.ToolBar1", "Tools", "Ctx", GlobalDefinitions.GUIE_MENUITEM_TOOLBAR);
				menus.Add("Ctx.PopupMenuDoc", "Doc", "Ctx", GlobalDefinitions.GUIE_MENUITEM_POPUPMENU);
				ToolStripMenuItem file = MenuItem("GLOBAL.ID_FILE", "File");
				ToolStripMenuItem open = MenuItem("Ctx.ID_MAIN_OPEN", "Open");
				file.DropDownItems.Add(open);
				((ClMenuItem_MenuBar)menus.Search(IGUIEngineConstants.GLOBAL_MAINBAR)).MenuBar.Items.Add(file);
				ToolStripButton read = new ToolStripButton("Read") { Name = "Ctx.ID_VAR_READ" };
				((ClMenuItem_ToolBar)menus.Search("Ctx.ToolBar1")).Toolbar.Items.Add(read);
				ToolStripMenuItem docClick = MenuItem("Ctx.ID_DOC", "Doc");
				((ClMenuItem_PopupMenu)menus.Search("Ctx.PopupMenuDoc")).Popup.Items.Add(docClick);
				// Ctx is brought to the foreground before binding and clicking.
				b.WorkBench.Show("Ctx");

				FakePlugin plugin = new FakePlugin();
				Assert.True(b.Engine.BindEventData(plugin, IGUIEngineConstants.GLOBAL_MAINBAR, "Click", "Menu_Click"));
				Assert.True(b.Engine.BindEventData(plugin, "Ctx.ToolBar1", "Click", "Menu_Click"));
				Assert.True(b.Engine.BindEventData(plugin, "Ctx.PopupMenuDoc", "Click", "Menu_Click"));
				// An unknown bar name makes the bind return false rather than throw.
				Assert.False(b.Engine.BindEventData(plugin, "Ctx.NoSuchBar", "Click", "Menu_Click"));

				open.PerformClick();
				read.PerformClick();
				docClick.PerformClick();
				// The order matches the PerformClick calls, one entry per click across the three
				// strips.
				Assert.Equal(new[] { "Ctx.ID_MAIN_OPEN", "Ctx.ID_VAR_READ", "Ctx.ID_DOC" }, plugin.Items);

				IMenuItem_MenuBar main = (IMenuItem_MenuBar)menus.Search(IGUIEngineConstants.GLOBAL_MAINBAR);
				main.ItemEnable("Ctx.ID_MAIN_OPEN", false);
				Assert.False(((GUIEngine.WorkBench.ControlContainer.IMenuItem)main.FindItem("Ctx.ID_MAIN_OPEN")).Enabled);
				// FindItem returns null for a name that is not on the bar.
				Assert.Null(main.FindItem("Ctx.ID_NONE"));
			}
		}

		[Fact]
		public void ToolPanelsDockAndReportTheirEvents()
		{
			using (Bench b = new Bench())
			{
				IControlContainer cc = b.WorkBench.ControlContainer;
				b.WorkBench.Show("Tools");
				IControlItem_TreeView tree = (IControlItem_TreeView)AddPanel(cc, "Tools.Tree", "Tools", CONSTANTS.CONTROLS.TreeView);
				IControlItem_ListView list = (IControlItem_ListView)AddPanel(cc, "Tools.ListView", "Tools", CONSTANTS.CONTROLS.ListView);
				IControlItem_PropertyGrid grid = (IControlItem_PropertyGrid)AddPanel(cc, "Tools.Props", "Tools", CONSTANTS.CONTROLS.PropertyGrid);
				IControlItem_GroupBar bar = (IControlItem_GroupBar)AddPanel(cc, "Tools.Bar", "Tools", CONSTANTS.CONTROLS.GroupBar);
				foreach (string name in new[] { "Tools.Tree", "Tools.ListView", "Tools.Props", "Tools.Bar" })
				{
					Assert.True(cc.IsItemVisible(name), name);
					Assert.Same(b.Form, ((ClControlItem)cc.Search(name)).Control.FindForm());
				}
				Control treeControl = ((ClControlItem)tree).Control;
				Control gridControl = ((ClControlItem)grid).Control;
				// The tree's screen left edge lies left of the grid's, so the two panels are not
				// stacked at one spot.
				Assert.True(treeControl.PointToScreen(Point.Empty).X < gridControl.PointToScreen(Point.Empty).X);

				// The property grid shows every custom property and reports a change by its name.
				grid.AddCustomProperty("Communication", "ADDR", "Address", 1, "", false, true);
				// The second argument is the name the change event reports ("PORT") and the third
				// the label the grid shows ("Port").
				grid.AddCustomProperty("Communication", "PORT", "Port", "COM1", "", false, true);
				PropertyGrid pg = (PropertyGrid)gridControl;
				// Both properties sit under the one "Communication" category, which is the parent
				// of the selected item.
				Assert.Equal(2, pg.SelectedGridItem.Parent.GridItems.Count);
				// Walking up the engine's items ends at the root, above the category.
				IControlItem_GridItem root = grid.SelectedGridItem;
				// The loop climbs Parent until it is null; the root's first child is the category,
				// so the engine's items mirror the grid's tree.
				while (root.Parent != null)
					root = root.Parent;
				Assert.Equal(2, root.GridItems[0].GridItems.Count);
				string changed = null;
				object changedValue = null;
				grid.PropertyGridItem_Changed += delegate(IControlItem_PropertyGrid s, IPropertyValueChangedEventArgs e, IEventElementParams p)
				{
					changed = e.ChangedItem.PropertyDescriptor.Name;
					changedValue = e.ChangedItem.Value;
				};
				GridItem port = pg.SelectedGridItem.Parent.GridItems.Cast<GridItem>().First(g => g.Label == "Port");
				// SetValue alone does not raise the grid's change event, so OnPropertyValueChanged
				// is invoked by reflection with the old value "COM1", as a user edit would raise
				// it.
				port.PropertyDescriptor.SetValue(pg.SelectedObject, "COM3");
				typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(pg, new object[] { new PropertyValueChangedEventArgs(port, "COM1") });
				Assert.Equal("PORT", changed);
				Assert.Equal("COM3", changedValue);
				// The engine reads the new value back by property name.
				Assert.Equal("COM3", grid.GetPropertyValue("PORT"));

				// The group bar: tabs and items by index, selection reported with the item's tag.
				Assert.Equal(0, bar.AddGroupBarTab("Commissioning", "0"));
				// Tabs are numbered in the order they are added, and each tab numbers its own
				// items from 0.
				Assert.Equal(1, bar.AddGroupBarTab("Service", "1"));
				Assert.Equal(0, bar.AddGroupBarTabItem("Service", "Home", -1, "10"));
				Assert.Equal(1, bar.AddGroupBarTabItem("Service", "Setup", -1, "11"));
				object tag = null;
				bar.GroupBarItem_SelectionChanged += delegate(object s, IEventArgs e, IEventElementParams p) { tag = p["TAGOBJECT"]; };
				// 11 matches Setup's tag "11", not its index 1, and the tag comes back as the
				// string in TAGOBJECT.
				bar.SelectItem(1, 11);
				Assert.Equal("11", tag);
				Assert.Equal(new[] { "Home", "Setup" }, bar.GetTabItemList(1));

				// The image list and the status strip.
				IControlItem_ImageList images = (IControlItem_ImageList)b.Engine.Controls.Search(IGUIEngineConstants.GLOBAL_PLUGINIMAGELIST);
				Bitmap red = new Bitmap(16, 16);
				images.AddBitmap(red, "red");
				// The first bitmap added gets image id 0.
				Assert.Equal(0, images.GetImageIDFromKey("red"));
				// The engine's image is a wrapper; InternalObject holds the System.Drawing image.
				Assert.IsAssignableFrom<Image>(images.GetImageFromKey("red").InternalObject);
				IControlItem_StatusStrip status = (IControlItem_StatusStrip)b.Engine.Controls.Search(IGUIEngineConstants.GLOBAL_STATUSSTRIP_1);
				// AddText, AddProgressBar and AddImage return indexes into the strip's Items,
				// which the checks below use directly; SetText addresses by key, SetValue by
				// index.
				int text = status.AddText("msg", "Ready");
				status.SetText("msg", "Connected");
				// The value is 0 within the range 0 to 100; SetValue then moves it to 40.
				int bar1 = status.AddProgressBar("pb", 100, 0, 0, 100, 1, "progress");
				status.SetValue(bar1, 40);
				int image = status.AddImage("led", images.GetImageFromKey("red"));
				StatusStrip strip = (StatusStrip)status.StatusStripControl;
				Assert.Equal("Connected", strip.Items[text].Text);
				Assert.Equal(40, ((ToolStripProgressBar)strip.Items[bar1]).Value);
				Assert.NotNull(strip.Items[image].Image);
			}
		}

		[Fact]
		public void DocumentTabsAddSelectAndCloseUnlessTheRequestIsCancelled()
		{
			using (Bench b = new Bench())
			{
				IDocumentContainer docs = b.WorkBench.DocumentContainer;
				b.WorkBench.Show("Docs");
				List<string> loaded = new List<string>(), changed = new List<string>();
				docs.PageLoaded += delegate(IEventElementParams p) { loaded.Add((string)p["NAME"]); };
				docs.PageChanged += delegate(object s, IEventElementParams p) { changed.Add((string)p["NAME"]); };
				// The close request starts out cancelled, so the first close must leave both
				// documents in place.
				bool cancel = true;
				List<string> asked = new List<string>();
				docs.PageCloseRequest += delegate(object s, ITabControlCancelEventArgs e, IEventElementParams p)
				{
					asked.Add((string)p["NAME"]);
					e.Cancel = cancel;
				};
				docs.Add("Docs.Home", "Home", "Docs", new DocView());
				docs.Add("Docs.Setup", "Setup", "Docs", new DocView());
				// The container's MDI manager is a DotNetMagic TabbedGroups, whose tab pages are
				// checked directly.
				TabbedGroups tabs = (TabbedGroups)docs.MDIManagerControl;
				Assert.Equal(new[] { "Home", "Setup" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
				Assert.Equal(new[] { "Docs.Home", "Docs.Setup" }, loaded);
				// The document added last, Setup, is the one selected in its context.
				Assert.Equal("Docs.Setup", docs.Selected("Docs").Name);
				Assert.Contains("Docs.Setup", changed);

				tabs.SelectedPage = tabs.TabPages[0];
				Assert.Equal("Docs.Home", docs.Selected("Docs").Name);

				// ClosePage returns false when the handler cancels, and the container keeps both
				// documents.
				Assert.False(tabs.ClosePage(tabs.SelectedPage));
				Assert.Equal(2, docs.Documents().Count);
				cancel = false;
				Assert.True(tabs.ClosePage(tabs.SelectedPage));
				// Home was asked about twice, once per ClosePage call, the cancelled one included.
				Assert.Equal(new[] { "Docs.Home", "Docs.Home" }, asked);
				Assert.Equal(new[] { "Docs.Setup" }, docs.Documents().Select(d => d.Name));
				Assert.Null(docs.Search("Docs.Home"));
				Assert.Single(tabs.TabPages);
			}
		}

		[Fact]
		public void SwitchingContextsShowsOnlyTheirItemsAndKeepsGlobal()
		{
			using (Bench b = new Bench())
			{
				IWorkBench wb = b.WorkBench;
				ClMenuItem_MenuBar main = (ClMenuItem_MenuBar)wb.MenuContainer.Search(IGUIEngineConstants.GLOBAL_MAINBAR);
				// The names' prefixes are GLOBAL, A and B; the checks below expect each item's
				// availability to follow the foreground context, with GLOBAL kept under both.
				main.MenuBar.Items.Add(MenuItem("GLOBAL.ID_FILE", "File"));
				main.MenuBar.Items.Add(MenuItem("A.ID_A", "A menu"));
				main.MenuBar.Items.Add(MenuItem("B.ID_B", "B menu"));
				foreach (string ctx in new[] { "A", "B" })
				{
					wb.MenuContainer.Add(ctx + ".ToolBar1", ctx, ctx, GlobalDefinitions.GUIE_MENUITEM_TOOLBAR);
					((ClMenuItem_ToolBar)wb.MenuContainer.Search(ctx + ".ToolBar1")).Toolbar.Items.Add(ctx + " tool");
					wb.ControlContainer.Add(ctx + ".Tree", ctx + " tree", ctx, (short)CONSTANTS.CONTROLS.TreeView);
					wb.DocumentContainer.Add(ctx + ".Home", ctx + " home", ctx, new DocView());
					// Each context is shown as its items are added, so B is in front after the
					// loop and Show("A") below really switches.
					wb.Show(ctx);
					wb.ControlContainer.ShowControl(ctx + ".Tree");
				}
				// The GLOBAL document should stay in the tabs whichever context is in front.
				wb.DocumentContainer.Add("GLOBAL.Start", "Start", "GLOBAL", new DocView());
				ToolStripPanel bars = ((WorkBenchForm)b.Form).BarPanel;
				TabbedGroups tabs = (TabbedGroups)wb.DocumentContainer.MDIManagerControl;

				wb.Show("A");
				// Pending window messages are handled before reading Available and the panel
				// layout.
				Application.DoEvents();
				Assert.Equal("A", wb.ForegroundContext);
				Assert.True(main.MenuBar.Items["A.ID_A"].Available);
				Assert.False(main.MenuBar.Items["B.ID_B"].Available, "B menu under A");
				Assert.True(main.MenuBar.Items["GLOBAL.ID_FILE"].Available);
				Assert.True(wb.ControlContainer.IsItemVisible("A.Tree"));
				Assert.False(wb.ControlContainer.IsItemVisible("B.Tree"), "B tree under A");
				// The tabs are sorted because only which tabs are present is checked, not their
				// order.
				Assert.Equal(new[] { "A home", "Start" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text).OrderBy(t => t));
				Assert.Contains(bars.Controls.Cast<Control>(), c => c.Name == "A.ToolBar1");
				Assert.DoesNotContain(bars.Controls.Cast<Control>(), c => c.Name == "B.ToolBar1");
				Assert.Contains(bars.Controls.Cast<Control>(), c => c.Name == IGUIEngineConstants.GLOBAL_TOOLBARAPP);

				// Between LockFromUpdate and UnLockFromUpdate, Updating is true and the form shows
				// the wait cursor; the effects of the switch to B are checked only after the
				// unlock and message handling.
				wb.LockFromUpdate();
				wb.Show("B");
				Assert.True(wb.Updating);
				Assert.Same(Cursors.WaitCursor, b.Form.Cursor);
				wb.UnLockFromUpdate();
				Assert.False(wb.Updating);
				Assert.NotSame(Cursors.WaitCursor, b.Form.Cursor);
				Application.DoEvents();
				Assert.False(main.MenuBar.Items["A.ID_A"].Available, "A menu under B");
				Assert.True(main.MenuBar.Items["B.ID_B"].Available);
				Assert.True(main.MenuBar.Items["GLOBAL.ID_FILE"].Available);
				Assert.False(wb.ControlContainer.IsItemVisible("A.Tree"), "A tree under B");
				Assert.True(wb.ControlContainer.IsItemVisible("B.Tree"));
				Assert.Equal(new[] { "B home", "Start" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text).OrderBy(t => t));
				Assert.Contains(bars.Controls.Cast<Control>(), c => c.Name == "B.ToolBar1");
				Assert.DoesNotContain(bars.Controls.Cast<Control>(), c => c.Name == "A.ToolBar1");
			}
		}

		[Fact]
		public void MessageBoxThroughNewBoxReturnsTheButtonPressed()
		{
			using (Bench b = new Bench())
			{
				IBox box = b.Engine.NewBox();
				string seen = null;
				System.EventHandler idle = null;
				// box.Show runs a modal loop, so the answer comes from this idle handler, which
				// runs inside that loop. The handler unsubscribes itself first so it answers once,
				// and it ignores the main form and hidden windows.
				idle = delegate
				{
					foreach (Form f in Application.OpenForms)
					{
						if (f != b.Form && f.Visible)
						{
							Application.Idle -= idle;
							seen = f.Text;
							// "&" is stripped because the button's caption may carry a mnemonic
							// marker.
							Button yes = f.Controls.OfType<Button>().First(c => c.Text.Replace("&", "") == "Yes");
							yes.PerformClick();
							return;
						}
					}
				};
				Application.Idle += idle;
				// The engine's own DialogResult is used here, not the WinForms type of the same
				// name.
				GUIEngine.WorkBench.ControlContainer.DialogResult result = box.Show("Save?", "Question", BoxButtons.YesNo, BoxIcon.Question);
				Assert.Equal("Question", seen);
				Assert.Equal(GUIEngine.WorkBench.ControlContainer.DialogResult.Yes, result);
			}
		}
	}
}
