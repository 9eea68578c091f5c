namespace FenmeTo.Grt 
{
	/// <summary>
	/// The file extensions of the graphic resources.
	/// </summary>
	public class GRRES_TYPES
	{
		#region Constants. Images and Areas
		/// <summary>
		/// Images file extension.
		/// </summary>
		public const string IMAGE_EXT = "BMP";
		
		/// <summary>
		/// Animations file extension.
		/// </summary>
		public const string ANIMATION_EXT = "ANC";
		
		/// <summary>
		/// Areas file extension.
		/// </summary>
		public const string AREA_EXT = "TKS";
		#endregion
	
		#region Constants. Graphics
		/// <summary>
		/// Graph file extension.
		/// </summary>
		public const string GRAPH_EXT = "GRS";
		#endregion
	
		#region Constants. Fonts
		/// <summary>
		/// Font file extension.
		/// </summary>
		public const string FONT_EXT = "CFM";
		
		/// <summary>
		/// Font file extension.
		/// </summary>
		public const string FONT1_EXT = "FONT";
		
		/// <summary>
		/// Font file extension.
		/// </summary>
		public const string FW_EXT = "FWC";
		#endregion
	}
}
