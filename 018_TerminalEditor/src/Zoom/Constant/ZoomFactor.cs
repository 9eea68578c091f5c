namespace Zoom.Constant
{
    /// <summary>
    /// ZoomFactor constant notation
    /// </summary>
    public class ZoomFactor
    {
        #region Constants in the combo
		/// <summary>
		/// The value of Minus 3 for the zoom.
		/// </summary>
        public const string ZOOM_MINUS3 = "25%";

		/// <summary>
		/// The value of Minus 2 for the zoom.
		/// </summary>
        public const string ZOOM_MINUS2 = "50%";

		/// <summary>
		/// The value of Normal for the zoom.
		/// </summary>
        public const string ZOOM_NORMAL = "100%";

		/// <summary>
		/// The value of Plus 2 for the zoom.
		/// </summary>
        public const string ZOOM_PLUS2 = "200%";

		/// <summary>
		/// The value of Plus 3 for the zoom.
		/// </summary>
        public const string ZOOM_PLUS3 = "300%";
        #endregion

        /// <summary>
        /// The duration for the animate method (fit page).
        /// </summary>
        public const long DURATION_FITPAGE = 400;
    }
}
