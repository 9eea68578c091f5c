using System.Collections.Generic;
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

            public TwoStepWizard()
            {
                // Under Mono the tab strip raises SelectedIndexChanged for the first tab added once
                // the window exists, before there is a current step: the steps are added here.
                AddStep("a", new BaseStep { Name = "a", StepTitle = "First", NextStep = "b" });
                AddStep("b", new BaseStep { Name = "b", StepTitle = "Second", PreviousStep = "a", NextStep = "FINISHED" });
                LoadSteps += delegate { FirstStepName = "a"; };
                NextClicked += delegate { MoveNext(); };
                FinishClicked += delegate { DialogResult = DialogResult.OK; };
                Shown += delegate
                {
                    Seen.Add(Title + " back " + BackEnabled);
                    next.PerformClick();
                    Seen.Add(Title + " back " + BackEnabled);
                    finish.PerformClick();
                    // A wizard that did not finish is closed (cancelled), so the test ends either way.
                    if (DialogResult != DialogResult.OK)
                        Close();
                };
            }
        }

        [Fact]
        public void WizardShowsItsStepsInTurnAndFinishes()
        {
            using (TwoStepWizard wizard = new TwoStepWizard())
            {
                Assert.Equal(DialogResult.OK, ((IBaseWizard)wizard).ShowDialog());
                Assert.Equal(new[] { "First back False", "Second back True" }, wizard.Seen);
            }
        }
    }
}
