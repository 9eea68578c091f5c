using System;

namespace ObjectStore.pluginbase
{
    /// <summary>
    /// A manifest's reference to another extension: its name, kind and the least version needed.
    /// </summary>
    public class ReferenceFile
    {
        private string name = String.Empty;
        private ETypeReference typeReference = ETypeReference.Plugin;
        private System.Version version = new System.Version("0.0.0.0");

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ETypeReference TypeReference
        {
            get { return typeReference; }
            set { typeReference = value; }
        }

        public System.Version Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
