/*
 * Drives the loaded engine's workbench through two contexts. It checks that leaving a context
 * stores its layout, and that showing the context again brings back its toolbar positions, its
 * docked panels with their auto-hide state, and its selected document tab. A second test narrows
 * and widens the main window around a long toolbar and checks which items move onto the overflow
 * button. Each test runs inside its own Bench, so the layout files it looks for are written under
 * that Bench's temporary config folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.MenuContainer;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using Xunit;
using CONSTANTS = GUIEngine.WorkBench.ControlContainer.CONSTANTS;

namespace Tests.GUI
{
	public class LayoutTests
	{
		/// <summary>
		/// Registers a toolbar-type menu item under the given context, gets the ToolStrip behind it
		/// through Search, and puts one item labelled with the bar's name on the strip.
		/// </summary>
		private static ToolStrip AddToolBar(IWorkBench wb, string name, string context)
		{
			wb.MenuContainer.Add(name, name, context, GlobalDefinitions.GUIE_MENUITEM_TOOLBAR);
			ToolStrip strip = ((ClMenuItem_ToolBar)wb.MenuContainer.Search(name)).Toolbar;
			strip.Items.Add(name);
			return strip;
		}

		[Fact]
		public void PanelsAndToolbarsComeBackAsTheyWereWhenTheContextIsShownAgain()
		{
			using (Bench b = new Bench())
			{
				IWorkBench wb = b.WorkBench;
				ToolStrip one = AddToolBar(wb, "A.ToolBar1", "A");
				ToolStrip two = AddToolBar(wb, "A.ToolBar2", "A");
				AddToolBar(wb, "B.ToolBar1", "B");
				foreach (string ctx in new[] { "A", "B" })
				{
					wb.ControlContainer.Add(ctx + ".Tree", "Tree", ctx, (short)CONSTANTS.CONTROLS.TreeView);
					wb.ControlContainer.Add(ctx + ".Props", "Props", ctx, (short)CONSTANTS.CONTROLS.PropertyGrid);
				}
				wb.DocumentContainer.Add("A.Home", "Home", "A", new DocView());
				wb.DocumentContainer.Add("A.Setup", "Setup", "A", new DocView());
				wb.Show("A");
				TabbedGroups tabs = (TabbedGroups)wb.DocumentContainer.MDIManagerControl;
				// Selects the second-added document, so the final check sees a remembered
				// selection that is not the first tab.
				tabs.SelectedPage = tabs.TabPages.Cast<TabPage>().First(t => t.Text == "Setup");
				wb.ControlContainer.ShowControl("A.Tree");
				wb.ControlContainer.ShowControl("A.Props");
				wb.ControlContainer.HideControl("A.Props");
				DockingManager dm = (DockingManager)wb.ControlContainer.DockingManagerControl;
				// Auto-hides A.Tree. In context B it must report neither visible nor auto-hidden,
				// and on return to A it must come back auto-hidden.
				dm.ToggleContentAutoHide(dm.Contents["A.Tree"]);
				two.Left = 300;
				Application.DoEvents();
				Assert.Equal(300, two.Left);

				// Switching away from A writes A's layout: exactly one A.sts and one A.mbn must
				// exist anywhere under the Bench's config folder.
				wb.Show("B");
				Assert.Single(Directory.GetFiles(b.ConfigHome, "A.sts", SearchOption.AllDirectories));
				Assert.Single(Directory.GetFiles(b.ConfigHome, "A.mbn", SearchOption.AllDirectories));
				wb.ControlContainer.ShowControl("B.Props");
				Assert.False(wb.ControlContainer.IsItemVisible("A.Tree"));
				Assert.False(((ClControlItem)wb.ControlContainer.Search("A.Tree")).IsAutoHidden);
				wb.Show("A");
				Application.DoEvents();
				Assert.True(wb.ControlContainer.IsItemVisible("A.Tree"));
				Assert.True(((ClControlItem)wb.ControlContainer.Search("A.Tree")).IsAutoHidden);
				Assert.False(wb.ControlContainer.IsItemVisible("A.Props"));
				Assert.False(wb.ControlContainer.IsItemVisible("B.Props"));
				Assert.Equal(300, two.Left);
				Assert.Equal("A.Setup", wb.DocumentContainer.Selected("A").Name);
			}
		}

		[Fact]
		public void AToolbarWiderThanTheWindowPutsTheItemsThatDontFitOnItsOverflowButton()
		{
			using (Bench b = new Bench())
			{
				IWorkBench wb = b.WorkBench;
				ToolStrip strip = AddToolBar(wb, "A.ToolBar1", "A");
				for (int i = 0; i < 30; i++)
					strip.Items.Add("Tool " + i);
				wb.Show("A");
				b.Form.Width = 3000;
				Application.DoEvents();
				ToolStripPanel bars = ((WorkBenchForm)b.Form).BarPanel;
				int full = strip.Width;
				Assert.False(strip.OverflowButton.Visible);

				// At half the strip's natural width, the strip must stay inside the bar panel and
				// show its overflow button. Some items, but never the first, must move onto that
				// button.
				b.Form.Width = full / 2;
				Application.DoEvents();
				Assert.True(strip.Right <= bars.Width, strip.Bounds + " in " + bars.Width);
				Assert.True(strip.OverflowButton.Visible);
				Assert.Contains(strip.Items.Cast<ToolStripItem>(), i => i.IsOnOverflow);
				Assert.False(strip.Items[0].IsOnOverflow);

				// Widening past the natural width must bring every item back and return the strip
				// to exactly its measured width.
				b.Form.Width = full + 200;
				Application.DoEvents();
				Assert.Equal(full, strip.Width);
				Assert.False(strip.OverflowButton.Visible);
				Assert.DoesNotContain(strip.Items.Cast<ToolStripItem>(), i => i.IsOnOverflow);
			}
		}
	}
}
