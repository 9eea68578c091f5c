// Stand-in for ComPortUtility (the vendor's utility that lists the virtual COM ports of the
// controllers' USB adapters; no registry serves it). Only the members the code calls. The adapters
// are stand-ins too (the controllers and the key are not here): their ports are the names in
// comports.ini beside the program, one a line (';' starts a comment), read again each time the
// list is asked for, so a line added while the key-port wizard waits is the key plugged in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ComPortUtility
{
    public class COM_Port_Utility
    {
        public class VCP_info
        {
            public string VCP_name = "";
        }

        /// <summary>
        /// The settings file that lists the adapters' ports; none there: no port.
        /// </summary>
        public static string PortsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "comports.ini");

        /// <summary>
        /// Where the port names come from: the lines of PortsFile. A test may give its own.
        /// </summary>
        public static Func<string[]> PortNames = ReadPortsFile;

        private static string[] ReadPortsFile()
        {
            List<string> names = new List<string>();
            if (File.Exists(PortsFile))
                foreach (string line in File.ReadAllLines(PortsFile))
                    if (line.Trim() != "" && !line.TrimStart().StartsWith(";"))
                        names.Add(line.Trim());
            return names.ToArray();
        }

        /// <summary>
        /// The ports present, at most maxPorts of them, sorted by name.
        /// </summary>
        public void Get_Available_VCP(int maxPorts, out ArrayList ports)
        {
            string[] names = PortNames();
            Array.Sort(names, StringComparer.Ordinal);
            ports = new ArrayList();
            foreach (string name in names)
            {
                if (ports.Count >= maxPorts)
                    break;
                VCP_info info = new VCP_info();
                info.VCP_name = name;
                ports.Add(info);
            }
        }
    }
}
