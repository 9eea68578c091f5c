namespace ObjectStore.pluginbase
{
	/// <summary>
	/// IOptionsContainer Interface
	/// </summary>
	public interface IOptionsContainer
	{
		// events for the child to notify Container
		event OptionCancelHandler OptionCancel;
		/// <summary>
		/// Raised by a child page toward its container when the user applies or cancels the
		/// options.
		/// </summary>
		event OptionApplyHandler OptionApply;
	}
}
