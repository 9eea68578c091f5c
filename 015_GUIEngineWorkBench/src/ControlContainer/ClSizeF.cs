/*
 * Wraps a System.Drawing.SizeF value behind ISizeF, and Width and Height change the wrapper's own
 * copy.
 */
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    public class ClSizeF : ISizeF
    {
        public SizeF NativeObject { get { return internalObject; } }

        /// <summary>
        /// Starts at 0 by 0, which IsEmpty reports as true.
        /// </summary>
        public ClSizeF() { internalObject = new SizeF(); }
        public ClSizeF(float width, float height)
        {
            internalObject = new SizeF(width, height);
        }
        public ClSizeF(System.Drawing.SizeF obj)
        {
            internalObject = obj;
        }
       
        public override bool IsEmpty { get { return internalObject.IsEmpty; } }
        public override float Width { get { return internalObject.Width; } set { internalObject.Width = value; } }
        public override float Height { get { return internalObject.Height; } set { internalObject.Height = value; } }

        /// <summary>
        /// Builds a new SizeF from Width and Height, giving the same value as NativeObject.
        /// </summary>
        public static explicit operator System.Drawing.SizeF(ClSizeF sz)
        {
            return new System.Drawing.SizeF(sz.Width, sz.Height);
        }
    }
}
