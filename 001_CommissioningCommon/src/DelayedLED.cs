using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
    /// <summary>
    /// A small picture that lights up: FlashImage shows ImageDelayed, which goes off again after
    /// 300 milliseconds (a new flash restarts the time).
    /// </summary>
    public class DelayedLED : PictureBox
    {
        private readonly Timer timer = new Timer();

        public DelayedLED()
        {
            timer.Interval = 300;
            timer.Tick += timer_Tick;
        }

        /// <summary>The image shown while lit.</summary>
        public Image ImageDelayed { get; set; }

        public void FlashImage()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(FlashImage));
                return;
            }
            Image = ImageDelayed;
            timer.Stop();
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            Image = null;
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
