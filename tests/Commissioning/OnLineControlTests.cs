/*
 * Shows an OnLineControl on a form and follows its label, its lamp panel and its private flash
 * timer. SetOnLine(true) is called from a pool thread, and the test pumps messages until the label
 * changes. Ticks are then fired by calling the private handler directly, and finally
 * SetOnLine(false) from the window thread is checked to stop the timer and restore the off-line
 * colour.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class OnLineControlTests
    {
        [Fact]
        public void ConnectFlashesTheLampAndDisconnectStopsIt()
        {
            using (Form bar = new Form())
            {
                OnLineControl state = new OnLineControl();
                state.OnLineText = "On line";
                state.OffLineText = "Off line";
                state.FlashInterval = 500;
                // The control is set off line before it is shown, so the lamp colour read below is
                // the off-line one.
                state.SetOnLine(false);
                bar.Controls.Add(state);
                bar.Show();
                Label text = state.Controls.OfType<Label>().Single();
                Panel lamp = state.Controls.OfType<Panel>().Single();
                // Reflection reaches the private timer and its Tick handler so that flashing can
                // be checked without waiting on real ticks.
                System.Windows.Forms.Timer flash = (System.Windows.Forms.Timer)typeof(OnLineControl).GetField("tmrFlash", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(state);
                MethodInfo tick = typeof(OnLineControl).GetMethod("tmrFlash_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.Equal("Off line", text.Text);
                Color offLine = lamp.BackColor;

                // The driver reports the connection from its own thread.
                ThreadPool.QueueUserWorkItem(delegate { state.SetOnLine(true); });
                // Messages are pumped until the label reads On line, with a one-minute cap, so
                // that a change routed through the window thread can arrive.
                DateTime end = DateTime.Now.AddMinutes(1);
                while (text.Text != "On line" && DateTime.Now < end)
                    Application.DoEvents();
                Assert.Equal("On line", text.Text);
                Assert.True(flash.Enabled);
                Assert.Equal(500, flash.Interval);
                Color lit = lamp.BackColor;
                // Each tick swaps the lamp colour: one tick moves it away from the lit colour and
                // a second brings it back.
                tick.Invoke(state, new object[] { flash, EventArgs.Empty });
                Assert.NotEqual(lit, lamp.BackColor);
                tick.Invoke(state, new object[] { flash, EventArgs.Empty });
                Assert.Equal(lit, lamp.BackColor);

                // Called on the window thread, going off line takes effect at once, with no
                // pumping needed.
                state.SetOnLine(false);
                Assert.Equal("Off line", text.Text);
                Assert.False(flash.Enabled);
                Assert.Equal(offLine, lamp.BackColor);
            }
        }
    }
}
