using BusinessEngine;
using ObjectStore.pluginbase;

namespace PluginTypes
{
    /// <summary>
    /// A business engine the executor has loaded: the assembly it came from, the engine and the
    /// manifest that named it (null for an engine found by scanning the program's folder).
    /// </summary>
    public class AvailableBusinessEngine
    {
        public string AssemblyPath;
        public IBusinessEngine Instance;
        public ManifestFile InternalManifestFile;
    }
}
