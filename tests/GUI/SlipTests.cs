/*
 * Checks single behaviours of the GUI engine, each test in a Bench of its own, so no menu, control
 * or layout folder carries over from one test to the next. Most tests act through the engine's
 * interfaces and then look at the WinForms controls behind them, where the two could disagree. The
 * last test compares geometry values with null and needs no window.
 */
using System.Linq;
using System.Windows.Forms;
using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.MenuContainer;
using Xunit;
using CONSTANTS = GUIEngine.WorkBench.ControlContainer.CONSTANTS;

namespace Tests.GUI
{
	/// <summary>
	/// Cases the first commit got wrong, each seen failing before its mend.
	/// </summary>
	public class SlipTests
	{
		[Fact]
		public void RemovingAMenuBarTakesItsStripOffTheWindow()
		{
			using (Bench b = new Bench())
			{
				IMenuContainer menus = b.WorkBench.MenuContainer;
				menus.Add("X.Menu", "X", "X", GlobalDefinitions.GUIE_MENUITEM_MENUBAR);
				ToolStripPanel bars = ((WorkBenchForm)b.Form).BarPanel;
				Assert.Contains(bars.Controls.Cast<Control>(), c => c.Name == "X.Menu");
				// Removal takes the short name and the context separately, while Add took the full
				// "X.Menu"; the item must then be gone from both the container's lookup and the
				// bar panel.
				menus.Remove("Menu", "X");
				Assert.Null(menus.Search("X.Menu"));
				Assert.DoesNotContain(bars.Controls.Cast<Control>(), c => c.Name == "X.Menu");
			}
		}

		[Fact]
		public void ShowToolbarOfAnUnknownContextDoesNothing()
		{
			using (Bench b = new Bench())
			{
				// There is no assertion: the test passes if asking an unknown context to show a
				// toolbar throws nothing.
				b.WorkBench.MenuContainer.ShowToolbar("NoSuchContext", "NoSuchContext.ToolBar1", true);
			}
		}

		[Fact]
		public void AnItemAddedToTheContainerIsTheOneOnScreen()
		{
			using (Bench b = new Bench())
			{
				IControlContainer cc = b.WorkBench.ControlContainer;
				IControlItem made = cc.GetControlItemFactory().NewItem("C.List", "List", "C", (short)CONSTANTS.CONTROLS.ListView);
				// The factory's item is handed to Add, so the lookups below hold only if the
				// container keeps that very instance and places its control on the main form.
				cc.Add("C.List", "C", (short)CONSTANTS.CONTROLS.ListView, made);
				b.WorkBench.Show("C");
				cc.ShowControl("C.List");
				IControlItem_ListView found = (IControlItem_ListView)cc.Search("C.List");
				found.Columns.Add("Name", 80, GUIEngine.WorkBench.ControlContainer.HorizontalAlignment.Left);
				ListView onScreen = (ListView)((ClControlItem)found).Control;
				Assert.Same(b.Form, onScreen.FindForm());
				Assert.Single(onScreen.Columns);
			}
		}

		[Fact]
		public void AProgressBarTakesAValueOutsideZeroToHundredWithinItsRange()
		{
			using (Bench b = new Bench())
			{
				IControlItem_StatusStrip status = (IControlItem_StatusStrip)b.Engine.Controls.Search(IGUIEngineConstants.GLOBAL_STATUSSTRIP_1);
				// 150 is the value and 100 to 200 its range, so a value above 100 is taken; -1 is
				// the refusal result.
				int id = status.AddProgressBar("temp", 100, 150, 100, 200, 1, "");
				Assert.NotEqual(-1, id);
				ToolStripProgressBar bar = (ToolStripProgressBar)((StatusStrip)status.StatusStripControl).Items[id];
				Assert.Equal(150, bar.Value);

				// A value outside the bar's own range is refused; the strip still lays itself out.
				Assert.Equal(-1, status.AddProgressBar("wrong", 100, 300, 100, 200, 1, ""));
				bool laidOut = false;
				StatusStrip strip = (StatusStrip)status.StatusStripControl;
				strip.Layout += delegate { laidOut = true; };
				strip.PerformLayout();
				Assert.True(laidOut);
			}
		}

		[Fact]
		public void GeometryComparedWithNullIsUnequal()
		{
			Assert.False(new ClPoint(1, 2) == null);
			Assert.True(new ClSize(1, 2) != null);
			Assert.False(null == new ClRectangle(1, 2, 3, 4));
			Assert.True((ISizeF)null == null);
			// These are two distinct instances with equal coordinates, so this equality compares
			// values rather than references.
			Assert.True(new ClPoint(1, 2) == new ClPoint(1, 2));
		}
	}
}
