namespace ObjectStore.ZipLibraryCreator
{
    /// <summary>
    /// What a library header says of one element zip: where it is filed (category and
    /// sub-category) and its Item attributes (Description = Title, GUID, Type, Name). Type "ATOM"
    /// puts the element under Atom/, any other under Macroblock/.
    /// </summary>
    public class EntityInfo
    {
        private string categoryName;
        private string subCategoryName;
        private string title;
        private string guid;
        private string type;
        private string name;

        public string CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }

        public string SubCategoryName
        {
            get { return subCategoryName; }
            set { subCategoryName = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
