/*
 * Names one risk rating with an Order rank and a display Color held as an ARGB int; the seeded
 * ratings run from Low at 1 to Extreme at 4.
 */
namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for RiskRating.
	/// </summary>
	public class RiskRating : IEntity
	{
		public RiskRating(){}
		public RiskRating(string _Name, int _Order, int _Color)
		{
			this._Name = _Name;
			this._Order = _Order;
			this._Color = _Color;
		}

		#region Accessors and Mutators
		private int _Order;

		public int Order
		{
			set{ this._Order = value; }
			get{ return _Order; }
		}

		private int _Color;

		public int Color
		{
			set{ this._Color = value; }
			get{ return _Color; }
		}
		#endregion Accessors and Mutators
	}
}
