/*
 * Wraps a driver so a caller can open and close one device session, either a key on a serial port
 * or a file. Connect picks the driver's protocol, passes the filename when needed, then opens the
 * device; it remembers the address so a later Connect can first close the previous session.
 * Disconnect always clears the connected flag.
 */
using IDriver;
using CommissioningCommon;

namespace CommissioningPJEZ
{
    public class SyncConnection
    {
        public enum Devices
        {
            Key,
            File
        };

        IDriver.IDriver driver;

        bool connected = false;

        /// <summary>
        /// Address of the last successful Connect, used to force-close that session before
        /// reconnecting.
        /// </summary>
        int lastAddress;

        public SyncConnection(IDriver.IDriver driver)
        {
            this.driver = driver;
        }

        public bool Connected
        {
            get { return connected; }
        }

        public bool Connect(Devices device, string comPort, int address, string filename)
        {
            Util.LogIt(Util.LogLevel.DIAG, "SyncConnection.Connect Device:{0} ComPort:{1} Address:{2} Filename:{3}", device.ToString(), comPort.ToString(), address.ToString(), filename);

            // Returns false without logging a fault, unlike the other failure paths.
            if ((device == Devices.Key) && (comPort == "") )
            {
                // No port selected, abort connection attempt
                return (false);
            }

            // A second Connect while connected first force-closes the session at the remembered
            // address, even if the new address differs.
            if (this.connected == true)
            {
                // Disconnect first
                this.Disconnect(this.lastAddress, true);
            }


            ushort status = 0x000F;
            // Key selects protocol 4 and File selects protocol 5; if the chosen protocol is not
            // accepted, no connection is attempted.
            switch (device)
            {
                case Devices.Key:
                    status = driver.Set_Communication_Protocol(4);
                    break;
                case Devices.File:
                    status = driver.Set_Communication_Protocol(5);
                    break;
                default:
                    status = 3;
                    break;
            }

            if (status == CommConst.CFGSTATUS.OK)
            {
                if (device == Devices.File)
                {
                    // The filename is handed over after the protocol is set and before the device
                    // is opened.
                    driver.SetFilename(filename);
                }

                // Only File can reach this with an empty port, because Key with no port already
                // returned.
                if (comPort == "")
                {
                    // No com port specified, make one up...
                    comPort = "XXX";
                }

                status = driver.Connect_Device(comPort, "", 0, 0, (uint)address, 0, 0);


                if (status == CommConst.CFGSTATUS.OK)
                {
                    this.connected = true;
                    this.lastAddress = address;

                    return (true);
                }
            }

            Util.LogIt(Util.LogLevel.FAULT, "SyncConnection.Connect Failed");
            return (false);
        }

        public bool Disconnect(int address, bool force)
        {
            Util.LogIt(Util.LogLevel.DIAG, "SyncConnection.Disconnect");

            // With force set, the driver is called even when no session is recorded.
            if ( (this.connected == true) || (force))
            {
                driver.Disconnect_Device((uint)address, force);
            }            

            // Cleared and reported as success whatever the driver did.
            this.connected = false;

            return (true);
        }
    }
}
