/*
 * Drives the IR33 family's driver through its programming key, its device link and a saved TXT
 * model, using the driver, scratch folder and online event from DeviceTestBase. The key test shows
 * that the key's eight sets keep values and names apart from each other and from the device, which
 * reports a single set. The model test saves device ids, a named set, a value and a visibility,
 * then reopens the file. It picks the 2CF from the file's ids through FWManagement and reads
 * everything back.
 */
using System;
using System.IO;
using CommissioningCommon;
using Xunit;

namespace Tests.Devices
{
    /// <summary>
    /// 007's Driver against the ir33 stand-in (stubs/DriverIR33Device): the device, the E2P
    /// programming key with its named sets, and the TXT model, as 003 reaches them.
    /// </summary>
    public class IR33DeviceTests : DeviceTestBase
    {
        public IR33DeviceTests()
            : base(() => new DriverIR33.Driver())
        {
        }

        [Fact]
        public void KeyHoldsNamedSetsApartFromTheDevice()
        {
            Assert.Equal(0, driver.Set_Communication_Protocol(4));
            Assert.Equal(0, driver.Connect_Device("COM5", "", 0, 0, 0, 0, 0));
            Assert.Equal(0, driver.SetSourceType(1));
            // Protocol 4 with source type 1 reaches the key; the wait passes once the callback
            // reports a nonzero link code.
            Assert.True(online.Wait(TimeSpan.FromSeconds(30)));
            byte sets;
            Assert.Equal(0, driver.Get_Num_ConfigSet(out sets));
            Assert.Equal(8, sets);
            Assert.Equal(0, driver.Set_Current_ConfigSet(3));
            Assert.Equal(0, driver.Set_ConfigSet_Name(3, "Nacht kühl"));
            Assert.Equal(0, driver.Set_Variable(4096, 16, 0, true, unchecked((uint)-7)));
            string name = "............";
            Assert.Equal(0, driver.Get_ConfigSet_Name(3, ref name));
            Assert.Equal("Nacht kühl", name);
            uint v;
            Assert.Equal(0, driver.Get_Variable(4096, 16, 0, true, out v));
            // -7 written as a signed 16-bit value reads back as 0xFFF9, which is 65536 - 7.
            Assert.Equal(0xFFF9u, v);
            Assert.Equal(0, driver.Set_Current_ConfigSet(0));
            Assert.Equal(0, driver.Get_Variable(4096, 16, 0, true, out v));
            // Set 0 still holds 0, so the write went only to set 3.
            Assert.Equal(0u, v);
            driver.Disconnect_Device(0, false);

            Assert.Equal(0, driver.Set_Communication_Protocol(1));
            Assert.Equal(0, driver.Connect_Device("COM5", "", 0, 0, 1, 0, 0));
            Assert.Equal(0, driver.SetSourceType(2));
            Assert.Equal(0, driver.Get_Num_ConfigSet(out sets));
            Assert.Equal(1, sets);
            Assert.Equal(0, driver.Get_Variable(4096, 16, 0, true, out v));
            // Over protocol 1 with source type 2 there is one set, and address 4096 reads 0, so
            // the key's value did not reach it.
            Assert.Equal(0u, v);
        }

        [Fact]
        public void ModelIsSavedWithItsDeviceInfoAndOpenedAgain()
        {
            // Saved as 003's SaveTxt does: device infos from the 2CF, the model as source, sets named.
            string saved = Path.Combine(temp, "shop.txt");
            Assert.Equal(0, driver.Add_DeviceInfo(1, 147));
            Assert.Equal(0, driver.Add_DeviceInfo(2, 23));
            Assert.Equal(0, driver.SetSourceType(0));
            Assert.Equal(0, driver.Set_Current_ConfigSet(1));
            Assert.Equal(0, driver.Set_ConfigSet_Name(1, "Shop"));
            Assert.Equal(0, driver.Set_Variable(8193, 16, 0, false, 35));
            Assert.Equal(0, driver.Set_Visibility(8705, 2, 0, 2));
            Assert.Equal(0, driver.SaveFile(saved));

            // Opened as 003's OpenTxt does: the file's ids pick the 2CF, then the sets are read.
            Assert.Equal(0, driver.SetFilename(saved));
            Assert.Equal(0, driver.SetSourceType(0));
            string fw = "", hw = "";
            Assert.Equal(0, driver.Get_Firmware_Version(ref fw));
            Assert.Equal(0, driver.Get_Hardware_Type(ref hw));
            FWManagement manager = new FWManagement(Path.Combine(PluginFolder("CommissioningIR33"), "2CF"));
            // The two Add_DeviceInfo values saved above come back as the ids that select the 2CF
            // whose name carries 23 and 147.
            Assert.Equal("ir33_23_147.2cf", Path.GetFileName(manager.Get2CF(fw, hw)));
            Assert.Equal(0, driver.OpenFile(saved));
            Assert.Equal(0, driver.Set_Current_ConfigSet(1));
            uint v;
            ushort vis;
            Assert.Equal(0, driver.Get_Variable(8193, 16, 0, false, out v));
            Assert.Equal(35u, v);
            Assert.Equal(0, driver.Get_Visibility(8705, 2, 0, out vis));
            Assert.Equal(2, vis);
            string name = "....";
            Assert.Equal(0, driver.Get_ConfigSet_Name(1, ref name));
            Assert.Equal("Shop", name);
            // Set index 8 is refused for the opened model.
            Assert.NotEqual(0, driver.Set_Current_ConfigSet(8));
        }
    }
}
