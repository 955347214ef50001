/*
 * Renumbers the integer OrderID property of list items after one item moves from one 1-based
 * position to another. OrderID is read and written by reflection, and the items are also cast to
 * IEntity. The work happens on a sorted copy, so the input list keeps its sequence and only the
 * items' OrderID values change.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

namespace WelraTor.RiskShield.Pocket.Util{
    public class ListOrderUtils {
        #region Private Propreties 
        private static string ORDER_COLUMN = "OrderID";
        #endregion
        #region IComparer Class
        /// <summary>
        /// Sorts ascending by OrderID, using the property found on the first item's type for both
        /// items.
        /// </summary>
        private class OrderComparer : IComparer {
            public int Compare(object a, object b) {
                PropertyInfo p = a.GetType().GetProperty(ORDER_COLUMN);
                int order = (int)p.GetValue(a, null);
                int other = (int)p.GetValue(b, null);
                return order == other ? 0 : order > other ? 1 : -1;
            }
        }
        #endregion 

	/// <summary>
	/// Positions are 1-based in OrderID order, since each is reduced by one before indexing the
	/// sorted copy.
	/// </summary>
	public static void ReorderList(System.Collections.IList unsorted, int oldOrder, int newOrder){
            // A null or empty list is left alone without error.
            if (unsorted == null || unsorted.Count == 0){
                return;
            }

            if (oldOrder < 0 || oldOrder > unsorted.Count){
                throw new ArgumentOutOfRangeException("oldOrder");
            }
            if (newOrder < 0 || newOrder > unsorted.Count){
                throw new ArgumentOutOfRangeException("newOrder");
            }
	    
            // Create a temporay list to work on
            ArrayList temp = new ArrayList(unsorted);
            // Sort the tem list
            temp.Sort(new OrderComparer());

            // Retrieve the item and remove & insert it
            object o = temp[oldOrder - 1];
            // Reflection voodoo so we can be more generic with our code
            PropertyInfo order = o.GetType().GetProperty(ORDER_COLUMN);

            // Example: OrderIDs A=1, B=2, C=3, D=4, with oldOrder 4 and newOrder 2, gives [A,B,C]
            // after the removal and [A,D,B,C] after the insert.
            temp.RemoveAt(oldOrder - 1);
            temp.Insert(newOrder - 1, o);

            // Consecutive numbers from 1 are assigned in the new sequence, so earlier gaps or
            // duplicate OrderIDs disappear.
            for(int i = 0; i < temp.Count; i++){
                IEntity e = (IEntity)temp[i];
                order.SetValue(e, i + 1, null);
            }
        }
    }

}
