/*
 * Drives HazardList, HazardForm and RiskForm without user input, calling their private handlers
 * through Reflect. Edit repeats what HazardList and the user do: it loads the form, types into the
 * General tab and raises the closing handler, which saves the hazard. The tests check that a blank
 * name saves nothing, and that a saved hazard shows in the refilled list and lists its risks with
 * their ratings. They also check that the date column sorts by creation date.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;
using WelraTor.RiskShield.Pocket.Util;
using Xunit;

namespace RiskShield.Tests
{
    public class HazardTests
    {
        public HazardTests() { Reflect.StartProgram(); }

        static DataFacade DF { get { return DataFacade.DF(); } }

        /// <summary>
        /// Opens the hazard as HazardList does, fills the General tab and closes the form as the
        /// user closes it.
        /// </summary>
        static void Edit(HazardList list, Hazard hazard, string name, string description, string location)
        {
            // The list is passed as the parent, so closing the form returns to it.
            using (HazardForm form = new HazardForm(hazard, list))
            {
                Reflect.Call(form, "HazardForm_Load", null, EventArgs.Empty);
                Reflect.Get<TextBox>(form, "textBoxName").Text = name;
                Reflect.Get<TextBox>(form, "textBoxDescription").Text = description;
                Reflect.Get<TextBox>(form, "textBoxLocation").Text = location;
                CancelEventArgs closing = new CancelEventArgs();
                Reflect.Call(form, "HazardForm_Closing", null, closing);
                // The close is never cancelled, even for a blank name, which is dropped rather
                // than rejected.
                Assert.False(closing.Cancel);
            }
        }

        [Fact]
        public void ANewHazardIsSavedAndListedWithItsRatedRisksAndABlankOneIsNot()
        {
            using (HazardList list = new HazardList())
            {
                int before = DF.FindAll(typeof(Hazard)).Count;
                Hazard blank = new Hazard();
                // A name of a single space counts as blank: the hazard keeps ID 0 and the stored
                // count does not change.
                Edit(list, blank, " ", "", "");
                Assert.Equal(0, blank.ID);
                Assert.Equal(before, DF.FindAll(typeof(Hazard)).Count);

                Hazard hazard = new Hazard();
                Edit(list, hazard, "Wet floor by the kitchen sink", "Spilt water", "Kitchen");
                // Assert.Same shows the store holds the very object the form edited, not a copy.
                Assert.Same(hazard, DF.FindUnique(typeof(Hazard), "Wet floor by the kitchen sink", "Name"));
                // The form stamps DateCreated with today's date.
                Assert.Equal(new object[] { DateTime.Today, "Spilt water", "Kitchen" },
                    new object[] { hazard.DateCreated, hazard.Description, hazard.Location });

                // Closing the form shows the list again, refilled.
                ListViewItem listed = null;
                foreach (ListViewItem item in Reflect.Get<ListView>(list, "listViewHazard").Items)
                    if (item.Text == "Wet floor by the kitchen sink") listed = item;
                Assert.Equal(DateTime.Today.ToString("dd/MMM/yyyy"), listed.SubItems[1].Text);
                // The hidden third column carries the hazard's ID.
                Assert.Equal(hazard.ID.ToString(), listed.SubItems[2].Text);

                RegisterRisk risk = new RegisterRisk();
                risk.Name = "Slip";
                risk.HazardID = hazard.ID;
                // Possible with Major gives the Extreme rating expected in the risk list.
                risk.ProbabilityID = RiskTests.ID(typeof(RegisterProbability), "Possible");
                risk.ConsequenceID = RiskTests.ID(typeof(RegisterConsequence), "Major");
                DF.SaveEntity(risk);
                using (HazardForm form = new HazardForm(hazard, list))
                {
                    Reflect.Call(form, "HazardForm_Load", null, EventArgs.Empty);
                    // LoadRisks(true) fills listViewRisk with the hazard's risks.
                    form.LoadRisks(true);
                    ListViewItem item = Assert.Single(Reflect.Get<ListView>(form, "listViewRisk").Items.Cast<ListViewItem>());
                    Assert.Equal(new string[] { "Slip", "Extreme", risk.ID.ToString() },
                        new string[] { item.Text, item.SubItems[1].Text, item.SubItems[2].Text });

                    // The source is too long for its field, so it gets a scroll bar.
                    using (RiskForm riskForm = new RiskForm(risk, form))
                    {
                        riskForm.Show();
                        // The layout pass is called directly after Show, and it sets whether the
                        // horizontal scroll panel is visible.
                        Reflect.Call(riskForm, "AjustScreenLayout");
                        Assert.True(Reflect.Get<Panel>(riskForm, "panelHorizontalScrollBar").Visible);
                    }
                }
            }
        }

        [Fact]
        public void TheDateColumnSortsHazardsByTheirCreationDate()
        {
            DF.SaveEntity(new Hazard(DateTime.Today.AddDays(-3), DateTime.Today, "", "") { Name = "Dated a" });
            DF.SaveEntity(new Hazard(DateTime.Today, DateTime.Today, "", "") { Name = "Dated b" });
            // MiscUtils.currentSort is a static shared by all lists, so it is cleared before this
            // list fills.
            MiscUtils.currentSort = null;
            using (HazardList list = new HazardList())
            {
                Reflect.Call(list, "FillList", true);
                // Column 1 is the date column, so the hazard created three days earlier comes
                // first.
                Reflect.Call(list, "listViewHazard_ColumnClick", null, new ColumnClickEventArgs(1));
                Assert.Equal("Dated a,Dated b", WorkPlanTests.Names(Reflect.Get<ListView>(list, "listViewHazard"), "Dated"));
            }
        }
    }
}
