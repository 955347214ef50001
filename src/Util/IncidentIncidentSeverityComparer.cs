using System;
using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.Util{
	/// <summary>
	/// Ranks incidents by the Order of their severity; SortList uses it descending by default, so
	/// the most severe incident comes first.
	/// </summary>
	public class IncidentIncidentSeverityComparer : Order{
        private Type _Severity;
        public IncidentIncidentSeverityComparer(Type _Severity, bool _Ascending) : base(_Severity.Name, _Ascending) {this._Severity = _Severity;}

			public override int Compare(object o1, object o2){
				int n1 = GetOrder((IncidentIM)o1);
				int n2 = GetOrder((IncidentIM)o2);
                int rslt = n1.CompareTo(n2);
                if(!Ascending){
                    rslt *= -1;
                }
                return rslt;
            }

			/// <summary>
			/// An incident without a stored severity ranks 0.
			/// </summary>
			private int GetOrder(IncidentIM im) {
				IncidentSeverity severity = null;
				if (im.SeverityID > 0){
					severity = (IncidentSeverity)DataFacade.DF().GetEntity(_Severity, im.SeverityID);
				}
				return severity == null ? 0 : severity.Order;
			}
    }
}
