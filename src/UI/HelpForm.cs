/*
 * Shows a fixed, read-only, vertically scrolling help text that fills the window. A user's close
 * is turned into a hide, so the same instance stays usable and can be shown again.
 */
using System;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// Shows the help text. FormsManager caches this form and shows it again on the next Help, so
	/// closing it only hides it.
	/// </summary>
	public class HelpForm : Form
	{
		private TextBox textBoxHelp;

		public HelpForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.textBoxHelp = new System.Windows.Forms.TextBox();
			// 
			// textBoxHelp
			// 
			this.textBoxHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxHelp.Font = MiscUtils.fontProperty;
			this.textBoxHelp.Multiline = true;
			this.textBoxHelp.ReadOnly = true;
			this.textBoxHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxHelp.Text =
				"Risk Shield Pocket keeps a register of risks, hazards, work plans and incidents.\r\n\r\n" +
				"Main screen: Risk Reg., Hazard, Work Plan, Incident and Export open each module; New does the same. " +
				"Unregistered, the program runs as a 15-day trial: Try Demo opens the main screen, Enter Serial # " +
				"takes a registration code. When the trial has expired, only Exit is left.\r\n\r\n" +
				"Risk register: New adds a risk. General holds its name, who identified it, a description and how often " +
				"it occurs; Outcome its potential outcome; Controls the measures that control it; Assessment its likelihood " +
				"and consequence, which give its rating on the 5 x 5 risk matrix (View Matrix). Tap a column heading to sort.\r\n\r\n" +
				"Hazards: a hazard has a name, description and location, and its own risks on the Risks tab.\r\n\r\n" +
				"Work plans: a plan has steps, listed in order on the Steps tab; a step's order can be changed. " +
				"On the Risks tab, choose a step to list or add its risks.\r\n\r\n" +
				"Incidents: an incident has a severity, the date and time it occurred, a location and comments, " +
				"and its affected persons, affected properties and risks.\r\n\r\n" +
				"Export: tick the modules to export and close the screen; each is written as a CSV file into " +
				"My Documents\\Risk Shield.\r\n\r\n" +
				"Records are saved when their screen closes. Tap and hold a list for New, Edit and Delete.";
			// 
			// HelpForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.textBoxHelp);
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HelpForm_Closing);
		}

		private void HelpForm_Closing(object sender, FormClosingEventArgs e)
		{
			// Only the user's close is turned into a hide, so the program can still exit.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// Cancelling keeps the form from being disposed, and Hide then takes it off
				// screen.
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
