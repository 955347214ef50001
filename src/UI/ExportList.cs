/*
 * Lists which kinds of record (risks, incidents, work plans, hazards) hold data, lets the user
 * tick them, and writes one CSV file per ticked kind when the form closes. Loading fills four
 * record lists and the checkbox list. Closing runs SaveFile, which calls one Retrieve method per
 * ticked item. Each Retrieve method builds its text in a StringBuilder, then WriteData saves it.
 * Incidents, work plans and hazards pass their linked risks to GetRisk, which appends them as
 * indented child rows. The lists are filled only on Load, so the export depends on Load having run
 * first.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using System.IO;
using System.Text;
using WelraTor.RiskShield.Pocket.Util;
using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.UI
{
    /// <summary>
	/// Summary description for ExportList.
	/// </summary>
	public class ExportList : Form
	{
		/// <summary>
		/// Screen shown again when this form closes; ShowMainSreen calls Show on it without a null
		/// check.
		/// </summary>
		private MainScreen mainScreen;
		public MainScreen mainScreenEntity
		{
			get {return mainScreen;}
			set {mainScreen = value;}
		}
		
		/// <summary>
		/// Form passed to the constructor; it is used only to decide whether mainScreen can be
		/// taken from it.
		/// </summary>
		private Form parent;
	    private MenuUtils menuUtils;
		private System.Windows.Forms.Label labelTop;
		private System.Windows.Forms.ListView listViewFile;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.ColumnHeader columnHeaderFileName;
		
		/// <summary>
		/// mainScreen is taken from parent only when its runtime type is exactly MainScreen, so a
		/// subclass would not be picked up.
		/// </summary>
		public ExportList(Form parent)
		{
			this.parent = parent;
            menuUtils = new WelraTor.RiskShield.Pocket.Util.MenuUtils();
            if (this.parent != null && this.parent.GetType() == typeof(MainScreen))
                mainScreen = (MainScreen)this.parent;
			
			// Must come before the menu lines below, because mainMenu is created here.
			InitializeComponent();
            this.mainMenu.MenuItems.Add(menuUtils.AddMenuMenu());
            // Index 0 is the "New" item added in InitializeComponent, so the shared menu goes
            // after it and "New" is disabled.
            this.mainMenu.MenuItems[0].Enabled = false;
        }

        /// <summary>
        /// Leaves mainScreen null, so mainScreenEntity has to be set before the form closes or
        /// ShowMainSreen will fail.
        /// </summary>
        public ExportList() : this(null)
		{
			
		}
		#region Windows Forms Designer generated code
		/// <summary>
		/// Builds a label and a checkbox list view with one "File Name" column; it also wires Load
		/// to fill the list and Closing to run the export.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelTop = new System.Windows.Forms.Label();
			this.listViewFile = new System.Windows.Forms.ListView();
			this.columnHeaderFileName = new System.Windows.Forms.ColumnHeader();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			// 
			// labelTop
			// 
			this.labelTop.Font = MiscUtils.fontProperty;
			this.labelTop.Location = new System.Drawing.Point(7, 8);
			this.labelTop.Size = new System.Drawing.Size(240, 32);
			this.labelTop.Text = "Please select modules you want to export.";
			
			this.listViewFile.CheckBoxes = true;
			this.listViewFile.Columns.Add(this.columnHeaderFileName);
			this.listViewFile.FullRowSelect = true;
			this.listViewFile.Location = new System.Drawing.Point(8, 40);
			this.listViewFile.Size = new System.Drawing.Size(224, 200);
			this.listViewFile.View = System.Windows.Forms.View.Details;
			this.listViewFile.Font = MiscUtils.fontProperty;
			// 
			// columnHeaderFileName
			// 
			this.columnHeaderFileName.Text = "File Name";
			this.columnHeaderFileName.Width = 222;
			this.mainMenu.MenuItems.Add(this.menuItemNew);
			this.menuItemNew.Text = "New";
			// 
			// ExportList
			// 
			this.ClientSize = new System.Drawing.Size(634, 556);
			this.Controls.Add(this.listViewFile);
			this.Controls.Add(this.labelTop);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Load += new System.EventHandler(this.ExportList_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ExportList_Closing);
		}
		#endregion

		/// <summary>
		/// Re-reads every list each time the form loads, so the choices match the data stored at
		/// that moment.
		/// </summary>
		private void ExportList_Load(object sender, System.EventArgs e)
		{
			LoadLists();
		}
		
		/// <summary>
		/// File labels shown as list items; the text must match the strings compared in SaveFile.
		/// </summary>
		private ArrayList fileList;
		/// <summary>
		/// Only unlinked risks; RetrieveRisk exports these, while linked risks are fetched again
		/// per parent.
		/// </summary>
		private ArrayList risk;
		private ArrayList incident;
		private ArrayList workPlan;
		private ArrayList hazard;

		/// <summary>
		/// Loads all four record sets into fields for the Retrieve methods. It then offers a list
		/// item only for kinds that have at least one record.
		/// </summary>
		private void LoadLists()
		{
			// Keeps only risks whose HazardID, WorkPlanID and IncidentID are all 0, so risks tied
			// to a parent appear only under that parent's export.
			risk = (ArrayList) DataFacade.DF().FindAll(typeof(RegisterRisk),new Object[]{0,0,0},new String[]{"HazardID", "WorkPlanID","IncidentID"},null);
			incident = (ArrayList) DataFacade.DF().FindAll(typeof(IncidentIM),null);
			workPlan = (ArrayList) DataFacade.DF().FindAll(typeof(WorkPlan),null);
			hazard = (ArrayList) DataFacade.DF().FindAll(typeof(Hazard),null);

			fileList = new ArrayList();
			
			// When all four sets are empty, only a message is shown and the list view is not
			// cleared or refilled.
			if (risk.Count <=0 && incident.Count <= 0 && workPlan.Count <= 0 && hazard.Count <= 0)
			{
				MessageBox.Show("There are no entries to be save. Please create new risk, incident, work plan and or hazard first.", "Risk Shield", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				listViewFile.Items.Clear();
				// Labels are added in this fixed order and only for non-empty sets.
				if (risk.Count > 0)
					fileList.Add("Risk Register");
				if (incident.Count > 0)
					fileList.Add("Incident");
				if (workPlan.Count > 0)
					fileList.Add("Work Plan");
				if (hazard.Count > 0)
					fileList.Add("Hazard");

				foreach (string file in fileList)
				{
					ListViewItem item = new ListViewItem();
					item.Text = file;
					listViewFile.Items.Add(item);
				}
			}

		}
		
		/// <summary>
		/// Writes unlinked risks to "Risk Register.csv". CreateDirectory on a relative path returns
		/// the folder whether or not it already exists.
		/// </summary>
		private void RetrieveRisk()
		{
		    StringBuilder sb = new StringBuilder();

			GetRisk(risk,"Risk",sb);

			string newFilePath = Directory.CreateDirectory("My Documents/Risk Shield").FullName + "/Risk Register.csv";
			WriteData(sb, newFilePath);
		}

		/// <summary>
		/// Appends risk rows to exportData and returns that same builder. riskFrom sets the nesting
		/// depth: "Risk" adds no prefix, "Hazard" and "Incident" start each risk line with
		/// ",Risk,", and "Work Plan" starts it with ",,Risk,". For example, under a work plan the
		/// risk name lands in the fourth column.
		/// </summary>
		private StringBuilder GetRisk(ArrayList risk, string riskFrom, StringBuilder exportData)
		{
			StringBuilder sb = exportData;
			// Used only in "Risk" mode, where every risk except the first needs a leading newline.
			// Nested modes always start a new line because a parent row comes before them.
			int ctr = 0;
			foreach (RegisterRisk risks in risk)
			{
				// Controls for this risk; each becomes its own row after the criteria row.
				ArrayList riskControl = (ArrayList)DataFacade.DF().FindAll(typeof(RegisterRiskControl), risks.ID, "RiskID", null);

				RiskRating rating = null;
				RegisterProbability prob = null;
				RegisterConsequence cons = null;
				if (risks.ProbabilityID > 0)
					prob = (RegisterProbability)DataFacade.DF().GetEntity(typeof(RegisterProbability), risks.ProbabilityID);
				if (risks.ConsequenceID > 0)
					cons = (RegisterConsequence)DataFacade.DF().GetEntity(typeof(RegisterConsequence), risks.ConsequenceID);
				// Resets an ID to 0 when no entity was loaded for it, so later ID checks also tell
				// whether prob or cons is available.
				risks.ProbabilityID = prob == null ? 0 : prob.ID;
				risks.ConsequenceID = cons == null ? 0 : cons.ID;
				// A rating is looked up only when both parts exist, through the matrix cell keyed
				// by the probability and consequence pair.
				if (prob != null && cons != null)
				{
					RiskMatrixCell matrix = (RiskMatrixCell)DataFacade.DF().FindUnique(typeof(RiskMatrixCell), new Object[] { prob.ID, cons.ID }, new String[] { "ProbabilityID", "ConsequenceID" });
					rating = (RiskRating)DataFacade.DF().GetEntity(typeof(RiskRating),matrix.RiskRatingID);
				}

                if (riskFrom == "Risk" && ctr != 0)
                    sb.Append("\n");
                if (riskFrom == "Hazard" || riskFrom == "Incident")
                    sb.Append("\n").Append(",").Append("Risk,");
                else if (riskFrom == "Work Plan")
                    sb.Append("\n").Append(",").Append(",").Append("Risk,");

				// Text fields are wrapped in quotes and dates are written as dd/MMM/yyyy. Status
				// is always "Open", and a Frequency of 0 is written as an empty cell.
				sb.Append("\"").Append(risks.Name).Append("\"").Append(",")
					.Append("Open,") 
					.Append(risks.TimesPer).Append(",")
					.Append(",")
					.Append(",")
					.Append(risks.DateCreated.ToString("dd/MMM/yyyy")).Append(",")
					.Append(risks.DateUpdated.ToString("dd/MMM/yyyy")).Append(",")
					.Append("\"").Append(risks.RiskDescription).Append("\"").Append(",")
					.Append(0).Append(",")
					.Append(risks.Frequency.ToString() == "0" ? "" : risks.Frequency.ToString()).Append(",")
					.Append(",")
					.Append("\"").Append(risks.Username).Append("\"")//user
					.Append(",")
					.Append(",")
					.Append("\"").Append(risks.Outcome).Append("\"")
					.Append(",")
					.Append("\"").Append(risks.OutcomeDescription).Append("\"")//outcome desc
					.Append(",")
					.Append("");

                // Incident risk rows get seven more empty cells at the end.
                if (riskFrom == "Incident")
                    sb.Append(",,,,,,,");

				// The criteria row is written when at least one of consequence and probability was
				// found. It sits one column deeper than its risk row.
				if (risks.ConsequenceID != 0 || risks.ProbabilityID != 0)
				{
					sb.Append("\n");
                    if (riskFrom == "Risk")
                        sb.Append(",").Append("Risk Criteria,");
                    else if (riskFrom == "Hazard" || riskFrom == "Incident")
                        sb.Append(",").Append(",").Append("Risk Criteria,");
                    else if (riskFrom == "Work Plan")
                        sb.Append(",").Append(",").Append(",").Append("Risk Criteria,");

                    // A nonzero ID here guarantees that cons or prob is non-null, because of the
                    // reset after the lookups.
                    sb.Append(risks.ConsequenceID == 0 ? "" : cons.Name).Append(",")
						.Append(",")
						.Append(risks.ProbabilityID == 0 ? "" : prob.Name).Append(",")
						.Append(",")
						.Append(rating == null ? "" : rating.Name).Append(",")
						.Append(",")//overall risk review - wala nagamit khai pirmis
						.Append(",")//overall review date - wala nagamit khai pirmis
						.Append(",")//controls - wala nagamit khai pirmis
						.Append(",")//likelihood description - wala nagamit khai pirmis
						.Append(",")//risk status - wala nagamit khai pirmis
						.Append(",")//owner - wala nagamit khai pirmis
						.Append(",")//wala pa gamit
                        .Append(",");

                    // Trailing padding depends on the parent: none for standalone risks, one cell
                    // for hazard and work plan, and eight for incident.
                    if (riskFrom == "Risk")
                        sb.Append("");
                    else if (riskFrom == "Hazard" || riskFrom == "Work Plan")
                        sb.Append(",").Append("");
                    else if (riskFrom == "Incident")
                        sb.Append(",,,,,,,,");
				}

				// Each control row uses the same indentation and trailing padding as the criteria
				// row.
				foreach (RegisterRiskControl control in riskControl)
				{
					sb.Append("\n");
                    if (riskFrom == "Risk")
                        sb.Append(",").Append("Control,");
                    else if (riskFrom == "Hazard" || riskFrom == "Incident")
                        sb.Append(",").Append(",").Append("Control,");
                    else if (riskFrom == "Work Plan")
                        sb.Append(",").Append(",").Append(",").Append("Control,");

					sb.Append("\"").Append(control.Name).Append("\"").Append(",")//control desc
						.Append(control.ControlStatus).Append(",")
						.Append(",")//impactc
						.Append(",")//rem risk
						.Append(",")//effec
						.Append(",")//is control
						.Append(",")//temp
						.Append(",")//exec
						.Append(",")//expir
						.Append(",")//time left on
						.Append(",")//review overdue ida
						.Append(",")//review dategue idate
						.Append(",")//owner
						.Append("");//end of control

                    if (riskFrom == "Risk")
                        sb.Append("");
                    else if (riskFrom == "Hazard" || riskFrom == "Work Plan")
                        sb.Append(",").Append("");
                    else if (riskFrom == "Incident")
                        sb.Append(",,,,,,,,");
				}//end risk control

				ctr = 1;
			}
			
			return sb;
		}

        /// <summary>
        /// Writes "Incident.csv". Each incident starts a top-level row, followed by its affected
        /// persons, affected properties, and risks linked by IncidentID. The local risk variable
        /// hides the field of the same name.
        /// </summary>
        private void RetrieveIncident()
		{
	    	StringBuilder sb = new StringBuilder();
			
			ArrayList risk;
			ArrayList person;
			ArrayList prop;
			int ctr = 0;
			foreach (IncidentIM incidents in incident)
			{
				risk = (ArrayList)DataFacade.DF().FindAll(typeof(RegisterRisk), incidents.ID, "IncidentID", null);
				person = (ArrayList)DataFacade.DF().FindAll(typeof(IncidentPerson), incidents.ID, "IncidentID", null);
				prop = (ArrayList)DataFacade.DF().FindAll(typeof(IncidentProperty), incidents.ID, "IncidentID", null);

				IncidentSeverity severity = null;
				if (incidents.SeverityID > 0)
					severity = (IncidentSeverity)DataFacade.DF().GetEntity(typeof(IncidentSeverity), incidents.SeverityID);

                // A newline comes before every incident except the first, so the file does not
                // begin with a blank line.
                if (ctr == 0)
                {
                    sb.Append(incidents.DateOccured.ToString("dd/MMM/yyyy")).Append(",");
                }
                else
                {
                    sb.Append("\n").Append(incidents.DateOccured.ToString("dd/MMM/yyyy")).Append(",");
                }

				// Several yes/no answers are fixed literals, and DateRecorded fills both the
				// recorded and reviewed columns.
				sb.Append("\"").Append(incidents.Name).Append("\"").Append(",")//title
					.Append(severity == null ? "" : severity.Name).Append(",")
					.Append("Open,")
					.Append("No,")//notifevtent wala pa gamit
					.Append("\"").Append(incidents.Comments).Append("\"").Append(",")
					.Append(incidents.DateRecorded.ToString("dd/MMM/yyyy")).Append(",")
					.Append(incidents.DateRecorded.ToString("dd/MMM/yyyy")).Append(",")//datereviewed
					.Append(",")
					.Append("\"").Append(incidents.Location).Append("\"").Append(",")
					.Append("No").Append(",")//witness present
					.Append(",")//is location secure
					.Append("No").Append(",")//anyone injured
					.Append(",")//damage property
					.Append("No").Append(",")//damage equipment
					.Append(",")//any service disrupted
					.Append(",")//environmental damage
					.Append(",")//security involved
					.Append(",")//immediate risk
					.Append(",")//police involved
					.Append(",")//station commander
					.Append(",")//immediate risk
					.Append(",")
					.Append(",")
					.Append("");

				// The date cell takes the time of export, not a stored value. Gender becomes "Yes"
				// only for the exact string "Male".
				foreach (IncidentPerson persons in person)
				{
					sb.Append("\n")
						.Append(",")
						.Append("Affected Person,")
						.Append("\"").Append(persons.Name).Append("\"").Append(",")
						.Append(System.DateTime.Now.ToString("dd/MMM/yyyy")).Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append("\"").Append(persons.InjuryDescription).Append("\"").Append(",")
						.Append("\"").Append(persons.InjuryType).Append("\"").Append(",")
						.Append("Yes,")
						.Append(persons.Gender == "Male" ? "Yes" : "No").Append(",") //anyone male or female?
						.Append(",")
						.Append(",")
						.Append("\"").Append(persons.ContactNo).Append("\"").Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",");
						// Adds a body-part row one column deeper whenever the value is not the
						// empty string; a null value also passes this test.
						if (persons.BodyPartsInjured != "")
							sb.Append("\n")
								.Append(",")
								.Append(",")
								.Append("Injured Body Part,")
								.Append("\"").Append(persons.BodyPartsInjured).Append("\"").Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append(",")
								.Append("");

				}//affected person

				// One row per damaged property, indented like person rows.
				foreach (IncidentProperty properties in prop)
				{
					sb.Append("\n")
						.Append(",")
						.Append("Affected Property,")
						.Append("\"").Append(properties.Name).Append("\"").Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append("\"").Append(properties.DamageDescription).Append("\"").Append(",")
						.Append(",")
						.Append(properties.DamageCost).Append(",")
						.Append(",")
						.Append("\"").Append(properties.Owner).Append("\"").Append(",")
						.Append(",")
						.Append("\"").Append(properties.ContactNo).Append("\"").Append(",")
						.Append(",")
						.Append("\"").Append(properties.Description).Append("\"").Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append("");
				}//affected property

				//risk details line
				GetRisk(risk,"Incident",sb);

				// Marks that at least one incident has been written, so later ones begin with a
				// newline.
				ctr = 1;

			}//end incident

			string newFilePath = Directory.CreateDirectory("My Documents/Risk Shield").FullName + "/Incident.csv";
			WriteData(sb, newFilePath);
		}

		/// <summary>
		/// Writes "Work Plan.csv". Each plan row is followed by its step rows, and each step is
		/// followed by the risks attached to it, which gives two levels of nesting.
		/// </summary>
		private void RetrieveWorkPlan()
		{
	    	StringBuilder sb = new StringBuilder();
			
			int ctr = 0;
			foreach (WorkPlan works in workPlan)
			{
				ArrayList step = (ArrayList)DataFacade.DF().FindAll(typeof(WorkPlanStep), works.ID, "WorkPlanID", null);

                if (ctr == 0)
                    sb.Append("\"").Append(works.Name).Append("\"").Append(",");
                else
                    sb.Append("\n").Append("\"").Append(works.Name).Append("\"").Append(",");

				sb.Append(",")
					.Append(",")
					.Append(works.DateCreated.ToString("dd/MMM/yyyy")).Append(",")
					.Append(works.DateUpdated.ToString("dd/MMM/yyyy")).Append(",")
					.Append(",")
					.Append("\"").Append(works.Description).Append("\"").Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append("");

				foreach (WorkPlanStep steps in step)
				{
					sb.Append("\n")
						.Append(",")
						.Append("Step,")
						.Append("\"").Append(steps.Name).Append("\"").Append(",")
						.Append(steps.OrderID).Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append(",")
						.Append("");

					// Matches on both WorkPlanID and StepID, so only risks tied to this exact step
					// are nested under it.
					ArrayList risk = (ArrayList) DataFacade.DF().FindAll(typeof(RegisterRisk),new Object[]{works.ID,steps.ID},new String[]{"WorkPlanID","StepID"}, null);
					GetRisk(risk,"Work Plan",sb);
				}
				ctr = 1;
			}
			
			string newFilePath = Directory.CreateDirectory("My Documents/Risk Shield").FullName + "/Work Plan.csv";
			WriteData(sb, newFilePath);
		}
		
		/// <summary>
		/// Writes "Hazard.csv". Each hazard row is followed by the risks whose HazardID matches it.
		/// </summary>
		private void RetrieveHazard()
		{
			StringBuilder sb = new StringBuilder();
			int ctr = 0;
			foreach (Hazard hazards in hazard)
			{
				// Risks linked to this hazard; GetRisk nests them one column in.
				ArrayList risk = (ArrayList) DataFacade.DF().FindAll(typeof(RegisterRisk), hazards.ID, "HazardID", null);

                if (ctr == 0)
                    sb.Append("\"").Append(hazards.Name).Append("\"").Append(",");
                else
                    sb.Append("\n").Append("\"").Append(hazards.Name).Append("\"").Append(",");

				sb.Append(hazards.DateCreated.ToString("dd/MMM/yyyy")).Append(",")
					.Append(hazards.DateUpdated.ToString("dd/MMM/yyyy")).Append(",")
					.Append(",")
					.Append("\"").Append(hazards.Description).Append("\"").Append(",")
					.Append("\"").Append(hazards.Location).Append("\"").Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append(",")
					.Append("");

				GetRisk(risk,"Hazard",sb);
				ctr = 1;
			}
			
			string newFilePath = Directory.CreateDirectory("My Documents/Risk Shield").FullName + "/Hazard.csv";
			WriteData(sb, newFilePath);
		}

		/// <summary>
		/// File.Create replaces any existing file at path, so earlier exports are overwritten. The
		/// using block closes the stream even if Write throws.
		/// </summary>
		private void WriteData(StringBuilder data, String path)
		{
			using (System.IO.FileStream stream = System.IO.File.Create(path))
			{
				// Encodes the whole text as UTF-8 in one call, then writes all of the bytes.
				byte[] bytes = new System.Text.UTF8Encoding(true).GetBytes(data.ToString());
				stream.Write(bytes, 0, bytes.Length);
			}
		}

        /// <summary>
        /// SaveFile already walks every checked item, so it runs once on the first checked item and
        /// the loop then returns. The close is never cancelled, and the main screen is shown in
        /// both cases.
        /// </summary>
        private void ExportList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (ListViewItem item in listViewFile.Items)
            {
                if (item.Checked)
                {
                    SaveFile();  
                    ShowMainSreen();
                    return;
    
                }
            }
			
            ShowMainSreen();
        }
		
		private void ShowMainSreen()
		{
			// Throws if mainScreen was never set (see the parameterless constructor).
			mainScreen.Show();
		}

        /// <summary>
        /// Sends each checked label to its Retrieve method and counts the checked items for the
        /// message wording.
        /// </summary>
        private void SaveFile()
        {
		    int ctr=0;
            foreach (ListViewItem item in listViewFile.Items)
            {
                if (item.Checked)
                {
		    		String fileName = item.Text;
		    		// The comparison is exact, so these strings must match the labels added in
		    		// LoadLists.
		    		if (fileName == "Risk Register")
		    			RetrieveRisk();
		    		else if (fileName == "Incident")
		    			RetrieveIncident();
		    		else if (fileName == "Work Plan")
		    			RetrieveWorkPlan();
		    		else if (fileName == "Hazard")
		    			RetrieveHazard();
		    		ctr++;
                }
            }
			
			if (ctr > 0)
			{
				String has = "has";
				// The count picks the verb; for example, two checked files give "have been
				// copied".
				if (ctr > 1)
					has = "have";
			    MessageBox.Show("The file(s) "+has+" been copied to your PDA's My Documents\\RiskShield folder. You can transfer it to your PC via ActiveSync.", "Risk Shield", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			}
        }
    }
}
