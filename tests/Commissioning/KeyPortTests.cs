using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using ComPortUtility;
using Xunit;

namespace Tests.Commissioning
{
    /// <summary>
    /// The serial ports the plug-ins offer (their Config.GetCOMPorts lists them through
    /// COM_Port_Utility) and the wizard that finds the port of a programming key.
    /// </summary>
    public class KeyPortTests : IDisposable
    {
        private readonly Func<string[]> machinePorts = COM_Port_Utility.PortNames;
        private string[] ports = { "/dev/ttyS0" };

        public void Dispose()
        {
            COM_Port_Utility.PortNames = machinePorts;
        }

        private static List<string> Listed(int max)
        {
            ArrayList list;
            new COM_Port_Utility().Get_Available_VCP(max, out list);
            return list.Cast<COM_Port_Utility.VCP_info>().Select(info => info.VCP_name).ToList();
        }

        [Fact]
        public void ThePortListIsTheMachinesSerialPorts()
        {
            List<string> machine = SerialPort.GetPortNames().OrderBy(p => p, StringComparer.Ordinal).ToList();
            Assert.Equal(machine.Take(10), Listed(10));

            COM_Port_Utility.PortNames = () => new[] { "COM3", "COM1", "COM2" };
            Assert.Equal(new[] { "COM1", "COM2" }, Listed(2));
        }

        /// <summary>
        /// Runs the wizard; each time its window waits, act(step title, wizard) presses a button.
        /// </summary>
        private static string RunWizard(Action<string, Form> act)
        {
            EggsWizard.EggsWizard wizard = new EggsWizard.EggsWizard
            {
                IntroStepDescription = "intro",
                DisconnectStepDescription = "unplug",
                ReconnectStepDescription = "plug",
                FinishStepDescription = "found",
                FailedStepDescription = "not found",
            };
            DateTime bound = DateTime.Now.AddMinutes(1);
            Timer timer = new Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Namespace == "EggsWizard");
                if (form == null)
                    return;
                if (DateTime.Now > bound)
                    form.Close();
                else
                    act(form.Controls["lblStep"].Text, form);
            };
            timer.Start();
            try
            {
                return wizard.StartWizard();
            }
            finally
            {
                timer.Dispose();
            }
        }

        private static void Press(Form form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        [Fact]
        public void TheWizardGivesThePortThatCameWithTheKeyOrNothingOnCancel()
        {
            COM_Port_Utility.PortNames = () => ports;
            string port = RunWizard((step, form) =>
            {
                if (step == "plug")
                    ports = new[] { "/dev/ttyUSB0", "/dev/ttyS0" };
                Press(form, step == "found" ? "btnFinish" : "btnNext");
            });
            Assert.Equal("/dev/ttyUSB0", port);

            // Plugged in again, the key brings no new port: the wizard says so; then the user cancels.
            bool failed = false;
            port = RunWizard((step, form) =>
            {
                failed |= step == "not found";
                Press(form, failed ? "btnCancel" : "btnNext");
            });
            Assert.True(failed);
            Assert.Equal("", port);
        }
    }
}
