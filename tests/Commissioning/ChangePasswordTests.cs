/*
 * Drives the ChangePassword dialog as a user would: the ShownDialogs handler types two different
 * passwords and presses Ok, then makes them match and presses Ok again. The test checks that the
 * first attempt left the dialog open with a message, that the second closed it with OK, and that
 * the password survives the Util DES encrypt and decrypt round trip.
 */
using System.Linq;
using System.Windows.Forms;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class ChangePasswordTests
    {
        [Fact]
        public void TheSamePasswordTwiceIsSetAndTwoDifferentOnesAreRefused()
        {
            string refused = null;
            using (ChangePassword dlg = new ChangePassword())
            using (new ShownDialogs<ChangePassword>(f =>
            {
                // The boxes are sorted by their Top so that index 0 is the upper box and index 1
                // the one below it.
                TextBox[] boxes = f.Controls.OfType<TextBox>().OrderBy(t => t.Top).ToArray();
                Button ok = ShownDialogs<Form>.ButtonOf(f, "Ok");
                boxes[0].Text = "2468";
                boxes[1].Text = "2486";
                ok.PerformClick();
                // If the dialog is still visible after the first click, it refused the mismatch,
                // and lblMsg holds the reason.
                refused = f.Visible ? f.Controls.OfType<Label>().Single(l => l.Name == "lblMsg").Text : null;
                boxes[1].Text = "2468";
                ok.PerformClick();
            }))
            {
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                Assert.False(string.IsNullOrEmpty(refused));
                // What the home page stores, and how it checks the password given later.
                string stored = Util.DESEncrypt(dlg.Password);
                Assert.Equal("2468", Util.DESDecrypt(stored));
            }
        }
    }
}
