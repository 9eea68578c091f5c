/*
 * Drives GraphicLib nodes and controls hosted in real forms, and checks their behaviour through
 * bounds, raised events and rendered pixels. Input feeds mouse and key events straight into a
 * control's non-public handlers by reflection, so the real pointer and keyboard are not used. Shot
 * pumps pending messages and renders the control into a bitmap for pixel checks. Each test hosts
 * its control through Window in a 320×220 client area, acts through Input, and reads back results.
 * The last test first round-trips a path through binary serialization with a surrogate, then draws
 * the copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using GraphicLib;
using GraphicLib.Components.TreePlusControl;
using GraphicLib.Entity;
using GraphicLib.Handles;
using GraphicLib.Nodes;
using GraphicLib.Util;
using Xunit;

namespace Tests.GraphicLib
{
	/// <summary>
	/// Gives a control the mouse and keys through its own handlers.
	/// </summary>
	public static class Input
	{
		/// <summary>
		/// Finds the non-public handler by name and by the exact runtime type of the argument, then
		/// invokes it on the control. If no overload matches, GetMethod returns null and the call
		/// throws.
		/// </summary>
		private static void Call(Control c, string name, EventArgs e)
		{
			typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
		}

		/// <summary>
		/// Builds mouse arguments at p with zero wheel delta. Move passes no button and zero
		/// clicks.
		/// </summary>
		private static MouseEventArgs Mouse(Point p, MouseButtons b = MouseButtons.Left, int clicks = 1)
		{
			return new MouseEventArgs(b, clicks, p.X, p.Y, 0);
		}

		public static void Click(Control c, Point p, MouseButtons b = MouseButtons.Left)
		{
			Call(c, "OnMouseDown", Mouse(p, b));
			Call(c, "OnMouseUp", Mouse(p, b));
		}

		/// <summary>
		/// A drag is mouse down, two moves and mouse up, so per-move handlers fire exactly twice.
		/// For example, from (140,100) to (180,130) the moves land at (160,115) and then (180,130).
		/// </summary>
		public static void Drag(Control c, Point from, Point to)
		{
			Call(c, "OnMouseDown", Mouse(from));
			Call(c, "OnMouseMove", Mouse(new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2)));
			Call(c, "OnMouseMove", Mouse(to));
			Call(c, "OnMouseUp", Mouse(to));
		}

		public static void Move(Control c, Point p)
		{
			Call(c, "OnMouseMove", Mouse(p, MouseButtons.None, 0));
		}

		public static void Type(Control c, string text)
		{
			foreach (char ch in text)
			{
				Call(c, "OnKeyPress", new KeyPressEventArgs(ch));
			}
		}

		public static void Key(Control c, Keys key)
		{
			Call(c, "OnKeyDown", new KeyEventArgs(key));
			Call(c, "OnKeyUp", new KeyEventArgs(key));
		}

		/// <summary>
		/// Returns the point at fractions fx and fy across the rectangle, rounded. fx = fy = 1
		/// gives the bottom-right corner, so 40,40,100,60 gives (140,100).
		/// </summary>
		public static Point Centre(RectangleF r, float fx = 0.5f, float fy = 0.5f)
		{
			return Point.Round(new PointF(r.X + r.Width * fx, r.Y + r.Height * fy));
		}

		/// <summary>The control as it shows on the screen.</summary>
		public static Bitmap Shot(Control c)
		{
			// Lets pending layout and paint messages run before rendering. The caller must dispose
			// the returned bitmap.
			Application.DoEvents();
			Bitmap b = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
			return b;
		}
	}

	public class GraphicLibTests
	{
		/// <summary>
		/// Docks the content to fill a shown form with a 320×220 client area, and pumps messages
		/// once so the content has its size before the test acts.
		/// </summary>
		private static Form Window(Control content)
		{
			Form form = new Form();
			form.ClientSize = new Size(320, 220);
			content.Dock = DockStyle.Fill;
			form.Controls.Add(content);
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// Compares X, Y, Width and Height each within 0.01, and names both rectangles on failure.
		/// </summary>
		private static void AssertNear(RectangleF expected, RectangleF actual)
		{
			Assert.True(Math.Abs(expected.X - actual.X) < 0.01 && Math.Abs(expected.Y - actual.Y) < 0.01
				&& Math.Abs(expected.Width - actual.Width) < 0.01 && Math.Abs(expected.Height - actual.Height) < 0.01,
				"expected " + expected + ", got " + actual);
		}

		[Fact]
		public void APathIsDrawnWithItsShadowPickedByAClickMovedAndResizedByItsHandles()
		{
			PCanvas canvas = new PCanvas();
			using (Form form = Window(canvas))
			{
				// The box spans 40–140 horizontally and 40–100 vertically. With its shadow, pixels
				// just past the right edge (x=142) and bottom edge (y=102) are darker, x=148 is
				// beyond the band, and the inside stays white.
				PPath box = PPath.CreateRectangle(40, 40, 100, 60);
				box.ShowShadow = true;
				canvas.Layer.AddChild(box);
				using (Bitmap shot = Input.Shot(canvas))
				{
					// The shadow: a band 4 pixels wide under and right of the box.
					Assert.Equal(Color.White.ToArgb(), shot.GetPixel(100, 70).ToArgb());
					Assert.True(shot.GetPixel(142, 70).R < 240);
					Assert.True(shot.GetPixel(100, 102).R < 240);
					Assert.Equal(Color.White.ToArgb(), shot.GetPixel(148, 70).ToArgb());
				}

				List<PNode> clicked = new List<PNode>();
				box.Click += (s, e) => clicked.Add(e.PickedNode);
				// The first click hits the box and the second (x=200) misses it, so exactly one
				// picked node is recorded.
				Input.Click(canvas, new Point(60, 50));
				Input.Click(canvas, new Point(200, 50));
				Assert.Equal(new PNode[] { box }, clicked);

				PBoundsHandleRectangle.AddBoundsHandlesTo(box, Color.Yellow);
				List<RectangleF> resized = new List<RectangleF>();
				box.BoundHandleDrag += (s, h, b) => resized.Add(b);
				RectangleF ended = RectangleF.Empty;
				box.EndBoundsChanged += (s, b) => ended = b;
				// Drags the bottom-right handle from (140,100) by (40,30). The path grows to
				// 140×90 from the same origin, with one BoundHandleDrag per move.
				Input.Drag(canvas, Input.Centre(box.GlobalBounds, 1, 1), Input.Centre(box.GlobalBounds, 1, 1) + new Size(40, 30));
				AssertNear(new RectangleF(40, 40, 140, 90), box.PathReference.GetBounds());
				Assert.Equal(2, resized.Count);
				Assert.Equal(box.GlobalFullBounds, ended);

				int moves = 0;
				box.BoundHandleDragMoved += (s, h, b) => moves++;
				// Dragging from (110,85) to (130,95), inside the box, moves it by (20,10). Its
				// global bounds become 60,50,140,90, with one BoundHandleDragMoved per move.
				Input.Drag(canvas, new Point(110, 85), new Point(130, 95));
				AssertNear(new RectangleF(60, 50, 140, 90), box.LocalToGlobal(box.PathReference.GetBounds()));
				Assert.Equal(2, moves);
				// (190,130) lies inside the moved box, so the click records the box again.
				Input.Click(canvas, new Point(190, 130));
				Assert.Equal(box, clicked.Last());
				using (Bitmap shot = Input.Shot(canvas))
				{
					// The new bottom-right corner (200,140) shows the yellow handle, and (202,100)
					// shows the shadow right of the moved box.
					Assert.Equal(Color.Yellow.ToArgb(), shot.GetPixel(200, 140).ToArgb());
					Assert.True(shot.GetPixel(202, 100).R < 240);
				}
			}
		}

		[Fact]
		public void ATextEditorTakesTypedTextAtItsCaretAndRaisesItsCellEvents()
		{
			PCanvas canvas = new PCanvas();
			using (Form form = Window(canvas))
			{
				PTextEditor editor = new PTextEditor("ab", new Font("Arial", 12));
				editor.TranslateBy(20, 20);
				editor.Tracking = true;
				editor.EnableRaiseOnTextChange = true;
				canvas.Layer.AddChild(editor);
				PTextEditor.PTextEditorCursor caret = null;
				Point caretAt = Point.Empty;
				// Replaces the previous caret on each request. The new one is placed at the
				// requesting node's origin plus index cell widths, converted to global
				// coordinates.
				editor.OnRequestShowCursor += (s, index) =>
				{
					if (caret != null)
						caret.Dispose();
					caretAt = Point.Round(s.LocalToGlobal(new PointF(s.X + index * s.SizeCell.Width, s.Y)));
					caret = new PTextEditor.PTextEditorCursor(canvas, s.SizeCell.Height, caretAt);
				};
				List<string> texts = new List<string>();
				editor.OnChangeTextHandler += (s, text) => texts.Add(text);
				List<string> cells = new List<string>();
				editor.OnMouseEnteredCellChar += (s, e) => cells.Add("enter " + e.Cell.Text + e.IndexChar);
				editor.OnMouseLeavedCellChar += (s, e) => cells.Add("leave " + e.Cell.Text + e.IndexChar);

				// Moving from the first character cell to the second yields enter, leave, enter,
				// each labelled with the cell text and its character index.
				Input.Move(canvas, Input.Centre(editor[0].GlobalBounds));
				Input.Move(canvas, Input.Centre(editor[1].GlobalBounds));
				Assert.Equal(new[] { "enter a0", "leave a0", "enter b1" }, cells);

				// A click on the right half of "b" puts the caret after it.
				Input.Click(canvas, Input.Centre(editor[1].GlobalBounds, 0.8f));
				Assert.Equal(2, editor.GetInternalClassText.CursorPositionIndex);
				Assert.Equal(caretAt, Caret.Position);
				// "cd" goes in after "b", Left moves the caret back one, and "X" lands before "d".
				// Each change raises the text event, giving "abc", "abcd" and "abcXd", with one
				// child node per character.
				Input.Type(canvas, "cd");
				Input.Key(canvas, Keys.Left);
				Input.Type(canvas, "X");
				Assert.Equal("abcXd", editor.Text);
				Assert.Equal(new[] { "abc", "abcd", "abcXd" }, texts);
				Assert.Equal(5, editor.ChildrenCount);
				// After the X the caret sits four cells in: x = 20 + 4 cell widths, y = 20.
				Assert.Equal(Point.Round(new PointF(20 + 4 * editor.SizeCell.Width, 20)), Caret.Position);
				Assert.True(caret.Visible);
				using (Bitmap shot = Input.Shot(canvas))
				{
					// One pixel below the caret's top, the caret is drawn black.
					Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(Caret.Position.X, Caret.Position.Y + 1).ToArgb());
				}
				caret.Dispose();
			}
		}

		[Fact]
		public void ATooltipNodeDrawsItsTextInAYellowBox()
		{
			PCanvas canvas = new PCanvas();
			using (Form form = Window(canvas))
			{
				ToolTipNode tip = new ToolTipNode();
				tip.Text = "Valve 3 open";
				tip.TranslateBy(30, 40);
				canvas.Layer.AddChild(tip);
				SizeF size;
				// Measures the text in Arial 8 on a scratch graphics. The tip's global bounds must
				// equal that size at the translated origin (30,40).
				using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
					size = g.MeasureString("Valve 3 open", new Font("Arial", 8));
				Assert.Equal(new RectangleF(30, 40, size.Width, size.Height), tip.GlobalBounds);
				using (Bitmap shot = Input.Shot(canvas))
				{
					// The left edge at x=30 is dark, while x=28, outside the tip, is white.
					Assert.True(shot.GetPixel(30, 45).R < 160);
					Assert.Equal(Color.White.ToArgb(), shot.GetPixel(28, 45).ToArgb());
					int ink = 0, box = 0;
					// Scans inside the one-pixel border, counting fill pixels of exactly
					// (255,255,200) and text pixels with red below 100. The fill must cover over a
					// third of the area.
					for (int x = 31; x < 30 + size.Width - 1; x++)
						for (int y = 41; y < 40 + size.Height - 1; y++)
						{
							Color c = shot.GetPixel(x, y);
							if (c.R < 100)
								ink++;
							if (c.ToArgb() == Color.FromArgb(255, 255, 200).ToArgb())
								box++;
						}
					Assert.True(box > size.Width * size.Height / 3, "box pixels: " + box);
					Assert.True(ink > 20, "text pixels: " + ink);
				}
			}
		}

		[Fact]
		public void TheTreePlusControlShowsAGraphNavigatesSearchesAndZooms()
		{
			Graph g = new Graph();
			// Builds five named nodes with edges c1→v1, c1→v2, v1→s1, v2→s1 and s1→p1, so s1 can
			// be reached through either valve.
			foreach (string[] n in new[] { new[] { "c1", "Controller 1" }, new[] { "v1", "Valve 1" }, new[] { "v2", "Valve 2" }, new[] { "s1", "Sensor 1" }, new[] { "p1", "Probe 1" } })
				g.AddNode(n[0])["name"] = n[1];
			g.AddEdge("c1", "v1");
			g.AddEdge("c1", "v2");
			g.AddEdge("v1", "s1");
			g.AddEdge("v2", "s1");
			g.AddEdge("s1", "p1");
			TreePlusControl control = new TreePlusControl(true);
			using (Form form = Window(control))
			{
				control.SetAnimationTime(0);
				List<string> events = new List<string>();
				control.FocusNodeChanged += id => events.Add("focus " + id);
				control.SelectedNodeChanged += (id, open) => events.Add("selected " + id + " " + open);
				// Focused on c1, the canvas first shows only c1 and its two children.
				control.ShowGraph(g, "c1", new Preferences(), true);
				TreePlusCanvas canvas = (TreePlusCanvas)control.Controls[0];
				// Lists the ids of the nodes currently on the canvas layer, in child order.
				Func<string[]> shown = () => canvas.Layer.ChildrenReference.Cast<PTreePlusNode>().Select(n => n.Id).ToArray();
				Assert.Equal("Controller 1", control.RootNodeName);
				Assert.Equal("c1", control.SelectedNodeId);
				Assert.Equal(new[] { "c1", "v1", "v2" }, shown());

				PNode valve1 = canvas.Layer.ChildrenReference.Cast<PTreePlusNode>().Single(n => n.Id == "v1");
				// Clicking v1 raises the focus event and then the selection event, and v1's child
				// s1 is inserted right after v1.
				Input.Click(canvas, Input.Centre(valve1.GlobalBounds));
				Assert.Equal(new[] { "focus v1", "selected v1 False" }, events);
				Assert.Equal(new[] { "c1", "v1", "s1", "v2" }, shown());

				// Searching "sensor" matches "Sensor 1" and selects s1, which is then drawn yellow
				// just inside its top-left corner. ResetSearch clears the search.
				control.Search("sensor");
				Assert.Equal("s1", control.SelectedNodeId);
				PTreePlusNode sensor = canvas.Layer.ChildrenReference.Cast<PTreePlusNode>().First(n => n.Id == "s1");
				using (Bitmap shot = Input.Shot(canvas))
					Assert.Equal(Color.Yellow.ToArgb(), shot.GetPixel((int)sensor.X + 2, (int)sensor.Y + 2).ToArgb());
				control.ResetSearch();

				// Expanding the path to p1 shows v2 twice, and only the first of those two entries
				// is marked crosslinked.
				control.FindShortestPath("probe", true);
				Assert.Equal("p1", control.SelectedNodeId);
				Assert.Equal(new[] { "c1", "v1", "s1", "p1", "v2", "v2" }, shown());
				Assert.Equal(new[] { false, false, false, false, true, false }, canvas.Layer.ChildrenReference.Cast<PTreePlusNode>().Select(n => n.Crosslinked).ToArray());

				RectangleF halo = control.GetHaloBounds();
				Assert.False(halo.IsEmpty);
				// Zooming to 200 percent doubles the halo width, checked to three decimals.
				// FitinWindow returns the percentage it chose, expected between 10 and 199, and
				// the halo then fits inside the 320×220 client area.
				control.Zoom(200);
				Assert.Equal(halo.Width * 2, control.GetHaloBounds().Width, 3);
				int percent = control.FitinWindow();
				Assert.InRange(percent, 10, 199);
				Assert.True(new RectangleF(0, 0, 320, 220).Contains(control.GetHaloBounds()));

				control.Home();
				Assert.Equal("c1", control.SelectedNodeId);
				PTreePlusNode root = canvas.Layer.ChildrenReference.Cast<PTreePlusNode>().First();
				// After Home, the halo is the root node's bounds grown by 6 on every side.
				Assert.Equal(new RectangleF(root.X - 6, root.Y - 6, root.Width + 12, root.Height + 12), control.GetHaloBounds());
			}
		}

		[Fact]
		public void APathIsSerializedAndReadBackThroughTheGraphicsPathSurrogate()
		{
			PPath path = PPath.CreateEllipse(10, 20, 80, 40);
			path.Pen = new Pen(Color.Red, 3);
			SurrogateSelector surrogates = new SurrogateSelector();
			// Registers the surrogate for GraphicsPath in all streaming contexts, so the formatter
			// can write and read the path's geometry.
			surrogates.AddSurrogate(typeof(GraphicsPath), new StreamingContext(StreamingContextStates.All), new GraphicsPathSurrogate());
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.SurrogateSelector = surrogates;
			PPath copy;
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, path);
				stream.Position = 0;
				copy = (PPath)formatter.Deserialize(stream);
			}
			// Points, point types, bounds, pen colour and pen width must all survive the round
			// trip.
			Assert.Equal(path.PathData.Points, copy.PathData.Points);
			Assert.Equal(path.PathData.Types, copy.PathData.Types);
			Assert.Equal(path.Bounds, copy.Bounds);
			Assert.Equal(Color.Red.ToArgb(), copy.Pen.Color.ToArgb());
			Assert.Equal(3, copy.Pen.Width);

			PCanvas canvas = new PCanvas();
			using (Form form = Window(canvas))
			{
				canvas.Layer.AddChild(copy);
				using (Bitmap shot = Input.Shot(canvas))
				{
					// The copy still draws: the ellipse 10,20,80,40 is white inside at (50,40) and
					// red on its top rim at (50,20).
					Assert.Equal(Color.White.ToArgb(), shot.GetPixel(50, 40).ToArgb());
					Color rim = shot.GetPixel(50, 20);
					Assert.True(rim.R > 200 && rim.G < 100, "rim " + rim);
				}
			}
		}
	}
}
