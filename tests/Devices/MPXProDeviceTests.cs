/*
 * Drives the MPXPRO family's driver through the paths its tests reach: the device over protocol 1,
 * the programming key over protocol 4 with source type 1, and TXT model files opened with no port.
 * The tests cover link reporting through DeviceTestBase's events and identifying the 2CF from the
 * firmware and hardware strings. They also cover bit fields packed inside cells, seven banks and
 * per-address attributes. Further tests cover the key's checksum as committed by Flush_Variables,
 * a model template's checksum taken from its 2CF, and virtualized values.
 */
using System;
using System.IO;
using CommissioningCommon;
using File2CFHelper.HighLevel;
using Xunit;

namespace Tests.Devices
{
    /// <summary>
    /// 008's Driver against the MPXPRO controller stand-in (stubs/DriverMPXProDevice): device (RS485
    /// and tLAN), programming key and model file, as 004 reaches them.
    /// </summary>
    public class MPXProDeviceTests : DeviceTestBase
    {
        public MPXProDeviceTests()
            : base(() => new DriverMPXPro.Driver())
        {
        }

        /// <summary>
        /// Selects protocol 1 and the given source type, then connects on COM1 at address 1; the
        /// tests below use source 0 for the device and mark source 1 as tLAN.
        /// </summary>
        private void ConnectDevice(ushort source)
        {
            Assert.Equal(0, driver.Set_Communication_Protocol(1));
            Assert.Equal(0, driver.SetSourceType(source));
            Assert.Equal(0, driver.Connect_Device("COM1", "", 0, 0, 1, 0, 0));
        }

        [Fact]
        public void DeviceConnectsReportsLinkAndIsIdentifiedByTheShipped2cf()
        {
            ConnectDevice(0);
            Assert.True(online.Wait(TimeSpan.FromSeconds(30)));

            string fw = "", hw = "";
            Assert.Equal(0, driver.Get_Firmware_Version(ref fw));
            Assert.Equal(0, driver.Get_Hardware_Type(ref hw));
            FWManagement manager = new FWManagement(Path.Combine(PluginFolder("CommissioningMPXPro"), "2CF"));
            // The firmware and hardware strings read from the device select mpxpro_25_150.2cf
            // among the shipped 2CF files.
            Assert.Equal("mpxpro_25_150.2cf", Path.GetFileName(manager.Get2CF(fw, hw)));

            driver.Disconnect_Device(1, false);
            Assert.True(offline.Wait(TimeSpan.FromSeconds(30)));
            uint v;
            // Once the link is down, reads fail.
            Assert.NotEqual(0, driver.Get_VariableEx(0, 16, 0, 16, true, out v));
        }

        [Fact]
        public void NoDeviceAnswersAtAnotherAddressOrWithoutAPort()
        {
            Assert.Equal(0, driver.Set_Communication_Protocol(1));
            Assert.Equal(0, driver.SetSourceType(0));
            // Address 7 gets no answer, an empty port name is refused, and protocol 5 is not
            // accepted by this driver.
            Assert.NotEqual(0, driver.Connect_Device("COM1", "", 0, 0, 7, 0, 0));
            Assert.NotEqual(0, driver.Connect_Device("", "", 0, 0, 1, 0, 0));
            Assert.NotEqual(0, driver.Set_Communication_Protocol(5));
        }

        [Fact]
        public void ValuesOfEveryShapeReadBack()
        {
            ConnectDevice(1); // tLAN
            uint v;
            // A signed 16-bit value is sent masked to 16 bits and comes back sign-extendable.
            Assert.Equal(0, driver.Set_VariableEx(0, 16, 0, 16, true, unchecked((uint)-40)));
            Assert.Equal(0, driver.Get_VariableEx(0, 16, 0, 16, true, out v));
            // The raw value, masked to 16 bits, converts back to -40.
            Assert.Equal(-40, GenericValue.ToInt(v, new VariableData { Length = 16, Signed = true }));

            // Two bytes and a bit share one 16-bit cell without disturbing each other.
            Assert.Equal(0, driver.Set_VariableEx(30, 8, 8, 16, false, 0xAB));
            Assert.Equal(0, driver.Set_VariableEx(30, 7, 0, 16, false, 0x12));
            Assert.Equal(0, driver.Set_VariableEx(30, 1, 7, 16, false, 1));
            Assert.Equal(0, driver.Get_VariableEx(30, 16, 0, 16, false, out v));
            // 0xAB fills bits 8-15, 0x12 fills the 7 bits 0-6, and the single bit at 7 adds 0x80.
            // The low byte is therefore 0x92 and the whole cell 0xAB92.
            Assert.Equal(0xAB92u, v);
            Assert.Equal(0, driver.Get_VariableEx(30, 8, 8, 16, false, out v));
            // Reading only the upper byte gives 0xAB back on its own.
            Assert.Equal(0xABu, v);

            // A 32-bit cell keeps all of its bits; an 8-bit cell keeps 8.
            Assert.Equal(0, driver.Set_VariableEx(31, 32, 0, 32, false, 0x12345678));
            Assert.Equal(0, driver.Get_VariableEx(31, 32, 0, 32, false, out v));
            Assert.Equal(0x12345678u, v);
            Assert.Equal(0, driver.Set_VariableEx(32, 8, 0, 8, true, unchecked((uint)-3)));
            Assert.Equal(0, driver.Get_VariableEx(32, 8, 0, 8, true, out v));
            // -3 in an 8-bit cell reads as 0xFD, which is 256 - 3, with no bits beyond the eighth.
            Assert.Equal(0xFDu, v);

            // A field that does not fit its cell is refused.
            Assert.NotEqual(0, driver.Get_VariableEx(33, 8, 12, 16, false, out v));
        }

