/*
 * Checks the ESC handling of the Progress window. PressEscape feeds a WM_KEYDOWN for Escape
 * through PreProcessMessage, which is how a key reaches the form before its controls. With
 * EnableESC off the key is ignored; with it on, a pool-thread loop that polls RequestedESC stops
 * while the window thread keeps updating the bar.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class ProgressTests
    {
        private static void PressEscape(Form form)
        {
            Message key = Message.Create(form.Handle, 0x0100 /* WM_KEYDOWN */, (IntPtr)Keys.Escape, IntPtr.Zero);
            form.PreProcessMessage(ref key);
        }

        [Fact]
        public void EscapeStopsTheWorkOnlyWhenEnabled()
        {
            using (Progress progress = new Progress())
            {
                progress.Title = "Reading ... Press ESC to exit";
                progress.Show();
                PressEscape(progress);
                // EnableESC defaults to off here, so this first Escape sets nothing.
                Assert.False(progress.RequestedESC);

                // As the grids read: the work on a pool thread watches RequestedESC while the
                // window thread shows its progress.
                progress.EnableESC = true;
                int step = 0;
                bool done = false;
                ThreadPool.QueueUserWorkItem(delegate
                {
                    DateTime end = DateTime.Now.AddMinutes(1);
                    while (!progress.RequestedESC && DateTime.Now < end)
                    {
                        // The step is capped at 99, so the value handed to the bar never goes
                        // above 99.
                        step = Math.Min(step + 1, 99);
                        Thread.Sleep(1);
                    }
                    done = true;
                });
                PressEscape(progress);
                DateTime bound = DateTime.Now.AddMinutes(1);
                while (!done && DateTime.Now < bound)
                {
                    // Only the window thread writes ProgressValue, copying the step the worker
                    // last reached.
                    progress.ProgressValue = step;
                    Application.DoEvents();
                }
                Assert.True(progress.RequestedESC);
                Assert.True(done);
                // Escape only raises the request; it does not close the window.
                Assert.True(progress.Visible);
            }
        }
    }
}
