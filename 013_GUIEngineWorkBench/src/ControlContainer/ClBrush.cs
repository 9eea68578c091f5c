/*
 * Wraps a System.Drawing.Brush behind IBrush and forwards cloning, disposal, equality and hashing
 * to the wrapped brush.
 */
using System;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    internal class ClBrush : IBrush, IDisposable, ICloneable
    {
        private System.Drawing.Brush internalObject;

        internal System.Drawing.Brush NativeObject
        {
            get
            {
                return internalObject;
            }
        }


        public ClBrush()
        {
            
        }

        public ClBrush(System.Drawing.Brush obj)
        {
            internalObject = obj;
        }


        public object Clone()
        {
            // The copy returned is the native brush clone, not a new ClBrush.
            return internalObject.Clone();
        }

        public void Dispose()
        {
            internalObject.Dispose();
        }

        public override bool Equals(object obj)
        {
            ClBrush other = obj as ClBrush;
            // A ClBrush argument is unwrapped first, so two wrappers compare by their native
            // brushes, and a wrapper can be compared with a raw brush.
            return internalObject.Equals(other != null ? other.internalObject : obj);
        }

        public override int GetHashCode()
        {
            return internalObject.GetHashCode();
        }



    }
}
