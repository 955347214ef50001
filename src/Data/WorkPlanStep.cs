/*
 * Holds the work plan and order identifiers of one work plan step, plus a static check that a step
 * name has been entered.
 */
using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.Data
{
    public class WorkPlanStep : IEntity
    {
        public WorkPlanStep() { }
        /// <summary>
        /// Sets only the two identifiers; the parameterless constructor leaves both at zero.
        /// </summary>
        public WorkPlanStep(int wpID, int orderID) { _WorkPlanID = wpID; _OrderID = orderID; }

        private int _WorkPlanID;
        public int WorkPlanID
        {
            get { return _WorkPlanID; }
            set { _WorkPlanID = value; }
        }

        private int _OrderID;
        public int OrderID
        {
            get { return _OrderID; }
            set { _OrderID = value; }
        }

        public static string Validate(string stepName)
        {
            // A null return means the name passed; otherwise the returned text is the message for
            // the user.
            if (stepName == "" || stepName.Length == 0) return "'Step Name' is required.";
            return null;
        }
    }
}
