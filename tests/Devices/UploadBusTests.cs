/*
 * Runs FWULibWrapper.Wrapper through a firmware upload on a bus of three nodes. A firmware file is
 * written to a scratch folder, its header and compatible versions are read, the bus is scanned
 * through a registered callback, chosen nodes are added, and the upload is started and polled
 * through the service status. A second scan then verifies the result. Scan resets the shared
 * dictionary and event, so each scan waits for three fresh reports.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using FWULibWrapper;
using Xunit;

namespace Tests.Devices
{
    /// <summary>
    /// 016's FWULibWrapper.Wrapper against the firmware-upload bus stand-in (stubs/FwuLibBus), whose
    /// fwulib.ini beside it puts nodes 1 and 2 (firmware 205, hardware 150) and 5 (204, 151) on the bus.
    /// </summary>
    public class UploadBusTests : IDisposable
    {
        private readonly string temp = Path.Combine(Path.GetTempPath(), "fwubus-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Node reports are keyed by lan_addr, so a node reported twice overwrites its entry
        /// instead of counting again.
        /// </summary>
        private readonly ConcurrentDictionary<uint, node_info> found = new ConcurrentDictionary<uint, node_info>();
        private readonly ManualResetEventSlim allFound = new ManualResetEventSlim();
        /// <summary>
        /// The delegate is held in a field and kept alive in Dispose until after it is
        /// unregistered, so it is not collected while the library can still call it.
        /// </summary>
        private readonly new_device_callback callback;

        public UploadBusTests()
        {
            NativeStandIns.Load();
            Directory.CreateDirectory(temp);
            callback = info =>
            {
                found[info.lan_addr] = info;
                // Three is the number of nodes on the bus: 1, 2 and 5.
                if (found.Count == 3)
                    allFound.Set();
            };
        }

        public void Dispose()
        {
            Wrapper.Set_NewDeviceFound(null);
            Wrapper.Disconnect_Device();
            GC.KeepAlive(callback);
            Directory.Delete(temp, true);
        }

        private string FirmwareFile()
        {
            // The header gives firmware 206, two hardware types with descriptions, and "from"
            // lines for 204 and 205, which GetCompatibility returns below.
            StringBuilder text = new StringBuilder("FWU FIRMWARE\nfw=206\nhw=150,MPXPRO full\nhw=151,MPXPRO light\nfrom=204\nfrom=205\n");
            // Then come 1000 data lines at addresses 16 apart (0000, 0010, up to 3E70).
            for (int i = 0; i < 1000; i++)
                text.AppendFormat("S113{0:X4}00000000000000000000000000000000EC\n", i * 16);
            string path = Path.Combine(temp, "mpxpro_206.fwp");
            File.WriteAllText(path, text.ToString());
            return path;
        }

        private void Connect(string firmware)
        {
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Connect_Device("COM3"));
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Set_FW_filename(firmware));
            // The port, firmware file and protocol are set in this order before any scan.
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Set_Communication_Protocol(PROTOCOLS.SERIAL_RS485_MPXPRO));
        }

        private void Scan()
        {
            found.Clear();
            // Clearing the reports and the event stops the verify scan from passing on the first
            // scan's entries.
            allFound.Reset();
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Set_NewDeviceFound(callback));
            // The scan keeps running after RAW_STARTED returns; nodes arrive through the callback,
            // with 60 s allowed for all three.
            Assert.Equal(RAW_ERRORS.RAW_STARTED, Wrapper.Start_Scan());
            Assert.True(allFound.Wait(TimeSpan.FromSeconds(60)));
        }

        [Fact]
        public void ScanUploadAndVerifyShowTheNewFirmware()
        {
            string firmware = FirmwareFile();
            fw_info info = new fw_info();
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Get_FW_info(firmware, ref info));
            Assert.Equal(206u, info.fw_version);
            Assert.Equal(2u, info.nHwTypes);
            // Beside the two types named, the third slot of hw_types stays 0.
            Assert.Equal(new uint[] { 150, 151, 0 }, info.hw_types);
            Assert.Equal("MPXPRO light", info.description2);

            Connect(firmware);
            int fw;
            var compatible = new List<int>();
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.GetCompatibility(true, out fw));
            compatible.Add(fw);
            while (Wrapper.GetCompatibility(false, out fw) == RAW_ERRORS.RAW_OK)
                compatible.Add(fw);
            // GetCompatibility(true) gives the first compatible version and false gives the next,
            // until it stops returning RAW_OK.
            Assert.Equal(new[] { 204, 205 }, compatible);

            Scan();
            Assert.Equal(205u, found[1].fw_version);
            Assert.Equal(150u, found[1].hw_type);
            Assert.Equal(204u, found[5].fw_version);
            Assert.Equal(151u, found[5].hw_type);
            node_info node;
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Get_Node_info(2, out node));
            Assert.Equal(205u, node.fw_version);

            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Add_Device(1));
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Add_Device(5));
            // Node 9 is not on the bus, so adding it fails.
            Assert.Equal(RAW_ERRORS.RAW_ERROR, Wrapper.Add_Device(9));
            Assert.Equal(RAW_ERRORS.RAW_STARTED, Wrapper.Upload_FW(null));

            // Progress runs up through the service status until the upload reports OK.
            var seen = new List<ushort>();
            RESULTS result = RESULTS.UNKNOWN;
            SERVICE_IDS service = SERVICE_IDS.SERVICE_UNKNOWN;
            // Polls the service status until it leaves RETVAL_DLL_BUSY, keeping each percentage
            // seen, for up to 120 s.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                ushort percent;
                Wrapper.Get_ServiceStatus(out result, out service, out percent);
                seen.Add(percent);
                return result != RESULTS.RETVAL_DLL_BUSY;
            }, TimeSpan.FromSeconds(120)));
            Assert.Equal(RESULTS.RETVAL_OK, result);
            Assert.Equal(SERVICE_IDS.UPLOAD_FW, service);
            Assert.Contains(seen, p => p < 100);
            Assert.Equal(100, seen[seen.Count - 1]);
            for (int i = 1; i < seen.Count; i++)
                Assert.True(seen[i] >= seen[i - 1]);

            // The verify scan finds the new firmware on the nodes that were updated, and only there.
            Scan();
            Assert.Equal(206u, found[1].fw_version);
            Assert.Equal(206u, found[5].fw_version);
            // Node 2 was not added and keeps 205.
            Assert.Equal(205u, found[2].fw_version);
        }

        [Fact]
        public void FileThatIsNoFirmwareIsRefused()
        {
            string notFirmware = Path.Combine(temp, "readme.txt");
            File.WriteAllText(notFirmware, "fw=206\nhw=150\n");
            fw_info info = new fw_info();
            // Text with only fw and hw lines is not accepted as firmware, and the service status
            // records BAD_FILE_FORMAT.
            Assert.Equal(RAW_ERRORS.RAW_ERROR, Wrapper.Get_FW_info(notFirmware, ref info));
            RESULTS result;
            SERVICE_IDS service;
            ushort percent;
            Wrapper.Get_ServiceStatus(out result, out service, out percent);
            Assert.Equal(RESULTS.BAD_FILE_FORMAT, result);

            Connect(notFirmware);
            Scan();
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Add_Device(2));
            // A scan still finds node 2 with this file set, but the upload is refused at once and
            // node 2 keeps firmware 205.
            Assert.Equal(RAW_ERRORS.RAW_ERROR, Wrapper.Upload_FW(null));
            Wrapper.Get_ServiceStatus(out result, out service, out percent);
            Assert.Equal(RESULTS.BAD_FILE_FORMAT, result);
            node_info node;
            Assert.Equal(RAW_ERRORS.RAW_OK, Wrapper.Get_Node_info(2, out node));
            Assert.Equal(205u, node.fw_version);
        }
    }
}
