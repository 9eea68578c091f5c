/*
 * Logs in through InputPassword without showing it. Login sets the rights table, fills the private
 * user and password controls through reflection, and calls the private KeyUp handler with Return
 * as if Enter had been pressed. It then reports the access level and the dialog result. The rights
 * hold a DES-encrypted password for one level and an empty one for another.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class InputPasswordTests
    {
        /// <summary>
        /// The form is created and disposed on each call, so no login state carries over between
        /// attempts.
        /// </summary>
        private static int Login(string user, string typed, Dictionary<string, UserRight> rights, out DialogResult result)
        {
            using (var form = new InputPassword())
            {
                form.RightsList = rights;
                Field<ComboBox>(form, "cbxUsername").Text = user;
                Field<TextBox>(form, "txtPassword").Text = typed;
                typeof(InputPassword).GetMethod("txtPassword_KeyUp", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, new KeyEventArgs(Keys.Return) });
                result = form.DialogResult;
                return form.AccessLevel;
            }
        }

        /// <summary>
        /// Reads a private field by name; if the name does not exist, GetField returns null and the
        /// GetValue call throws.
        /// </summary>
        private static T Field<T>(object form, string name)
        {
            return (T)typeof(InputPassword).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void StoredEncryptedPasswordGrantsItsLevel()
        {
            // The stored form is the encrypted text, so the dialog has to encrypt or decrypt in
            // order to match what is typed.
            string stored = Util.DESEncrypt("1234");
            Assert.NotEqual("1234", stored);
            var rights = new Dictionary<string, UserRight>
            {
                { "Service", new UserRight("Service", stored, 2, Origin.FILE) },
                { "User", new UserRight("User", "", 3, Origin.FILE) },
            };
            DialogResult result;

            Assert.Equal(2, Login("Service", "1234", rights, out result));
            Assert.Equal(DialogResult.OK, result);

            // A wrong password leaves AccessLevel at 255 and the dialog result not OK.
            Assert.Equal(255, Login("Service", "4321", rights, out result));
            Assert.NotEqual(DialogResult.OK, result);

            // A level stored without a password opens with an empty one.
            Assert.Equal(3, Login("User", "", rights, out result));
        }
    }
}
