using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests.Commissioning
{
    /// <summary>
    /// Answers modal windows as the user would: while in use, each window of type T that shows
    /// is given once to the handler (from the modal loop's idle time).
    /// </summary>
    public sealed class ShownDialogs<T> : IDisposable where T : Form
    {
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly Action<T> handler;

        public ShownDialogs(Action<T> handler)
        {
            this.handler = handler;
            Application.Idle += Idle;
        }

        public int Count { get { return seen.Count; } }

        private void Idle(object sender, EventArgs e)
        {
            foreach (T form in Application.OpenForms.OfType<T>().ToList())
            {
                if (form.Visible && seen.Add(form))
                    handler(form);
            }
        }

        public static Button ButtonOf(Control form, string text)
        {
            return form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text);
        }

        public void Dispose()
        {
            Application.Idle -= Idle;
        }
    }
}
