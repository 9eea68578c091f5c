/*
 * Five font names used by the terminal display, all lower-case and sharing one prefix; text
 * compared with them must match exactly.
 */
namespace TerminalEditor.Constant
{
    public class FontNameDisplay
    {
        public const string PRIBERO_PST = "pribero_pst";
        public const string PRIBERO_TERM = "pribero_term";
        public const string PRIBERO_TERM_EAST = "pribero_term_east";
        public const string PRIBERO_TERM_INT = "pribero_term_int";
        public const string PRIBERO_TERM_STD = "pribero_term_std";
    }
}
