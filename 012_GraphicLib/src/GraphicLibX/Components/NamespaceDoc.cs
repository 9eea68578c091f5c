namespace GraphicLibX.Components
{
	/// <summary>
	/// GrapicLibX Control library and components used by GraphicLib to increase functionality
	/// </summary>
	public class NamespaceDoc {}
}
