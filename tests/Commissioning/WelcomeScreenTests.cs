using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class WelcomeScreenTests
    {
        /// <summary>The home page's welcome question, as the plug-ins ask it; the user clicks choice.</summary>
        private static WelcomeScreen Ask(string choice, string file)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.Filter = "File 2cw (*.2cw)|*.2cw";
            dialog.FileName = file;
            WelcomeScreen welcome = new WelcomeScreen();
            welcome.Title = "Welcome";
            welcome.OpenText = "Open existing project";
            welcome.NewText = "New project";
            welcome.FileDialogObj = dialog;
            // The file dialog (a modal window of its own) is answered with Open: the file named.
            using (new ShownDialogs<Form>(f => { if (!(f is WelcomeScreen)) ShownDialogs<Form>.ButtonOf(f, "Open").PerformClick(); }))
            using (new ShownDialogs<WelcomeScreen>(w => ShownDialogs<Form>.ButtonOf(w, choice).PerformClick()))
            {
                welcome.ShowDialog();
            }
            return welcome;
        }

        [Fact]
        public void OpenGivesTheChosenFileAndNewGivesNone()
        {
            string folder = Path.Combine(Path.GetTempPath(), "welcome-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "welcome-test.2cw");
            File.WriteAllText(file, "<Workspace/>");
            try
            {
                using (WelcomeScreen opened = Ask("Open existing project", file))
                {
                    Assert.True(opened.OpenProject);
                    Assert.Equal(Path.GetFullPath(file), Path.GetFullPath(opened.Filename));
                }
                using (WelcomeScreen created = Ask("New project", file))
                {
                    Assert.False(created.OpenProject);
                    Assert.Equal("", created.Filename);
                }
            }
            finally
            {
                // The folder stays: Mono's file dialogs start in the last one used (a missing one
                // makes them start on a Desktop that does not exist, where no file can be chosen).
                File.Delete(file);
            }
        }
    }
}
