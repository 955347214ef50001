/*
 * Names an incident severity level with an Order rank; the seeded levels run from Insignificant at
 * 1 to Catastrophic at 5.
 */
namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for IncidentSeverity.
	/// </summary>
	public class IncidentSeverity : IEntity
	{
		#region Accessors and Mutators
		
		private int _Order;
		public int Order
		{
			set{ _Order = value; }
			get{ return _Order; }
		}

		#endregion Accessors and Mutators

		public IncidentSeverity(){}
		public IncidentSeverity(string _Name, int _Order)
		{	
			this._Name = _Name;
			this._Order = _Order;
		}
		
	}
}
