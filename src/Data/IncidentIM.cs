/*
 * Records an incident: its severity ID, recorded and occurred dates, a time of day kept as
 * separate hour, minute and am/pm strings, its location and comments. A static validator checks
 * the form input.
 */
using System;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for IncidentIM.
	/// </summary>
	public class IncidentIM : IEntity
	{	
		#region Accessors and Mutators

		private DateTime _DateRecorded;
		private DateTime _DateOccured;
		private int _SeverityID;
		private string _Hour;
		private string _Minutes;
		private string _Ampm;
		private string _Location;
		private string _Comments;
	
		public DateTime DateRecorded
		{
			get{ return _DateRecorded;}
			set{ _DateRecorded = value;}
		}

		public DateTime DateOccured
        {
			get{ return _DateOccured;}
			set{ _DateOccured = value;}
		}
	
		public int SeverityID
		{
			set{ _SeverityID = value; }
			get{ return _SeverityID; }
		}

		public string Hour
		{
			set{ _Hour = value; }
			get{ return _Hour; }
		}

		public string Minutes
		{
			set{ _Minutes = value; }
			get{ return _Minutes; }
		}
	
		public string Ampm
		{
			set{ _Ampm = value; }
			get{ return _Ampm; }
		}

		public string Location
		{
			set{ _Location = value; }
			get{ return _Location; }
		}
	
		public string Comments
		{
			set{ _Comments = value; }
			get{ return _Comments; }
		}

		#endregion Accessors and Mutators

		public IncidentIM(){}
		public IncidentIM(
            int _severityId,
            DateTime _dateRecorded,
            DateTime _dateOccured,
            string _hour,
            string _minutes,
            string _amPm,
            string _location,
            string _comments)
        {
			_SeverityID = _severityId;
			DateRecorded = _dateRecorded;
			_DateOccured = _dateOccured;
			_Hour = _hour;
			_Minutes = _minutes;
			_Ampm = _amPm;		
			_Location= _location;
			_Comments = _comments;			
			
		}

		#region Business Methods
		/// <summary>
		/// Returns the first error message or null, treating "(Select a Severity)" literally as the
		/// unselected value. Any location, comments or chosen severity makes the name required, and
		/// a non-empty name then requires a chosen severity. Example: name "Fall" with the
		/// placeholder severity gives "Please Select a Severity.", while all fields blank with the
		/// placeholder gives null.
		/// </summary>
		public static string Validate( string imName, string severity, string location, string comments)
		{
			if (location!="" || comments!="" || severity != "(Select a Severity)")
				if (imName == "" || imName.Length == 0)
					return "'Incident Name' is required.";
			
			if (imName!="" || imName.Length != 0)
				if (severity == "(Select a Severity)")
					return "Please Select a Severity.";
			
			return null;
		}
			
		#endregion Business Methods
	
	}
}
