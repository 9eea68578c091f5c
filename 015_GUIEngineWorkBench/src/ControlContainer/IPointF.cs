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
	}
}
