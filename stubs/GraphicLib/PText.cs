// Stand-in for the text node of the zoomable scene-graph library that GraphicLib (012) builds on (no
// registry serves it), written from 012's calls (ToolTipNode, PTextEditor's character cells): a
// node that draws one string in a font and sizes its bounds to the string's measured size.
using System;
using System.Drawing;
using System.Runtime.Serialization;
using GraphicLib.Util;

namespace GraphicLib.Nodes
{
    [Serializable]
    public class PText : PNode
    {
        public static Font DEFAULT_FONT = new Font("Arial", 12);
        private static Graphics MEASURE = Graphics.FromImage(new Bitmap(1, 1));

        private string text = "";
        private Font font = DEFAULT_FONT;
        [NonSerialized]
        private Brush textBrush = Brushes.Black;
        private int indexChar;

        public PText()
        {
        }

        public PText(string text, Font font)
        {
            this.font = font;
            Text = text;
        }

        protected PText(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            textBrush = Brushes.Black;
        }

        public virtual string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                FitBoundsToText();
            }
        }

        public virtual Font Font
        {
            get { return font; }
            set
            {
                font = value ?? DEFAULT_FONT;
                FitBoundsToText();
            }
        }

        public Brush TextBrush
        {
            get { return textBrush; }
            set
            {
                textBrush = value;
                InvalidatePaint();
            }
        }

        /// <summary>The position of this cell's character in the editor's text.</summary>
        public int IndexChar
        {
            get { return indexChar; }
            set { indexChar = value; }
        }

        private void FitBoundsToText()
        {
            SizeF size = text.Length == 0 ? new SizeF(0, font.GetHeight()) : MEASURE.MeasureString(text, font);
            if (!SetBounds(X, Y, size.Width, size.Height))
                InvalidatePaint();
        }

        protected override void Paint(PPaintContext paintContext)
        {
            base.Paint(paintContext);
            if (textBrush != null && text.Length > 0)
                paintContext.Graphics.DrawString(text, font, textBrush, X, Y);
        }

        protected override string ParamString
        {
            get { return "text=" + text + ",font=" + font + "," + base.ParamString; }
        }
    }
}
