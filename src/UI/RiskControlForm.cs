/*
 * An edit screen for one RegisterRiskControl. The constructor keeps the entity, and keeps the
 * owner only when it is exactly a RiskForm. On load the fields are cleared and then filled from
 * the entity. Closing validates and saves the input. A failed save cancels the close, while a
 * successful one releases the input panel manager and reshows the RiskForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	public class RiskControlForm : Form
	{
		private PictureBox pictureBoxRequired;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelPersonResponsible;
		private TextBox textBoxPersonResponsible;
		private Label labelStatus;
		private ComboBox comboBoxStatus;
		private RegisterRiskControl registerRiskControl;
		private MainMenu mnuMain;
		private InputPanelManager ipm;
		private Form parent;
		private RiskForm riskForm;

		public RiskControlForm(RegisterRiskControl rrControl) : this(rrControl, null) { }

		public RiskControlForm(RegisterRiskControl rrControl, Form parent)
		{
			this.registerRiskControl = rrControl;
			this.parent = parent;
			// The exact type comparison skips subclasses of RiskForm. For those, riskForm stays
			// null and ShowRegisterForm does nothing.
			if (parent != null && parent.GetType() == typeof(RiskForm))
				this.riskForm = (RiskForm) parent;

			InitializeComponent();

			this.ipm = new InputPanelManager(this, new Control[] { this.textBoxName, this.textBoxPersonResponsible });
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RiskControlForm));
			this.labelStatus = new System.Windows.Forms.Label();
			this.comboBoxStatus = new System.Windows.Forms.ComboBox();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.labelPersonResponsible = new System.Windows.Forms.Label();
			this.textBoxPersonResponsible = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
			// 
			// labelStatus
			// 
			this.labelStatus.Location = new System.Drawing.Point(13, 60);
			this.labelStatus.Size = new System.Drawing.Size(40, 16);
			this.labelStatus.Text = "Status";
			this.labelStatus.Font = MiscUtils.fontProperty;
			// 
			// comboBoxStatus
			// 
			this.comboBoxStatus.Items.Add("Existing");
			this.comboBoxStatus.Items.Add("New");
			this.comboBoxStatus.Location = new System.Drawing.Point(105, 58);
			this.comboBoxStatus.Size = new System.Drawing.Size(125, 20);
			this.comboBoxStatus.SelectedItem = "Existing";
			this.comboBoxStatus.Font = MiscUtils.fontProperty;
			// 
			// labelPersonResponsible
			// 
			this.labelPersonResponsible.Location = new System.Drawing.Point(13, 39);
			this.labelPersonResponsible.Size = new System.Drawing.Size(112, 16);
			this.labelPersonResponsible.Text = "Person Responsible";
			this.labelPersonResponsible.Font = MiscUtils.fontProperty;
			// 
			// textBoxPersonResponsible
			// 
			this.textBoxPersonResponsible.Location = new System.Drawing.Point(105, 36);
			this.textBoxPersonResponsible.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxPersonResponsible.Size = new System.Drawing.Size(125, 18);
			this.textBoxPersonResponsible.Text = "";
			this.textBoxPersonResponsible.Font = MiscUtils.fontProperty;
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(13, 17);
			this.labelName.Size = new System.Drawing.Size(80, 16);
			this.labelName.Text = "Control Name";
			this.labelName.Font = MiscUtils.fontProperty;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(105, 14);
			this.textBoxName.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxName.Size = new System.Drawing.Size(125, 18);
			this.textBoxName.Text = "";
			this.textBoxName.Font = MiscUtils.fontProperty;
			// 
			// pictureBoxRequired
			// 
			this.pictureBoxRequired.Image = (System.Drawing.Image) resources.GetObject("pictureBoxRequired.Image");
			this.pictureBoxRequired.Location = new System.Drawing.Point(232, 20);
			this.pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
			// 
			// RiskControlForm
			// 
			this.ClientSize = new System.Drawing.Size(322, 200);
			this.Controls.Add(this.pictureBoxRequired);
			this.Controls.Add(this.textBoxPersonResponsible);
			this.Controls.Add(this.labelPersonResponsible);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.comboBoxStatus);
			this.Controls.Add(this.labelStatus);
			this.Menu = this.mnuMain;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new CancelEventHandler(Controls_Closing);
			this.Load += new EventHandler(Controls_Load);

		}

		private void Controls_Load(object sender, EventArgs e)
		{
			ClearFields();
			LoadControl();
			this.textBoxName.Focus();
		}

		public void LoadControl()
		{
			this.textBoxName.Text = this.registerRiskControl.Name;
			this.textBoxPersonResponsible.Text = this.registerRiskControl.PersonResponsible;
			// A null stored status falls back to "Existing", the same default the combo box gets
			// in InitializeComponent.
			this.comboBoxStatus.SelectedItem = (this.registerRiskControl.ControlStatus == null ? "Existing" : this.registerRiskControl.ControlStatus);
			this.textBoxName.Focus();
		}

		private void ClearFields()
		{
			this.textBoxPersonResponsible.Text = "";
			this.textBoxName.Text = "";
			this.comboBoxStatus.Text = "";
		}

		#region Save Controls
		private bool SaveControls()
		{
			string errorMessage = RegisterRiskControl.Validate(this.textBoxName.Text.Trim(), this.textBoxPersonResponsible.Text.Trim(), (string) this.comboBoxStatus.SelectedItem);
			if (this.textBoxName.Text.Trim() == null) { return true; }
			else if (errorMessage != null)
			{
				MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				this.textBoxName.Focus();
				return false;
			}
			else
			{
				// When the name box is empty, nothing is written to the entity or saved, yet true
				// is still returned so the form closes.
				if (this.textBoxName.Text != "")
				{
					this.registerRiskControl.PersonResponsible = this.textBoxPersonResponsible.Text.Trim();
					this.registerRiskControl.Name = this.textBoxName.Text.Trim();
					this.registerRiskControl.ControlStatus = (string) this.comboBoxStatus.SelectedItem;
					// The edited values are copied onto the entity before the duplicate check, so
					// the check sees the new name, scoped by RiskID. After a rejection the entity
					// still holds those unsaved values.
					if (DataFacade.DF().HasDuplicate(this.registerRiskControl, this.registerRiskControl.RiskID, "RiskID"))
					{
						MessageBox.Show("Control Name '" + this.textBoxName.Text + "' already exists.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						this.textBoxName.Focus();
						return false;
					}
					DataFacade.DF().SaveEntity(this.registerRiskControl);
				}
				return true;
			}
		}
		#endregion

		#region Show Risk Form
		private void ShowRegisterForm()
		{
			if (this.riskForm != null)
			{
				this.riskForm.LoadControl(true);
				this.riskForm.Show();
			}
		}
		#endregion

		private void Controls_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling keeps the form open, so the user can correct the input shown in the
			// warning.
			if (!SaveControls()) { e.Cancel = true; }
			else
			{
				this.ipm.UnWireEvents();
				this.ipm = null;
				ShowRegisterForm();
			}
		}

		#region Show
		public new void Show()
		{
			// The events are wired only when they are not already wired, so handlers are not
			// attached twice on repeated Show calls.
			if (!this.ipm.EventsWired) { this.ipm.WireEvents(); }
			base.Show();
		}
		#endregion

	}
}
