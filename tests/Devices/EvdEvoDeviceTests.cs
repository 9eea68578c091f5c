using System;
using System.IO;
using CommissioningCommon;
using Xunit;

namespace Tests.Devices
{
    /// <summary>
    /// 006's Driver against the EVD evolution stand-in (stubs/DriverEvdEvoDevice): RS485, tLAN and
    /// the model file as the device, as 002 reaches them.
    /// </summary>
    public class EvdEvoDeviceTests : DeviceTestBase
    {
        public EvdEvoDeviceTests()
            : base(() => new DriverEvdEvo.Driver())
        {
        }

        [Fact]
        public void TlanLinkComesAndGoesThroughTheCallback()
        {
            Assert.Equal(0, driver.Set_Communication_Protocol(7));
            Assert.Equal(0, driver.Connect_Device("COM4", "", 0, 0, 1, 0, 0));
            Assert.True(online.Wait(TimeSpan.FromSeconds(30)));
            uint v;
            Assert.Equal(0, driver.Set_VariableEx(3, 4, 4, 8, false, 0x9));
            Assert.Equal(0, driver.Get_VariableEx(3, 8, 0, 8, false, out v));
            Assert.Equal(0x90u, v);
            driver.Disconnect_Device(1, false);
            Assert.True(offline.Wait(TimeSpan.FromSeconds(30)));

            // RS485 reaches the same device; the family has no programming key.
            Assert.Equal(0, driver.Set_Communication_Protocol(1));
            Assert.Equal(0, driver.Connect_Device("COM4", "", 0, 0, 1, 0, 0));
            Assert.Equal(0, driver.Get_VariableEx(3, 8, 0, 8, false, out v));
            Assert.Equal(0x90u, v);
            Assert.NotEqual(0, driver.Set_Communication_Protocol(4));
        }

        [Fact]
        public void ModelFileIsWrittenAsTheDeviceAndIdentifiedByTheShipped2cf()
        {
            // Saved as 002's SaveTxt does: protocol 5, the file named, connected, written, committed.
            string saved = Path.Combine(temp, "EVD0S_R12.hex");
            Assert.Equal(0, driver.Set_Communication_Protocol(5));
            Assert.Equal(0, driver.SetFilename(saved));
            Assert.Equal(0, driver.Connect_Device("", "", 0, 0, 1, 0, 0));
            Assert.Equal(0, driver.Set_Current_ConfigSet(0));
            Assert.Equal(0, driver.Set_VariableEx(8192, 16, 0, 16, true, unchecked((uint)-12)));
            Assert.Equal(0, driver.Flush_Variables());
            Assert.Equal(0, driver.Disconnect_Device(1, false));
            Assert.False(online.IsSet);

            // Opened again as 002's home page opens a model: the ids lead to the shipped 2CF.
            Assert.Equal(0, driver.SetFilename(saved));
            Assert.Equal(0, driver.Connect_Device("", "", 0, 0, 1, 0, 0));
            string fw = "", hw = "";
            Assert.Equal(0, driver.Get_Firmware_Version(ref fw));
            Assert.Equal(0, driver.Get_Hardware_Type(ref hw));
            FWManagement manager = new FWManagement(Path.Combine(PluginFolder("CommissioningEvdEvo"), "2CF"));
            Assert.Equal("evdevo_12_172.2cf", Path.GetFileName(manager.Get2CF(fw, hw)));
            uint v;
            Assert.Equal(0, driver.Get_VariableEx(8192, 16, 0, 16, true, out v));
            Assert.Equal(-12, GenericValue.ToInt(v, new VariableData { Length = 16, Signed = true }));
        }
    }
}
