using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Engine-neutral floating-point point, the float counterpart of IPoint. Subclasses keep the
	/// value in internalObject.
	/// </summary>
	public abstract class IPointF
	{
		internal System.Drawing.PointF internalObject;
		public abstract bool IsEmpty{ get;}
		public abstract float X{ get; set;}
		public abstract float Y{ get; set;}

		public override bool Equals(object obj)
		{
			return internalObject.Equals(obj);
		}

		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
	}
}
