// Stand-in for EggsWizard (the vendor's wizard that finds the COM port of a programming key; no
// registry serves it). The user unplugs the key, the wizard lists the serial ports, the user plugs
// it in, the wizard lists them again: the port that came is the key's. Plain WinForms; only the
// members the plug-ins call. The ports are listed through ComPortUtility.COM_Port_Utility.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ComPortUtility;

namespace EggsWizard
{
    public class EggsWizard
    {
        public string IntroStepDescription { get; set; } = "";
        public string IntroDescriptionText { get; set; } = "";
        public string IntroLabel1Text { get; set; } = "";
        public string IntroLabel2Text { get; set; } = "";
        public string DisconnectStepDescription { get; set; } = "";
        public string DisconnectDescriptionText { get; set; } = "";
        public string DisconnectLabel1Text { get; set; } = "";
        public string DisconnectLabel2Text { get; set; } = "";
        public string ReconnectStepDescription { get; set; } = "";
        public string ReconnectLabel1Text { get; set; } = "";
        public string ReconnectLabel2Text { get; set; } = "";
        public string FailedStepDescription { get; set; } = "";
        public string FailedLabel1Text { get; set; } = "";
        public string FailedDescriptionText { get; set; } = "";
        public string FinishStepDescription { get; set; } = "";
        public string FinishDescriptionText { get; set; } = "";
        public string FinishLabel1Text { get; set; } = "";
        public string FinishLabel2Text { get; set; } = "";
        public string FinishLabel3Text { get; set; } = "";
        /// <summary>Caption of a Help button; there is no help here, so no such button is shown.</summary>
        public string HelpText { get; set; } = "Help";
        public string CancelText { get; set; } = "Cancel";
        public string BackText { get; set; } = "Back";
        public string NextText { get; set; } = "Next";
        public string FinishText { get; set; } = "Finish";
        /// <summary>The question asked before the wizard is left; "" leaves it without asking.</summary>
        public string MessageExit { get; set; } = "";

        /// <summary>The port of the key plugged in during the wizard; "" when the user cancels.</summary>
        public string StartWizard()
        {
            using (WizardForm form = new WizardForm(this))
            {
                form.ShowDialog();
                return form.Port;
            }
        }
    }

    internal class WizardForm : Form
    {
        private enum Step { Intro, Disconnect, Reconnect, Finish, Failed }

        private readonly EggsWizard texts;
        private Step step;
        private List<string> before = new List<string>();
        private readonly Label lblStep = new Label();
        private readonly Label lblDescription = new Label();
        private readonly Label[] lblLines = { new Label(), new Label(), new Label(), new Label() };
        private readonly Button btnBack = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnFinish = new Button();
        private readonly Button btnCancel = new Button();

        public string Port { get; private set; } = "";

        public WizardForm(EggsWizard texts)
        {
            this.texts = texts;
            Text = "COM port";
            ClientSize = new Size(460, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            lblStep.Name = "lblStep";
            lblStep.Font = new Font(Font, FontStyle.Bold);
            lblStep.BackColor = Color.White;
            lblStep.SetBounds(0, 0, 460, 40);
            lblStep.Padding = new Padding(10, 0, 0, 0);
            lblStep.TextAlign = ContentAlignment.MiddleLeft;
            lblDescription.SetBounds(12, 52, 436, 48);
            Controls.Add(lblStep);
            Controls.Add(lblDescription);
            for (int i = 0; i < lblLines.Length; i++)
            {
                lblLines[i].SetBounds(12, 104 + 26 * i, 436, 24);
                Controls.Add(lblLines[i]);
            }
            AddButton(btnBack, "btnBack", texts.BackText, 130);
            AddButton(btnNext, "btnNext", texts.NextText, 210);
            AddButton(btnFinish, "btnFinish", texts.FinishText, 290);
            AddButton(btnCancel, "btnCancel", texts.CancelText, 375);
            btnBack.Click += (s, e) => ShowStep(step == Step.Failed ? Step.Disconnect : step - 1);
            btnNext.Click += (s, e) => Next();
            btnFinish.Click += (s, e) => { DialogResult = DialogResult.OK; };
            btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = btnCancel;
            ShowStep(Step.Intro);
        }

        private void AddButton(Button button, string name, string text, int x)
        {
            button.Name = name;
            button.Text = text;
            button.SetBounds(x, 224, 75, 25);
            Controls.Add(button);
        }

        private void Next()
        {
            if (step == Step.Disconnect)
            {
                before = Ports();
                ShowStep(Step.Reconnect);
            }
            else if (step == Step.Reconnect)
            {
                Port = "";
                foreach (string port in Ports())
                    if (!before.Contains(port))
                    {
                        Port = port;
                        break;
                    }
                ShowStep(Port != "" ? Step.Finish : Step.Failed);
            }
            else
                ShowStep(step + 1);
        }

        private static List<string> Ports()
        {
            ArrayList ports;
            new COM_Port_Utility().Get_Available_VCP(int.MaxValue, out ports);
            List<string> names = new List<string>();
            foreach (COM_Port_Utility.VCP_info info in ports)
                names.Add(info.VCP_name);
            return names;
        }

        private void ShowStep(Step step)
        {
            this.step = step;
            switch (step)
            {
                case Step.Intro:
                    Texts(texts.IntroStepDescription, texts.IntroDescriptionText, texts.IntroLabel1Text, texts.IntroLabel2Text);
                    break;
                case Step.Disconnect:
                    Texts(texts.DisconnectStepDescription, texts.DisconnectDescriptionText, texts.DisconnectLabel1Text, texts.DisconnectLabel2Text);
                    break;
                case Step.Reconnect:
                    Texts(texts.ReconnectStepDescription, "", texts.ReconnectLabel1Text, texts.ReconnectLabel2Text);
                    break;
                case Step.Finish:
                    Texts(texts.FinishStepDescription, texts.FinishDescriptionText, texts.FinishLabel1Text, texts.FinishLabel2Text, Port, texts.FinishLabel3Text);
                    break;
                case Step.Failed:
                    Texts(texts.FailedStepDescription, texts.FailedDescriptionText, texts.FailedLabel1Text);
                    break;
            }
            btnBack.Enabled = step != Step.Intro;
            btnNext.Enabled = step != Step.Finish && step != Step.Failed;
            btnFinish.Enabled = step == Step.Finish;
        }

        private void Texts(string title, string description, params string[] lines)
        {
            lblStep.Text = title;
            lblDescription.Text = description;
            for (int i = 0; i < lblLines.Length; i++)
                lblLines[i].Text = i < lines.Length ? lines[i] : "";
        }

        /// <summary>Leaving without Finish (Cancel or the close box) asks MessageExit, when there is one.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                if (texts.MessageExit != "" && MessageBox.Show(this, texts.MessageExit, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
                Port = "";
            }
            base.OnFormClosing(e);
        }
    }
}
