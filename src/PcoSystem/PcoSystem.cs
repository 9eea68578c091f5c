using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace PcoSystem
{
    /// <summary>Entry point of the pCO hardware descriptions.</summary>
    public static class PcoSystem
    {
        /// <summary>The memory segments of the pCO hardware types, empty until loaded.</summary>
        public static Memory.IMemorySegment CreateMemorySegments()
        {
            return new Memory.MemorySegments();
        }
    }
}

namespace PcoSystem.Memory
{
    /// <summary>Base address and size of each memory segment of each hardware type.</summary>
    public interface IMemorySegment
    {
        /// <summary>Loads the definitions from the folder; false when it holds none.</summary>
        bool Load(string folder);
        int GetSize(string hardware, string segment);
        int GetBaseAddress(string hardware, string segment);
    }

    /// <summary>
    /// Reads MemorySegments.xml: &lt;MemorySegments&gt;&lt;Segment Hardware="PCO3" Name="T"
    /// Base="0x248000" Size="13696"/&gt;...&lt;/MemorySegments&gt; (numbers decimal or 0x-hex).
    /// An unknown hardware or segment has base and size -1.
    /// </summary>
    internal class MemorySegments : IMemorySegment
    {
        public const string FILENAME = "MemorySegments.xml";

        private XmlDocument doc;

        public bool Load(string folder)
        {
            string path = Path.Combine(folder, FILENAME);
            if (!File.Exists(path))
            {
                return false;
            }
            doc = new XmlDocument();
            doc.Load(path);
            return true;
        }

        public int GetSize(string hardware, string segment)
        {
            return Read(hardware, segment, "Size");
        }

        public int GetBaseAddress(string hardware, string segment)
        {
            return Read(hardware, segment, "Base");
        }

        private int Read(string hardware, string segment, string attribute)
        {
            if (doc == null) return -1;
            foreach (XmlElement e in doc.GetElementsByTagName("Segment"))
            {
                if (string.Equals(e.GetAttribute("Hardware"), hardware, StringComparison.OrdinalIgnoreCase) &&
                    e.GetAttribute("Name") == segment)
                {
                    string text = e.GetAttribute(attribute);
                    return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                        ? int.Parse(text.Substring(2), NumberStyles.HexNumber)
                        : int.Parse(text);
                }
            }
            return -1;
        }
    }
}