        [Fact]
        public void BanksAndAttributesAreKeptApart()
        {
            ConnectDevice(0);
            byte banks;
            Assert.Equal(0, driver.Get_Num_ConfigSet(out banks));
            // Seven banks are reported, which is why bank 7 is refused below.
            Assert.Equal(7, banks);

            uint v;
            Assert.Equal(0, driver.Set_Current_ConfigSet(2));
            Assert.Equal(0, driver.Set_VariableEx(1, 16, 0, 16, false, 55));
            Assert.Equal(0, driver.Set_Current_ConfigSet(0));
            Assert.Equal(0, driver.Set_VariableEx(1, 16, 0, 16, false, 20));
            Assert.Equal(0, driver.Set_Current_ConfigSet(2));
            Assert.Equal(0, driver.Get_VariableEx(1, 16, 0, 16, false, out v));
            // Bank 2 keeps 55 after bank 0 was set to 20, so each bank holds its own copy of the
            // address.
            Assert.Equal(55u, v);
            Assert.NotEqual(0, driver.Set_Current_ConfigSet(7));

            ushort a;
            Assert.Equal(0, driver.Set_Visibility(513, 2, 0, 3));
            Assert.Equal(0, driver.Get_Visibility(513, 2, 0, out a));
            Assert.Equal(3, a);
            Assert.Equal(0, driver.Set_Uploadability(769, 1, 0, 1));
            Assert.Equal(0, driver.Get_Uploadability(769, 1, 0, out a));
            Assert.Equal(1, a);
            Assert.Equal(0, driver.Set_Attribute(1025, 1, 0, 1));
            Assert.Equal(0, driver.Get_Attribute(1025, 1, 0, out a));
            Assert.Equal(1, a);
            Assert.Equal(0, driver.Get_Visibility(514, 2, 0, out a));
            // Visibility, uploadability and the generic attribute each store a value per address;
            // 514 was never set and reads 0.
            Assert.Equal(0, a);
        }

        [Fact]
        public void KeyIsItsOwnMemoryAndItsChecksumIsStoredOnFlush()
        {
            ConnectDevice(0);
            Assert.Equal(0, driver.Set_VariableEx(4096, 16, 0, 16, false, 999));
            driver.Disconnect_Device(1, false);

            Assert.Equal(0, driver.Set_Communication_Protocol(4));
            Assert.Equal(0, driver.SetSourceType(1));
            Assert.Equal(0, driver.Connect_Device("COM2", "", 0, 0, 0, 0, 0));
            uint v;
            Assert.Equal(0, driver.Get_VariableEx(4096, 16, 0, 16, false, out v));
            // The key is separate memory: its 4096 does not hold the 999 written to the device.
            Assert.NotEqual(999u, v);

            Assert.Equal(0, driver.Reset_Checksum_Position());
            // The checksum covers 23 parameters from 4096 and is stored at 4119, right after them
            // (4096 + 23), with a checksum length of 2.
            Assert.Equal(0, driver.Set_Checksum_Position(4096, 23, 4119, 2));
            Assert.Equal(0, driver.Set_VariableEx(4096, 16, 0, 16, false, 40));
            Assert.Equal(0, driver.Set_VariableEx(4097, 16, 0, 16, false, 20));
            Assert.Equal(0, driver.Flush_Variables());
            Assert.Equal(0, driver.ReadAndVerifyChecksum());
            Assert.Equal(0, driver.Get_VariableEx(4119, 16, 0, 16, false, out v));
            // After Flush_Variables, the stored checksum verifies and reads 60, the sum 40 + 20 of
            // the two parameters written.
            Assert.Equal(60u, v);

            // A parameter changed without the commit leaves the stored checksum behind.
            Assert.Equal(0, driver.Set_VariableEx(4097, 16, 0, 16, false, 21));
            // Changing 4097 to 21 without flushing makes verification fail, because the stored
            // checksum was computed with 20.
            Assert.NotEqual(0, driver.ReadAndVerifyChecksum());
        }

