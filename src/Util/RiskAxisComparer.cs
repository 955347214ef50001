/*
 * Orders RegisterRisk items by the Order value of a related entity of the _Axis type, reached
 * through a matching ID property on RegisterRisk. The base field name is the type's name.
 */
using System;
using System.Reflection;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.UI;

namespace WelraTor.RiskShield.Pocket.Util{
    public class RiskAxisComparer : Order{    
        private Type _Axis;
        public RiskAxisComparer(Type _Axis, bool _Ascending) : base(_Axis.Name, _Ascending) {this._Axis = _Axis;}
        public override int Compare(object o1, object o2) {
            int n1 = GetOrder(_Axis, (RegisterRisk)o1); 
            int n2 = GetOrder(_Axis, (RegisterRisk)o2);
            int rslt = n1.CompareTo(n2);
            if(!Ascending){
                rslt *= -1;
            }
            return rslt;
        }
        
        internal int GetOrder(Type t, RegisterRisk r1){
            // The property name is the type name with "Register" removed and "ID" added; a type
            // named RegisterProbability gives "ProbabilityID".
            string idName = t.Name.Replace("Register", "") + "ID";
            PropertyInfo p = typeof(RegisterRisk).GetProperty(idName);
            if (p == null){
                throw new System.ApplicationException("Could not find property [" + idName + "] in RegisterRisk Type.");
            }
            int id = (int)p.GetValue(r1, null);
            // An unset link, with id zero or below, counts as Order 0 without any entity lookup.
            if(id <= 0){
                return 0;
            }
            IEntity e = DataFacade.DF().GetEntity(t, id);
            return (int)t.GetProperty("Order").GetValue(e, null);
        }
    }
}
