/*
 * Stores a work plan's inherited name, its creation and update dates and its description, with a
 * static validator for the form.
 */
using System;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Summary description for WorkPlan.
	/// </summary>
	public class WorkPlan : IEntity
	{
		public WorkPlan()
		{
		}

		public WorkPlan(DateTime dateCreated, DateTime dateUpdated, 
			string description)
		{
			_DateCreated = dateCreated;
			_DateUpdated = dateUpdated;
			_Description = description;
		}
		#region Accessors and Mutators
		private DateTime _DateCreated;
		private DateTime _DateUpdated;
		private string _Description;
	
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

		#endregion Accessors and Mutators
	
	
		#region Business Methods
		/// <summary>
		/// Returns the 'Work Plan Name' message when the description has text but the name is
		/// empty, otherwise null; a blank form passes.
		/// </summary>
		public static string Validate( string wpName, string description)
		{
			if (description!="")
				if (wpName == "" || wpName.Length == 0)
					return "'Work Plan Name' is required.";

			return null;
		}

				
		#endregion Business Methods
	
	}
}
