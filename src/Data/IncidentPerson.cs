/*
 * Holds one person involved in an incident, tied to it by the IncidentID value, with a contact
 * number, gender and injury details. A static validator checks the entry form.
 */
namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for IncidentPerson.
	/// </summary>
	public class IncidentPerson : IEntity
	{
		#region Accessors and Mutators

		private int _IncidentID;
		private string _ContactNo;
		private string _Gender;
		private string _InjuryType;
		private string _InjuryDesciption;
		private string _BodyPartsInjured;

	
		public int IncidentID
		{
			set{ _IncidentID = value; }
			get{ return _IncidentID; }
		}

		public string ContactNo
		{
			set{ _ContactNo = value; }
			get{ return _ContactNo; }
		}

		public string Gender
		{
			set{ _Gender = value; }
			get{ return _Gender; }
		}

		public string InjuryType
		{
			set{ _InjuryType = value; }
			get{ return _InjuryType; }
		}

		/// <summary>
		/// Backed by _InjuryDesciption. IOUtils stores values under the property name
		/// InjuryDescription, so renaming the property changes the stored column.
		/// </summary>
		public string InjuryDescription
		{
			set{ _InjuryDesciption = value; }
			get{ return _InjuryDesciption; }
		}
	
		public string BodyPartsInjured
		{
			set{ _BodyPartsInjured = value; }
			get{ return _BodyPartsInjured; }
		}

		#endregion Accessors and Mutators

		public IncidentPerson(){}
		public IncidentPerson(			
			int _iMId,
			string _contactNo,
			string _gender,
			string _injuryType,
			string _injuryDesciption,
			string _bodyPartsInjured)
		{
			_IncidentID = _iMId;
			_ContactNo = _contactNo;
			_Gender = _gender;
			_InjuryType = _injuryType;
			_InjuryDesciption = _injuryDesciption;
			_BodyPartsInjured = _bodyPartsInjured;
						
		}
		#region Business Methods
		/// <summary>
		/// Returns the 'Person Name' message when any other field has text but the name is empty,
		/// and null otherwise; with every field empty nothing is required.
		/// </summary>
		public static string Validate( string personName, string contactNo, string injuryType, string injuryDesciption, string bodyPartsInjured)
		{
			if (contactNo!="" || injuryType!="" || injuryDesciption!="" || bodyPartsInjured!="")
				if (personName == "" || personName.Length == 0)
					return "'Person Name' is required.";
			
			return null;
		}
			
		#endregion Business Methods
	}
}
