using System.Collections.Generic;

namespace ObjectStore.pluginbase
{
    /// <summary>
    /// The manifests known to the application.
    /// </summary>
    public class CollectionManifestFile : List<ManifestFile>
    {
    }
}
