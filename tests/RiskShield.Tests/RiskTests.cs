/*
 * Exercises the risk side of the program against the seeded data: the likelihood-by-consequence
 * rating lookup, the validation and save paths of the risk and control forms, and the matrix
 * legend. xUnit builds a new instance for each test, so the constructor starts the program before
 * every one. Seeded rows are found by their Name through ID. Private form members are reached
 * through Reflect by their field or method names, so renaming them breaks these tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;
using Xunit;

namespace RiskShield.Tests
{
    public class RiskTests
    {
        public RiskTests() { Reflect.StartProgram(); }

        /// <summary>
        /// Looks up the single row of type t whose Name matches and returns its ID, so tests can
        /// name a seeded likelihood or consequence instead of hard-coding its key.
        /// </summary>
        internal static int ID(Type t, string name)
        {
            return DataFacade.DF().FindUnique(t, name, "Name").ID;
        }

        [Fact]
        public void TheSeededMatrixRatesALikelihoodAndConsequencePair()
        {
            Assert.Equal("Extreme", Common.GetRiskRating(ID(typeof(RegisterProbability), "Possible"), ID(typeof(RegisterConsequence), "Major")));
            Assert.Equal("Moderate", Common.GetRiskRating(ID(typeof(RegisterProbability), "Likely"), ID(typeof(RegisterConsequence), "Insignificant")));
            // A likelihood ID of 0 matches no row, and the lookup answers "n/a" instead of a
            // rating.
            Assert.Equal("n/a", Common.GetRiskRating(0, ID(typeof(RegisterConsequence), "Major")));
        }

        [Fact]
        public void TheRiskAndControlFormsSaveOnlyValidEntries()
        {
            // Validate returns the message for the first failing check. Here the empty name fails
            // first, even though the other fields are blank too.
            Assert.Equal("'Risk Name' is required.", RegisterRisk.Validate("", "Ann", "", "", "", "", null));
            // With a name given, the non-numeric frequency "abc" is the check that fails.
            Assert.Equal("Frequency appears to be an invalid decimal value.", RegisterRisk.Validate("Fall", "", "", "abc", "", "", null));
            Assert.Equal("'Control Name' is required.", RegisterRiskControl.Validate("", "Bob", "New"));

            RegisterRisk risk = new RegisterRisk();
            using (RiskForm form = new RiskForm(risk))
            {
                // New makes a control, which needs a saved risk: it is off on the General tab.
                Assert.False(Reflect.Get<MainMenu>(form, "mainMenu").MenuItems[0].Enabled);
                // Load runs first so the combos are filled. A SelectedItem that is not in a
                // combo's items leaves the selection unchanged.
                Reflect.Call(form, "Register_Load", null, EventArgs.Empty);
                Reflect.Get<TextBox>(form, "textBoxGeneralName").Text = "Fall from ladder";
                Reflect.Get<TextBox>(form, "textBoxGeneralFrequency").Text = "2";
                Reflect.Get<ComboBox>(form, "comboBoxGeneralFrequency").SelectedItem = "Week";
                Reflect.Get<ComboBox>(form, "comboAssessProbability").SelectedItem = "Possible";
                Reflect.Get<ComboBox>(form, "comboAssessConsequence").SelectedItem = "Major";
                // The rating box follows the two assessment combos; Possible with Major gives
                // Extreme, as in the matrix test above.
                Assert.Equal("Extreme", Reflect.Get<TextBox>(form, "textBoxAssessRating").Text);
                Assert.True((bool)Reflect.Call(form, "SaveRegister"));
            }
            // The save copies the text and combo values onto the entity, with the frequency parsed
            // to a decimal.
            Assert.Equal(2m, risk.Frequency);
            Assert.Equal("Week", risk.TimesPer);

            RegisterRiskControl control = new RegisterRiskControl();
            // The risk has its ID only after SaveRegister, and the control is tied to it through
            // RiskID.
            control.RiskID = risk.ID;
            using (RiskControlForm form = new RiskControlForm(control))
            {
                Reflect.Call(form, "Controls_Load", null, EventArgs.Empty);
                Reflect.Get<TextBox>(form, "textBoxName").Text = "Training";
                Reflect.Get<TextBox>(form, "textBoxPersonResponsible").Text = "Bob";
                Reflect.Get<ComboBox>(form, "comboBoxStatus").SelectedItem = "New";
                Assert.True((bool)Reflect.Call(form, "SaveControls"));
            }
            // The lookup returns the same control object the form edited, not a copy.
            Assert.Same(control, DataFacade.DF().FindUnique(typeof(RegisterRiskControl), risk.ID, "RiskID"));
        }

        /// <summary>
        /// Reads the stored Color of a named rating as an integer, for comparison with ToArgb.
        /// </summary>
        static int Colour(string rating)
        {
            return ((RiskRating)DataFacade.DF().FindUnique(typeof(RiskRating), rating, "Name")).Color;
        }

        [Fact]
        public void ViewMatrixShowsTheRatingsAndColoursEachCellAsTheSeededMatrixRatesIt()
        {
            using (RiskForm form = new RiskForm(new RegisterRisk()))
                Reflect.Call(form, "cmdLeg_Click", null, EventArgs.Empty);
            // The legend opened by the button is a separate form that stays open after the
            // RiskForm is disposed, so it is taken from the open forms and disposed at the end.
            Legend legend = Application.OpenForms.OfType<Legend>().Last();
            Control.ControlCollection legendControls = Reflect.Get<Panel>(legend, "panelLegend").Controls;
            Assert.Equal(new string[] { "Extreme", "High", "Moderate", "Low" },
                new string[] { legendControls[0].Text, legendControls[2].Text, legendControls[4].Text, legendControls[6].Text });
            // The legend panel alternates a label and a colour swatch: i = 0, 2, 4, 6 are the
            // labels and i + 1 their swatches.
            for (int i = 0; i < 8; i += 2)
                Assert.Equal(Colour(legendControls[i].Text), legendControls[i + 1].BackColor.ToArgb());

            // Rows run from the most likely down, columns from the least consequence up.
            string[] likelihoods = { "Almost Certain", "Likely", "Possible", "Unlikely", "Rare" };
            string[] consequences = { "Insignificant", "Minor", "Moderate", "Major", "Catastrophic" };
            Control.ControlCollection cells = Reflect.Get<Panel>(legend, "panelMatrix").Controls;
            Assert.Equal(25, cells.Count);
            for (int r = 0; r < 5; r++)
                for (int c = 0; c < 5; c++)
                {
                    string rating = Common.GetRiskRating(ID(typeof(RegisterProbability), likelihoods[r]), ID(typeof(RegisterConsequence), consequences[c]));
                    // Cells are laid out row by row, so row r and column c sit at r * 5 + c.
                    Assert.Equal(Colour(rating), cells[r * 5 + c].BackColor.ToArgb());
                }
            // Row 2 is Possible and column 3 is Major, giving cell 13, which the first test rates
            // Extreme.
            Assert.Equal(Color.Red.ToArgb(), cells[2 * 5 + 3].BackColor.ToArgb());
            // Row 4 is Rare and column 0 is Insignificant, giving cell 20.
            Assert.Equal(Color.Green.ToArgb(), cells[4 * 5 + 0].BackColor.ToArgb());
            legend.Dispose();
        }
    }
}
