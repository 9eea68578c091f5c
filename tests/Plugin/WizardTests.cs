using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using OTWizard;
using Xunit;

namespace Tests.Plugin
{
    public class WizardTests
    {
        /// <summary>
        /// A wizard as a subclass makes one: its steps, the first named in LoadSteps, and a move on Next.
        /// </summary>
        private class TwoStepWizard : BaseWizard
        {
            public List<string> Seen = new List<string>();
            /// <summary>Whether the wizard is walked through on Shown (else the test's user acts).</summary>
            public bool Walk = true;

            public TwoStepWizard()
            {
                // Under Mono the tab strip raises SelectedIndexChanged for the first tab added once
                // the window exists, before there is a current step: the steps are added here.
                AddStep("a", new BaseStep { Name = "a", StepTitle = "First", NextStep = "b" });
                AddStep("b", new BaseStep { Name = "b", StepTitle = "Second", PreviousStep = "a", NextStep = "FINISHED" });
                LoadSteps += delegate { FirstStepName = "a"; };
                NextClicked += delegate { MoveNext(); };
                BackClicked += delegate { MoveBack(); };
                FinishClicked += delegate { DialogResult = DialogResult.OK; };
                Shown += delegate
                {
                    if (!Walk)
                        return;
                    Seen.Add(Title + " back " + BackEnabled);
                    next.PerformClick();
                    Seen.Add(Title + " back " + BackEnabled);
                    back.PerformClick();
                    Seen.Add(Title + " back " + BackEnabled);
                    next.PerformClick();
                    finish.PerformClick();
                    // A wizard that did not finish is closed (cancelled), so the test ends either way.
                    if (DialogResult != DialogResult.OK)
                        Close();
                };
            }

            public void Cancel()
            {
                cancel.PerformClick();
            }
        }

        [Fact]
        public void WizardShowsItsStepsInTurnAndFinishes()
        {
            using (TwoStepWizard wizard = new TwoStepWizard())
            {
                Assert.Equal(DialogResult.OK, ((IBaseWizard)wizard).ShowDialog());
                Assert.Equal(new[] { "First back False", "Second back True", "First back False" }, wizard.Seen);
            }
        }

        /// <summary>
        /// With AllowClose.Ask, Cancel asks first: the user's No keeps the wizard open, a second
        /// Cancel answered Yes closes it cancelled.
        /// </summary>
        [Fact]
        public void ClosingAWizardThatAsksIsDoneOnlyWhenTheUserSaysYes()
        {
            using (TwoStepWizard wizard = new TwoStepWizard { Walk = false, AllowClose = AllowClose.Ask })
            {
                int cancels = 0;
                bool answeredNo = false, cancelling = false;
                System.EventHandler user = delegate
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Exit wizard?");
                    if (box != null)
                    {
                        answeredNo |= cancels == 1;
                        box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == (cancels == 1 ? "No" : "Yes")).PerformClick();
                    }
                    // Idle also comes inside Cancel, once its boxes are answered: the user presses
                    // Cancel again only after the first press is over.
                    else if (!cancelling && wizard.Visible && (cancels == 0 || answeredNo && cancels == 1))
                    {
                        cancels++;
                        cancelling = true;
                        wizard.Cancel();
                        cancelling = false;
                    }
                };
                Application.Idle += user;
                try
                {
                    Assert.Equal(DialogResult.Cancel, ((IBaseWizard)wizard).ShowDialog());
                    Assert.Equal(2, cancels);
                }
                finally
                {
                    Application.Idle -= user;
                }
            }
        }
    }
}
