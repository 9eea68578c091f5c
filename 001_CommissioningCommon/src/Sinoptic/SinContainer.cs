using System.Collections.Generic;

namespace CommissioningCommon.Sinoptic
{
	/// <summary>
	/// The content of a synoptic file: its groups by name, in the file's order.
	/// </summary>
	public class SinContainer
	{
		public Dictionary<string, SinGroup> Groups { get; } = new Dictionary<string, SinGroup>();
	}

	/// <summary>
	/// One group of a synoptic: the items drawn on the picture and the alarm variables shown beside
	/// it, each by name.
	/// </summary>
	public class SinGroup
	{
		public string Name { get; set; } = "";
		/// <summary>Picture file drawn behind the items (relative to the synoptic file).</summary>
		public string Background { get; set; } = "";
		public Dictionary<string, SinItem> Items { get; } = new Dictionary<string, SinItem>();
		/// <summary>Alarm variables by variable name.</summary>
		public Dictionary<string, SinAlarm> Alarms { get; } = new Dictionary<string, SinAlarm>();
	}

	/// <summary>
	/// An alarm of a group: a variable whose value other than 0 means the alarm is on, and the text shown then.
	/// </summary>
	public class SinAlarm
	{
		public string AlarmVarName { get; set; } = "";
		public string AlarmText { get; set; } = "";
	}
}
