/*
 * Edits one incident property: on load the form copies the property's fields into six text boxes,
 * and on closing it validates them, checks for a duplicate within the incident and saves through
 * DataFacade. A failed save cancels the close, so the user stays on the form until the input is
 * fixed or cleared. Clearing every field lets the form close without saving. After a successful
 * close, the IncidentForm that opened it, if any, reloads its properties and is shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// Form for entering the details of a property damaged in an incident.
	/// </summary>
	public class IncidentPropertyForm: System.Windows.Forms.Form
	{
		#region Fields
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Panel panelGeneral;
		private System.Windows.Forms.TextBox textBoxContactNo;
		private System.Windows.Forms.Label labelContactNo;
		private System.Windows.Forms.TextBox textBoxEstimatedCost;
		private System.Windows.Forms.Label labelEstimatedCost;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Label labelDamageDescription;
		private System.Windows.Forms.TextBox textBoxOwner;
		private System.Windows.Forms.TextBox textBoxDamageDescription;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelOwner;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.VScrollBar verticalScrollBar;
		private System.Windows.Forms.PictureBox pictureBoxRequired;
		/// <summary>
		/// The parent form as passed in; incidentForm is set only when its runtime type is exactly
		/// IncidentForm, so ShowIncidentForm does nothing for any other parent or for none.
		/// </summary>
		private System.Windows.Forms.Form parent;
		private IncidentForm incidentForm;
		private InputPanelManager ipm;
		private IncidentProperty incidentProperty;
		#endregion Fields

		#region Constructor

		public IncidentPropertyForm(IncidentProperty incidentProperty) : this(incidentProperty, null) { }

		public IncidentPropertyForm(IncidentProperty incidentProperty, Form parent)
		{
			if (parent != null)
			{
				if (parent.GetType() == typeof(IncidentForm)) this.incidentForm =(IncidentForm) parent;
				this.parent = parent;	
			}
			this.incidentProperty = incidentProperty;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Built after InitializeComponent because it takes the text boxes; its events are
			// wired in Show and unwired on a successful close, after which the field is null.
			ipm = new InputPanelManager(this, textBoxName, textBoxOwner, textBoxContactNo, textBoxDescription, textBoxDamageDescription, textBoxEstimatedCost);
		}
		#endregion Constructor

		#region Windows Form Designer generated code
		private void InitializeComponent(){
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IncidentPropertyForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();			
			this.panelGeneral = new System.Windows.Forms.Panel();
			this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
			this.textBoxContactNo = new System.Windows.Forms.TextBox();
			this.labelContactNo = new System.Windows.Forms.Label();
			this.textBoxEstimatedCost = new System.Windows.Forms.TextBox();
			this.labelEstimatedCost = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.labelDamageDescription = new System.Windows.Forms.Label();
			this.textBoxOwner = new System.Windows.Forms.TextBox();
			this.textBoxDamageDescription = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.labelOwner = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.verticalScrollBar = new System.Windows.Forms.VScrollBar();
			// 
			// panelGeneral
			// 
			this.panelGeneral.Controls.Add(this.pictureBoxRequired);
			this.panelGeneral.Controls.Add(this.textBoxContactNo);
			this.panelGeneral.Controls.Add(this.labelContactNo);
			this.panelGeneral.Controls.Add(this.textBoxEstimatedCost);
			this.panelGeneral.Controls.Add(this.labelEstimatedCost);
			this.panelGeneral.Controls.Add(this.textBoxDescription);
			this.panelGeneral.Controls.Add(this.labelDamageDescription);
			this.panelGeneral.Controls.Add(this.textBoxOwner);
			this.panelGeneral.Controls.Add(this.textBoxDamageDescription);
			this.panelGeneral.Controls.Add(this.labelDescription);
			this.panelGeneral.Controls.Add(this.labelOwner);
			this.panelGeneral.Controls.Add(this.textBoxName);
			this.panelGeneral.Controls.Add(this.labelName);
			this.panelGeneral.Size = new System.Drawing.Size(232, 280);
			// 
			// pictureBoxRequired
			// 
			this.pictureBoxRequired.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRequired.Image")));
			this.pictureBoxRequired.Location = new System.Drawing.Point(222, 24);
			this.pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
			// 
			// textBoxContactNo
			// 
			this.textBoxContactNo.Location = new System.Drawing.Point(85, 58);
			this.textBoxContactNo.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxContactNo.Size = new System.Drawing.Size(136, 18);
			this.textBoxContactNo.Text = "";
			this.textBoxContactNo.Font = MiscUtils.fontProperty;
			// 
			// labelContactNo
			// 
			this.labelContactNo.Location = new System.Drawing.Point(12, 61);
			this.labelContactNo.Size = new System.Drawing.Size(60, 20);
			this.labelContactNo.Text = "Contact No";
			this.labelContactNo.Font = MiscUtils.fontProperty;
			// 
			// textBoxEstimatedCost
			// 
			this.textBoxEstimatedCost.Location = new System.Drawing.Point(85, 213);
			this.textBoxEstimatedCost.MaxLength = 9;
			this.textBoxEstimatedCost.Size = new System.Drawing.Size(136, 18);
			this.textBoxEstimatedCost.Text = "";
			this.textBoxEstimatedCost.Font = MiscUtils.fontProperty;
			// 
			// labelEstimatedCost
			// 
			this.labelEstimatedCost.Location = new System.Drawing.Point(12, 216);
			this.labelEstimatedCost.Size = new System.Drawing.Size(84, 24);
			this.labelEstimatedCost.Text = "Repair Cost($)";
			this.labelEstimatedCost.Font = MiscUtils.fontProperty;
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(85, 79);
			this.textBoxDescription.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxDescription.Size = new System.Drawing.Size(136, 64);
			this.textBoxDescription.Text = "";
			this.textBoxDescription.Font = MiscUtils.fontProperty;
			// 
			// labelDamageDescription
			// 
			this.labelDamageDescription.Location = new System.Drawing.Point(12, 148);
			this.labelDamageDescription.Size = new System.Drawing.Size(68, 32);
			this.labelDamageDescription.Text = "Damage Description";
			this.labelDamageDescription.Font = MiscUtils.fontProperty;
			// 
			// textBoxOwner
			// 
			this.textBoxOwner.Location = new System.Drawing.Point(85, 37);
			this.textBoxOwner.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxOwner.Size = new System.Drawing.Size(136, 18);
			this.textBoxOwner.Text = "";
			this.textBoxOwner.Font = MiscUtils.fontProperty;
			// 
			// textBoxDamageDescription
			// 
			this.textBoxDamageDescription.Location = new System.Drawing.Point(85, 146);
			this.textBoxDamageDescription.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
			this.textBoxDamageDescription.Multiline = true;
			this.textBoxDamageDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxDamageDescription.Size = new System.Drawing.Size(136, 64);
			this.textBoxDamageDescription.Text = "";
			this.textBoxDamageDescription.Font = MiscUtils.fontProperty;
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(12, 81);
			this.labelDescription.Size = new System.Drawing.Size(68, 32);
			this.labelDescription.Text = "Property Description";
			this.labelDescription.Font = MiscUtils.fontProperty;
			// 
			// labelOwner
			// 
			this.labelOwner.Location = new System.Drawing.Point(12, 40);
			this.labelOwner.Size = new System.Drawing.Size(68, 20);
			this.labelOwner.Text = "Owner Name";
			this.labelOwner.Font = MiscUtils.fontProperty;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(85, 16);
			this.textBoxName.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxName.Size = new System.Drawing.Size(136, 18);
			this.textBoxName.Text = "";
			this.textBoxName.Font = MiscUtils.fontProperty;
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(12, 19);
			this.labelName.Size = new System.Drawing.Size(88, 20);
			this.labelName.Text = "Property Name";
			this.labelName.Font = MiscUtils.fontProperty;
			// 
			// verticalScrollBar
			// 
			this.verticalScrollBar.Location = new System.Drawing.Point(228, 0);
			this.verticalScrollBar.Maximum = 20;
			this.verticalScrollBar.Size = new System.Drawing.Size(13, 188);
			this.verticalScrollBar.ValueChanged += new System.EventHandler(this.verticalScrollBar_ValueChanged);
			// 
			// IncidentPropertyForm
			// 
			this.ClientSize = new System.Drawing.Size(634, 441);
			this.Controls.Add(this.verticalScrollBar);
			this.Controls.Add(this.panelGeneral);
			this.MaximizeBox = false;
			this.Menu = mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PropertyForm_Closing);
			this.Load += new System.EventHandler(this.PropertyForm_Load);
		}
		#endregion Windows Form Designer generated code

		#region Events

		private void PropertyForm_Load(object sender, System.EventArgs e)
		{
			ClearFields();
			LoadProperty();
			this.textBoxName.Focus();
		}

		/// <summary>
		/// Hides the scroll bar while the input panel is enabled and shows it otherwise.
		/// </summary>
		private void AjustScreenLayout(object sender, System.EventArgs e)
		{
			if (InputPanelManager.InputPanel.Enabled)
				verticalScrollBar.Visible = false;
			else
				verticalScrollBar.Visible = true;
		}
		#endregion Events

		#region Methods

		private void ClearFields()
		{
			this.textBoxName.Text = "";
			this.textBoxOwner.Text = "";
			this.textBoxContactNo.Text = "";
			this.textBoxDescription.Text = "";
			this.textBoxDamageDescription.Text = "";
			this.textBoxEstimatedCost.Text = "";
		}

		private bool SaveProperty()
		{
			// Validation runs before the empty check, but its message is shown only when at least
			// one field holds text.
			string errMsg = IncidentProperty.Validate(this.textBoxName.Text.Trim(), this.textBoxOwner.Text.Trim(), this.textBoxContactNo.Text.Trim(), this.textBoxDescription.Text.Trim(), this.textBoxDamageDescription.Text.Trim(), this.textBoxEstimatedCost.Text.Trim());
			
			// Return if all the fields are empty
			if ((this.textBoxName.Text.Trim() == null || this.textBoxName.Text.Trim().Length == 0) &&
				(this.textBoxOwner.Text.Trim() == null || this.textBoxOwner.Text.Trim().Length == 0) &&
				(this.textBoxContactNo.Text.Trim() == null || this.textBoxContactNo.Text.Trim().Length == 0) &&
				(this.textBoxDescription.Text.Trim() == null || this.textBoxDescription.Text.Trim().Length == 0) &&
				(this.textBoxDamageDescription.Text.Trim() == null || this.textBoxDamageDescription.Text.Trim().Length == 0) &&
				(this.textBoxEstimatedCost.Text.Trim() == null || this.textBoxEstimatedCost.Text.Trim().Length == 0))
				return true;

			// If validation fails, show error message 
			if (errMsg != null)
			{
				MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				this.textBoxName.Focus();
				return false;
			}

			// When the name box is empty nothing is written, yet the method still returns true and
			// the form closes.
			if (this.textBoxName.Text != "")
			{
				// Map data form field to object
				this.incidentProperty.Name =  this.textBoxName.Text.Trim();
				this.incidentProperty.Owner =  this.textBoxOwner.Text.Trim();
				this.incidentProperty.ContactNo =  this.textBoxContactNo.Text.Trim();
				this.incidentProperty.Description =  this.textBoxDescription.Text.Trim();
				this.incidentProperty.DamageDescription =  this.textBoxDamageDescription.Text.Trim();
				// An empty cost box stores 0; otherwise the text is parsed, so "1500" becomes
				// 1500. LoadProperty shows a cost of 0 as an empty box, so the two directions
				// match.
				this.incidentProperty.DamageCost =
					this.textBoxEstimatedCost.Text.Trim().Length > 0 ? decimal.Parse(this.textBoxEstimatedCost.Text.Trim()) : 0;

				// Check duplicate
				if (DataFacade.DF().HasDuplicate(incidentProperty, incidentProperty.IncidentID, "IncidentID"))
				{
					MessageBox.Show("Property '" + textBoxName.Text +"' already exists.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					this.textBoxName.Focus();
					return false;
				}
					
				// Save
				DataFacade.DF().SaveEntity(incidentProperty);				
			}

			return true;
		}

		private void LoadProperty()
		{
			// Map data form object to field
			this.textBoxName.Text = this.incidentProperty.Name;
			this.textBoxName.Focus();
			this.textBoxOwner.Text = this.incidentProperty.Owner;
			this.textBoxContactNo.Text = this.incidentProperty.ContactNo;
			this.textBoxDescription.Text = this.incidentProperty.Description;
			this.textBoxDamageDescription.Text =  this.incidentProperty.DamageDescription;
			this.textBoxEstimatedCost.Text =
				this.incidentProperty.DamageCost.ToString() == "0" ? "" : this.incidentProperty.DamageCost.ToString();
		}

		private void ShowIncidentForm()
		{
			if (incidentForm == null) return;
			// Reached only after a successful save, so the incident form reloads its properties
			// before it reappears.
			incidentForm.LoadProperties(true);
			incidentForm.Show();
		}

		private void verticalScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Each scroll step moves the panel up 10 pixels: a Value of 5 sets Top to -50.
			panelGeneral.Top = -(verticalScrollBar.Value * 10);
		}

		private void PropertyForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (SaveProperty() == false)
			{
				// Keeps the form open; the input panel events stay wired so editing can continue.
				e.Cancel = true;
				return;
			}

			// Release resources
			ipm.UnWireEvents();
			ipm = null;

			ShowIncidentForm();
		}		

		/// <summary>
		/// Hides Form.Show with new, so the wiring happens only when the call is made through an
		/// IncidentPropertyForm reference; EventsWired is checked first so wiring is not repeated.
		/// </summary>
		public new void Show()
		{
			// Wire events
			if (!ipm.EventsWired)
				ipm.WireEvents();

			base.Show();
		}
		#endregion Methods
	}
}
