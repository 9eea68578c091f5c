/*
 * Removes characters that are not allowed in file names or paths from text boxes as the user
 * types. AddControl registers a box and hooks its TextChanged event. Each change then runs the
 * filename check, the path check, or both, according to the flags given at construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommissioningCommon
{
    public class PathChecker
    {
        private bool path;
        private bool filename;
        private List<Control> ctrls;

        public PathChecker(bool path, bool filename)
        {
            this.path = path;
            this.filename = filename;
        }

        public void AddControl(TextBox txt)
        {
            // If neither flag is set, the box is neither stored nor hooked.
            if (path || filename)
            {
                if (ctrls == null)
                    ctrls = new List<Control>();
                ctrls.Add(txt);
                txt.TextChanged += new EventHandler(ctrl_TextChanged);
            }
        }

        public void RemoveControl(TextBox txt)
        {
            if (ctrls != null && ctrls.Contains(txt))
            {
                ctrls.Remove(txt);
                // A new delegate for the same method and instance compares equal, so this detaches
                // the handler added in AddControl.
                txt.TextChanged -= new EventHandler(ctrl_TextChanged);
            }
        }

        private void ctrl_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                if (filename == true)
                {
                    CheckFilename(txt);
                }
                if (path == true)
                {
                    CheckPath(txt);
                }
            }
        }

        private void CheckFilename(TextBox txt)
        {
            // The caret position is saved before the text is edited and is restored after.
            int sel = txt.SelectionStart;
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                int index = txt.Text.IndexOf(c);
                if (index >= 0)
                {
                    // Only the first occurrence of each character is removed here. Assigning Text
                    // raises TextChanged again, so the handler runs once more on the shorter text.
                    txt.Text = txt.Text.Remove(index, 1);

                    // Example: text "ab*" with the caret at 3 and the character removed at index 2
                    // gives 3 <= 3, so the caret moves to 2, the new end.
                    if (sel <= (index + 1) && sel > 0)
                        sel--;
                }
            }
            txt.SelectionStart = sel;
        }

        private void CheckPath(TextBox txt)
        {
            int sel = txt.SelectionStart;
            foreach (char c in System.IO.Path.GetInvalidPathChars())
            {
                int index = txt.Text.IndexOf(c);
                if (index >= 0)
                {
                    txt.Text = txt.Text.Remove(index, 1);

                    if (sel <= (index + 1) && sel > 0)
                        sel--;
                }
            }
            txt.SelectionStart = sel;
        }
    }
}
