/*
 * Names one probability level of the risk matrix with an Order rank; the seeded levels run from
 * Rare at 1 to Almost Certain at 5.
 */
namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for RegisterProbability.
	/// </summary>
	public class RegisterProbability : IEntity
	{
		#region Accessors and Mutators
		private int _Order;
		public int Order
		{
			set{ _Order = value; }
			get{ return _Order; }
		}

		#endregion Accessors and Mutators

		public RegisterProbability(){}
		public RegisterProbability(string _Name, int _Order)
		{	
			this._Name = _Name;
			this._Order = _Order;
		}
	}
}
