using System.Linq;
using Xunit;

namespace Tests.EvdEvo
{
    /// <summary>
    /// The EvdEvo plug-in's synoptic (group bar item 8) with the shipped synoptic.syn, its driver
    /// reaching the device stand-in (stubs/DriverEvdEvoDevice) on RS485.
    /// </summary>
    public class EvdEvoSynopticTests
    {
        [Fact]
        public void SynopticShowsTheItemsOfTheGroupPickedAtItsSamplePeriod()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            string[] job = program.SynopticGroups("Device");

            Assert.Equal(new string[0], program.Unexpected());
            // Device: 2 s, its graph the variables its items show; Valve: 1 s, its own.
            Assert.Equal(new[] { "Valve, Device", "2 secs.", "1 secs.", "NET_ADDR, ALARM_DELAY, RELAY_PRESENT, FW_HI, FW_LO, HW_TYPE",
                "REFRIGERANT, VALVE_TYPE, SH_SET, MOP_TEMP, PID_KP, VALVE_CMD, LOWSH_THR" }, job.Take(5));
            Assert.Contains("Alarm delay (s)", job.Skip(5));
            Assert.DoesNotContain("PID proportional gain", job.Skip(5));
        }

        [Fact]
        public void SynopticWatchShowsTheDevicesValueItsAlarmAndPlotsIt()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // The superheat set point (cell 4) set to 30.0 K on the device: above its alarm's 25.0; 2 s.
            string[] job = program.SynopticWatchAlarmAndGraph(4, 300, "SH_SET", "30.0", 1);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal("True", job[0]);
            Assert.Equal("Superheat set point out of 3.0..25.0 K", job[1]);
            // The graph offers the variables the group's items show (marked for plotting), each once.
            Assert.Equal("REFRIGERANT, VALVE_TYPE, SH_SET, MOP_TEMP, PID_KP, VALVE_CMD, LOWSH_THR", job[2]);
            Assert.Equal("True", job[3]);
            Assert.Equal("N.B. Each graphic's unit is 2 secs", job[4]);
        }

        [Fact]
        public void AValueTypedInWithinItsLimitsIsWrittenToTheDevice()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            // MOP threshold (cell 5): stored as the value plus 50.0 (its write rule), up to 100.0.
            string[] job = program.SynopticValueTypedIn("MOP_TEMP", 5, "120.0", "45.5");

            Assert.Equal(new string[0], program.Unexpected());
            // Beyond: refused, the value read stays, the tool tip tells the limit; within: written.
            Assert.Equal(job[0], job[1]);
            Assert.Equal(new[] { "Max/Min value allowed: 50.0", "45.5", "955" }, job.Skip(2));
        }

        [Fact]
        public void WithoutASynopticFileAnEmptySynopticOpens()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            string[] job = program.SynopticWithoutFile();

            Assert.Equal(new string[0], program.Unexpected());
            // No language folder's file either; no group, none offered, nothing drawn, 1 s.
            Assert.Equal(new[] { "False", "0", "0", "0", "1 secs." }, job);
        }
    }
}
