#region Usings
#endregion

namespace InterfaceEditor.Constants
{
	/// <summary> 
	/// This class contains the constants for the properties of grid size.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
	public class GridSize
	{
		#region Constants
		/// <summary>
		/// The default height of the grid size.
		/// </summary>
        public const int Height = 190;

        /// <summary>
        /// The default of height for the grid size, when is in collapse mode.
        /// </summary>
        public const int MinimizeHeight = 90;

		/// <summary>
		/// The default width of the grid size.
		/// </summary>
		public const int Width = 250;

		/// <summary>
		/// The default space between the grid size and the area of interface.
		/// </summary>
		public const int Space = 5;
		#endregion
	}
}
