/*
 * Defines a single string constant, PROPERTYGRID, whose value is PropertyGrid1.
 */
namespace TerminalEditor.Constant
{
    public class ComponentName
    {
        public const string PROPERTYGRID = "PropertyGrid1";
    }
}
