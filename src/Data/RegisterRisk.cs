/*
 * Records one register risk: who entered it and when, its description, how often it happens as a
 * decimal frequency with a per-period string, its outcome and tier. It also holds integer links to
 * a probability, consequence, work plan, step, hazard and incident. These links are plain ints
 * that nothing here checks, and each defaults to 0 when not set. A static validator checks form
 * text before values are converted and stored.
 */
using System;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for RegisterRisk.
	/// </summary>
	public class RegisterRisk : IEntity
	{
		public RegisterRisk(){}

		/// <summary>
		/// Copies all fifteen arguments into the backing fields. Name and ID stay unset, so the
		/// entity remains unsaved with ID 0 until DataFacade.SaveEntity assigns one.
		/// </summary>
		public RegisterRisk(
			DateTime _DateCreated,
			DateTime _DateUpdated,
			string _Username,
			string _RiskDescription,
			decimal _Frequency,
			string _TimesPer,
			string _Outcome,
			string _OutcomeDescription,
			string _CompanyTier,
			int _ProbabilityID,
			int _ConsequenceID,
			int _WorkPlanID,
			int _StepID,
			int _HazardID,
			int _IncidentID)
		{
			this._DateCreated= _DateCreated;
			this._DateUpdated= _DateUpdated;
			this._Username= _Username;
			this._RiskDescription= _RiskDescription;
			this._Frequency= _Frequency;
			this._TimesPer= _TimesPer;
			this._Outcome= _Outcome;
			this._OutcomeDescription= _OutcomeDescription;
			this._CompanyTier= _CompanyTier;
			this._ProbabilityID= _ProbabilityID;
			this._ConsequenceID= _ConsequenceID;
			this._WorkPlanID= _WorkPlanID;
			this._StepID= _StepID;
			this._HazardID= _HazardID;
			this._IncidentID= _IncidentID;
		}
	
		#region Accessors and Mutators
		private DateTime _DateCreated;
		private DateTime _DateUpdated;
		private string _Username;
		private string _RiskDescription;
		/// <summary>
		/// Stored as a decimal; Validate only checks that the form text parses.
		/// </summary>
		private decimal _Frequency;
		private string _TimesPer;
		private string _Outcome;
		private string _OutcomeDescription;
		private string _CompanyTier;
		private int _ProbabilityID;
		private int _ConsequenceID;
		private int _WorkPlanID;
		private int _StepID;
		private int _HazardID;
		private int _IncidentID;
	
		public DateTime DateCreated
		{
			set{ _DateCreated = value; }
			get{ return _DateCreated; }
		}

		public DateTime DateUpdated
		{
			set{ _DateUpdated = value; }
			get{ return _DateUpdated; }
		}

		public string Username
		{
			set{ _Username = value; }
			get{ return _Username; }
		}

		public string RiskDescription
		{
			set{ _RiskDescription = value; }
			get{ return _RiskDescription; }
		}

		public decimal Frequency
		{
			set{ _Frequency = value; }
			get{ return _Frequency; }
		}

		public string TimesPer
		{
			set{ _TimesPer = value; }
			get{ return _TimesPer; }
		}

		public string Outcome
		{
			set{ _Outcome = value; }
			get{ return _Outcome; }
		}

		public string OutcomeDescription
		{
			set{ _OutcomeDescription = value; }
			get{ return _OutcomeDescription; }
		}

		public string CompanyTier
		{
			set{ _CompanyTier = value; }
			get{ return _CompanyTier; }
		}

		public int ProbabilityID
		{
			set{ _ProbabilityID = value; }
			get{ return _ProbabilityID; }
		}

		public int ConsequenceID
		{
			set{ _ConsequenceID = value; }
			get{ return _ConsequenceID; }
		}

		public int WorkPlanID
		{
			set{ _WorkPlanID = value; }
			get{ return _WorkPlanID; }
		}

		public int StepID
		{
			set{ _StepID = value; }
			get{ return _StepID; }
		}

		public int HazardID
		{
			set{ _HazardID = value; }
			get{ return _HazardID; }
		}

		public int IncidentID
		{
			set{ _IncidentID = value; }
			get{ return _IncidentID; }
		}
		
		#endregion Accessors and Mutators

		#region Business Methods
		/// <summary>
		/// Returns the first error or null. Any text in username, description, frequency, outcome
		/// or comments makes the name required, but companyTier is not part of that check.
		/// Frequency, if given, must parse with decimal.Parse under the current culture: "2.5"
		/// passes, while "twice" gives the Frequency message. Only FormatException becomes a
		/// message; an out-of-range number raises OverflowException to the caller.
		/// </summary>
		public static string Validate( string riskName, string username, string riskDescription, string frequency, string outcome, string comments, string companyTier)
		{
			if (username!="" || riskDescription!="" || frequency!="" || outcome!="" || comments!="")
				if (riskName == "" || riskName.Length == 0)
					return "'Risk Name' is required.";

			if (frequency != null && frequency.Length > 0)
			{
				try
				{
					decimal.Parse(frequency);
				}
				catch (FormatException) 
				{
					return "Frequency appears to be an invalid decimal value.";
				}
			}			
			return null;
		}
			
		#endregion Business Methods
	
	}
}
