/*
 * Holds two fixed integer codes, 1000 and 1111, as compile-time constants.
 */
namespace FenmeTo
{
    public class BETYPEID
    {
        public const int ProjectItem = 1000;
        public const int ProjectTeItem = 1111;
    }
}
