using System;

namespace ObjectStore.pluginbase
{
	/// <summary>
	/// OptionApplyHandler Delegate
	/// </summary>
	public delegate void OptionApplyHandler(object sender);
}
