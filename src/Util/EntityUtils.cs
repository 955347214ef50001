using System;
using System.Collections;
using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.Util{
    /// <summary>
    /// Deletes entities together with the records that hang on them.
    /// </summary>
    public class EntityUtils{
        private EntityUtils(){}

        /// <summary>
        /// Removes the entity and every record pointing at its ID, so that no later record taking
        /// the same ID inherits them. The steps left in a plan are renumbered 1 … n in their order,
        /// as WorkPlanForm's step combo reads the position as the OrderID.
        /// </summary>
        public static void DeepDelete(IEntity entity){
            if (entity is RegisterRisk){
                MiscUtils.DeleteEntities(typeof(RegisterRiskControl), entity.ID, "RiskID");
            }else if (entity is Hazard){
                DeleteRisks(entity.ID, "HazardID");
            }else if (entity is IncidentIM){
                MiscUtils.DeleteEntities(typeof(IncidentPerson), entity.ID, "IncidentID");
                MiscUtils.DeleteEntities(typeof(IncidentProperty), entity.ID, "IncidentID");
                DeleteRisks(entity.ID, "IncidentID");
            }else if (entity is WorkPlan){
                MiscUtils.DeleteEntities(typeof(WorkPlanStep), entity.ID, "WorkPlanID");
                DeleteRisks(entity.ID, "WorkPlanID");
            }else if (entity is WorkPlanStep){
                DeleteRisks(entity.ID, "StepID");
            }

            DataFacade.DF().DeleteEntity(entity);

            if (entity is WorkPlanStep){
                // Moving the first step to the first place renumbers them all.
                IList steps = DataFacade.DF().FindAll(typeof(WorkPlanStep), ((WorkPlanStep)entity).WorkPlanID, "WorkPlanID");
                ListOrderUtils.ReorderList(steps, 1, 1);
            }
        }

        private static void DeleteRisks(int id, string column){
            foreach (RegisterRisk risk in DataFacade.DF().FindAll(typeof(RegisterRisk), id, column)){
                DeepDelete(risk);
            }
        }
    }
}
