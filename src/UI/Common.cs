/*
 * Static helpers that turn stored identifiers into display text by looking up entities through
 * DataFacade. One resolves a risk rating name from a probability and a consequence through the
 * risk matrix. The other builds a short source label for a register risk from its linked work
 * plan, hazard or incident.
 */
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	public class Common
	{
        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private Common() { }

        #region Common Name
        public static string GetRiskRating(int probabilityID, int consequenceID)
        {
            RiskRating risk = null;
            RegisterProbability p = null;
            RegisterConsequence c = null;

            // Identifiers of zero or less skip the lookup, leaving p or c null and the result
            // "n/a".
            if (probabilityID > 0) p = (RegisterProbability)DataFacade.DF().GetEntity(typeof(RegisterProbability), probabilityID);
            if (consequenceID > 0) c = (RegisterConsequence)DataFacade.DF().GetEntity(typeof(RegisterConsequence), consequenceID);

            if (p != null && c != null)
            {
                // Finds the single matrix cell whose ProbabilityID and ConsequenceID both match
                // this pair, then loads the rating it names.
                RiskMatrixCell cell = (RiskMatrixCell)DataFacade.DF().FindUnique(
                    typeof(RiskMatrixCell), new object[] { p.ID, c.ID }, new string[] { "ProbabilityID", "ConsequenceID" });

                risk = (RiskRating)DataFacade.DF().GetEntity(typeof(RiskRating), cell.RiskRatingID);
            }

            return risk == null ? "n/a" : risk.Name;
        }

        public static string GetRiskSource(RegisterRisk risk)
        {
            string riskSource;

            // A zero identifier gets a blank entity instead of a lookup, so name reads below need
            // no separate null check.
            WorkPlan wp = (risk.WorkPlanID == 0) ? new WorkPlan() :
                (WorkPlan)DataFacade.DF().GetEntity(typeof(WorkPlan), risk.WorkPlanID);

            WorkPlanStep step = (risk.StepID == 0) ? new WorkPlanStep() :
                (WorkPlanStep)DataFacade.DF().GetEntity(typeof(WorkPlanStep), risk.StepID);

            Hazard haz = (risk.HazardID == 0) ? new Hazard() :
                (Hazard)DataFacade.DF().GetEntity(typeof(Hazard), risk.HazardID);

            IncidentIM inc = (risk.IncidentID == 0) ? new IncidentIM() :
                (IncidentIM)DataFacade.DF().GetEntity(typeof(IncidentIM), risk.IncidentID);

            // Priority is work plan, then hazard, then incident: a risk with WorkPlanID 3 and
            // HazardID 5 yields "W: plan - step", and one with no links yields "Risk Register".
            if (risk.WorkPlanID != 0 && wp != null)
                riskSource = "W: " + wp.Name + " - " + step.Name;
            else if (risk.HazardID != 0 && haz != null)
                riskSource = "H: " + haz.Name;
            else if (risk.IncidentID != 0 && inc != null)
                riskSource = "I: " + inc.Name;
            else
                riskSource = "Risk Register";

            return riskSource;            
        }
        #endregion
	}
}
