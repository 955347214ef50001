/*
 * Edits one IncidentPerson. On load the fields are cleared and then filled from the entity, and on
 * close the form validates, saves and shows the owning IncidentForm again. Saving happens only in
 * the Closing handler, so a failed validation or a duplicate name cancels the close and keeps the
 * user on the form. An InputPanelManager tracks the five text boxes; its events are wired in Show
 * and unwired once a close succeeds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	public class IncidentPersonForm : Form
	{
		private MainMenu mainMenu;
		private Panel panelGeneral;
		private TextBox textBoxContactNo;
		private Label labelContactNo;
		private TextBox textBoxInjuryDescription;
		private RadioButton radioButtonFemale;
		private RadioButton radioButtonMale;
		private TextBox textBoxInjuryType;
		private Label labelBodyPartsInjured;
		private TextBox textBoxBodyPartsInjured;
		private Label labelInjuryDescription;
		private Label labelInjuryType;
		private Label labelGender;
		private TextBox textBoxName;
		private Label labelName;
		private PictureBox pictureBoxRequired;

		private Form parent;
		/// <summary>
		/// Entity edited in place. SavePerson copies the trimmed field values onto it before
		/// saving.
		/// </summary>
		private IncidentPerson incidentPerson;
		private InputPanelManager ipm;

		private IncidentForm incidentForm;

		public IncidentPersonForm(IncidentPerson incidentPerson) : this(incidentPerson, null)
		{
		}

		public IncidentPersonForm(IncidentPerson incidentPerson, Form parent)
		{
			// Only an exact IncidentForm is kept; ShowIncidentForm shows it again on close.
			if (parent != null && parent.GetType() == typeof(IncidentForm))
				this.incidentForm = (IncidentForm)parent;

			this.parent = parent;
			this.incidentPerson = incidentPerson;

			InitializeComponent();

			// Created after InitializeComponent so that the text boxes it receives already exist.
			this.ipm = new InputPanelManager(this, this.textBoxName, this.textBoxContactNo, this.textBoxInjuryType,
				this.textBoxInjuryDescription, this.textBoxBodyPartsInjured);
		}

		private void InitializeComponent()
		{
			ResourceManager rm = new ResourceManager(typeof(IncidentPersonForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.panelGeneral = new System.Windows.Forms.Panel();
			this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
			this.textBoxContactNo = new System.Windows.Forms.TextBox();
			this.labelContactNo = new System.Windows.Forms.Label();
			this.textBoxInjuryDescription = new System.Windows.Forms.TextBox();
			this.radioButtonFemale = new System.Windows.Forms.RadioButton();
			this.radioButtonMale = new System.Windows.Forms.RadioButton();
			this.textBoxInjuryType = new System.Windows.Forms.TextBox();
			this.labelBodyPartsInjured = new System.Windows.Forms.Label();
			this.textBoxBodyPartsInjured = new System.Windows.Forms.TextBox();
			this.labelInjuryDescription = new System.Windows.Forms.Label();
			this.labelInjuryType = new System.Windows.Forms.Label();
			this.labelGender = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.panelGeneral.Controls.Add(this.pictureBoxRequired);
			this.panelGeneral.Controls.Add(this.textBoxContactNo);
			this.panelGeneral.Controls.Add(this.labelContactNo);
			this.panelGeneral.Controls.Add(this.textBoxInjuryDescription);
			this.panelGeneral.Controls.Add(this.radioButtonFemale);
			this.panelGeneral.Controls.Add(this.radioButtonMale);
			this.panelGeneral.Controls.Add(this.textBoxInjuryType);
			this.panelGeneral.Controls.Add(this.labelBodyPartsInjured);
			this.panelGeneral.Controls.Add(this.textBoxBodyPartsInjured);
			this.panelGeneral.Controls.Add(this.labelInjuryDescription);
			this.panelGeneral.Controls.Add(this.labelInjuryType);
			this.panelGeneral.Controls.Add(this.labelGender);
			this.panelGeneral.Controls.Add(this.textBoxName);
			this.panelGeneral.Controls.Add(this.labelName);
			this.panelGeneral.Size = new System.Drawing.Size(240, 208);
			// 
			// pictureBoxRequired
			// 
			this.pictureBoxRequired.Image = ((System.Drawing.Image)(rm.GetObject("pictureBoxRequired.Image")));
			this.pictureBoxRequired.Location = new System.Drawing.Point(233, 23);
			this.pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
			// 
			// textBoxContactNo
			// 
			this.textBoxContactNo.Location = new System.Drawing.Point(96, 37);
			this.textBoxContactNo.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxContactNo.Size = new System.Drawing.Size(136, 18);
			this.textBoxContactNo.Text = "";
			this.textBoxContactNo.Font = MiscUtils.fontProperty;
			// 
			// labelContactNo
			// 
			this.labelContactNo.Location = new System.Drawing.Point(13, 40);
			this.labelContactNo.Size = new System.Drawing.Size(57, 20);
			this.labelContactNo.Text = "Contact No";
			this.labelContactNo.Font = MiscUtils.fontProperty;
			// 
			// textBoxInjuryDescription
			// 
			this.textBoxInjuryDescription.Location = new System.Drawing.Point(96, 103);
			this.textBoxInjuryDescription.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
			this.textBoxInjuryDescription.Multiline = true;
			this.textBoxInjuryDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxInjuryDescription.Size = new System.Drawing.Size(136, 56);
			this.textBoxInjuryDescription.Text = "";
			this.textBoxInjuryDescription.Font = MiscUtils.fontProperty;
			// 
			// radioButtonFemale
			// 
			this.radioButtonFemale.Location = new System.Drawing.Point(160, 59);
			this.radioButtonFemale.Size = new System.Drawing.Size(64, 20);
			this.radioButtonFemale.Text = "Female";
			// 
			// radioButtonMale
			// 
			this.radioButtonMale.Checked = true;
			this.radioButtonMale.Location = new System.Drawing.Point(96, 59);
			this.radioButtonMale.Size = new System.Drawing.Size(48, 20);
			this.radioButtonMale.Text = "Male";
			// 
			// textBoxInjuryType
			// 
			this.textBoxInjuryType.Location = new System.Drawing.Point(96, 82);
			this.textBoxInjuryType.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxInjuryType.Size = new System.Drawing.Size(136, 18);
			this.textBoxInjuryType.Text = "";
			this.textBoxInjuryType.Font = MiscUtils.fontProperty;
			// 
			// labelBodyPartsInjured
			// 
			this.labelBodyPartsInjured.Location = new System.Drawing.Point(13, 165);
			this.labelBodyPartsInjured.Size = new System.Drawing.Size(83, 25);
			this.labelBodyPartsInjured.Text = "Body Parts Injured";
			this.labelBodyPartsInjured.Font = MiscUtils.fontProperty;
			// 
			// textBoxBodyPartsInjured
			// 
			this.textBoxBodyPartsInjured.Location = new System.Drawing.Point(96, 162);
			this.textBoxBodyPartsInjured.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxBodyPartsInjured.Size = new System.Drawing.Size(136, 18);
			this.textBoxBodyPartsInjured.Font = MiscUtils.fontProperty;
			// 
			// labelInjuryDescription
			// 
			this.labelInjuryDescription.Location = new System.Drawing.Point(13, 106);
			this.labelInjuryDescription.Size = new System.Drawing.Size(83, 27);
			this.labelInjuryDescription.Text = "Injury Description";
			this.labelInjuryDescription.Font = MiscUtils.fontProperty;
			// 
			// labelInjuryType
			// 
			this.labelInjuryType.Location = new System.Drawing.Point(13, 84);
			this.labelInjuryType.Size = new System.Drawing.Size(57, 20);
			this.labelInjuryType.Text = "Injury Type";
			this.labelInjuryType.Font = MiscUtils.fontProperty;
			// 
			// labelGender
			// 
			this.labelGender.Location = new System.Drawing.Point(13, 62);
			this.labelGender.Size = new System.Drawing.Size(49, 20);
			this.labelGender.Text = "Gender";
			this.labelGender.Font = MiscUtils.fontProperty;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(96, 16);
			this.textBoxName.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxName.Size = new System.Drawing.Size(136, 18);
			this.textBoxName.Text = "";
			this.textBoxName.Font = MiscUtils.fontProperty;
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(13, 19);
			this.labelName.Size = new System.Drawing.Size(65, 20);
			this.labelName.Text = "Person Name";
			this.labelName.Font = MiscUtils.fontProperty;
			// 
			// IncidentPersonForm
			// 
			this.ClientSize = new System.Drawing.Size(306, 342);
			this.Controls.Add(this.panelGeneral);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PersonForm_Closing);
			this.Load += new System.EventHandler(this.PersonForm_Load);
		}

		private void PersonForm_Load(object sender, System.EventArgs e)
		{
			ClearFields();
			this.textBoxName.Focus();
			// Male is the default. LoadPerson checks Female only when the stored gender is exactly
			// Female, and any other value leaves Male checked.
			this.radioButtonMale.Checked = true;
			LoadPerson();
		}

		private void ClearFields()
		{
			this.textBoxName.Text = "";
			this.textBoxContactNo.Text = "";
			this.radioButtonMale.Checked = false;
			this.radioButtonFemale.Checked = false;
			this.textBoxInjuryType.Text = "";
			this.textBoxInjuryDescription.Text = "";
			this.textBoxBodyPartsInjured.Text = "";
		}

		private bool SavePerson()
		{
			// If neither button is checked, the saved gender is an empty string.
			string gender = "";
			if (radioButtonMale.Checked)
				gender = "Male";
			else if (radioButtonFemale.Checked)
				gender = "Female";


			// Validation runs on the trimmed values, but its error is reported only after the
			// all-blank check below.
			string error = IncidentPerson.Validate( this.textBoxName.Text.Trim(),
				this.textBoxContactNo.Text.Trim(),
				this.textBoxInjuryType.Text.Trim(),
				this.textBoxInjuryDescription.Text.Trim(),
				this.textBoxBodyPartsInjured.Text.Trim());
			
			// When all five text fields are blank after trimming, the close goes ahead and nothing
			// is saved. For example, opening a new person and closing it without typing stores no
			// record.
			if(this.textBoxName.Text.Trim() == "" || this.textBoxName.Text.Trim().Length == 0)
				if(this.textBoxContactNo.Text.Trim() == "" || this.textBoxContactNo.Text.Trim().Length == 0)
					if(this.textBoxInjuryType.Text.Trim() == "" || this.textBoxInjuryType.Text.Trim().Length == 0)
						if(this.textBoxInjuryDescription.Text.Trim() == "" || this.textBoxInjuryDescription.Text.Trim().Length == 0)
							if(this.textBoxBodyPartsInjured.Text.Trim() == "" || this.textBoxBodyPartsInjured.Text.Trim().Length == 0)
								return true;

			if (error != null)
			{
				MessageBox.Show(error, "Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				this.textBoxName.Focus();
				return false;
			}
			
			// Fields are copied and saved only when the name box is not empty.
			if (this.textBoxName.Text != "")
			{
				incidentPerson.Name = this.textBoxName.Text.Trim();
				incidentPerson.ContactNo = this.textBoxContactNo.Text.Trim();
				incidentPerson.Gender = gender;
				incidentPerson.InjuryType = this.textBoxInjuryType.Text.Trim();
				incidentPerson.InjuryDescription = this.textBoxInjuryDescription.Text.Trim();
				incidentPerson.BodyPartsInjured = this.textBoxBodyPartsInjured.Text.Trim();

				// The duplicate check covers only persons of the same incident, so one name may
				// repeat across incidents.
				if (DataFacade.DF().HasDuplicate(incidentPerson, 
					incidentPerson.IncidentID, "IncidentID"))
				{
					MessageBox.Show("Person '" + this.textBoxName.Text + 
						"' already exists.", "Error", MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					this.textBoxName.Focus();
					return false;
				}
				
				DataFacade.DF().SaveEntity(incidentPerson);
			}
			
			return true;
		}

		private void LoadPerson()
		{
			this.textBoxName.Text = incidentPerson.Name;
			this.textBoxName.Focus();
			this.textBoxContactNo.Text = incidentPerson.ContactNo;

			string gender = incidentPerson.Gender;
			if (gender == "Male") 
				radioButtonMale.Checked = true;
			else if (gender == "Female") 
				radioButtonFemale.Checked = true;

			this.textBoxInjuryType.Text = incidentPerson.InjuryType;
			this.textBoxInjuryDescription.Text = incidentPerson.InjuryDescription;
			this.textBoxBodyPartsInjured.Text = incidentPerson.BodyPartsInjured;
		}

		private void ShowIncidentForm()
		{
			if (incidentForm == null) return;
			// Refreshes the incident's person list before showing it, so a person just saved
			// appears.
			incidentForm.LoadPersons(true);
			incidentForm.Show();
		}

		private void PersonForm_Closing(object sender, CancelEventArgs e)
		{
			// A false result cancels the close and leaves the form open with the error shown.
			if (!SavePerson())
				e.Cancel = true;
			
			else
			{
				this.ipm.UnWireEvents();
				// After a successful close ipm is cleared, so unwiring has to come first.
				this.ipm = null;
				ShowIncidentForm();
			}
		}

		public new void Show()
		{
			// Wires the input panel events only when they are not already wired, so repeated Show
			// calls skip this step.
			if (!this.ipm.EventsWired)
				this.ipm.WireEvents();
			base.Show();
		}
	}
}
