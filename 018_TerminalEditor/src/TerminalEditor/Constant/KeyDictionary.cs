/*
 * String keys for dialog, toolbar, layout and message texts, kept as constants so callers share
 * one spelling. Most values are identical to their constant names in upper case, so a key can
 * usually be read straight off the name, but not for all of them. As const strings, their values
 * are copied into each assembly that uses them.
 */
namespace TerminalEditor.Constant
{
    public class KeyDictionary
    {
        public const string DIALOG = "DIALOG";
        public const string DIALOGFILTER = "DIALOGFILTER";
        public const string DIALOGOPENTITLE = "DIALOGOPENTITLE";
        public const string DIALOGSAVETITLE = "DIALOGSAVETITLE";
        public const string DIALOGERRORTITLE = "DIALOGERRORTITLE";
        public const string DIALOGERROR_OUTAREA = "DIALOGERROR_OUTAREA";
        public const string DIALOGERROR_ERROR_SAVE = "DIALOGERROR_ERROR_SAVE";
        public const string TOOLBAR_TXT = "TOOLBAR_TXT";
        public const string TOOLBAR_TOOLTIP = "TOOLBAR_TOOLTIP";
        public const string NEWLAYOUT = "NEWLAYOUT";
        public const string DELETELAYOUT = "DELETELAYOUT";
        public const string LAYOUT = "LAYOUT";
        public const string NEW = "NEW";
        public const string STDNEWNAME = "STDNEWNAME";
        public const string MESSAGECONFIRM = "MESSAGECONFIRM";
        /// <summary>
        /// These four values use mixed case and differ from their constant names, so code that
        /// assumes each key equals its name in upper case would miss them.
        /// </summary>
        public const string CONFIRMDELETELAYOUT_TEXT = "ConfirmDeleteLayout_text";
        public const string CONFIRMDELETELAYOUT_TITLE = "ConfirmDeleteLayout_title";
        public const string ERRORINFO = "ERRORINFO";
        public const string NAMELAYOUTDUPLICATE_TEXT = "NameLayoutDuplicate_text";
        public const string NAMELAYOUTDUPLICATE_TITLE = "NameLayoutDuplicate_title";
    }
}
