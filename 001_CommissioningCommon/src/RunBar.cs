/*
 * Animates a running indicator: a Windows Forms timer, started and stopped by the caller, moves a
 * block a few pixels on each tick and invalidates the panel, and OnPaint draws the block only
 * while the timer runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
    /// <summary>
    /// A thin bar that shows that watching runs: while started, a coloured block runs across it.
    /// </summary>
    public class RunBar : Panel
    {
        private const int BLOCK = 20;
        private const int STEP = 4;
        private readonly Timer timer = new Timer();
        /// <summary>
        /// Starting one block-width left of the panel makes the block slide in from the left edge.
        /// </summary>
        private int position = -BLOCK;

        public RunBar()
        {
            DoubleBuffered = true;
            timer.Interval = 50;
            timer.Tick += timer_Tick;
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
            // Resetting and repainting with the timer off erases the block, and the next Start
            // begins again at the left edge.
            position = -BLOCK;
            Invalidate();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            position += STEP;
            // At 4 px per 50 ms tick on a 200 px bar, the block starts at -20 and passes 200 after
            // 56 ticks (2.8 s), then wraps back.
            if (position > Width) position = -BLOCK;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (timer.Enabled)
            {
                using (Brush brush = new SolidBrush(Color.LimeGreen))
                {
                    e.Graphics.FillRectangle(brush, position, 0, BLOCK, Height);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
