// Stand-in for ComPortUtility (the vendor's utility that lists the virtual COM ports of the
// controllers' USB adapters; no registry serves it). Only the members the code calls: the serial
// ports present on the machine, from System.IO.Ports.SerialPort.GetPortNames.
using System;
using System.Collections;
using System.IO.Ports;

namespace ComPortUtility
{
    public class COM_Port_Utility
    {
        public class VCP_info
        {
            public string VCP_name = "";
        }

        /// <summary>
        /// Where the port names come from: the machine's serial ports. A test may give its own.
        /// </summary>
        public static Func<string[]> PortNames = SerialPort.GetPortNames;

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
