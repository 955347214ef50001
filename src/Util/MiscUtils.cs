using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

// Class that holds misa functions
namespace WelraTor.RiskShield.Pocket.Util{
	public class MiscUtils{
        public static Font fontProperty = new Font("Tahoma", 7F, FontStyle.Regular);
        /// <summary>
        /// Chooses the prompt text in DeleteEntity: 1 uses the second subitem, anything else uses
        /// the item text.
        /// </summary>
        public static int SetTabIndex{
            get{return tabIndex;}
            set{tabIndex = value;}
        }
        private static int tabIndex = 0;

        /// <summary>
        /// Last applied sort; SortList compares against it to reverse direction on a repeated pick.
        /// </summary>
        public static Order currentSort = null;
        #region Public functions
        /// <summary>
        /// No is the default button, so a stray tap does not exit. Returns true only when exit was
        /// started.
        /// </summary>
        public static bool ExitApplication(bool showConfirm){
            if (!showConfirm || MessageBox.Show("Exit Risk Shield?", "Risk Shield", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes){
                ExitApplicationImpl();
                return true;
            }
            return false;
        }        
        /// <summary>
        /// "Name" applies on any form. Form and field pairs not listed leave order null, so nothing
        /// is sorted and currentSort is cleared.
        /// </summary>
        public static void SortList(ArrayList ims, bool autoSort, string sortBy, string formName){
            Order order = null;            

            if (sortBy == "Name"){
                order = new Order("Name", true);
            }else if ((formName == "IncidentForm") && (sortBy == "Owner")){
                order = new Order("Owner", true);
            }else if (formName == "IncidentList"){
                if (sortBy == "Severity") {
                    order = new IncidentIncidentSeverityComparer(typeof(IncidentSeverity), false);
                }
            }else if (formName == "RegisterForm"){
                if (sortBy == "Status"){
                    order = new Order("ControlStatus", true);
                }
            }else if (formName == "RiskForm"){
                if (sortBy == "Rating") {
                    order = new RiskRiskRatingComparer("Rating", false);
                }else if (sortBy == "Source") {
                    order = new RegistryRiskSourceComparer( "Source", true);
                }
            }else if (formName == "WorkPlanForm"){
                if ((sortBy == "OrderID")){ 
                    order = new Order("OrderID", true);
                }
            }else if ((formName == "WorkPlanList" || formName == "HazardList") && (sortBy == "DateCreated")){ 
                    order = new Order("DateCreated", true);
            }

		    //Sort by criteria chosen by the user
            if (!autoSort && currentSort != null && order != null && currentSort.FieldName.Equals(order.FieldName)){
                order.Ascending = !currentSort.Ascending;
            }
            
            currentSort = order;
            if (order != null){
                ims.Sort(order);
            }

        }

        // Toggle menu's buttons availability according to initial focus
        public static bool EnableEditDelete(ContextMenu cm, ListView lv){
            ContextMenu mc = cm;
            ListView lw = lv;

            bool focused = (lw.SelectedIndices != null && lw.SelectedIndices.Count > 0);
            mc.MenuItems[1].Enabled = focused;
            mc.MenuItems[2].Enabled = focused;
            return focused;
        }
        /// <summary>
        /// The prompt names the focused item, but id picks what is deleted, so the caller must pass
        /// the focused item's id. The entity is fetched before the row is removed.
        /// </summary>
        public static void DeleteEntity(Type t, ListView lv, int id, string name){
		Type et = t;
            ListView lw = lv;
            string etn = name;
            string s = "";
		int eid = id;

            if(tabIndex == 1){
                s = lw.FocusedItem.SubItems[1].Text;
            }else{
                s = lw.FocusedItem.Text;
            }
            
            if(MessageBox.Show(string.Format("Delete {0} '{1}'?", etn, s),  "Risk Shield", MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)==DialogResult.Yes){
                IEntity entity = DataFacade.DF().GetEntity( et, eid );

                lw.Items.Remove(lw.FocusedItem);
                EntityUtils.DeepDelete(entity);
            }
        }

        /// <summary>
        /// Deletes every entity FindAll returns for these arguments.
        /// </summary>
        public static void DeleteEntities(Type e, int id, string s){
            Type et = e;
            int eid = id;
            string es = s;

            System.Collections.IList lst = DataFacade.DF().FindAll(et, eid, es, null);
            DataFacade.DF().DeleteEntities(lst );
        }

        private static void ExitApplicationImpl(){
            Application.Exit();
        }
        #endregion
    }
}
