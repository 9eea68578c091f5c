/*
 * Three integer grid settings: height and width both 10, spacing 5.
 */
namespace TerminalEditor.Constant
{
    public class GridSize
    {
        public const int Height = 10;
        public const int Width = 10;
        public const int Spacing = 5;
    }
}