        [Fact]
        public void ModelTemplateIsSavedLoadedAndCheckedAgainstItsChecksum()
        {
            string shipped = Path.Combine(PluginFolder("CommissioningMPXPro"), "TXT", "TXT_32", "MX30M_R25.txt");
            File2CF f2cf = new File2CF();
            Assert.True(f2cf.Load(Path.Combine(PluginFolder("CommissioningMPXPro"), "2CF", "mpxpro_25_150.2cf")));
            File2CFHelper.HighLevel.CF.Checksum chk = null;
            // The loop keeps the last checksum entry of the 2CF's TXT information.
            foreach (File2CFHelper.HighLevel.CF.Checksum c in f2cf.File_Txt_informations.Checksums.Values)
                chk = c;

            // The shipped template, opened in file mode as 004 opens a model.
            Assert.Equal(0, driver.Set_Communication_Protocol(4));
            Assert.Equal(0, driver.SetFilename(shipped));
            Assert.Equal(0, driver.SetSourceType(0));
            Assert.Equal(0, driver.Connect_Device("", "", 0, 0, 1, 0, 0));
            string fw = "";
            Assert.Equal(0, driver.Get_Firmware_Version(ref fw));
            // The template reports firmware 2.5 with no device connected.
            Assert.Equal("2.5", fw);
            Assert.Equal(0, driver.OpenFile(shipped));
            Assert.Equal(0, driver.Reset_Checksum_Position());
            // The checksum area comes from the 2CF, so verification checks the shipped template
            // against its own description.
            Assert.Equal(0, driver.Set_Checksum_Position(chk.ParametersAddress, chk.ParametersLength, chk.ChecksumAddress, (byte)chk.ChecksumLength));
            Assert.Equal(0, driver.ReadAndVerifyChecksum());
            uint v;
            Assert.Equal(0, driver.Get_VariableEx(8192, 16, 0, 16, true, out v));
            Assert.Equal(40u, v);
            driver.Disconnect_Device(1, false);

            // Saved to a new file as 004's SaveTxt does: a new name, values written, then the commit.
            string saved = Path.Combine(temp, "saved.txt");
            Assert.Equal(0, driver.SetFilename(saved));
            Assert.Equal(0, driver.Connect_Device("", "", 0, 0, 1, 0, 0));
            Assert.Equal(0, driver.Set_Current_ConfigSet(1));
            Assert.Equal(0, driver.Set_VariableEx(8192, 16, 0, 16, true, unchecked((uint)-25)));
            // Flush_Variables writes the values and commits the file, as the reopen below shows.
            Assert.Equal(0, driver.Flush_Variables());
            driver.Disconnect_Device(1, false);

            Assert.Equal(0, driver.OpenFile(saved));
            Assert.Equal(0, driver.Set_Current_ConfigSet(1));
            Assert.Equal(0, driver.Get_VariableEx(8192, 16, 0, 16, true, out v));
            // -25 as a 16-bit raw value is 0xFFE7, 65511 in decimal, which is the number the file
            // stores under 8192.
            Assert.Equal(0xFFE7u, v);
            Assert.Equal(0, driver.ReadAndVerifyChecksum());

            // One value changed in the file behind the library's back: the checksum no longer holds.
            File.WriteAllText(saved, File.ReadAllText(saved).Replace("8192=65511", "8192=65512"));
            // Editing the file from 65511 to 65512 leaves its stored checksum as it was, so
            // verifying the reopened file fails.
            Assert.Equal(0, driver.OpenFile(saved));
            Assert.Equal(0, driver.Set_Current_ConfigSet(1));
            Assert.NotEqual(0, driver.ReadAndVerifyChecksum());

            // A file that is no template is refused.
            File.WriteAllText(Path.Combine(temp, "other.txt"), "hello\n");
            // A file without the template layout cannot be opened.
            Assert.NotEqual(0, driver.OpenFile(Path.Combine(temp, "other.txt")));
        }

        [Fact]
        public void VirtualizedValueGivesWayToTheDevicesOwnWhenCleared()
        {
            ConnectDevice(0);
            uint v;
            Assert.Equal(0, driver.Set_VariableEx(40, 16, 0, 16, false, 123));
            // Virtualization is switched on after a clear, and address 40 is marked virtual while
            // the device holds 123.
            Assert.Equal(0, driver.Virtualized_Variable_Control((byte)Virtualized.Virtualized_Enable_Clear));
            Assert.Equal(0, driver.Virtualized_Variable_Control((byte)Virtualized.Virtualized_Enable));
            Assert.Equal(0, driver.Set_Virtualization(40, 16, 0, true));
            Assert.Equal(0, driver.Set_VariableEx(40, 16, 0, 16, false, 7));
            Assert.Equal(0, driver.Get_VariableEx(40, 16, 0, 16, false, out v));
            // With address 40 virtual, writing 7 and reading back goes to the virtual value.
            Assert.Equal(7u, v);

            Assert.Equal(0, driver.Virtualized_Variable_Control((byte)Virtualized.Virtualized_Enable_Clear));
            Assert.Equal(0, driver.Get_VariableEx(40, 16, 0, 16, false, out v));
            // Enable_Clear drops the virtual value, and the device's own 123, untouched by the
            // write of 7, reads again.
            Assert.Equal(123u, v);
        }
    }
}
