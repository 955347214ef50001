/*
 * Checks program start-up and the trial period. The start form seeds and writes the data file, the
 * main screen counts the trial from the stored first-run date, and the help form survives being
 * closed. The trial test changes the shared ApplicationInformation record, then restores and
 * flushes it, so later tests and runs see the original first-run date.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Data.IO;
using WelraTor.RiskShield.Pocket.UI;
using Xunit;

namespace RiskShield.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartSeedsTheDataFileBesideTheProgramAndALoadReadsItBack()
        {
            // The data file is expected in the same directory as the assembly holding DataFacade.
            string file = Path.Combine(Path.GetDirectoryName(typeof(DataFacade).Assembly.Location), "rsdb.xml");
            // The start form, as FormsManager makes it, builds the main screen, which flushes.
            using (About about = new About())
            {
                Assert.Equal("Registered To: Trial Version", about.registerToLabel.Text);
                Assert.True(File.Exists(file));
                Hashtable stored = IOUtils.Deserialise(file);
                Type[] types = { typeof(RegisterProbability), typeof(RegisterConsequence), typeof(RiskRating),
                    typeof(RiskMatrixCell), typeof(IncidentSeverity), typeof(ApplicationInformation) };
                // Seeded row counts: 5 likelihoods, 5 consequences, 4 ratings, a 5 × 5 matrix of
                // 25 cells, 5 severities and one application record. Each count is checked both in
                // the file on disk and in memory.
                int[] counts = { 5, 5, 4, 25, 5, 1 };
                for (int i = 0; i < types.Length; i++)
                {
                    Assert.Equal(counts[i], ((Hashtable)stored[types[i]]).Count);
                    Assert.Equal(counts[i], DataFacade.DF().FindAll(types[i]).Count);
                }
            }
        }

        [Fact]
        public void TheTrialLastsFifteenDaysFromTheFirstRun()
        {
            // A null About is passed, so the screen is built without a start form.
            MainScreen screen = new MainScreen((About)null);
            ApplicationInformation ai = screen.applicationInformationEntity;
            DateTime firstRun = ai.DateFirstRun;
            try
            {
                ai.DateFirstRun = DateTime.Now.AddDays(-10).AddHours(-6);
                Reflect.Call(screen, "CalculateExpiry");
                // Ten days and six hours into a 15-day trial leaves 4.75 days, which the screen
                // shows as "4".
                Assert.Equal("4", Reflect.Get<string>(screen, "numberOfDays"));
                Assert.False(ai.Expired);

                ai.DateFirstRun = DateTime.Now.AddDays(-16);
                Reflect.Call(screen, "CalculateExpiry");
                Assert.True(ai.Expired);
                Reflect.Call(screen, "SetCount");
                // Once the trial has expired, SetCount turns the try-demo button into an exit
                // button.
                Assert.Equal("Exit", Reflect.Get<Button>(screen, "buttonPanelRegistrationTryDemo").Text);

                // A clock set back before the first run ends the trial too.
                ai.Expired = false;
                // A first-run date one day in the future is treated as expired.
                ai.DateFirstRun = DateTime.Now.AddDays(1);
                Reflect.Call(screen, "CalculateExpiry");
                Assert.True(ai.Expired);
            }
            finally
            {
                ai.DateFirstRun = firstRun;
                ai.Expired = false;
                // The original first-run date is written back so other tests load an unexpired
                // trial.
                screen.FlushDatabase();
                screen.Dispose();
            }
        }

        [Fact]
        public void HelpClosedByTheUserIsOnlyHiddenAndShowsAgain()
        {
            FormsManager.ShowForm(ERSForm.HelpForm);
            HelpForm help = Application.OpenForms.OfType<HelpForm>().Single();
            // Closing the help form only hides it; the same instance stays in the open forms.
            help.Close();
            Assert.False(help.Visible);
            FormsManager.ShowForm(ERSForm.HelpForm);
            Assert.Same(help, Application.OpenForms.OfType<HelpForm>().Single());
            Assert.True(help.Visible);
            // The form is hidden again so it does not stay visible after the test.
            help.Hide();
        }
    }
}
