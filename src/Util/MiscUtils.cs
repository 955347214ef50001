/*
 * Static helpers used across the forms. They cover exiting with optional confirmation, choosing
 * and applying a list sort from a form name and column name, enabling context menu items from the
 * list selection, and deleting entities through DataFacade. SortList keeps the last sort in the
 * public static currentSort, so asking again for the same field flips its direction. DeleteEntity
 * reads the static tabIndex, set through SetTabIndex, to decide which column holds the name shown
 * in the confirmation.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

// Class that holds misc functions
namespace WelraTor.RiskShield.Pocket.Util{
	public class MiscUtils{
        public static Font fontProperty = new Font("Tahoma", 7F, FontStyle.Regular);
        public static int SetTabIndex{
            get{return tabIndex;}
            set{tabIndex = value;}
        }
        private static int tabIndex = 0;

        public static Order currentSort = null;
        #region Public functions
        /// <summary>
        /// Without a confirmation the application exits at once. The dialog's default button is No,
        /// and the return value reports whether exit was requested.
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
        /// "Name" selects a name sort for any form. Other columns sort only for the listed form
        /// names, and any unmatched pair leaves order null, so nothing is sorted.
        /// </summary>
        public static void SortList(ArrayList list, bool autoSort, string sortBy, string formName){
            Order order = null;            

            if (sortBy == "Name"){
                order = new Order("Name", true);
            }else if ((formName == "IncidentForm") && (sortBy == "Owner")){
                order = new Order("Owner", true);
            }else if (formName == "IncidentList"){
                if (sortBy == "Severity") {
                    // Severity here and Rating below start descending. The other orders start
                    // ascending.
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
            
            // Stored even when null, so after an unmatched request the next sort starts from its
            // default direction.
            currentSort = order;
            if (order != null){
                list.Sort(order);
            }

        }

        // Toggle menu's buttons availability according to initial focus
        public static bool EnableEditDelete(ContextMenu cm, ListView lv){
            // Items 1 and 2 of the menu, which must therefore hold at least three, are enabled
            // only while the list has a selection. Item 0 is not touched.
            bool focused = (lv.SelectedIndices != null && lv.SelectedIndices.Count > 0);
            cm.MenuItems[1].Enabled = focused;
            cm.MenuItems[2].Enabled = focused;
            return focused;
        }
        public static void DeleteEntity(Type t, ListView lv, int id, string name){
            string s = "";

            // On tab 1 the name comes from the second column of the focused row, otherwise from
            // the row's main text. A focused item is required.
            if(tabIndex == 1){
                s = lv.FocusedItem.SubItems[1].Text;
            }else{
                s = lv.FocusedItem.Text;
            }
            
            if(MessageBox.Show(string.Format("Delete {0} '{1}'?", name, s),  "Risk Shield", MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)==DialogResult.Yes){
                // The entity is fetched by type and id before the row is removed from the list,
                // then deleted with DeepDelete.
                IEntity entity = DataFacade.DF().GetEntity( t, id );

                lv.Items.Remove(lv.FocusedItem);
                EntityUtils.DeepDelete(entity);
            }
        }

        public static void DeleteEntities(Type t, int id, string column){
            // Gathers the entities of type t that FindAll returns for this id and column, then
            // removes them with one DeleteEntities call.
            System.Collections.IList lst = DataFacade.DF().FindAll(t, id, column, null);
            DataFacade.DF().DeleteEntities(lst );
        }

        private static void ExitApplicationImpl(){
            Application.Exit();
        }
        #endregion
    }
}
