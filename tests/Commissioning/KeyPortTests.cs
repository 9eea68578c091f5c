using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComPortUtility;
using Xunit;

namespace Tests.Commissioning
{
    /// <summary>
    /// The serial ports the plug-ins offer (their Config.GetCOMPorts lists them through
    /// COM_Port_Utility, from the ports file beside the program) and the wizard that finds the
    /// port of a programming key.
    /// </summary>
    public class KeyPortTests : IDisposable
    {
        private readonly Func<string[]> filePorts = COM_Port_Utility.PortNames;
        private readonly string programFile = COM_Port_Utility.PortsFile;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ports-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            COM_Port_Utility.PortNames = filePorts;
            COM_Port_Utility.PortsFile = programFile;
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static List<string> Listed(int max)
        {
            ArrayList list;
            new COM_Port_Utility().Get_Available_VCP(max, out list);
            return list.Cast<COM_Port_Utility.VCP_info>().Select(info => info.VCP_name).ToList();
        }

        [Fact]
        public void ThePortListIsThePortsFileBesideTheProgram()
        {
            // As the build ships it: the port of the controllers' line and the key's.
            Assert.Equal(new[] { "COM1", "COM2" }, Listed(10));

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
        public void TheWizardGivesThePortAddedToThePortsFileOrNothingOnCancel()
        {
            Directory.CreateDirectory(folder);
            COM_Port_Utility.PortsFile = Path.Combine(folder, "comports.ini");
            File.WriteAllText(COM_Port_Utility.PortsFile, "COM1\n");
            string port = RunWizard((step, form) =>
            {
                if (step == "plug")
                    File.WriteAllText(COM_Port_Utility.PortsFile, "COM1\n; the key\nCOM5\n");
                Press(form, step == "found" ? "btnFinish" : "btnNext");
            });
            Assert.Equal("COM5", port);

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
