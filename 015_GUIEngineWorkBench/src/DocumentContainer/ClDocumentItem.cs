using System;

namespace GUIEngine.WorkBench.DocumentContainer
{
    /// <summary>
    /// Container item for use in the Workbenches documentContainer
    /// </summary>
    public class ClDocumentItem : IDocumentItem
    {
        /// <summary>
        /// Holds naming, context and visibility state for one document in the container.
        /// </summary>
        private bool visible;
        private IDocumentView document;
        private string name;
        private string text;
        private string context;
        private bool hidden;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return text; }
            set
            {
                // Text and Visible are mirrored to the attached view when one exists. Values set
                // before a view is attached are only stored and are not pushed to it later.
                text = value;
                if (document != null)
                    document.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public string Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ClDocumentItem"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
                if (document != null)
                    document.Visible = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IDocumentItem"/> is hidden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool Hidden
        {
            get
            {
                return hidden;
            }
            set
            {
                // Unlike Visible, this value is never forwarded to the document view.
                hidden = value;
            }
        }

        /// <summary>
        /// The IDocumentView Object of this item.
        /// </summary>
        public IDocumentView Document
        {
            get { return document; }
            // Assigning a view does not copy the current Text or Visible into it.
            set { document = value; }
        }
    }
}
