/*
 * Tests EntityUtils.DeepDelete, which removes an entity together with the records hung under it.
 * The helpers save entities in the shared DataFacade and build a risk with one control, tied to a
 * parent through a named ID column. AssertGone checks that an entity, and for a risk also its
 * controls, is no longer stored. The cases cover risks, hazards, incidents, work plans and single
 * steps; for a step, the steps after it are renumbered.
 */
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;
using Xunit;

namespace RiskShield.Tests
{
    public class DeleteTests
    {
        static DataFacade DF { get { return DataFacade.DF(); } }

        static T Save<T>(T e, string name) where T : IEntity
        {
            e.Name = name;
            DF.SaveEntity(e);
            return e;
        }

        /// <summary>
        /// A risk with one control, hung on a parent through the given column.
        /// </summary>
        static RegisterRisk RiskWithControl(string column, int id)
        {
            RegisterRisk risk = Save(new RegisterRisk(), "Del risk " + column + id);
            // The parent column is set by reflection after saving, so one helper serves HazardID,
            // IncidentID, WorkPlanID and StepID. No second save follows, so the tests rely on the
            // store holding this same object.
            typeof(RegisterRisk).GetProperty(column).SetValue(risk, id, null);
            Save(new RegisterRiskControl(risk.ID, 0, "", "New"), "Del control");
            return risk;
        }

        static void AssertGone(IEntity e)
        {
            Assert.Null(DF.GetEntity(e.GetType(), e.ID));
            // Controls are found through their RiskID column.
            if (e is RegisterRisk) Assert.Empty(DF.FindAll(typeof(RegisterRiskControl), e.ID, "RiskID"));
        }

        [Fact]
        public void ARiskGoesWithItsControls()
        {
            RegisterRisk risk = Save(new RegisterRisk(), "Del risk");
            Save(new RegisterRiskControl(risk.ID, 0, "", "Existing"), "Harness");
            Save(new RegisterRiskControl(risk.ID, 0, "", "New"), "Training");
            EntityUtils.DeepDelete(risk);
            AssertGone(risk);
        }

        [Fact]
        public void AHazardGoesWithItsRisks()
        {
            Hazard hazard = Save(new Hazard(), "Del hazard");
            RegisterRisk risk = RiskWithControl("HazardID", hazard.ID);
            EntityUtils.DeepDelete(hazard);
            AssertGone(hazard);
            AssertGone(risk);
        }

        [Fact]
        public void AnIncidentGoesWithItsPersonsPropertiesAndRisks()
        {
            IncidentIM incident = Save(new IncidentIM(), "Del incident");
            IncidentPerson person = Save(new IncidentPerson(incident.ID, "", "", "", "", ""), "Del person");
            IncidentProperty property = Save(new IncidentProperty(incident.ID, "", "", "", "", 0), "Del property");
            RegisterRisk risk = RiskWithControl("IncidentID", incident.ID);
            EntityUtils.DeepDelete(incident);
            foreach (IEntity e in new IEntity[] { incident, person, property, risk })
                AssertGone(e);
        }

        [Fact]
        public void AWorkPlanGoesWithItsStepsAndRisks()
        {
            WorkPlan plan = Save(new WorkPlan(), "Del plan");
            WorkPlanStep step = Save(new WorkPlanStep(plan.ID, 1), "Del step");
            RegisterRisk risk = RiskWithControl("WorkPlanID", plan.ID);
            // StepID is set as well, so the risk hangs on the plan both directly and through its
            // step.
            risk.StepID = step.ID;
            EntityUtils.DeepDelete(plan);
            foreach (IEntity e in new IEntity[] { plan, step, risk })
                AssertGone(e);
        }

        [Fact]
        public void AStepGoesWithItsRisksAndTheOtherStepsCloseUp()
        {
            WorkPlan plan = Save(new WorkPlan(), "Del renumber");
            WorkPlanStep first = Save(new WorkPlanStep(plan.ID, 1), "First");
            WorkPlanStep second = Save(new WorkPlanStep(plan.ID, 2), "Second");
            WorkPlanStep third = Save(new WorkPlanStep(plan.ID, 3), "Third");
            RegisterRisk risk = RiskWithControl("StepID", first.ID);
            RegisterRisk kept = RiskWithControl("StepID", second.ID);

            EntityUtils.DeepDelete(first);
            AssertGone(first);
            AssertGone(risk);
            // Only the deleted step's risks go; a risk on another step stays.
            Assert.NotNull(DF.GetEntity(typeof(RegisterRisk), kept.ID));
            // Steps 2 and 3 become 1 and 2, read from the same objects, so DeepDelete updates the
            // stored steps in place.
            Assert.Equal(new int[] { 1, 2 }, new int[] { second.OrderID, third.OrderID });
        }
    }
}
