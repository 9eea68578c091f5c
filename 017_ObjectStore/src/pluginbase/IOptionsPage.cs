namespace ObjectStore.pluginbase
{
	/// <summary>
	/// Raised by an options page, with itself as sender, when its values change.
	/// </summary>
	public delegate void OptionModifyHandler(object sender);
	
	/// <summary>
	/// IOptionsPage interface
	/// </summary>
	public interface IOptionsPage
	{
		event OptionModifyHandler OptionModify;

		/// <summary>
		/// Write-only, so a page can raise OptionApply or OptionCancel on its container but cannot
		/// hand the container on.
		/// </summary>
		IOptionsContainer Container
		{
			set;
		}
		// used to set/show the Context of the menu
		string Context
		{
			get;set;
		}

		/// <summary>
		/// Label shown with Context; both can be read and replaced by the host.
		/// </summary>
		string Contextlabel
		{
			get;set;
		}
		// Reset the default values of the control
		void ResetDefaultValues();
		// returns whether the default values can be resetted
		bool AllowResetDefaultValues
		{
			// Should be checked before ResetDefaultValues is called.
			get;
		}
	
		
	}
	
}
