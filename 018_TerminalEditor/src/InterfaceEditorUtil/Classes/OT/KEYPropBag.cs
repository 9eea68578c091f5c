	#region Usings
	
	using System;
	
	#endregion
	
using InterfaceEditorUtil;
	
namespace InterfaceEditorUtil.Classes.OT
{
	/// <summary> 
	/// This class contains the constants of the properties.
	/// All the categories has a string constant, that is the id of the category,
	/// and others constants for the description and the help.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
	public class KEYPropBag
	{
        #region Constants
		/// <summary>
		/// The section
		/// </summary>
        public const string SECTION = "PropertyName";

        /// <summary>
        /// The section for the help
        /// </summary>
        public const string SECTIONHELP = "PropertyDesc";

        // name and var
		/// <summary>
		/// The id of category for the name
		/// </summary>
		public const string Name = "Name";

		/// <summary>
		/// The id of category for variable
		/// </summary>
		public const string Variable = "Variable";

        /// <summary>
        /// The id of category for simulation value of the field
        /// </summary>
        public const string Value = "Value";

        // location
		/// <summary>
		/// The id of category for bitmap
		/// </summary>
		public const string Bitmap = "Bitmap";

		/// <summary>
		/// The id of category for listusettxt
		/// </summary>
		public const string ListUsetTxt = "ListUseTXT";

		/// <summary>
		/// The id of category for limit
		/// </summary>
		public const string FieldLimit = "FieldLimit";

		/// <summary>
		/// The id of category for location
		/// </summary>
		public const string Location = "Location";

		/// <summary>
		/// The id of category for x
		/// </summary>
		public const string X = "X";

		/// <summary>
		/// The id of category for y
		/// </summary>
		public const string Y = "Y";

		/// <summary>
		/// The id of category for width
		/// </summary>
		public const string Width = "Width";

		/// <summary>
		/// The id of category for size
		/// </summary>
		public const string Size = "Size";

		/// <summary>
		/// The id of category for font
		/// </summary>
		public const string Font = "Font";

		/// <summary>
		/// The id of category for text
		/// </summary>
		public const string Text = "Text";

		/// <summary>
		/// The id of category for attibute
		/// </summary>
		public const string Attribute = "Attribute";

		/// <summary>
		/// The id of category for background
		/// </summary>
		public const string BackGround = "BackGround";

		/// <summary>
		/// The id of foreground
		/// </summary>
		public const string ForeGround = "ForeGround";

		/// <summary>
		/// The id of category for field format (input, output)
		/// </summary>
		public const string Format="Format";

		/// <summary>
		/// The id of category for enable
		/// </summary>
		public const string Enable = "Enable";

		/// <summary>
		/// The id of category for assset bool
		/// </summary>
		public const string AssBool = "AssBool";

        /// <summary>
        /// The id of category for assset int
        /// </summary>
        public const string AssInt = "AssInt";

		/// <summary>
		/// The id of category for pathdisable
		/// </summary>
		public const string PathDisable = "PathDisable";

		/// <summary>
		/// The id of category for unsigned
		/// </summary>
		public const string Unsigned = "Unsigned";

		/// <summary>
		/// The id of category for direction
		/// </summary>
		public const string Direction = "Direction";

		/// <summary>
		/// The id of category for datatype
		/// </summary>
		public const string DataType = "DataType";

		/// <summary>
		/// The id of category for template
		/// </summary>
		public const string Template = "Template";

		/// <summary>
		/// The id of category for maxvalue
		/// </summary>
		public const string Maxvalue = "Maxvalue";

		/// <summary>
		/// The id of category for minvalue
		/// </summary>
		public const string Minvalue = "Minvalue";

		/// <summary>
		/// The id of category for simulationvalue
		/// </summary>
		public const string SimulationValue = "SimulationValue";

        // dimension
		/// <summary>
		/// The id of category for bordercolr
		/// </summary>
		public const string BorderColor = "BorderColor";

		/// <summary>
		/// The id of category for startpoint
		/// </summary>
		public const string StartPoint = "StartPoint";

		/// <summary>
		/// The id of category for endpoint
		/// </summary>
		public const string EndPoint = "EndPoint";
		
		/// <summary>
		/// The id of category for color
		/// </summary>
		public const string Color = "Color";

		/// <summary>
		/// The id of category for height
		/// </summary>
		public const string Height = "Height";
		
		/// <summary>
		/// The id of category for animation
		/// </summary>
		public const string Animation = "Animation";
		
		/// <summary>
		/// The id of category for graph
		/// </summary>
		public const string GraphSchema = "GraphSchema";
				
		/// <summary>
		/// The id of category for listx
		/// </summary>
		public const string ListX = "ListX";
		
		/// <summary>
		/// The id of category for listy
		/// </summary>
		public const string ListY = "ListY";
		
		/// <summary>
		/// The id of category for variable1
		/// </summary>
		public const string Variable1 = "Variable1";
		
		/// <summary>
		/// The id of category for variable2
		/// </summary>
		public const string Variable2 = "Variable2";

		/// <summary>
		/// The id of category for the lenght
		/// </summary>
		public const string Lenght = "Lenght";

		/// <summary>
		/// The id of category for text image | TextFactor Property.
		/// </summary>
		public const string TextImage_TextFactor = "TextImage_TextFactor";

		/// <summary>
		/// The id of category for text image | Proportional Char Width.
		/// </summary>
		public const string TextImage_ProportionalCharWidth = "TextImage_ProportionalCharWidth";

		#endregion
    }
}
