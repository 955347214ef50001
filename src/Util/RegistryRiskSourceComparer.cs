/*
 * Orders RegisterRisk items by the source text from Common.GetRiskSource, using string comparison.
 * The result is negated when Ascending is false.
 */
using System;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

namespace WelraTor.RiskShield.Pocket.Util{
    public class RegistryRiskSourceComparer : Order{
        public RegistryRiskSourceComparer(string _FieldName, bool _Ascending) : base(_FieldName, _Ascending) {}
        public override int Compare(object o1, object o2){
            string n1 = Common.GetRiskSource((RegisterRisk)o1);
            string n2 = Common.GetRiskSource((RegisterRisk)o2);
            int rslt = n1.CompareTo(n2);
            if(!Ascending){
                rslt *= -1;
            }
            return rslt;
        }
    }
}
