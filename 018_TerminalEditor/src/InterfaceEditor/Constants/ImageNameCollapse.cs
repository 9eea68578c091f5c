#region Usings
#endregion

namespace InterfaceEditor.Constants
{
	/// <summary> 
	/// This class contains the constants for the script.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
	public class ImageNameCollapse
	{
        #region Constants
		/// <summary>
		/// The expand image.
		/// </summary>
        public const string PLUS = "plusbottom";

        /// <summary>
        /// The collapse image.
        /// </summary>
        public const string MINUS = "minusbottom";

        /// <summary>
        /// The expand image (white).
        /// </summary>
        public const string PLUSWHITE = "plusbottomwhite";

        /// <summary>
        /// The collpase image (white).
        /// </summary>
        public const string MINUSWHITE = "minusbottomwhite";
		#endregion
	}
}
