using System;
using System.Collections;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// This class is responsible for switching form views in the application.
	/// </summary>
	public class FormsManager
	{
		private FormsManager() {}
		
		/// <summary>
		/// Forms are keyed by ERSForm, made once and then reused.
		/// </summary>
		private static Hashtable CACHED_FORMS = new Hashtable();
		private static ERSForm START_FORM = ERSForm.About;
		
		private static Form CURRENT_FORM = null;

		/// <summary>
		/// Sets the current form as the given form
		/// </summary>
		/// <param name="form">The form to show</param>
		public static void ShowForm(ERSForm form)
		{
			 Form newForm = GetForm(form);
			
			// The previous form is hidden so that only one cached form shows at a time.
			if (CURRENT_FORM != null)
				CURRENT_FORM.Visible = false;
			
			newForm.Visible = true;
			
			CURRENT_FORM = newForm;
		}

		private static Form GetForm(ERSForm form)
		{
			Form newForm = null;
			
			if (CACHED_FORMS.Contains(form))
			{
				newForm = (Form)CACHED_FORMS[form];
			}
			else
			{
				// The enum member name must equal the name of a form class in this namespace that
				// has a parameterless constructor.
				Type newFormType = Type.GetType("WelraTor.RiskShield.Pocket.UI." + form.ToString());
				
				newForm = (Form)Activator.CreateInstance(newFormType);
				
				CACHED_FORMS.Add(form, newForm);
			}
			return newForm;
		}
		
		private static void Main() 
		{
			try 
			{
				Application.Run(CURRENT_FORM = GetForm(START_FORM));
			}
			catch (Exception)
			{
			} 
			finally 
			{
				// The input panel is disposed however the message loop ends.
				if (InputPanelManager.InputPanel != null)
					InputPanelManager.InputPanel.Dispose();
			}
		}
		
	}
}
