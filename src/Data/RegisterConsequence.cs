/*
 * Names one consequence level of the risk matrix with an Order rank; the seeded levels run from
 * Insignificant at 1 to Catastrophic at 5.
 */
namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for RegisterConsequence.
	/// </summary>
	public class RegisterConsequence : IEntity
	{
		#region Accessors and Mutators

		private int _Order;

		public int Order
		{
			set{ _Order = value; }
			get{ return _Order; }
		}
	
		#endregion Accessors and Mutators

		public RegisterConsequence(){}
		public RegisterConsequence(string _Name, int _Order)
		{	
			this._Name = _Name;
			this._Order = _Order;
		}

	}
}
