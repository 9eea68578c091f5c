/*
 * Wraps a WinForms ColorDialog behind IColorDialog, with every property reading and writing
 * straight through to the native dialog. Settings made here and settings made through NativeObject
 * are therefore the same state. ShowDialog runs the native modal dialog and maps its result
 * through EnumDialogResult, and Dispose releases the native dialog.
 */
using System.Windows.Forms;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    public class ClColorDialog : IColorDialog
    {
        private System.Windows.Forms.ColorDialog internalObject;

        internal System.Windows.Forms.ColorDialog NativeObject
        {
            get
            {
                return internalObject;
            }
        }

        /// <summary>
        /// Creates and owns a fresh native dialog, so the wrapper is usable at once.
        /// </summary>
        public ClColorDialog()
        {
            internalObject = new System.Windows.Forms.ColorDialog();
        }

        /// <summary>
        /// Adopts an existing dialog, so later changes and Dispose act on that same instance.
        /// </summary>
        public ClColorDialog(System.Windows.Forms.ColorDialog obj)
        {
            internalObject = obj;
        }

        public bool AllowFullOpen
        {
            get
            {
                return internalObject.AllowFullOpen;
            }
            set
            {
                internalObject.AllowFullOpen = value;
            }
        }

        public bool AnyColor
        {
            get
            {
                return internalObject.AnyColor;
            }
            set
            {
                internalObject.AnyColor = value;
            }
        }

        /// <summary>
        /// After ShowDialog this holds the colour the user picked, and setting it beforehand
        /// preselects the colour shown.
        /// </summary>
        public Color Color
        {
            get
            {
                return internalObject.Color;
            }
            set
            {
                internalObject.Color = value;
            }
        }

        /// <summary>
        /// Entries are colours encoded as ints in the native dialog's format and pass to and from
        /// it unchanged.
        /// </summary>
        public int[] CustomColors
        {
            get
            {
                return internalObject.CustomColors;
            }
            set
            {
                internalObject.CustomColors = value;
            }
        }

        public bool FullOpen
        {
            get
            {
                return internalObject.FullOpen;
            }
            set
            {
                internalObject.FullOpen = value;
            }
        }

        public bool ShowHelp
        {
            get
            {
                return internalObject.ShowHelp;
            }
            set
            {
                internalObject.ShowHelp = value;
            }
        }

        public bool SolidColorOnly
        {
            get
            {
                return internalObject.SolidColorOnly;
            }
            set
            {
                internalObject.SolidColorOnly = value;
            }
        }

        public object Tag
        {
            get
            {
                return internalObject.Tag;
            }
            set
            {
                internalObject.Tag = value;
            }
        }

        /// <summary>
        /// Restores the native dialog's options to their defaults.
        /// </summary>
        public void Reset()
        {
            internalObject.Reset();
        }

        override public string ToString()
        {
            return internalObject.ToString();
        }

        /// <summary>
        /// Blocks until the user closes the dialog, then converts the native result through
        /// EnumDialogResult.I2W_DialogResult instead of returning it as is.
        /// </summary>
        public DialogResult ShowDialog()
        {
            return EnumDialogResult.I2W_DialogResult(internalObject.ShowDialog());
        }

        public void Dispose()
        {
            internalObject.Dispose();
        }

    }
}
