/*
 * Links a control to a risk by RiskID and records who is responsible and the control's status,
 * with a static validator for the form.
 */
namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for RegisterRiskControl.
	/// </summary>
	public class RegisterRiskControl : IEntity
	{
		public RegisterRiskControl(){}
		public RegisterRiskControl(
			int _riskID,
			int _controlID,
			string _personResponsible,
			string _controlStatus)
		{
			_RiskID = _riskID;
			_ControlID = _controlID;
			_PersonResponsible = _personResponsible;
			_ControlStatus = _controlStatus;
		}
		
		#region Accessors and Mutators
		private int _RiskID;
		private int _ControlID;
		private string _ControlStatus;
		private string _PersonResponsible;

		public int RiskID
		{
			set{ _RiskID = value; }
			get{ return _RiskID; }
		}

		public string ControlStatus
		{
			set{ _ControlStatus = value; }
			get{ return _ControlStatus; }
		}

		public string PersonResponsible
		{
			set{ _PersonResponsible = value; }
			get{ return _PersonResponsible; }
		}

		#endregion Accessors and Mutators
		#region Business Methods
		/// <summary>
		/// Only personResponsible makes the name required: it returns the 'Control Name' message
		/// when that field has text and the name is empty, otherwise null.
		/// </summary>
		public static string Validate( string controlName, string personResponsible, string status)
		{
			if (personResponsible!="")
				if (controlName == "" || controlName.Length == 0)
					return "'Control Name' is required.";
			
			return null;
		}
			
		#endregion Business Methods
	}
}
