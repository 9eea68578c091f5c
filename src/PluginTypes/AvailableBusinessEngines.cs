using System.Collections.Generic;

namespace PluginTypes
{
    /// <summary>
    /// The loaded business engines by name: the manifest's Name, or the engine's class name when
    /// it has no manifest.
    /// </summary>
    public class AvailableBusinessEngines : Dictionary<string, AvailableBusinessEngine>
    {
        /// <summary>
        /// An engine added again under the same name replaces the earlier one.
        /// </summary>
        public void Add(AvailableBusinessEngine oAvailableBE)
        {
            string name = oAvailableBE.InternalManifestFile != null ? oAvailableBE.InternalManifestFile.Name : oAvailableBE.Instance.GetType().Name;
            this[name] = oAvailableBE;
        }

        /// <summary>
        /// The engine of this name, or null.
        /// </summary>
        public AvailableBusinessEngine Find(string name)
        {
            AvailableBusinessEngine oAvailableBE = null;
            if (name != null)
                this.TryGetValue(name, out oAvailableBE);
            return oAvailableBE;
        }
    }
}
