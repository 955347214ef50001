using System;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;
using Xunit;

namespace RiskShield.Tests
{
    public class RiskTests
    {
        public RiskTests() { Reflect.StartProgram(); }

        static int ID(Type t, string name)
        {
            return DataFacade.DF().FindUnique(t, name, "Name").ID;
        }

        [Fact]
        public void TheSeededMatrixRatesALikelihoodAndConsequencePair()
        {
            Assert.Equal("Extreme", Common.GetRiskRating(ID(typeof(RegisterProbability), "Possible"), ID(typeof(RegisterConsequence), "Major")));
            Assert.Equal("Moderate", Common.GetRiskRating(ID(typeof(RegisterProbability), "Likely"), ID(typeof(RegisterConsequence), "Insignificant")));
            Assert.Equal("n/a", Common.GetRiskRating(0, ID(typeof(RegisterConsequence), "Major")));
        }

        [Fact]
        public void TheRiskAndControlFormsSaveOnlyValidEntries()
        {
            Assert.Equal("'Risk Name' is required.", RegisterRisk.Validate("", "Ann", "", "", "", "", null));
            Assert.Equal("Frequency appears to be an invalid decimal value.", RegisterRisk.Validate("Fall", "", "", "abc", "", "", null));
            Assert.Equal("'Control Name' is required.", RegisterRiskControl.Validate("", "Bob", "New"));

            RegisterRisk risk = new RegisterRisk();
            using (RiskForm form = new RiskForm(risk))
            {
                // New makes a control, which needs a saved risk: it is off on the General tab.
                Assert.False(Reflect.Get<MainMenu>(form, "mainMenu").MenuItems[0].Enabled);
                Reflect.Call(form, "Register_Load", null, EventArgs.Empty);
                Reflect.Get<TextBox>(form, "textBoxGeneralName").Text = "Fall from ladder";
                Reflect.Get<TextBox>(form, "textBoxGeneralFrequency").Text = "2";
                Reflect.Get<ComboBox>(form, "comboBoxGeneralFrequency").SelectedItem = "Week";
                Reflect.Get<ComboBox>(form, "comboAssessProbability").SelectedItem = "Possible";
                Reflect.Get<ComboBox>(form, "comboAssessConsequence").SelectedItem = "Major";
                Assert.Equal("Extreme", Reflect.Get<TextBox>(form, "textBoxAssessRating").Text);
                Assert.True((bool)Reflect.Call(form, "SaveRegister"));
            }
            Assert.Equal(2m, risk.Frequency);
            Assert.Equal("Week", risk.TimesPer);

            RegisterRiskControl control = new RegisterRiskControl();
            control.RiskID = risk.ID;
            using (RiskControlForm form = new RiskControlForm(control))
            {
                Reflect.Call(form, "Controls_Load", null, EventArgs.Empty);
                Reflect.Get<TextBox>(form, "textBoxName").Text = "Training";
                Reflect.Get<TextBox>(form, "textBoxPersonResponsible").Text = "Bob";
                Reflect.Get<ComboBox>(form, "comboBoxStatus").SelectedItem = "New";
                Assert.True((bool)Reflect.Call(form, "SaveControls"));
            }
            Assert.Same(control, DataFacade.DF().FindUnique(typeof(RegisterRiskControl), risk.ID, "RiskID"));
        }
    }
}
