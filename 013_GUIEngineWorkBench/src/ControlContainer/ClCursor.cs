/*
 * Wraps a Windows Forms cursor behind ICursor, forwarding instance members to the native cursor it
 * holds. Current, Clip and Position instead go through the static Cursor members. They therefore
 * read and change the application's cursor and pointer state, whichever cursor this wrapper holds.
 * Values returned through the interface are new wrappers, and arguments must be the matching
 * wrapper types because their native objects are read directly.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using GUIEngine.WorkBench;

namespace GUIEngine.WorkBench.ControlContainer
{
    internal sealed class ClCursor : ICursor, IDisposable
    {
        private System.Windows.Forms.Cursor internalObject;

        internal System.Windows.Forms.Cursor NativeObject
        {
            get { return internalObject; }
        }

        #region public ClCursor()
        /// <summary>
        /// Holds whatever cursor is current at construction; a later change to Cursor.Current does
        /// not update it.
        /// </summary>
        public ClCursor()
        {
            internalObject = System.Windows.Forms.Cursor.Current;
        }
        #endregion

        #region public ClCursor(System.Windows.Forms.Cursor obj)
        public ClCursor(System.Windows.Forms.Cursor obj)
        {
            internalObject = obj;
        }
        #endregion

        #region public ClCursor(IntPtr handle)
        public ClCursor(IntPtr handle)
        {
            // Builds a native cursor from an existing cursor handle.
            internalObject = new System.Windows.Forms.Cursor(handle);
        }
        #endregion

        #region public ICursor Current
        public ICursor Current
        {
            get {
                // Returns a new wrapper on each read; Equals lets two such wrappers around the
                // same native cursor compare equal.
                return new ClCursor(System.Windows.Forms.Cursor.Current);
            }
            set {
                ClCursor waSrc = value as ClCursor;
                // Sets the application-wide current cursor; internalObject is left unchanged.
                System.Windows.Forms.Cursor.Current = waSrc.NativeObject;
            }
        }
        #endregion

        #region public IRectangle Clip
        public IRectangle Clip
        {
            get {
                return new ClRectangle(System.Windows.Forms.Cursor.Clip);
            }
            set {
                ClRectangle waSrc = value as ClRectangle;
                // Confines the mouse pointer to the given screen rectangle; value must be a
                // ClRectangle.
                System.Windows.Forms.Cursor.Clip = waSrc.NativeObject;
            }
        }
        #endregion

        #region public IntPtr Handle
        public IntPtr Handle
        {
            get { return internalObject.Handle; }
        }
        #endregion

        #region public IPoint HotSpot
        public IPoint HotSpot
        {
            get { return new ClPoint(internalObject.HotSpot); }
        }
        #endregion

        #region public IPoint Position
        public IPoint Position
        {
            get {
                return new ClPoint(System.Windows.Forms.Cursor.Position);
            }
            set {
                ClPoint waSrc = value as ClPoint;
                // Moves the mouse pointer to the given screen point; value must be a ClPoint.
                System.Windows.Forms.Cursor.Position = waSrc.NativeObject;
            }
        }
        #endregion

        #region public ISize Size
        public ISize Size
        {
            get { return new ClSize(internalObject.Size); }
        }
        #endregion

        #region public object Tag
        public object Tag
        {
            get { return internalObject.Tag; }
            set { internalObject.Tag = value; }
        }
        #endregion

        #region public IntPtr CopyHandle()
        public IntPtr CopyHandle()
        {
            // Returns a copy of the native handle rather than the one Handle exposes.
            return internalObject.CopyHandle();
        }
        #endregion

        #region public void Dispose()
        public void Dispose()
        {
            // Disposes the held native cursor. With the parameterless constructor, that is the
            // cursor that was current when this wrapper was made.
            internalObject.Dispose();
        }
        #endregion

        #region public void Draw(ISurface sur, IRectangle targetRect)
        public void Draw(ISurface sur, IRectangle targetRect)
        {
            // Both arguments must be Surface and ClRectangle wrappers; the cursor image is drawn
            // within the target rectangle.
            Surface waSur = sur as Surface;
            ClRectangle waRect = targetRect as ClRectangle;
            internalObject.Draw(waSur.NativeObject, waRect.NativeObject);
        }
        #endregion

        #region public void DrawStretched(ISurface sur, IRectangle targetRect)
        public void DrawStretched(ISurface sur, IRectangle targetRect)
        {
            Surface waSur = sur as Surface;
            ClRectangle waRect = targetRect as ClRectangle;
            // Unlike Draw, the image is stretched to fill targetRect.
            internalObject.DrawStretched(waSur.NativeObject, waRect.NativeObject);
        }
        #endregion

        #region public override bool Equals(object obj)
        public override bool Equals(object obj)
        {
            // Compares the native cursor with the argument, unwrapping another ClCursor first,
            // so wrappers of the same cursor compare equal.
            ClCursor other = obj as ClCursor;
            return internalObject.Equals(other != null ? other.internalObject : obj);
        }
        #endregion

        #region public override int GetHashCode()
        public override int GetHashCode()
        {
            // Delegates to the native cursor, so wrappers that Equals treats as equal also share a
            // hash code.
            return internalObject.GetHashCode();
        }
        #endregion
    }
}
