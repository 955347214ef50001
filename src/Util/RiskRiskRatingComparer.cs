/*
 * Orders RegisterRisk items by the Order of the risk rating that the risk matrix assigns to each
 * item's probability and consequence pair. Each comparison runs these lookups for both items.
 */
using System;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

namespace WelraTor.RiskShield.Pocket.Util{
	public class RiskRiskRatingComparer : Order{
        public RiskRiskRatingComparer(string _FieldName, bool _Ascending) : base(_FieldName, _Ascending) {}    

			public override int Compare(object o1, object o2){
				int n1 = GetOrder((RegisterRisk)o1);
				int n2 = GetOrder((RegisterRisk)o2);
                int rslt = n1.CompareTo(n2);
                if(!Ascending){
                    rslt *= -1;
                }
                return rslt;
            }

			private int GetOrder(RegisterRisk r1) {
				int probID = (int)r1.GetType().GetProperty("ProbabilityID").GetValue(r1, null);
				int consqID = (int)r1.GetType().GetProperty("ConsequenceID").GetValue(r1, null);
				// A missing probability or consequence counts as Order 0, with no lookup.
				if (probID <= 0 || consqID <= 0){
					return 0;
				}
				DataFacade d = DataFacade.DF();
				// Finds the one matrix cell matching both IDs, then loads the RiskRating that the
				// cell references.
				RiskMatrixCell cell = (RiskMatrixCell)d.FindUnique(typeof(RiskMatrixCell), new object[]{probID, consqID}, new string[]{"ProbabilityID", "ConsequenceID"});
				RiskRating riskRating = (RiskRating)DataFacade.DF().GetEntity(typeof(RiskRating), cell.RiskRatingID);
				return riskRating.Order;
			}
    }
}
