using System.Collections.Generic;

namespace GUIEngine.WorkBench
{
	/// <summary>
	/// The named values that come with an event (keys such as "ID", "NAME", "ITEM").
	/// </summary>
	public interface IEventElementParams : IDictionary<string, object>
	{
	}
}
