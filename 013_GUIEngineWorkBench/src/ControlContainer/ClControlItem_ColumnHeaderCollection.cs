/*
 * Adapts a ListView's column collection to IControlItem_ColumnHeaderCollection by passing each add
 * to the collection given to the constructor. The base class is built over the same owner
 * ListView.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	using System.Windows.Forms;

	public class ClControlItem_ColumnHeaderCollection : System.Windows.Forms.ListView.ColumnHeaderCollection, IControlItem_ColumnHeaderCollection
	{
		private System.Windows.Forms.ListView.ColumnHeaderCollection internalCollection;
		public ClControlItem_ColumnHeaderCollection(System.Windows.Forms.ListView.ColumnHeaderCollection columnCollection, System.Windows.Forms.ListView owner)
			: base(owner)
		{
			internalCollection = columnCollection;
		}

		#region IControlItem_ColumnHeaderCollection Members

		/// <summary>
		/// Creates the column in the wrapped collection and returns a new wrapper around it, whose
		/// interface members then act on that column.
		/// </summary>
		public IControlItem_ColumnHeader Add(string title, int width, HorizontalAlignment TextAlignment)
		{
			ClControlItem_ColumnHeader clHeader = new ClControlItem_ColumnHeader(internalCollection.Add(title, width, EnumTranslation.W2I_HorizontalAlignment(TextAlignment)));
			return clHeader;
		}

		public int Add(IControlItem_ColumnHeader ch)
		{
			return internalCollection.Add(ch as ColumnHeader);
		}

		/// <summary>
		/// Hides the inherited Add(object). Anything not implementing IControlItem_ColumnHeader is
		/// refused with -1 instead of being added.
		/// </summary>
		public new int Add(object obj)
		{
			if (obj is IControlItem_ColumnHeader)
			{
				return internalCollection.Add(obj as ColumnHeader);
			}
			else
			{
				return -1;
			}
		}
		#endregion

	}
}
