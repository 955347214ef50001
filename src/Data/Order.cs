/*
 * Sorts entities by one public property, named by FieldName, when passed to DataFacade.FindAll.
 */
using System;
using System.Collections;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for Order.
	/// </summary>
	public class Order : IComparer
	{
		#region Accessors and Mutators
		private string _FieldName;
		private bool _Ascending;

		public string FieldName
		{
			set{ _FieldName = value; }
			get{ return _FieldName; }
		}

		public bool Ascending
		{
			set{ _Ascending = value; }
			get{ return _Ascending; }
		}

		#endregion Accessors and Mutators

		public Order(){}
		public Order(string _FieldName, bool _Ascending)
		{
			this._FieldName= _FieldName;
			this._Ascending= _Ascending;	
		}

		/// <summary>
		/// Reads the property from each object by reflection and compares the values through
		/// IComparable; descending order negates the result. Example: Order values 2 and 5 give a
		/// negative result ascending and a positive one descending. Both objects need the property,
		/// and its values must implement IComparable.
		/// </summary>
		public virtual int Compare(object o1, object o2)
		{
			IComparable f1 = (IComparable)o1.GetType().GetProperty(this._FieldName).GetValue(o1, null);
			IComparable f2 = (IComparable)o2.GetType().GetProperty(this._FieldName).GetValue(o2, null);
			
			int result = f1.CompareTo(f2);
			if(!_Ascending) result *= -1;

			return result;
		}
	}
}
