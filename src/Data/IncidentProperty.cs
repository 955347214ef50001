/*
 * Holds one damaged property item for an incident, linked by IncidentID: owner, contact,
 * description, damage text and a decimal damage cost. A static validator checks the form.
 */
using System;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for IncidentProperty.
	/// </summary>
	public class IncidentProperty : IEntity
	{
        #region Accessors and Mutators
		private int _IncidentID;
		private string _Owner;
		private string _ContactNo;
		private string _Description;
		private string _DamageDescription;
		private decimal _DamageCost;

	
		public int IncidentID
		{
			set{ _IncidentID = value; }
			get{ return _IncidentID; }
		}

		public string Owner
		{
			set{ _Owner = value; }
			get{ return _Owner; }
		}

		public string ContactNo
		{
			set{ _ContactNo = value; }
			get{ return _ContactNo; }
		}
	
		public string Description
		{
			set{ _Description = value; }
			get{ return _Description; }
		}

		public string DamageDescription
		{
			set{ _DamageDescription = value; }
			get{ return _DamageDescription; }
		}

		public decimal DamageCost
		{
			set{ _DamageCost = value; }
			get{ return _DamageCost; }
		}

		#endregion Accessors and Mutators

		public IncidentProperty(){}
		public IncidentProperty(			
			int _iMId,
			string _owner,
			string _contactNo,
			string _description,
			string _damageDescription,
			decimal _damageCost)
		{
			_IncidentID = _iMId;
			_Owner = _owner;
			_ContactNo = _contactNo;
			_Description = _description;
			_DamageDescription = _damageDescription;
			_DamageCost = _damageCost;
			
		}
		#region Business Methods
		/// <summary>
		/// Returns the first error or null. The name is required once any other field has text, and
		/// the cost, if given, must parse with decimal.Parse under the current culture. Example:
		/// "12.50" passes and "abc" gives the 'Repair Cost' message. Only FormatException becomes a
		/// message, so a value too large for decimal raises OverflowException to the caller.
		/// </summary>
		public static string Validate( string propertyName, string ownerName, string contactNo, string description, string damageDescription, string damageCost)
		{
			if (ownerName!="" || contactNo!="" || description!="" || damageDescription!="" || damageCost!="")
				if (propertyName == "" || propertyName.Length == 0)
					return "'Property Name' is required.";

			if (damageCost != null && damageCost.Length > 0)
			{
				try
				{
					decimal.Parse(damageCost);
				}
				catch (FormatException) 
				{
					return "'Repair Cost' appears to be an invalid decimal value.";
				}
			}
						
			return null;
		}
			
		#endregion Business Methods
	
	}
}
