using System;

namespace ObjectStore.pluginbase
{
	/// <summary>
	/// OptionCancelHandler Delegate
	/// </summary>
	public delegate void OptionCancelHandler(object sender);
}
