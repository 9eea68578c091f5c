// Stand-in for Crownwood DotNetMagic (a commercial docking/tab library that no registry serves):
// the Common namespace (visual styles). Plain WinForms; only the members the code calls.
namespace Crownwood.DotNetMagic.Common
{
    /// <summary>
    /// The looks the library can take; the workbench passes one as an int.
    /// </summary>
    public enum VisualStyle
    {
        IDE = 0,
        Office2007Blue = 3,
        Office2007Silver = 4,
        Office2007Black = 5,
    }

    public static class ColorHelper
    {
        /// <summary>
        /// A style number the library does not know falls back to IDE.
        /// </summary>
        public static VisualStyle ValidateStyle(VisualStyle style)
        {
            return System.Enum.IsDefined(typeof(VisualStyle), style) ? style : VisualStyle.IDE;
        }
    }
}
