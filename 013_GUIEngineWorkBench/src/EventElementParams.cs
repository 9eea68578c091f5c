using System;
using System.Collections.Generic;
using GUIEngine.WorkBench;

namespace GUIEngine.WorkBench
{
	/// <summary>
	/// Descripción breve de ClEventElementParams.
	/// </summary>
	public class EventElementParams: Dictionary <string, Object> , IEventElementParams
	{
		/// <summary>
		/// A string-keyed bag of event values; keys follow Dictionary rules, so they are
		/// case-sensitive and unique.
		/// </summary>
		public EventElementParams()
		{
		}
    }
}
