/*
 * Each test drives the PJEZ Driver that the shared base creates, together with that base's scratch
 * folder and callback events. The first test reads the ids over the key protocol and checks that
 * FWManagement maps them to the shipped 2CF. It then writes config sets on the key and checks that
 * the device protocol gives the same ids but none of those sets. The second test writes an
 * EasyIndex table into a scratch copy of the shipped model file, then reads it back in the same
 * order.
 */
using System;
using System.IO;
using CommissioningCommon;
using Xunit;

namespace Tests.Devices
{
    /// <summary>
    /// 009's Driver against the easy controller stand-in (stubs/DriverPJEZDevice): the device, the
    /// key with its EZ sets and the EasyIndex table, as 005 reaches them.
    /// </summary>
    public class PJEZDeviceTests : DeviceTestBase
    {
        public PJEZDeviceTests()
            : base(() => new DriverPJEZ.Driver())
        {
        }

        [Fact]
        public void KeyIsIdentifiedByDatabaseAndKeepsEzSets()
        {
            // Protocol 4 reaches the key; protocol 1 further down reaches the device on the same
            // port.
            Assert.Equal(0, driver.Set_Communication_Protocol(4));
            Assert.Equal(0, driver.Connect_Device("COM6", "", 0, 0, 1, 0, 0));
            string db = "", hw = "";
            Assert.Equal(0, driver.Get_Database_Version(ref db));
            Assert.Equal(0, driver.Get_Hardware_Type(ref hw));
            // Unlike the EVD test, the database version takes the firmware version's place in
            // Get2CF, with FWManagement built with true; db and hw lead to pjez_12_258.2cf.
            FWManagement manager = new FWManagement(Path.Combine(PluginFolder("CommissioningPJEZ"), "2CF"), true);
            Assert.Equal("pjez_12_258.2cf", Path.GetFileName(manager.Get2CF(db, hw)));

            byte sets;
            Assert.Equal(0, driver.Get_Num_ConfigSet(out sets));
            Assert.Equal(8, sets);
            uint v;
            // Sets 1 to 7 get 11 to 17 (10 plus the set number), and set 0 is left alone; the
            // bitwise | runs both calls and gives 0 only when both return 0.
            for (byte s = 1; s < sets; s++)
                Assert.Equal(0, driver.Set_Current_ConfigSet(s) | driver.Set_VariableEx(4098, 8, 0, 16, false, (uint)(10 + s)));
            // Set 5 was given 10 + 5, so reading it back gives 15.
            Assert.Equal(0, driver.Set_Current_ConfigSet(5));
            Assert.Equal(0, driver.Get_VariableEx(4098, 16, 0, 16, false, out v));
            Assert.Equal(15u, v);
            driver.Disconnect_Device(1, false);

            // The device answers with the same ids and keeps none of the key's sets.
            Assert.Equal(0, driver.Set_Communication_Protocol(1));
            Assert.Equal(0, driver.Connect_Device("COM6", "", 0, 0, 1, 0, 0));
            Assert.Equal(0, driver.Get_Database_Version(ref db));
            Assert.Equal("12", db);
            Assert.Equal(0, driver.Set_Current_ConfigSet(5));
            Assert.Equal(0, driver.Get_VariableEx(4098, 16, 0, 16, false, out v));
            Assert.Equal(0u, v);
        }

        [Fact]
        public void EasyIndexTableIsWrittenAndReadInOrderAndSavedWithTheModel()
        {
            // The model is a scratch copy, so writing it leaves the shipped TXT_32 file unchanged.
            string model = Path.Combine(temp, "PJEZS_R12.hex");
            File.Copy(Path.Combine(PluginFolder("CommissioningPJEZ"), "TXT", "TXT_32", "PJEZS_R12.hex"), model);
            Assert.Equal(0, driver.Set_Communication_Protocol(5));
            Assert.Equal(0, driver.SetFilename(model));
            Assert.Equal(0, driver.Connect_Device("", "", 0, 0, 1, 0, 0));

            // As 005's Easy.SaveConfiguration: erase, then the first entry with 1 and the others with 0.
            driver.Set_EasyParamsSetSize(6);
            Assert.Equal(0, driver.Erase_EasyIndexTable());
            // A first argument of 1 starts the table and 0 adds the next entry, so 5, 9 and 2 are
            // stored in that order.
            Assert.Equal(0, driver.Set_EasyIndex(1, 5));
            Assert.Equal(0, driver.Set_EasyIndex(0, 9));
            Assert.Equal(0, driver.Set_EasyIndex(0, 2));
            Assert.NotEqual(0, driver.Set_EasyIndex(0, 4)); // three entries fill 6 bytes
            Assert.Equal(0, driver.Flush_Variables());
            driver.Disconnect_Device(1, false);

            // As Easy.ReadConfiguration: 1 then 0 until the device refuses, with a code other than 3.
            Assert.Equal(0, driver.SetFilename(model));
            Assert.Equal(0, driver.Connect_Device("", "", 0, 0, 1, 0, 0));
            var read = new System.Collections.Generic.List<int>();
            ushort index;
            // The read starts with 1 for the first entry and goes on with 0; any nonzero code ends
            // the loop, so read holds exactly the entries before it.
            ushort ret = driver.Get_EasyIndex(1, out index);
            while (ret == 0)
            {
                read.Add(index);
                ret = driver.Get_EasyIndex(0, out index);
            }
            Assert.Equal(new[] { 5, 9, 2 }, read);
            Assert.NotEqual(3, ret);
        }
    }
}
