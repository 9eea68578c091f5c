using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon.Controls
{
	/// <summary>
	/// Trend plot of several variables. Each curve is a list of points (x = sample counter,
	/// y = shown value) kept by its owner; PushValue adds the next sample. The x axis shows the
	/// last SamplesShown samples, the y axis ScaleMin..ScaleMax, or the range of the shown points
	/// when AutoScale is on.
	/// </summary>
	public class MultipleVarGraph : UserControl
	{
		private class Curve
		{
			public VariableData Var;
			public Color Color;
			public List<PointF> Points;
			public double Counter;
		}

		private static readonly Color[] palette = {
			Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Brown,
			Color.DarkCyan, Color.Magenta, Color.Olive, Color.Navy };

		private const int MARGIN_LEFT = 50;
		private const int MARGIN = 20;

		private readonly SortedDictionary<int, Curve> curves = new SortedDictionary<int, Curve>();
		private bool highlightDigitals;
		private Timer tmrTest;
		private double testPhase;

		public MultipleVarGraph()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
		}

		#region Properties
		/// <summary>Y range from the shown points instead of ScaleMin..ScaleMax.</summary>
		public new bool AutoScale { get; set; }
		/// <summary>Most samples kept per curve.</summary>
		public int Samples { get; set; } = 2400;
		/// <summary>Samples shown on the x axis.</summary>
		public int SamplesShown { get; set; } = 300;
		public double ScaleMin { get; set; }
		public double ScaleMax { get; set; }
		public string XLabel { get; set; } = "";
		public string YLabel { get; set; } = "";
		#endregion

		#region Curves
		/// <summary>Adds a curve with the next colour of the palette.</summary>
		public void AddVariable(int index, VariableData var, List<PointF> points, double counter)
		{
			AddVariable(index, var, palette[index % palette.Length], points, counter);
		}

		public void AddVariable(int index, VariableData var, Color color, List<PointF> points, double counter)
		{
			curves[index] = new Curve { Var = var, Color = color, Points = points, Counter = counter };
		}

		public void RemoveVariable(int index)
		{
			curves.Remove(index);
		}

		public Color GetColor(int index)
		{
			Curve curve;
			return curves.TryGetValue(index, out curve) ? curve.Color : Color.Black;
		}

		/// <summary>The x of the most advanced curve.</summary>
		public double getMaxCounter()
		{
			double max = 0;
			foreach (Curve curve in curves.Values)
				max = Math.Max(max, curve.Counter);
			return max;
		}

		/// <summary>Adds the next sample of a curve; the oldest goes once Samples are kept.</summary>
		public void PushValue(int index, double value, bool highlight)
		{
			Curve curve;
			if (!curves.TryGetValue(index, out curve))
				return;
			curve.Points.Add(new PointF((float)curve.Counter, (float)value));
			curve.Counter += 1;
			if (curve.Points.Count > Samples)
				curve.Points.RemoveRange(0, curve.Points.Count - Samples);
			Invalidate();
		}

		/// <summary>Empties every curve; they start again from x = 0.</summary>
		public void ClearCurves()
		{
			foreach (Curve curve in curves.Values)
			{
				curve.Points.Clear();
				curve.Counter = 0;
			}
			Invalidate();
		}

		/// <summary>Draws the digital variables with a thick line.</summary>
		public void adjustDigitals(bool highlight)
		{
			highlightDigitals = highlight;
			Invalidate();
		}
		#endregion

		#region Scale
		/// <summary>Sets the y range and redraws.</summary>
		public void Initialize(double min, double max)
		{
			ScaleMin = min;
			ScaleMax = max;
			Initialize();
		}

		/// <summary>Takes the y range of the shown points when AutoScale is on, and redraws.</summary>
		public void Initialize()
		{
			if (AutoScale)
			{
				double min = double.MaxValue, max = double.MinValue;
				double from = getMaxCounter() - SamplesShown;
				foreach (Curve curve in curves.Values)
					foreach (PointF p in curve.Points)
						if (p.X >= from)
						{
							min = Math.Min(min, p.Y);
							max = Math.Max(max, p.Y);
						}
				if (min <= max)
				{
					if (min == max) { min -= 1; max += 1; }
					ScaleMin = min;
					ScaleMax = max;
				}
			}
			Invalidate();
		}
		#endregion

		/// <summary>In test mode a sine wave is pushed into every curve.</summary>
		public void Test(bool on)
		{
			if (tmrTest == null)
			{
				tmrTest = new Timer();
				tmrTest.Interval = 100;
				tmrTest.Tick += tmrTest_Tick;
			}
			tmrTest.Enabled = on;
		}

		private void tmrTest_Tick(object sender, EventArgs e)
		{
			testPhase += 0.1;
			int n = 0;
			foreach (int index in new List<int>(curves.Keys))
				PushValue(index, 50 + 40 * Math.Sin(testPhase + n++), false);
			Initialize();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle area = new Rectangle(MARGIN_LEFT, MARGIN, Width - MARGIN_LEFT - MARGIN, Height - 2 * MARGIN);
			if (area.Width <= 0 || area.Height <= 0)
				return;
			g.DrawRectangle(Pens.Gray, area);
			double min = ScaleMin, max = ScaleMax;
			if (max <= min) max = min + 1;
			g.DrawString(max.ToString("G5"), Font, Brushes.Black, 0, area.Top);
			g.DrawString(min.ToString("G5"), Font, Brushes.Black, 0, area.Bottom - Font.Height);
			g.DrawString(YLabel, Font, Brushes.Black, 0, area.Top + area.Height / 2);
			g.DrawString(XLabel, Font, Brushes.Black, area.Left + area.Width / 2, area.Bottom);

			double to = getMaxCounter();
			double from = to - SamplesShown;
			foreach (Curve curve in curves.Values)
			{
				bool thick = highlightDigitals && curve.Var != null && curve.Var.Type == VariableData.VarType.Digital;
				using (Pen pen = new Pen(curve.Color, thick ? 3 : 1))
				{
					PointF? last = null;
					foreach (PointF p in curve.Points)
					{
						if (p.X < from)
							continue;
						PointF q = new PointF(
							area.Left + (float)((p.X - from) / SamplesShown * area.Width),
							area.Bottom - (float)((Math.Max(min, Math.Min(max, p.Y)) - min) / (max - min) * area.Height));
						if (last.HasValue)
							g.DrawLine(pen, last.Value, q);
						last = q;
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && tmrTest != null)
				tmrTest.Dispose();
			base.Dispose(disposing);
		}
	}
}
