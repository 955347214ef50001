/*
 * Covers work plans and their steps: step ordering through the step form, the plan form's
 * risk-step combo, and date sorting in the plan list. SavePlan and SaveStep build data the way the
 * forms would. Saving an existing step again with a chosen position moves it within its plan and
 * renumbers the others. The list checks filter by a name prefix so that items saved by other tests
 * do not change the result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;
using WelraTor.RiskShield.Pocket.Util;
using Xunit;

namespace RiskShield.Tests
{
    public class WorkPlanTests
    {
        public WorkPlanTests() { Reflect.StartProgram(); }

        static WorkPlan SavePlan(string name, DateTime created)
        {
            // Both dates given to the constructor are the creation date. The list test sorts on
            // that date.
            WorkPlan plan = new WorkPlan(created, created, "");
            plan.Name = name;
            DataFacade.DF().SaveEntity(plan);
            return plan;
        }

        /// <summary>
        /// Edits a step as WorkPlanForm opens it and closes it again; position 0 keeps the offered
        /// place.
        /// </summary>
        static void SaveStep(WorkPlanForm planForm, WorkPlan plan, WorkPlanStep step, string name, int position)
        {
            // The plan form's step list is reloaded first, since the step form is handed planForm
            // and each call must see the steps saved by earlier calls.
            planForm.LoadListViewSteps(true);
            step.WorkPlanID = plan.ID;
            using (WorkPlanStepForm form = new WorkPlanStepForm(step, planForm))
            {
                Reflect.Call(form, "StepForm_Load", null, EventArgs.Empty);
                Reflect.Get<TextBox>(form, "textBoxName").Text = name;
                // The order combo lists positions from 1, so position 1 is index 0.
                if (position > 0) Reflect.Get<ComboBox>(form, "comboBoxOrder").SelectedIndex = position - 1;
                Assert.True((bool)Reflect.Call(form, "SaveStep"));
            }
        }

        [Fact]
        public void NewStepsGoLastAMoveRenumbersThePlanAndTheComboPicksByPosition()
        {
            WorkPlan plan = SavePlan("WP order", DateTime.Today);
            WorkPlanForm planForm = new WorkPlanForm(plan);
            WorkPlanStep barriers = new WorkPlanStep(), cut = new WorkPlanStep(), weld = new WorkPlanStep();
            SaveStep(planForm, plan, barriers, "Set up barriers", 0);
            SaveStep(planForm, plan, cut, "Cut pipe", 0);
            SaveStep(planForm, plan, weld, "Weld joint", 0);
            Assert.Equal(new int[] { 1, 2, 3 }, new int[] { barriers.OrderID, cut.OrderID, weld.OrderID });

            SaveStep(planForm, plan, weld, "Weld joint", 1);
            // Moving weld to position 1 pushes the others down: weld becomes 1, barriers 2 and cut
            // 3.
            Assert.Equal(new int[] { 2, 3, 1 }, new int[] { barriers.OrderID, cut.OrderID, weld.OrderID });

            // A header click on the risks list must not reorder the steps.
            Reflect.Call(planForm, "listViewRisk_ColumnClick", null, new ColumnClickEventArgs(0));
            planForm.LoadComboBoxSteps(true);
            ComboBox combo = Reflect.Get<ComboBox>(planForm, "comboBoxRiskStep");
            // Index 0 is the all-steps entry, so index 1 is position 1, now "Weld joint".
            Assert.Equal("1. Weld joint", combo.Items[1]);
            combo.SelectedIndex = 3;
            // Index 3 is position 3, which after the move is cut.
            Assert.Equal(cut.ID, (int)Reflect.Call(planForm, "GetComboBoxSelectStepID"));

            // An existing risk opened while the combo shows all steps keeps its step.
            RegisterRisk risk = new RegisterRisk();
            risk.Name = "WP fumes";
            risk.StepID = weld.ID;
            DataFacade.DF().SaveEntity(risk);
            combo.SelectedIndex = 0;
            // With the all-steps entry selected, opening the existing risk must not overwrite its
            // StepID.
            Reflect.Call(planForm, "ShowRiskForm", risk.ID);
            Application.OpenForms.OfType<RiskForm>().Last().Dispose();
            Assert.Equal(weld.ID, risk.StepID);
            planForm.Dispose();
        }

        [Fact]
        public void TheListSortsPlansByTheirCreationDate()
        {
            SavePlan("WPL middle", DateTime.Today.AddDays(-2));
            SavePlan("WPL oldest", DateTime.Today.AddDays(-5));
            SavePlan("WPL newest", DateTime.Today.AddDays(-1));
            // The shared sort state is cleared so the first click sorts ascending and the second
            // reverses it.
            MiscUtils.currentSort = null;
            using (WorkPlanList list = new WorkPlanList())
            {
                ListView view = Reflect.Get<ListView>(list, "listViewWorkPlan");
                Reflect.Call(list, "listViewWorkPlan_ColumnClick", null, new ColumnClickEventArgs(1));
                // Column 1 holds the creation date: oldest first, five, two and one days back.
                Assert.Equal("WPL oldest,WPL middle,WPL newest", Names(view, "WPL"));
                Reflect.Call(list, "listViewWorkPlan_ColumnClick", null, new ColumnClickEventArgs(1));
                Assert.Equal("WPL newest,WPL middle,WPL oldest", Names(view, "WPL"));
            }
        }

        /// <summary>
        /// Collects item texts that start with the prefix, keeping the list's current order, and
        /// joins them with commas.
        /// </summary>
        internal static string Names(ListView view, string prefix)
        {
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            foreach (ListViewItem item in view.Items)
                if (item.Text.StartsWith(prefix)) names.Add(item.Text);
            return string.Join(",", (string[])names.ToArray(typeof(string)));
        }
    }
}
