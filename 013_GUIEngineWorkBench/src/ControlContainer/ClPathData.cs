/*
 * Wraps a System.Drawing.Drawing2D PathData behind IPathData. Points are converted between native
 * PointF values and ClPointF wrappers in both directions, while the Types byte array passes
 * straight through. Reads and writes act on the one PathData given to the constructor, which
 * NativeObject hands back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace GUIEngine.WorkBench.ControlContainer
{
	internal class ClPathData : IPathData
	{
		private PathData internalObject;

		internal PathData NativeObject
		{
			get
			{
				return this.internalObject;
			}
		}

		public ClPathData()
		{
		}

		public ClPathData(PathData obj)
		{
			this.internalObject = obj;
		}

		public IPointF[] Points
		{
			get
			{
				PointF[] aPoints = this.internalObject.Points;
				ClPointF[] oPointFs = new ClPointF[aPoints.Length];
				// Each get builds a new wrapper array, one wrapper per point, in the path's order.
				for (int pcf1 = 0; pcf1 < aPoints.Length; pcf1++)
				{
					oPointFs[pcf1] = new ClPointF(aPoints[pcf1]);
				}
				return oPointFs;
			}
			set
			{
				IPointF[] i_PointFs = value;
				PointF[] aPointFs = new PointF[i_PointFs.Length];
				for (int pcf3 = 0; pcf3 < i_PointFs.Length; pcf3++)
				{
					// Every element must be a ClPointF, since its NativeObject is read directly.
					ClPointF oPointF = i_PointFs[pcf3] as ClPointF;
					aPointFs[pcf3] = oPointF.NativeObject;
				}
				this.internalObject.Points = aPointFs;
			}
		}

		public byte[] Types
		{
			get
			{
				return this.internalObject.Types;
			}
			set
			{
				this.internalObject.Types = value;
			}
		}

		public override bool Equals(object obj)
		{
			ClPathData other = obj as ClPathData;
			return this.internalObject.Equals(other != null ? other.internalObject : obj);
		}

		public override int GetHashCode()
		{
			return this.internalObject.GetHashCode();
		}
	}
}
