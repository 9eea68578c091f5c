	#region Usings
	
	
	#endregion
	
namespace InterfaceEditor.Constants
{
	/// <summary>
	/// This class contains the constants for the controller of the tag type object
	/// in search object operation.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
	public class TypeObjectForSearch
	{
		#region Constants
		/// <summary>
		/// The tag type for mask code.
		/// </summary>
		public const string Code = "Code";

		/// <summary>
		/// The tag type for maks.
		/// </summary>
		public const string Mask = "Mask";

		/// <summary>
		/// The tag type for loop.
		/// </summary>
		public const string Loop = "Loop";

        /// <summary>
        /// The tag type for obj of ObjectWSList type that  contain only Fields.
        /// </summary>
        public const string Field = "Field";

        /// <summary>
        /// The tag type for obj of ObjectWSList type that  contain only Fields definition.
        /// </summary>
        public const string FieldDefinition = "FieldDefinition";

		/// <summary>
		/// The tag type for SaraGraph.
		/// </summary>
		public const string Graph = "Graph";

        /// <summary>
        /// The tag type for log graph.
        /// </summary>
        public const string LogGraph = "LogGraph";

		/// <summary>
		/// The tag type for key. Modified for searchitem terminal object.
		/// </summary>
		public const string Key = "Key";

		/// <summary>
		/// The tag type for kay combination. Modified for searchitem terminal object.
		/// </summary>
		public const string KeyCombination = "KeyCombination";

		/// <summary>
		/// The tag type for virtual key. Modified for searchitem terminal object.
		/// </summary>
		public const string VirtualKey = "VirtualKey";

		/// <summary>
		/// The tag type for property.
		/// </summary>
		public const string Property = "Property";

		/// <summary>
		/// The tag type for text message.
		/// </summary>
		public const string Text = "Text";

		/// <summary>
		/// The tag type for text message image.
		/// </summary>
		public const string TextImage = "TextImage";

        // added for external compiler 
        public const string ExCompiler = "External compiler";

        // added for custom object ULIM
        public const string uAT_Function = "Function";
        /// <summary>
        /// The ULIM tag types compare as plain text. "Function" and "Parameter" have no prefix, so
        /// a search must tell them apart from other tags that might use the same text.
        /// </summary>
        public const string uAT_Icons = "Icons";
        public const string uAT_Scheduler = "Scheduler";
        public const string uAT_Alarms = "Alarms";
        public const string uAT_Parameter = "Parameter";
		#endregion
	}
}
