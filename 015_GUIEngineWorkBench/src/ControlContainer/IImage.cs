namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Engine-neutral image: InternalObject is the native image it wraps.
	/// </summary>
	public interface IImage
	{
		object InternalObject { get; }
	}
}
