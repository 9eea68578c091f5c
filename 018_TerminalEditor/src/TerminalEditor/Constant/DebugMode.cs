namespace TerminalEditor.Constant 
{
	/// <summary>
	/// In this file there is the control about debug mode.
	/// If the debug mode can be used, insert this constant at "true".
	/// </summary>
	public class DebugMode 
	{
		#region Constants
		/// <summary>
		/// Use this constant to show the exception inBuldDocument.
		/// If the Debug Mode is "true" the exception is throwed.
		/// </summary>
		public const bool DEBUGMODE=false;
		#endregion
	}
}
