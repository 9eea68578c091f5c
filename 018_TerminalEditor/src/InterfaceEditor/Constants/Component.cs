	#region Usings
	using System;
	#endregion


namespace InterfaceEditor.Constants
{
    #region ComponentName
	/// <summary> 
	///  This class contains the constants for the component name.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
    public class ComponentName
    {
        #region Constants
        /// <summary>
        /// The name of component ListView.
        /// </summary>
        public const string LISTVIEW = "ListView1";

        /// <summary>
        /// The name of the component MessageParser.
        /// </summary>
        public const string MESSAGEPARSER = "MessageParser";

        /// <summary>
        /// The name of the component PropertyGrid.
        /// </summary>
        public const string PROPERTYGRID = "PropertyGrid1";

        /// <summary>
        /// The name of the component VariableView.
        /// </summary>
        public const string VARIABLEVIEW = "VariableView";

        /// <summary>
        /// The name of the component MaskTerminalViewer.
        /// </summary>
        public const string TERMINALVIEWER = "MaskTerminalViewer";

        /// <summary>
        /// The name of the component DocumentZoomer.
        /// </summary>
        public const string DOCUMENTZOOMER = "DocumentZoomer";

        /// <summary>
        /// The name of the component Placeholder.
        /// </summary>
        public const string PLACEHOLDER = "Placeholder";

        /// <summary>
        /// The name of the component LibraryView.
        /// </summary>
        public const string LIBRARYVIEW = "LibraryView";

        /// <summary>
        /// The name of the component BuildImageList.
        /// </summary>
        public const string BUILDIMAGELIST = "BuildImageList";

        /// <summary>
        /// The name of the component CodeEditor.
        /// </summary>
        public const string CODEEDITOR = "CodeEditor";

        /// <summary>
        /// The name of the component MainBar
        /// </summary>
        public const string MAINMENU = "MainBar";

        /// <summary>
        /// The name of toolbarmain
        /// </summary>
        public const string TOOLBARMAIN = "IEToolBarMain";

        /// <summary>
        /// The name of toolbarspecialfield
        /// </summary>
        public const string TOOLBARSPECIALFIELD = "IEToolBarSpecialField";

        /// <summary>
        /// The name of the  component ComboLanguage.   
        /// </summary>
        public const string CMBLANGUAGE = "ID_CMBLANGUAGE";

        /// <summary>
        /// The name of the component Combo for the compiler.
        /// </summary>
        public const string CMBCONFIGURATIONCOMPILER = "ID_CMBCONFIGURATIONCOMPILER";

        /// <summary>
        /// The name of the toolbar for the component for the compiler.
        /// </summary>
        public const string CMBSPECIALFIELD = "ID_CMBSPECIALFIELD";

        /// <summary>
        /// The name of the toolbar for the component for the zoom
        /// </summary>
        public const string TOOLBARZOOM = "NavigateToolBar";

        /// <summary>
        /// The name of the component ID_CMB_ZOOM
        /// </summary>
        public const string CMBZOOM = "ID_CMB_ZOOM";

        #endregion
    }
    #endregion

    #region CategoryName
    /// <summary>
    /// This class contains the constants for the category names.
    /// </summary>
    /// <remarks>
    /// - This class can be modified.
    /// </remarks>
    public class CategoryName
    {
        #region Constants
        /// <summary>
        /// The section for the resources text file.
        /// </summary>
        public const String SECTION = "NameCategoryProperty";
        
        /// <summary>
        /// The name of standard category property.
        /// </summary>
        public const String STD = "Standard";
        
        /// <summary>
        /// The name of design category property.
        /// </summary>
        public const String DESIGN = "Design";
        
        /// <summary>
        /// The name of module category property.
        /// </summary>
        public const String MODULE = "Module";
        
        /// <summary>
        /// The name of appearance category property.
        /// </summary>
        public const String APPEARANCE = "Appearance";
        
        /// <summary>
        /// The name of signal category property.
        /// </summary>
        public const String SIGNAL = "Signal";
        
        /// <summary>
        /// The name of behavior category property.
        /// </summary>
        public const String BEHAVIOR = "Behavior";
        #endregion
    }
    #endregion
}
