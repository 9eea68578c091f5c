using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Wraps a System.Drawing.PointF, which is a value type. NativeObject returns a copy.
    /// </summary>
    public class ClPointF : IPointF
    {
        public ClPointF() { internalObject = new System.Drawing.PointF(); }

        public ClPointF(System.Drawing.PointF obj)
        {
            internalObject = obj;
        }

        public ClPointF(float x, float y)
        {
            internalObject = new System.Drawing.PointF(x, y);
        }

        public System.Drawing.PointF NativeObject { get { return internalObject; } }
    }
}
