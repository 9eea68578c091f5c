namespace GUIEngine.WorkBench.ControlContainer
{
	using System.Collections.Generic;
	
	/// <summary>
	/// The ClContextManager class holds a dictionary of ClContextItems objects. This
	/// manager class is only for administration of the object dictionaries stored in
	/// the ClContextItems objecs.
	/// </summary>
	internal class ClContextManager : Dictionary<string, ClContextItems>
    {
		/// <summary>
		/// Add a new ClContextItems object to the manager.
		/// </summary>
		public ClContextItems Add(string Name)
		{
			ClContextItems newItem;
			// An existing group is returned unchanged, so a repeated Add never replaces its items.
			newItem = Search(Name);
			
			if (newItem == null) 
			{
				base.Add(Name, new ClContextItems());				
				newItem = Search(Name);								
			}
			return newItem;
		}

		/// <summary>
		/// Search for a ClContextItems object with the given ID.
		/// </summary>
		public ClContextItems Search(string Name)
		{
			// Returns null for a missing name instead of throwing like the indexer; a null Name
			// throws in ContainsKey.
			if (ContainsKey(Name) == true)
			{
				return base[Name];
			}
			return null;
		}
	}
}
