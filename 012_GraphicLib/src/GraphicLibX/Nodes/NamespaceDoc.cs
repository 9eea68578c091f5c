namespace GraphicLibX.Nodes
{
	/// <summary>
	/// Summary description for NamespaceDoc.
	/// </summary>
	public class NamespaceDoc
	{
		/// <summary>
		/// Holds namespace documentation only; the constructor does nothing.
		/// </summary>
		public NamespaceDoc()
		{
		}
	}
}
