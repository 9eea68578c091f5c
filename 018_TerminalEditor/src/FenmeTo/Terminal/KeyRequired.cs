#region Usings


#endregion

namespace FenmeTo.Terminal 
{
	/// <summary>
	///The keyRequired constant is just an enum for key constant.
	/// </summary>
	public class KeyRequired 
	{
		#region Constant

		/// <summary>
		/// Represent the DOWN key.
		/// </summary>
		public const string DOWN = "DOWN";

		/// <summary>
		/// Represent the UP key.
		/// </summary>
		public const string UP = "UP";

		/// <summary>
		/// Represent the ENTER key.
		/// </summary>
		public const string ENTER = "ENTER";

		#endregion
	}
}
