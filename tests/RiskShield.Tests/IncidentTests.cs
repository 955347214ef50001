/*
 * Drives IncidentList and IncidentForm through Reflect to check sorting, date entry and event
 * cleanup. SaveIncident stores an incident with a severity looked up by name, and Save names and
 * stores any entity. The tests check the list's severity and header sorts, and that the form takes
 * the occurred date from its picker under a comma culture. They also check that the picker's upper
 * bound lies at the end of today, and that the closed form leaves no EnabledChanged handler on the
 * shared input panel. Finally, the persons, properties and risks lists must each keep their own
 * sort.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;
using WelraTor.RiskShield.Pocket.Util;
using DateTimePicker = WelraTor.RiskShield.Pocket.Util.DateTimePicker;
using Xunit;

namespace RiskShield.Tests
{
    public class IncidentTests
    {
        public IncidentTests() { Reflect.StartProgram(); }

        static DataFacade DF { get { return DataFacade.DF(); } }

        static IncidentIM SaveIncident(string name, string severity)
        {
            IncidentIM im = new IncidentIM();
            im.Name = name;
            // FindUnique throws when several severities share the name, so each name must occur
            // once.
            im.SeverityID = DF.FindUnique(typeof(IncidentSeverity), severity, "Name").ID;
            DF.SaveEntity(im);
            return im;
        }

        static void Save(IEntity e, string name)
        {
            e.Name = name;
            DF.SaveEntity(e);
        }

        [Fact]
        public void TheListShowsTheMostSevereFirstAndHeaderClicksResort()
        {
            SaveIncident("Sev a slip", "Minor");
            SaveIncident("Sev b fire", "Catastrophic");
            SaveIncident("Sev c forklift", "Major");
            // The static sort state is cleared so that a sort left by another test does not apply
            // here.
            MiscUtils.currentSort = null;
            using (IncidentList list = new IncidentList())
            {
                ListView view = Reflect.Get<ListView>(list, "listViewIncident");
                Reflect.Call(list, "FillList", true);
                // With no sort set, the list opens with the most severe first: Catastrophic, then
                // Major, then Minor.
                Assert.Equal("Sev b fire,Sev c forklift,Sev a slip", WorkPlanTests.Names(view, "Sev"));
                // Column 1 puts the least severe first, the reverse of the opening order.
                Reflect.Call(list, "lvwIM_ColumnClick", null, new ColumnClickEventArgs(1));
                Assert.Equal("Sev a slip,Sev c forklift,Sev b fire", WorkPlanTests.Names(view, "Sev"));
                // Column 0 sorts by name.
                Reflect.Call(list, "lvwIM_ColumnClick", null, new ColumnClickEventArgs(0));
                Assert.Equal("Sev a slip,Sev b fire,Sev c forklift", WorkPlanTests.Names(view, "Sev"));
            }
        }

        [Fact]
        public void TheDateOccurredComesFromThePickerAndMayNotPassToday()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            IncidentIM im = new IncidentIM();
            try
            {
                // The form runs under de-DE, and the saved date must still equal the picked day.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                using (IncidentForm form = new IncidentForm(im))
                {
                    Reflect.Call(form, "IMForm_Load", null, EventArgs.Empty);
                    Reflect.Get<TextBox>(form, "textboxGeneralName").Text = "Date check";
                    Reflect.Get<ComboBox>(form, "comboBoxGeneralSeverity").SelectedItem = "Major";
                    Reflect.Get<DateTimePicker>(form, "dateTimePickerDateOccured").Value = DateTime.Today.AddDays(-1);
                    Assert.True((bool)Reflect.Call(form, "SaveIncident"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(DateTime.Today.AddDays(-1), im.DateOccured);
            // MaxDateTime lies between 23:30 today and midnight tomorrow, so any time today can be
            // picked and tomorrow cannot.
            Assert.True(DateTime.Compare(DateTime.Today.AddHours(23.5), DateTimePicker.MaxDateTime) <= 0);
            Assert.True(DateTime.Compare(DateTime.Today.AddDays(1), DateTimePicker.MaxDateTime) > 0);
        }

        [Fact]
        public void AClosedIncidentFormLeavesNoHandlerOnTheInputPanelAfterReturnsFromAChild()
        {
            IncidentForm form = new IncidentForm(SaveIncident("Panel", "Minor"));
            Reflect.Call(form, "IMForm_Load", null, EventArgs.Empty);
            // Three round trips to a person form, each ended through its closing handler, would
            // leave a handler behind if one were added on each return.
            for (int i = 0; i < 3; i++)
            {
                Reflect.Call(form, "ShowPersonForm", 0);
                // ShowPersonForm(0) opens a person form, and the newest IncidentPersonForm in
                // Application.OpenForms is the one just shown.
                using (IncidentPersonForm person = Application.OpenForms.OfType<IncidentPersonForm>().Last())
                    Reflect.Call(person, "PersonForm_Closing", null, new CancelEventArgs());
            }
            Reflect.Call(form, "IMForm_Closing", null, new CancelEventArgs());
            // The EnabledChanged delegate is read from the input panel by reflection, and none of
            // its targets may be the closed form.
            EventHandler handlers = Reflect.Get<EventHandler>(InputPanelManager.InputPanel, "EnabledChanged");
            Assert.True(handlers == null || !handlers.GetInvocationList().Any(d => d.Target == form));
            form.Dispose();
        }

        [Fact]
        public void EachListOfAnIncidentKeepsItsOwnSort()
        {
            IncidentIM im = SaveIncident("Sorts", "Minor");
            Save(new IncidentPerson(im.ID, "", "Male", "", "", ""), "Zed");
            Save(new IncidentPerson(im.ID, "", "Female", "", "", ""), "Amy");
            Save(new IncidentProperty(im.ID, "Zoe", "", "", "", 0), "P1");
            Save(new IncidentProperty(im.ID, "Abe", "", "", "", 0), "P2");
            int rare = DF.FindUnique(typeof(RegisterProbability), "Rare", "Name").ID;
            int possible = DF.FindUnique(typeof(RegisterProbability), "Possible", "Name").ID;
            int major = DF.FindUnique(typeof(RegisterConsequence), "Major", "Name").ID;
            Save(new RegisterRisk(DateTime.Today, DateTime.Today, "", "", 0, "", "", "", "", rare, major, 0, 0, 0, im.ID), "A high");
            Save(new RegisterRisk(DateTime.Today, DateTime.Today, "", "", 0, "", "", "", "", possible, major, 0, 0, 0, im.ID), "B extreme");
            int insignificant = DF.FindUnique(typeof(RegisterConsequence), "Insignificant", "Name").ID;
            Save(new RegisterRisk(DateTime.Today, DateTime.Today, "", "", 0, "", "", "", "", rare, insignificant, 0, 0, 0, im.ID), "C low");
            MiscUtils.currentSort = null;
            using (IncidentForm form = new IncidentForm(im))
            {
                Reflect.Call(form, "IMForm_Load", null, EventArgs.Empty);
                ListView persons = Reflect.Get<ListView>(form, "listViewPerson");
                ListView properties = Reflect.Get<ListView>(form, "listViewProperty");
                ListView risks = Reflect.Get<ListView>(form, "listViewRisk");

                // Clicking column 0 sorts the risks by name.
                Reflect.Call(form, "listViewRisk_ColumnClick", null, new ColumnClickEventArgs(0));
                Assert.Equal("A high,B extreme,C low", WorkPlanTests.Names(risks, ""));
                // Reloading with true drops the header sort: the risks come back in the list's own
                // order, with B extreme first.
                form.LoadRisks(true);
                Assert.Equal("B extreme,A high,C low", WorkPlanTests.Names(risks, ""));

                // Column 1 orders the properties by the second constructor value, so P2 comes
                // before P1.
                Reflect.Call(form, "lvwProperty_ColumnClick", null, new ColumnClickEventArgs(1));
                Assert.Equal("P2,P1", WorkPlanTests.Names(properties, ""));
                // The persons list was never header-sorted, so reloading it keeps its own order,
                // unaffected by the properties sort.
                form.LoadPersons(true);
                Assert.Equal("Amy,Zed", WorkPlanTests.Names(persons, ""));
            }
        }
    }
}
