/*
 * Pairs a title token with a text token under a shared XMLLOAD prefix, one pair per case; the
 * class holds only constants and no logic.
 */
#region Usings

using InterfaceEditorUtil;


#endregion

namespace TerminalEditor.Constant
{
    public class Xml
    {
        /// <summary>
        /// Each value is a percent-wrapped SECTION.KEY token rather than display text, so a rename
        /// must keep the title and text of a pair in step.
        /// </summary>
        public const string MALFORMED_XSD_TITLE = "%XMLLOAD.MALFORMED_XSD_title%";
        public const string MALFORMED_XSD_TEXT = "%XMLLOAD.MALFORMED_XSD_text%";

        public const string MALFORMEDCFG_TITLE = "%XMLLOAD.MALFORMEDCFG_title%";
        public const string MALFORMEDCFG_TEXT = "%XMLLOAD.MALFORMEDCFG_text%";

        public const string MALFORMED_TITLE = "%XMLLOAD.MALFORMED_title%";
        public const string MALFORMED_TEXT = "%XMLLOAD.MALFORMED_text%";

        public const string MISSINGLIB_TITLE = "%XMLLOAD.MISSINGLIB_title%";
        public const string MISSINGLIB_TEXT = "%XMLLOAD.MISSINGLIB_text%";

        /// <summary>
        /// Adding a new case needs both a _TITLE and a _TEXT constant.
        /// </summary>
        public const string MISSINGSITE_TITLE = "%XMLLOAD.MISSINGSITE_title%";
        public const string MISSINGSITE_TEXT = "%XMLLOAD.MISSINGSITE_text%";

        public const string MISSINGDIC_TITLE = "%XMLLOAD.MISSINGDIC_title%";
        public const string MISSINGDIC_TEXT = "%XMLLOAD.MISSINGDIC_text%";
    }
}
