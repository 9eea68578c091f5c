/*
 * Exercises the engine's wrapper layer the way a plugin would use it, creating bitmaps, surfaces,
 * pens, regions, controls, menus, dialogs and cursors mostly through the engine's New* factories.
 * Drawing tests paint into an engine bitmap through a surface, let the surface go, then sample
 * pixels with Near. Control tests wire up events, drive the controls, and count what fired or read
 * the native control behind the wrapper. WrapperSlipTests each hold a single case: a combo box in
 * the control container, the transparent extended style, and the colour converter's reported type.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer;
using Xunit;
using IMenuItem = GUIEngine.WorkBench.ControlContainer.IMenuItem;

namespace Tests.GUI
{
	/// <summary>
	/// The wrapper layer as a plugin gets it: every object from the engine's New* factories.
	/// </summary>
	public class WrapperTests
	{
		/// <summary>
		/// Allows each colour channel to differ by less than 8 and ignores alpha, so antialiased
		/// edges still match; for example, (250, 3, 0) counts as red but (240, 0, 0) does not.
		/// </summary>
		private static bool Near(Color expected, Color actual)
		{
			return Math.Abs(expected.R - actual.R) < 8 && Math.Abs(expected.G - actual.G) < 8 && Math.Abs(expected.B - actual.B) < 8;
		}

		[Fact]
		public void ASurfaceOverABitmapDrawsLinesShapesTextAndAnImage()
		{
			using (Bench b = new Bench())
			{
				var e = b.Engine;
				IBitmap bitmap = e.NewBitmap(120, 60);
				IBitmap stamp = e.NewBitmap(10, 10);
				// Fills the 10×10 stamp with lime first, so drawing it at (100,40) covers pixels
				// 100–109 by 40–49, including the (105,45) checked below.
				using (ISurface s = e.NewSurface(stamp))
					s.Clear(Color.Lime);
				using (ISurface s = e.NewSurface(bitmap))
				{
					IPen red = e.NewPen(Color.Red, 1);
					IPen blue = e.NewPen(Color.Blue, 1);
					s.Clear(Color.White);
					// The red line runs along y=5, so (60,5) is red. The blue square covers 10–29
					// by 20–39, so (20,30) is blue. The red circle in 40,20,20,20 has its centre
					// at (50,30), while (41,21) sits in its bounding-box corner outside the circle
					// and stays white.
					s.DrawLine(red, 0, 5, 119, 5);
					s.FillRectangle(blue.Brush, e.NewRectangle(10, 20, 20, 20));
					s.FillEllipse(red.Brush, e.NewRectangle(40, 20, 20, 20));
					s.DrawImage(stamp.Image, 100, 40);
					IFont font = e.NewFont("Arial", 14);
					Assert.True(s.MeasureString("Hi", font).Width > 0);
					s.DrawString("Hi", font, blue.Brush, e.NewPointF(70, 15));
					// Flushes pending drawing before the surface closes and the bitmap is sampled.
					s.Flush();
				}
				Assert.True(Near(Color.Red, bitmap.GetPixel(60, 5)));
				Assert.True(Near(Color.Blue, bitmap.GetPixel(20, 30)));
				Assert.True(Near(Color.Red, bitmap.GetPixel(50, 30)));
				Assert.True(Near(Color.White, bitmap.GetPixel(41, 21)));
				Assert.True(Near(Color.Lime, bitmap.GetPixel(105, 45)));
				// Counts near-blue pixels in the 30×25 area right of and below the text origin
				// (70,15). More than ten means the string was rendered, without depending on exact
				// glyph shapes.
				int textPixels = 0;
				for (int x = 70; x < 100; x++)
					for (int y = 15; y < 40; y++)
						if (Near(Color.Blue, bitmap.GetPixel(x, y)))
							textPixels++;
				Assert.True(textPixels > 10);
			}
		}

		[Fact]
		public void RegionsPathsAndMatricesShapeWhatIsDrawn()
		{
			using (Bench b = new Bench())
			{
				var e = b.Engine;
				IGraphicsPath path = e.NewGraphicsPath();
				// A rectangle path holds four points, one per corner.
				path.AddRectangle(e.NewRectangle(0, 0, 10, 10));
				Assert.Equal(4, path.PointCount);
				Assert.Equal(4, path.PathData.Points.Length);

				// The region is the 0,0,10,10 square plus the separate 30,0,10,10 square, minus
				// the top-left 5×5 corner. So (7,7) is inside, (2,2) falls in the removed corner,
				// and (20,5) lies in the gap between the squares.
				IRegion region = e.NewRegion();
				region.MakeEmpty();
				region.Union(path);
				region.Union(e.NewRectangle(30, 0, 10, 10));
				region.Exclude(e.NewRectangle(0, 0, 5, 5));
				Assert.True(region.IsVisible(7, 7));
				Assert.False(region.IsVisible(2, 2));
				Assert.False(region.IsVisible(20, 5));
				Assert.True(region.GetRegionData().Data.Length > 0);

				IBitmap bitmap = e.NewBitmap(60, 40);
				using (ISurface s = e.NewSurface(bitmap))
				{
					s.Clear(Color.White);
					// Takes the surface transform, translates it by (10,20) and assigns it back,
					// so the region fills shifted. Region point (7,7) lands at (17,27) black,
					// (2,2) at (12,22) white, and (35,5) at (45,25) black. Bitmap pixel (7,7)
					// stays white because no region point maps there.
					IMatrix shift = s.Transform;
					shift.Translate(10, 20);
					s.Transform = shift;
					s.FillRegion(e.NewPen(Color.Black, 1).Brush, region);
				}
				Assert.True(Near(Color.Black, bitmap.GetPixel(17, 27)));
				Assert.True(Near(Color.White, bitmap.GetPixel(12, 22)));
				Assert.True(Near(Color.Black, bitmap.GetPixel(45, 25)));
				Assert.True(Near(Color.White, bitmap.GetPixel(7, 7)));

				// A fresh surface's transform starts as identity. Scaling by (2,3) and applying it
				// to the 10×10 path gives bounds 20 wide and 30 high.
				IMatrix m = e.NewSurface(e.NewBitmap(1, 1)).Transform;
				Assert.True(m.IsIdentity);
				m.Scale(2, 3);
				path.Transform(m);
				IRectangleF bounds = path.GetBounds();
				Assert.Equal(20f, bounds.Width);
				Assert.Equal(30f, bounds.Height);
			}
		}

		[Fact]
		public void ControlWrappersSitInContainersAndRaiseTheirEvents()
		{
			using (Bench b = new Bench())
			{
				var e = b.Engine;
				IDocument doc = e.NewDocument();
				doc.Text = "Wrappers";
				IPanel panel = e.NewPanel("W.Panel", "Panel", "W");
				// Creating a panel with a name and context also registers it, so the engine's
				// control container returns the same object for that name.
				Assert.Same(panel, e.Controls.Search("W.Panel"));
				panel.Size = e.NewSize(400, 300);
				doc.Controls.Add(panel);

				// texts is shared by the label and the text box, so one text change on each gives
				// 2.
				int clicks = 0, texts = 0, selections = 0, resizes = 0, paints = 0;
				IButton button = e.NewButton();
				button.Text = "Press";
				button.Click += delegate { clicks++; };
				ILabel label = e.NewLabel();
				label.TextChanged += delegate { texts++; };
				ITextBox box = e.NewTextBox();
				box.ReadOnly = true;
				box.TextChanged += delegate { texts++; };
				IComboBox combo = e.NewComboBox();
				combo.Items.Add("one");
				combo.Items.Add("two");
				combo.SelectedIndexChanged += delegate { selections++; };
				IGroupBox group = e.NewGroupBox();
				group.Resize += delegate { resizes++; };
				IPictureBox picture = e.NewPictureBox("W.Picture", "Picture", "W");
				picture.Image = new ClImage(new Bitmap(8, 8));
				picture.Paint += delegate { paints++; };
				IStatusBar status = e.NewStatusBar();
				status.ShowPanels = true;
				IStatusBarPanel part = e.NewStatusBarPanel();
				part.Text = "ready";
				status.Panels.Add(part);
				status.Panels.Add("second");
				IListBox list = e.NewListBox();
				list.Items.Add("a");
				IDocumentControl canvas = e.NewDocumentControl();
				canvas.Paint += delegate { paints++; };

				// Stacks the nine wrappers in the panel 30 units apart. The control added to the
				// group box goes into the group, so the panel still counts nine children.
				IControlItem[] all = { button, label, box, combo, group, picture, status, list, canvas };
				int y = 0;
				foreach (IControlItem c in all)
				{
					panel.Controls.Add(c);
					c.Location = e.NewPoint(0, y);
					y += 30;
				}
				group.Controls.Add(e.NewControl());
				Assert.Equal(all.Length, panel.Controls.Count);
				Assert.True(panel.Controls.Contains(combo));
				// Bringing the canvas to the front puts it at index 0 of the panel's control
				// collection.
				panel.Controls.BringToFront(canvas);
				Assert.Equal(0, panel.Controls.IndexOf(canvas));

				doc.Show();
				Application.DoEvents();
				// Fires each event once: a click, two text changes, one selection change, a
				// resize, and repaints of the picture box and canvas. The asserts below require
				// the read-only text box to still take text set from code and raise its event.
				button.PerformClick();
				label.Text = "changed";
				box.Text = "typed";
				combo.SelectedIndex = 1;
				group.Size = e.NewSize(150, 90);
				((ClControlItem)picture).Control.Refresh();
				((ClControlItem)canvas).Control.Refresh();
				Application.DoEvents();

				Assert.Equal(1, clicks);
				Assert.Equal(2, texts);
				Assert.Equal(1, selections);
				// Resize and paint may also fire while the document is shown and laid out, so only
				// a lower bound is checked.
				Assert.True(resizes >= 1);
				Assert.True(paints >= 2);
				Assert.Equal("two", combo.Items[combo.SelectedIndex]);
				// The status bar keeps, in order, the panel object added first and the one created
				// from a plain string.
				Assert.Equal(new[] { "ready", "second" }, Enumerable.Range(0, status.Panels.Count).Select(i => status.Panels[i].Text));
				Assert.Equal("typed", ((ClControlItem)box).Control.Text);
				Assert.True(((TextBox)((ClControlItem)box).Control).ReadOnly);
				doc.Close();
			}
		}

		[Fact]
		public void MainAndContextMenusHoldTheirItems()
		{
			using (Bench b = new Bench())
			{
				var e = b.Engine;
				IMenuItem cut = e.NewMenuItem("Cut"), paste = e.NewMenuItem("Paste");
				// The ClMenu is not kept. The test reaches it through the item, whose
				// GetContextMenu returns a menu holding both items in their order.
				new ClMenu(cut, paste);
				IContextMenu popup = cut.GetContextMenu();
				Assert.Equal(new[] { "Cut", "Paste" }, popup.MenuItems.Select(i => i.Text));
				int pasted = 0;
				paste.Click += delegate { pasted++; };
				// Clicking the second entry of that menu raises the Click handler attached to
				// paste.
				popup.MenuItems[1].PerformClick();
				Assert.Equal(1, pasted);

				IMainMenu main = e.NewMainMenu();
				// After MergeMenu, the main menu lists the merged menu's items in their original
				// order.
				main.MergeMenu(new ClMenu(e.NewMenuItem("File"), e.NewMenuItem("Edit")));
				Assert.Equal(new[] { "File", "Edit" }, main.MenuItems.Select(i => i.Text));
			}
		}

		[Fact]
		public void ImageAttributesApplyAColourMatrixToADrawing()
		{
			using (Bench b = new Bench())
			{
				var e = b.Engine;
				IBitmap source = e.NewBitmap(4, 4);
				using (ISurface s = e.NewSurface(source))
					s.Clear(Color.FromArgb(255, 200, 100, 50));
				// Swaps red and blue.
				IColorMatrix swap = e.NewColorMatrix(new float[][] {
					new float[] { 0, 0, 1, 0, 0 },
					new float[] { 0, 1, 0, 0, 0 },
					new float[] { 1, 0, 0, 0, 0 },
					new float[] { 0, 0, 0, 1, 0 },
					new float[] { 0, 0, 0, 0, 1 } });
				// In this matrix, row 2 column 0 sends the blue input to the red output, and row 0
				// column 2 sends red to blue. So the source (200,100,50) draws as (50,100,200).
				Assert.Equal(1f, swap[2, 0]);
				IImageAttributes attributes = e.NewImageAttributes();
				attributes.SetColorMatrix(swap);
				IBitmap target = e.NewBitmap(4, 4);
				using (ISurface s = e.NewSurface(target))
					s.DrawImage(source.Image, e.NewRectangle(0, 0, 4, 4), attributes);
				Assert.True(Near(Color.FromArgb(50, 100, 200), target.GetPixel(1, 1)));

				// After ClearColorMatrix, the same attributes draw the source unchanged, giving
				// back (200,100,50).
				attributes.ClearColorMatrix();
				using (ISurface s = e.NewSurface(target))
					s.DrawImage(source.Image, e.NewRectangle(0, 0, 4, 4), attributes);
				Assert.True(Near(Color.FromArgb(200, 100, 50), target.GetPixel(1, 1)));
			}
		}

		[Fact]
		public void ACursorDrawsAndMovesThePointer()
		{
			using (Bench b = new Bench())
			{
				var e = b.Engine;
				// Wrapping an existing cursor handle keeps that exact handle.
				ICursor cross = e.NewCursor(Cursors.Cross.Handle);
				Assert.Equal(Cursors.Cross.Handle, cross.Handle);
				ICursor cursor = e.NewCursor();
				// Setting Position and reading it back must give (15,25).
				cursor.Position = e.NewPoint(15, 25);
				Assert.Equal(15, cursor.Position.X);
				Assert.Equal(25, cursor.Position.Y);
				IBitmap bitmap = e.NewBitmap(32, 32);
				using (ISurface s = e.NewSurface(bitmap))
				{
					s.Clear(Color.White);
					cursor.Draw(s, e.NewRectangle(0, 0, 32, 32));
				}
				// Scans for any non-white pixel and stops at the first one, so the cursor drawn
				// anywhere in the 32×32 box is enough.
				bool drawn = false;
				for (int x = 0; x < 32 && !drawn; x++)
					for (int y = 0; y < 32 && !drawn; y++)
						drawn = !Near(Color.White, bitmap.GetPixel(x, y));
				Assert.True(drawn);
			}
		}

		[Fact]
		public void TheColourAndFileDialogsKeepTheirSettings()
		{
			using (Bench b = new Bench())
			{
				var e = b.Engine;
				IColorDialog colours = e.NewColorDialog();
				colours.Color = Color.Teal;
				colours.FullOpen = true;
				colours.AnyColor = true;
				Assert.Equal(Color.Teal.ToArgb(), colours.Color.ToArgb());
				Assert.True(colours.FullOpen);
				// Reset must set the colour back to black and clear FullOpen.
				colours.Reset();
				Assert.Equal(Color.Black.ToArgb(), colours.Color.ToArgb());
				Assert.False(colours.FullOpen);

				IOpenFileDialog files = e.NewFileDialog();
				// Two description and pattern pairs. FilterIndex is one-based, so 2 selects the
				// all-files pair.
				files.Filter = "Parameters (*.2cf)|*.2cf|All files (*.*)|*.*";
				files.FilterIndex = 2;
				files.Multiselect = true;
				files.FileName = "a.2cf";
				Assert.Equal("a.2cf", files.FileName);
				Assert.Equal(2, files.FilterIndex);
				// With one FileName set, FileNames holds just that name, even with Multiselect on.
				Assert.Equal(new[] { "a.2cf" }, files.FileNames);
			}
		}
	}

	/// <summary>
	/// Wrapper-layer cases the first commit got wrong, each seen failing before its mend.
	/// </summary>
	public class WrapperSlipTests
	{
		[Fact]
		public void AComboBoxCanBeAddedToTheControlContainer()
		{
			using (Bench b = new Bench())
			{
				IComboBox combo = b.Engine.NewComboBox();
				// Adds the combo box under name "S.Combo", context "S" and type 0; Search must
				// return the very same wrapper.
				b.Engine.Controls.Add("S.Combo", "S", 0, combo);
				Assert.Same(combo, b.Engine.Controls.Search("S.Combo"));
			}
		}

		[Fact]
		public void TheTransparentStyleIsAddedToTheControlsExtendedStyles()
		{
			using (Bench b = new Bench())
			{
				IDocumentControl canvas = b.Engine.NewDocumentControl();
				Control native = ((ClControlItem)canvas).Control;
				// CreateParams is a non-public property of Control, so it is read through
				// reflection before and after the style is set.
				var createParams = typeof(Control).GetProperty("CreateParams", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				int before = ((CreateParams)createParams.GetValue(native, null)).ExStyle;
				canvas.SetControlStyle(DocumentControlStyles.Trasparent);
				int after = ((CreateParams)createParams.GetValue(native, null)).ExStyle;
				// Setting the style must add bit 0x20 to ExStyle and leave every other bit
				// unchanged.
				Assert.Equal(before | 0x20, after);
			}
		}

		[Fact]
		public void AColourConverterReportsItsOwnType()
		{
			using (Bench b = new Bench())
			{
				ClColorConverter converter = (ClColorConverter)b.Engine.NewColorConverter();
				Assert.Equal(typeof(ClColorConverter), converter.GetType());
				// GetType on the object gives the wrapper class. The call made through
				// IColorConverter is expected to report System.Drawing.ColorConverter instead.
				Assert.Equal(typeof(System.Drawing.ColorConverter), ((IColorConverter)converter).GetType());
			}
		}
	}
}
