/*
 * Declares the float rectangle API as an abstract class mirroring System.Drawing.RectangleF, with
 * the native value kept in an internal field that only this assembly can reach.
 */
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Engine-neutral floating-point rectangle, the float counterpart of IRectangle; its members
	/// are those ClRectangleF overrides.
	/// </summary>
	public abstract class IRectangleF
	{
		internal System.Drawing.RectangleF internalObject;
		public abstract IPointF Location{ get; set;}
		public abstract ISizeF Size{ get; set;}
		public abstract float X{ get; set;}
		public abstract float Y{ get; set;}
		public abstract float Width{ get; set;}
		public abstract float Height{ get; set;}
		public abstract float Left{ get;}
		public abstract float Top{ get;}
		public abstract float Right{ get;}
		public abstract float Bottom{ get;}
		public abstract bool IsEmpty{ get;}
		public abstract bool Contains(float x, float y);
		public abstract bool Contains(IPointF pt);
		public abstract bool Contains(IRectangleF rect);
		/// <summary>
		/// These return void, so Inflate, Intersect and Offset must change this rectangle itself
		/// rather than hand back a new one.
		/// </summary>
		public abstract void Inflate(float x, float y);
		public abstract void Inflate(ISizeF size);
		public abstract void Intersect(IRectangleF rect);
		public abstract bool IntersectsWith(IRectangleF rect);
		public abstract void Offset(IPointF pos);
		public abstract void Offset(float x, float y);
	}
}
