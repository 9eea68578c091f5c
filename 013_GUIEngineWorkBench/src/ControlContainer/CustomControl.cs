using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Hosted surfaces draw their own content through OnRepaint and get raw key codes through
    /// OnKeyCodeRecieved; this panel paints no background at all.
    /// </summary>
    public class CustomControl: UserControl
    {
        /// <summary>
        /// The background is not painted; drawing is left to the OnRepaint subscribers
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Do nothing.
        }

        private int extendedStyles;

        /// <summary>
        /// Extended window styles added to those the control is created with; an existing window
        /// is created again with them.
        /// </summary>
        internal void AddExtendedStyles(int styles)
        {
            extendedStyles |= styles;
            if (IsHandleCreated)
                RecreateHandle();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= extendedStyles;
                return cp;
            }
        }

        public delegate void PreProcessKey(object sender, int KeyCode);

        PreProcessKey m_EPreProcessKey;

        /// <summary>
        /// This routine intercepts keys before message loop
        /// process them
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool IsInputKey(Keys keyData)
        {
            if (m_EPreProcessKey != null)
            {
                // Listeners are told about every key the framework asks about, even keys the base
                // class then rejects as input keys, so the same key may be reported more than
                // once.
                m_EPreProcessKey(this, (int)keyData);
            }

            // Reporting never changes the answer; input-key handling stays exactly as in
            // UserControl.
            return base.IsInputKey(keyData);
        }

        public event PreProcessKey OnKeyCodeRecieved
        {
            add
            {
                m_EPreProcessKey = (PreProcessKey)Delegate.Combine(m_EPreProcessKey, value);
            }
            remove
            {
                m_EPreProcessKey = (PreProcessKey)Delegate.Remove(m_EPreProcessKey, value);
            }
        }

        EventPaint m_EventPaint;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_EventPaint != null)
            {
                GUIEngine.WorkBench.ControlEventArgs.ClPaintEventArgs clPaintEventArgs = new GUIEngine.WorkBench.ControlEventArgs.ClPaintEventArgs(e);
                // Subscribers run before base.OnPaint, so anything drawn by Paint handlers lands
                // on top of their output.
                m_EventPaint(this, clPaintEventArgs);
            }



            base.OnPaint(e);
        }

        public event EventPaint OnRepaint
        {
            add
            {
                m_EventPaint = (EventPaint)Delegate.Combine(m_EventPaint, value);
            }
            remove
            {
                m_EventPaint = (EventPaint)Delegate.Remove(m_EventPaint, value);
            }
        }

        /// <summary>
        /// Hides the protected base method so that containing code can call it.
        /// </summary>
        public new void UpdateZOrder()
        {
            base.UpdateZOrder();
        }

    }
}
