/*
 * Holds the first-run date, registration code, registrant and expiry flag as a plain IEntity
 * record with matching get/set properties. It can be kept in DataFacade's cache like any other
 * entity. When the cache is flushed, IOUtils writes every public property of it as a column,
 * including the inherited Name and ID.
 */
using System;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for ApplicationInformation.
	/// </summary>
	public class ApplicationInformation : IEntity
	{
		#region Accessors and Mutators
		private System.DateTime _DateFirstRun;
		private string _RegistrationCode;
		private string _RegisteredTo;
		private bool _Expired;

		#endregion Accessors and Mutators

		public ApplicationInformation(){}
		/// <summary>
		/// The parameters share the field names, so `this.` is what reaches the fields; Name and ID
		/// keep their defaults until set or saved.
		/// </summary>
		public ApplicationInformation(
			System.DateTime _DateFirstRun,
			string _RegistrationCode,
			string _RegisteredTo,
			bool _Expired)
		{
            this._DateFirstRun = _DateFirstRun;
            this._RegistrationCode = _RegistrationCode;
            this._RegisteredTo = _RegisteredTo;
			this._Expired = _Expired;
		}
        
        #region Accessors and Mutators
		public System.DateTime DateFirstRun
		{
			set{ _DateFirstRun = value; }
			get{ return _DateFirstRun; }
		}

		public string RegistrationCode
		{
			set{ _RegistrationCode = value; }
			get{ return _RegistrationCode; }
		}

		public string RegisteredTo
		{
			set{ _RegisteredTo = value; }
			get{ return _RegisteredTo; }
		}

		public bool Expired
		{
			set{ _Expired = value; }
			get{ return _Expired; }
		}

		#endregion Accessors and Mutators
	}
}
