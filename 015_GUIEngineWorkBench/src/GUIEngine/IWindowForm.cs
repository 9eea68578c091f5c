/*
 * Exposes an underlying window form as an untyped object.
 */
namespace GUIEngine
{
    public interface IWindowForm
    {
        object WindowForm { get; }
    }
}
