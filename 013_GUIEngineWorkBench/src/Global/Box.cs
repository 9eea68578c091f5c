namespace GUIEngine.WorkBench.Global
{
    #region USE
    using GUIEngine.WorkBench.ControlContainer;

    #endregion USE

    /// <summary>
    /// Shows Windows Forms message boxes, converting this library's button, icon and result enums
    /// to and from the Windows Forms ones.
    /// </summary>
    public class Box : IBox
    {
        #region Constructor

        public Box()
        {
        }

        #endregion Constructor

        #region Implementación de IBox

        /// <summary>
        /// Displays a message box with specified text, caption, buttons and icon.
        /// </summary>
        /// <param name="text">The text to display in the message box.</param>
        /// <param name="caption">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One of the BoxButtons values that specifies which buttons to display in the message box.</param>
        /// <param name="icon">One of the BoxIcon values that specifies which icon to display in the message box.</param>
        /// <returns>One of the DialogResult values.</returns>
        public DialogResult Show(string text, string caption, BoxButtons buttons, BoxIcon icon)
        {
            // Blocks the calling thread until the user closes the box.
            return EnumDialogResult.I2W_DialogResult(System.Windows.Forms.MessageBox.Show(text, 
                                                                                caption,
                                                                                EnumBoxButtons.W2I_MessageBoxButtons(buttons),
                                                                                EnumBoxIcon.W2I_MessageBoxIcon(icon)));
        }

        /// <summary>
        /// Displays a message box with specified text, caption and buttons.
        /// </summary>
        /// <param name="text">The text to display in the message box.</param>
        /// <param name="caption">The text to display in the title bar of the message box.</param>
        /// <param name="buttons">One of the BoxButtons values that specifies which buttons to display in the message box.</param>
        /// <returns>One of the DialogResult values.</returns>
        public DialogResult Show(string text, string caption, BoxButtons buttons)
        {
            return EnumDialogResult.I2W_DialogResult(System.Windows.Forms.MessageBox.Show(text, caption, EnumBoxButtons.W2I_MessageBoxButtons(buttons)));
        }

        /// <summary>
        /// Displays a message box with specified text and caption.
        /// </summary>
        /// <param name="text">The text to display in the message box.</param>
        /// <param name="caption">The text to display in the title bar of the message box.</param>
        /// <returns>One of the DialogResult values.</returns>
        public DialogResult Show(string text, string caption)
        {
            return EnumDialogResult.I2W_DialogResult(System.Windows.Forms.MessageBox.Show(text, caption));
        }

        /// <summary>
        /// Displays a message box with specified text.
        /// </summary>
        /// <param name="text">The text to display in the message box.</param>
        /// <returns>One of the DialogResult values.</returns>
        public DialogResult Show(string text)
        {
            return EnumDialogResult.I2W_DialogResult(System.Windows.Forms.MessageBox.Show(text));
        }

        #endregion Implementación de IBox


    }
}
