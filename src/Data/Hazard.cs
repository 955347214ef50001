/*
 * Stores a hazard's inherited name, its creation and update dates, description and location, and
 * offers a static check of form input before saving.
 */
using System;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for Hazard.
	/// </summary>
	public class Hazard : IEntity
	{
		public Hazard()
		{
		}

		public Hazard(DateTime dateCreated, DateTime dateUpdated, string description, string location)
		{
			_DateCreated = dateCreated;
			_DateUpdated = dateUpdated;
			_Description = description;
			_Location= location;
		}
		#region Accessors and Mutators

		private DateTime _DateCreated;
		private DateTime _DateUpdated;
		private string _Description;
		private string _Location;
	
		public DateTime DateCreated
		{
			get{ return _DateCreated;}
			set{ _DateCreated = value;}
		}

		public DateTime DateUpdated
		{
			get{ return _DateUpdated;}
			set{ _DateUpdated = value;}
		}
	
		public string Description
		{
			set{ _Description = value; }
			get{ return _Description; }
		}

		public string Location
		{
			set{ _Location = value; }
			get{ return _Location; }
		}
	
		#endregion Accessors and Mutators
	
	
		#region Business Methods
		/// <summary>
		/// Returns an error message or null. The name is required only once description or location
		/// has text: all three empty gives null, while location "Depot" with no name gives the
		/// 'Hazard Name' message.
		/// </summary>
		public static string Validate( string hazardName, string description, string location)
		{
			if (description!="" || location!="")
				if (hazardName == "" || hazardName.Length == 0)
					return "'Hazard Name' is required.";

			return null;
		}

				
		#endregion Business Methods
	
	}
}
