namespace TerminalEditor.Constant
{
    public class DisplayComponentParameter
    {
        /// <summary>
        /// Parameter names passed to the display components. Renaming a value breaks lookups that
        /// use the old name.
        /// </summary>
        public const string CTLTERMINALEDITOR = "CtlTerminalEditor";

        // Display
        public const string DISPLAY = "Display";

        // TouchSchema
        public const string TOUCHSCHEMA = "TouchSchema";

        // Indica la grandezza della cela del touch schema
        public const string SIZECELL = "SizeCell";

        // Testo
        public const string TEXT = "Text";

        // ParentNode
        public const string PARENTNODE = "ParentNode";

    }
}
