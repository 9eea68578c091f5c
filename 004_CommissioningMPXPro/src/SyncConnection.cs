/*
 * Opens and closes a device connection through a shared driver, tracking whether it is connected
 * and at which address. Connect first drops any open connection. It then sets the driver's
 * protocol and source type for the chosen device, and for a file also its filename. Finally it
 * calls the driver's connect with the port and address. Disconnect asks the driver to close and
 * clears the connected flag.
 */
using System;
using IConfSys;
using CommissioningCommon;

namespace CommissioningMPXPro
{
    public class SyncConnection
    {
        public enum Devices
        {
            Key,
            DeviceRS485,
            DeviceTLan,
            File,
        }

        IDriver.IDriver driver;
        bool connected;
        /// <summary>
        /// Address of the last successful Connect, used to force-close that link before a new one
        /// is opened.
        /// </summary>
        int lastAddress;

        public SyncConnection(IDriver.IDriver driver)
        {
            this.driver = driver;
        }

        public bool Connected { get { return connected; } }

        public bool Connect(Devices device, string comPort, int address, string filename)
        {
            Util.LogIt(Util.LogLevel.Info, "SyncConnection.Connect Device:{0} ComPort:{1} Address:{2} Filename:{3}", device.ToString(), comPort.ToString(), address.ToString(), filename);

            // Only File may come with an empty port; the other devices fail at once, without the
            // failure log.
            if ((device == Devices.Key ||
                device == Devices.DeviceRS485 ||
                device == Devices.DeviceTLan)
                && comPort == "")
            {
                return false;
            }

            // Closes with the previous address, not the new one.
            if (connected)
                Disconnect(lastAddress, true);

            // Each driver call runs only after the one before returned ERR_NONE, so the first
            // error code is what reaches the check below.
            UInt16 result;
            switch (device)
            {
                case Devices.Key:
                    result = driver.Set_Communication_Protocol(Communication_Protocol.LOCAL);
                    if (result == Error.ERR_NONE)
                        result = driver.SetSourceType(Communication_Source.COM);
                    break;

                case Devices.File:
                    result = driver.Set_Communication_Protocol(Communication_Protocol.LOCAL);
                    if (result == Error.ERR_NONE)
                        result = driver.SetSourceType(Communication_Source.FILE);
                    break;

                case Devices.DeviceRS485:
                    result = driver.Set_Communication_Protocol(Communication_Protocol.CPM);
                    if (result == Error.ERR_NONE)
                        result = driver.SetSourceType(Communication_Source.FILE);
                    break;

                case Devices.DeviceTLan:
                    result = driver.Set_Communication_Protocol(Communication_Protocol.CPM);
                    if (result == Error.ERR_NONE)
                        result = driver.SetSourceType(Communication_Source.COM);
                    break;

                default:
                    result = Error.ERR_INVALID_INPUT;
                    break;
            }

            if (result == Error.ERR_NONE)
            {
                if (device == Devices.File)
                    driver.SetFilename(filename);

                // Only File can reach here with an empty port, which is replaced by a placeholder
                // name.
                if (comPort == "")
                    comPort = "XXX";

                result = driver.Connect_Device(comPort, "", 0, 0, (UInt32)address, 0, 0);
                if (result == Error.ERR_NONE)
                {
                    connected = true;
                    lastAddress = address;
                    return true;
                }
            }
            Util.LogIt(Util.LogLevel.Error, "SyncConnection.Connect Failed");
            return false;
        }

        public bool Disconnect(int address, bool force)
        {
            Util.LogIt(Util.LogLevel.Info, "SyncConnection.Disconnect");
            // Force calls the driver even when no connection is recorded; the flag is cleared and
            // true is returned either way.
            if (connected || force)
                driver.Disconnect_Device((UInt32)address, force);
            connected = false;
            return true;
        }

    }
}
