/*
 * Declares more wrapper interfaces; the empty ones have no members, so callers can only hold them
 * and pass them to other wrapper calls.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	// More interfaces of the wrapper layer, with the members its classes and callers use.

	public interface IBrush
	{
	}

	public interface IPathData
	{
		/// <summary>
		/// In GDI+ path data the two arrays run in parallel: the byte at each index in Types gives
		/// the kind of the point at that index in Points.
		/// </summary>
		IPointF[] Points { get; set; }
		byte[] Types { get; set; }
	}

	public interface IObjectCollection
	{
		int Count { get; }
		object this[int index] { get; set; }
		int Add(object item);
		void Remove(object item);
		bool Contains(object item);
		int IndexOf(object item);
		void Clear();
	}

	public interface IStatusBarPanelCollection
	{
		int Count { get; }
		IStatusBarPanel this[int index] { get; }
		int Add(IStatusBarPanel value);
		IStatusBarPanel Add(string text);
		void Remove(IStatusBarPanel value);
		void Clear();
	}

	public interface IMetafile
	{
	}

	public interface IMetafileHeader
	{
	}

	public interface IWmfPlaceableFileHeader
	{
	}

	public interface IMenu
	{
		IMenuItem[] MenuItems { get; }
	}

	public interface IContextMenu : IMenu
	{
		IControl SourceControl { get; }
	}
}
