/*
 * A Windows Forms editor for one RegisterRisk record, spread over General, Outcome, Controls and
 * Assessment tabs, where the last three appear only while the risk name is not blank. The
 * constructor notes which parent form opened it, fills the combos and attaches the input-panel
 * manager. Load fills the fields from the stored risk, or sets today's dates for a new one.
 * Leaving the General tab or closing the form runs SaveRegister, which validates the fields,
 * rejects duplicate names and persists the risk through DataFacade. Opening a control editor
 * detaches the input-panel events and hides this form, Show reattaches them, and a successful
 * close re-shows the parent and refreshes its risk list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;


namespace WelraTor.RiskShield.Pocket.UI
{
    public class RiskForm : Form
    {
		/// <summary>
		/// At most one of these four parent references is set, by exact type match in the
		/// constructor. Register_Load uses them to label the source, and ShowParent uses them to
		/// return to the caller.
		/// </summary>
		RiskList riskList = null;
		WorkPlanForm workPlanForm = null;
		HazardForm hazardForm = null;
		IncidentForm incidentForm = null;
		/// <summary>
		/// Supplies the second main-menu item, so it must exist before InitializeComponent runs.
		/// </summary>
		MenuUtils menuUtils = null;

        #region Private variables
        private System.Windows.Forms.ListView listViewControl;
		/// <summary>
		/// Controls of this risk in the order currently shown, sorted by MiscUtils.SortList on
		/// sortBy.
		/// </summary>
		private System.Collections.ArrayList riskControl;
		private InputPanelManager ipm;
        #endregion
        #region Controls
        private System.Windows.Forms.TabControl tabRegister;
		private System.Windows.Forms.ColumnHeader columnControlName;
		private System.Windows.Forms.ColumnHeader columnStatus;
		private System.Windows.Forms.ColumnHeader columnControlID;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.Label labelGeneralDateCreated;
		private System.Windows.Forms.Label labelGeneralDateCreatedField;
		private System.Windows.Forms.Label labelGeneralDateUpdated;
		private System.Windows.Forms.Label labelGeneralDateUpdatedField;
		private System.Windows.Forms.Label labelGeneralRiskName;
		private System.Windows.Forms.TextBox textBoxGeneralName;
		private System.Windows.Forms.Label labelGeneralDescription;
		private System.Windows.Forms.TextBox textBoxGeneralDescription;
		private System.Windows.Forms.Label labelGeneralFrequency;
		private System.Windows.Forms.TextBox textBoxGeneralFrequency;
		private System.Windows.Forms.Label labelGeneralPer;
		private System.Windows.Forms.ComboBox comboBoxGeneralFrequency;
		private System.Windows.Forms.Label labelGeneralIdentifiedBy;
		private System.Windows.Forms.TextBox textBoxGeneralIdentifiedBy;
		private System.Windows.Forms.TabPage tabOutcome;
		private System.Windows.Forms.Label labelOutcomePotentialOutcome;
		private System.Windows.Forms.TextBox textBoxOutcomePotentialOutcome;
		private System.Windows.Forms.Label labelOutcomeDescription;
		private System.Windows.Forms.TextBox textBoxOutcomeDescription;
		private System.Windows.Forms.TabPage tabControls;
		private System.Windows.Forms.TabPage tabAssess;
		private System.Windows.Forms.Label labelAssessProbability;
		private System.Windows.Forms.ComboBox comboAssessProbability;
		private System.Windows.Forms.Label labelAssessConsequence;
		private System.Windows.Forms.ComboBox comboAssessConsequence;
		private System.Windows.Forms.Label labelAssessRiskRating;
		private System.Windows.Forms.TextBox textBoxAssessRating;
		private System.Windows.Forms.Button buttonAssessLegend;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem contextMenuItemNew;
		private System.Windows.Forms.MenuItem contextMenuItemEdit;
		private System.Windows.Forms.MenuItem contextMenuItemDelete;

		/// <summary>
		/// The risk being edited. An ID of 0 marks a risk not yet loaded from storage, which
		/// Register_Load and SaveRegister treat as new.
		/// </summary>
		private RegisterRisk registerRisk;
		private Form parent;
		private System.Windows.Forms.PictureBox pictureBoxRequired;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.VScrollBar verticalScrollBar;
        private System.Windows.Forms.HScrollBar horizontalScrollBar;
        private System.Windows.Forms.Panel panelHorizontalScrollBar;
		private System.Windows.Forms.Label labelGeneralSourceText;
		private System.Windows.Forms.Label labelGeneralSource;
        private System.Windows.Forms.Panel panelGeneral;
		/// <summary>
		/// Kept in a field so that the same delegate can be removed and added again as the form is
		/// hidden and re-shown.
		/// </summary>
		EventHandler IPMEnableChangedHandler = null;
		#endregion

        /// <summary>
        /// Sort key passed to MiscUtils.SortList. Column clicks set it to "Name" or "Status".
        /// </summary>
        private string sortBy = "Name";
        /// <summary>
        /// Paired by position with the values SaveRegister passes to HasDuplicate: name, then the
        /// four parent IDs.
        /// </summary>
        private string[] columns = new String[] { "Name", "WorkPlanID", "StepID", "HazardID", "IncidentID" };

	    /// <summary>
	    /// With no parent, no parent reference is set, so ShowParent shows nothing on close and the
	    /// source label stays blank.
	    /// </summary>
	    public RiskForm(RegisterRisk risk) : this(risk, null)
	    {}
		
		public RiskForm(RegisterRisk risk, Form parent)
		{
			this.registerRisk = risk;
			this.parent = parent;
			if (parent != null)
			{
				// The comparison is on exact runtime type, so a form derived from one of these
				// classes matches none of them.
				Type T = parent.GetType();
				if (T == typeof(RiskList))
					riskList = (RiskList) parent;
				if (T == typeof(HazardForm))
					hazardForm = (HazardForm) parent;
				else if (T == typeof(IncidentForm))
					incidentForm = (IncidentForm) parent;
				else if (T == typeof(WorkPlanForm))
					workPlanForm = (WorkPlanForm) parent;

			}

			menuUtils = new MenuUtils();
			
			InitializeComponent();			
			// Item 0 is the New control command. It stays disabled on the General tab and
			// TabsChanged toggles it.
			this.mainMenu.MenuItems[0].Enabled = false;
			// Needs the combo boxes that InitializeComponent creates, so it must come after that
			// call.
			RefillCombos();
			contextMenu.Popup += new EventHandler(contextMenu_Popup);

			// The manager is given the six text boxes that take typed input on the General and
			// Outcome tabs.
			this.ipm = new InputPanelManager(tabRegister, new Control[] {textBoxGeneralIdentifiedBy, 
																		 textBoxGeneralName, 
																		 textBoxGeneralDescription, 
																		 textBoxGeneralFrequency,
																		 textBoxOutcomePotentialOutcome, 
																		 textBoxOutcomeDescription});
			IPMEnableChangedHandler = new EventHandler(IPMEnableChanged);
			InputPanelManager.InputPanel.EnabledChanged += IPMEnableChangedHandler;
		}

		/// <summary>
		/// Re-lays out the General tab when the input panel opens or closes, but only while that
		/// tab is selected. The handler is on a static event, and the catch ignores the case where
		/// this form's controls are already disposed when it fires.
		/// </summary>
		private void IPMEnableChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.tabRegister.SelectedIndex == 0)
					AjustScreenLayout();
			}
			catch(System.ObjectDisposedException)
			{ }

		}

		/// <summary>
		/// Only the General tab is added to tabRegister here; textBoxGeneralName_TextChanged adds
		/// the rest. panelGeneral is 800 pixels wide and placed at x = -8, and the scroll bars move
		/// it by changing its Top and Left. The control ID column has width 0, which hides the ID
		/// that GetSelectedRiskControlID reads.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RiskForm));
            this.tabRegister = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.panelHorizontalScrollBar = new System.Windows.Forms.Panel();
            this.horizontalScrollBar = new System.Windows.Forms.HScrollBar();
			this.verticalScrollBar = new System.Windows.Forms.VScrollBar();
			this.panelGeneral = new System.Windows.Forms.Panel();
			this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
			this.comboBoxGeneralFrequency = new System.Windows.Forms.ComboBox();
			this.labelGeneralPer = new System.Windows.Forms.Label();
			this.labelGeneralFrequency = new System.Windows.Forms.Label();
			this.textBoxGeneralFrequency = new System.Windows.Forms.TextBox();
			this.textBoxGeneralDescription = new System.Windows.Forms.TextBox();
			this.labelGeneralDescription = new System.Windows.Forms.Label();
			this.textBoxGeneralName = new System.Windows.Forms.TextBox();
			this.labelGeneralRiskName = new System.Windows.Forms.Label();
			this.textBoxGeneralIdentifiedBy = new System.Windows.Forms.TextBox();
			this.labelGeneralIdentifiedBy = new System.Windows.Forms.Label();
			this.labelGeneralDateUpdatedField = new System.Windows.Forms.Label();
			this.labelGeneralDateCreatedField = new System.Windows.Forms.Label();
			this.labelGeneralDateUpdated = new System.Windows.Forms.Label();
			this.labelGeneralDateCreated = new System.Windows.Forms.Label();
			this.labelGeneralSourceText = new System.Windows.Forms.Label();
			this.tabAssess = new System.Windows.Forms.TabPage();
			this.textBoxAssessRating = new System.Windows.Forms.TextBox();
			this.comboAssessProbability = new System.Windows.Forms.ComboBox();
			this.comboAssessConsequence = new System.Windows.Forms.ComboBox();
			this.buttonAssessLegend = new System.Windows.Forms.Button();
			this.labelAssessRiskRating = new System.Windows.Forms.Label();
			this.labelAssessProbability = new System.Windows.Forms.Label();
			this.labelAssessConsequence = new System.Windows.Forms.Label();
			this.tabControls = new System.Windows.Forms.TabPage();
			this.listViewControl = new System.Windows.Forms.ListView();
			this.columnControlName = new System.Windows.Forms.ColumnHeader();
			this.columnStatus = new System.Windows.Forms.ColumnHeader();
			this.columnControlID = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.contextMenuItemNew = new System.Windows.Forms.MenuItem();
            this.contextMenuItemEdit = new System.Windows.Forms.MenuItem();
            this.contextMenuItemDelete = new System.Windows.Forms.MenuItem();
			this.tabOutcome = new System.Windows.Forms.TabPage();
			this.textBoxOutcomeDescription = new System.Windows.Forms.TextBox();
			this.labelOutcomeDescription = new System.Windows.Forms.Label();
			this.textBoxOutcomePotentialOutcome = new System.Windows.Forms.TextBox();
			this.labelOutcomePotentialOutcome = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.labelGeneralSource = new System.Windows.Forms.Label();
			this.tabRegister.Controls.Add(this.tabGeneral);
			// 
			// tabRegister
			// 
			this.tabRegister.SelectedIndex = 0;
			this.tabRegister.Size = new System.Drawing.Size(232, 288);
			this.tabRegister.SelectedIndexChanged += new System.EventHandler(this.TabsChanged);
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.panelHorizontalScrollBar);
			this.tabGeneral.Controls.Add(this.verticalScrollBar);
			this.tabGeneral.Controls.Add(this.panelGeneral);
			this.tabGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabGeneral.Size = new System.Drawing.Size(232, 288);
			this.tabGeneral.Text = "General";
			// 
			// tabOutcome
			// 
			this.tabOutcome.Controls.Add(this.textBoxOutcomeDescription);
			this.tabOutcome.Controls.Add(this.labelOutcomeDescription);
			this.tabOutcome.Controls.Add(this.textBoxOutcomePotentialOutcome);
			this.tabOutcome.Controls.Add(this.labelOutcomePotentialOutcome);
			this.tabOutcome.Location = new System.Drawing.Point(4, 4);
			this.tabOutcome.Size = new System.Drawing.Size(232, 288);
			this.tabOutcome.Text = "Outcome";
			// 
			// tabControls
			// 
			this.tabControls.Controls.Add(this.listViewControl);
			this.tabControls.Location = new System.Drawing.Point(4, 22);
			this.tabControls.Size = new System.Drawing.Size(232, 288);
			this.tabControls.Text = "Controls";
			// 
			// tabAssess
			// 
			this.tabAssess.Controls.Add(this.textBoxAssessRating);
			this.tabAssess.Controls.Add(this.comboAssessProbability);
			this.tabAssess.Controls.Add(this.comboAssessConsequence);
			this.tabAssess.Controls.Add(this.buttonAssessLegend);
			this.tabAssess.Controls.Add(this.labelAssessRiskRating);
			this.tabAssess.Controls.Add(this.labelAssessProbability);
			this.tabAssess.Controls.Add(this.labelAssessConsequence);
			this.tabAssess.Location = new System.Drawing.Point(4, 17);
			this.tabAssess.Size = new System.Drawing.Size(232, 246);
			this.tabAssess.Text = "Assessment";
			// 
			// panelHorizontalScrollBar
			// 
			this.panelHorizontalScrollBar.Controls.Add(this.horizontalScrollBar);
			this.panelHorizontalScrollBar.Location = new System.Drawing.Point(0, 155);
			this.panelHorizontalScrollBar.Size = new System.Drawing.Size(229, 13);
			this.panelHorizontalScrollBar.Visible = false;
			// 
			// horizontalScrollBar
			// 
			this.horizontalScrollBar.Maximum = 50;
			this.horizontalScrollBar.Size = new System.Drawing.Size(229, 13);
			this.horizontalScrollBar.ValueChanged += new System.EventHandler(this.horizontalScrollBar_ValueChanged);
			// 
			// verticalScrollBar
			// 
			this.verticalScrollBar.Location = new System.Drawing.Point(228, 0);
			this.verticalScrollBar.Maximum = 20;
			this.verticalScrollBar.Size = new System.Drawing.Size(13, 170);
			this.verticalScrollBar.ValueChanged += new System.EventHandler(this.verticalScrollBar_ValueChanged);
			// 
			// panelGeneral
			// 
			this.panelGeneral.Controls.Add(this.labelGeneralSource);
			this.panelGeneral.Controls.Add(this.pictureBoxRequired);
			this.panelGeneral.Controls.Add(this.comboBoxGeneralFrequency);
			this.panelGeneral.Controls.Add(this.labelGeneralPer);
			this.panelGeneral.Controls.Add(this.labelGeneralFrequency);
			this.panelGeneral.Controls.Add(this.textBoxGeneralFrequency);
			this.panelGeneral.Controls.Add(this.textBoxGeneralDescription);
			this.panelGeneral.Controls.Add(this.labelGeneralDescription);
			this.panelGeneral.Controls.Add(this.textBoxGeneralName);
			this.panelGeneral.Controls.Add(this.labelGeneralRiskName);
			this.panelGeneral.Controls.Add(this.textBoxGeneralIdentifiedBy);
			this.panelGeneral.Controls.Add(this.labelGeneralIdentifiedBy);
			this.panelGeneral.Controls.Add(this.labelGeneralDateUpdatedField);
			this.panelGeneral.Controls.Add(this.labelGeneralDateCreatedField);
			this.panelGeneral.Controls.Add(this.labelGeneralDateUpdated);
			this.panelGeneral.Controls.Add(this.labelGeneralDateCreated);
			this.panelGeneral.Controls.Add(this.labelGeneralSourceText);
			this.panelGeneral.Location = new System.Drawing.Point(-8, 0);
			this.panelGeneral.Size = new System.Drawing.Size(800, 216);
			// 
			// pictureBoxRequired
			// 
			this.pictureBoxRequired.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRequired.Image")));
			this.pictureBoxRequired.Location = new System.Drawing.Point(229, 64);
			this.pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
			// 
			// comboBoxGeneralFrequency
			// 
			this.comboBoxGeneralFrequency.Location = new System.Drawing.Point(155, 146);
			this.comboBoxGeneralFrequency.Size = new System.Drawing.Size(72, 19);
            this.comboBoxGeneralFrequency.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralPer
			// 
			this.labelGeneralPer.Location = new System.Drawing.Point(131, 150);
			this.labelGeneralPer.Size = new System.Drawing.Size(24, 16);
            this.labelGeneralPer.Text = "Per";
            this.labelGeneralPer.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralFrequency
			// 
			this.labelGeneralFrequency.Location = new System.Drawing.Point(23, 149);
			this.labelGeneralFrequency.Size = new System.Drawing.Size(64, 16);
            this.labelGeneralFrequency.Text = "Frequency";
            this.labelGeneralFrequency.Font = MiscUtils.fontProperty;
			// 
			// textBoxGeneralFrequency
			// 
			this.textBoxGeneralFrequency.Location = new System.Drawing.Point(91, 147);
			this.textBoxGeneralFrequency.MaxLength = 3;
			this.textBoxGeneralFrequency.Size = new System.Drawing.Size(32, 19);
			this.textBoxGeneralFrequency.Text = "";
            this.textBoxGeneralFrequency.Font = MiscUtils.fontProperty;
			// 
			// textBoxGeneralDescription
			// 
			this.textBoxGeneralDescription.Location = new System.Drawing.Point(91, 87);
			this.textBoxGeneralDescription.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
			this.textBoxGeneralDescription.Multiline = true;
			this.textBoxGeneralDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxGeneralDescription.Size = new System.Drawing.Size(136, 56);
			this.textBoxGeneralDescription.Text = "";
            this.textBoxGeneralDescription.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralDescription
			// 
			this.labelGeneralDescription.Location = new System.Drawing.Point(23, 89);
            this.labelGeneralDescription.Text = "Description";
			this.labelGeneralDescription.Size = new System.Drawing.Size(64, 11);
            this.labelGeneralDescription.Font = MiscUtils.fontProperty;
			// 
			// textBoxGeneralName
			// 
			this.textBoxGeneralName.Location = new System.Drawing.Point(91, 65);
			this.textBoxGeneralName.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxGeneralName.Size = new System.Drawing.Size(136, 19);
			this.textBoxGeneralName.Text = "";
			this.textBoxGeneralName.TextChanged += new System.EventHandler(this.textBoxGeneralName_TextChanged);
            this.textBoxGeneralName.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralRiskName
			// 
			this.labelGeneralRiskName.Location = new System.Drawing.Point(23, 68);
			this.labelGeneralRiskName.Size = new System.Drawing.Size(64, 12);
            this.labelGeneralRiskName.Text = "Risk Name";
            this.labelGeneralRiskName.Font = MiscUtils.fontProperty;
			// 
			// textBoxGeneralIdentifiedBy
			// 
			this.textBoxGeneralIdentifiedBy.Location = new System.Drawing.Point(91, 170);
			this.textBoxGeneralIdentifiedBy.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxGeneralIdentifiedBy.Size = new System.Drawing.Size(136, 19);
			this.textBoxGeneralIdentifiedBy.Text = "";
            this.textBoxGeneralIdentifiedBy.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralIdentifiedBy
			// 
			this.labelGeneralIdentifiedBy.Location = new System.Drawing.Point(23, 174);
			this.labelGeneralIdentifiedBy.Size = new System.Drawing.Size(72, 16);
            this.labelGeneralIdentifiedBy.Text = "Identified By";
            this.labelGeneralIdentifiedBy.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralDateUpdatedField
			// 
			this.labelGeneralDateUpdatedField.Location = new System.Drawing.Point(91, 49);
			this.labelGeneralDateUpdatedField.Size = new System.Drawing.Size(117, 14);
            this.labelGeneralDateUpdatedField.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralDateCreatedField
			// 
			this.labelGeneralDateCreatedField.Location = new System.Drawing.Point(91, 33);
			this.labelGeneralDateCreatedField.Size = new System.Drawing.Size(117, 16);
            this.labelGeneralDateCreatedField.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralDateUpdated
			// 
			this.labelGeneralDateUpdated.Location = new System.Drawing.Point(23, 49);
			this.labelGeneralDateUpdated.Size = new System.Drawing.Size(80, 16);
            this.labelGeneralDateUpdated.Text = "Date Updated";
            this.labelGeneralDateUpdated.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralDateCreated
			// 
			this.labelGeneralDateCreated.Location = new System.Drawing.Point(23, 33);
			this.labelGeneralDateCreated.Size = new System.Drawing.Size(79, 16);
            this.labelGeneralDateCreated.Text = "Date Created";
            this.labelGeneralDateCreated.Font = MiscUtils.fontProperty;
			// 
			// labelGeneralSourceText
			// 
			this.labelGeneralSourceText.Location = new System.Drawing.Point(91, 16);
			this.labelGeneralSourceText.Size = new System.Drawing.Size(800, 16);
            this.labelGeneralSourceText.Font = MiscUtils.fontProperty;
			// 
			// textBoxAssessRating
			// 
			this.textBoxAssessRating.Location = new System.Drawing.Point(88, 64);
			this.textBoxAssessRating.Size = new System.Drawing.Size(120, 18);
			this.textBoxAssessRating.Text = "";
			this.textBoxAssessRating.GotFocus += new System.EventHandler(this.textBoxRating_GotFocus);
            this.textBoxAssessRating.Font = MiscUtils.fontProperty;
			// 
			// comboAssessProbability
			// 
			this.comboAssessProbability.Location = new System.Drawing.Point(88, 17);
			this.comboAssessProbability.Size = new System.Drawing.Size(120, 20);
			this.comboAssessProbability.SelectedIndexChanged += new System.EventHandler(this.comboAssessProbability_SelectedIndexChanged);
            this.comboAssessProbability.Font = MiscUtils.fontProperty;
			// 
			// comboAssessConsequence
			// 
			this.comboAssessConsequence.Location = new System.Drawing.Point(88, 40);
			this.comboAssessConsequence.Size = new System.Drawing.Size(120, 20);
			this.comboAssessConsequence.SelectedIndexChanged += new System.EventHandler(this.comboAssessConsequence_SelectedIndexChanged);
            this.comboAssessConsequence.Font = MiscUtils.fontProperty;
			// 
			// buttonAssessLegend
			// 
			this.buttonAssessLegend.Location = new System.Drawing.Point(72, 101);
			this.buttonAssessLegend.Size = new System.Drawing.Size(88, 20);
			this.buttonAssessLegend.Text = "View Matrix";
			this.buttonAssessLegend.Click += new System.EventHandler(this.cmdLeg_Click);
			// 
			// labelAssessRiskRating
			// 
			this.labelAssessRiskRating.Location = new System.Drawing.Point(16, 66);
			this.labelAssessRiskRating.Size = new System.Drawing.Size(56, 16);
            this.labelAssessRiskRating.Text = "Risk Rating";
            this.labelAssessRiskRating.Font = MiscUtils.fontProperty;
			// 
			// labelAssessProbability
			// 
			this.labelAssessProbability.Location = new System.Drawing.Point(16, 19);
			this.labelAssessProbability.Size = new System.Drawing.Size(57, 16);
            this.labelAssessProbability.Text = "Probability";
            this.labelAssessProbability.Font = MiscUtils.fontProperty;
			// 
			// labelAssessConsequence
			// 
			this.labelAssessConsequence.Location = new System.Drawing.Point(16, 42);
			this.labelAssessConsequence.Size = new System.Drawing.Size(64, 16);
            this.labelAssessConsequence.Text = "Consequence";
            this.labelAssessConsequence.Font = MiscUtils.fontProperty;
			// 
			// listViewControl
			// 
			this.listViewControl.Columns.Add(this.columnControlName);
			this.listViewControl.Columns.Add(this.columnStatus);
			this.listViewControl.Columns.Add(this.columnControlID);
			this.listViewControl.ContextMenu = this.contextMenu;
			this.listViewControl.FullRowSelect = true;
			this.listViewControl.Size = new System.Drawing.Size(241, 270);
			this.listViewControl.View = System.Windows.Forms.View.Details;
			this.listViewControl.ItemActivate += new System.EventHandler(this.MenuItemEdit_Click);
			this.listViewControl.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwControls_ColumnClick);
			this.listViewControl.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewControl.Font = MiscUtils.fontProperty;
			// 
			// columnControlName
			// 
			this.columnControlName.Text = "Control Name";
			this.columnControlName.Width = 140;
			// 
			// columnStatus
			// 
			this.columnStatus.Text = "Status";
			this.columnStatus.Width = 100;
			// 
			// columnControlID
			// 
			this.columnControlID.Text = "";
			this.columnControlID.Width = 0;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.Add(this.contextMenuItemNew);
			this.contextMenu.MenuItems.Add(this.contextMenuItemEdit);
			this.contextMenu.MenuItems.Add(this.contextMenuItemDelete);
			// 
			// contextMenuItemNew
			// 
			this.contextMenuItemNew.Text = "New Control";
			this.contextMenuItemNew.Click += new System.EventHandler(this.MenuItemNew_Click);
			// 
			// contextMenuItemEdit
			// 
			this.contextMenuItemEdit.Text = "Edit";
			this.contextMenuItemEdit.Click += new System.EventHandler(this.MenuItemEdit_Click);
			// 
			// contextMenuItemDelete
			// 
			this.contextMenuItemDelete.Text = "Delete";
			this.contextMenuItemDelete.Click += new System.EventHandler(this.MenuItemDelete_Click);
			// 
			// textBoxOutcomeDescription
			// 
			this.textBoxOutcomeDescription.Location = new System.Drawing.Point(80, 77);
			this.textBoxOutcomeDescription.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
			this.textBoxOutcomeDescription.Multiline = true;
			this.textBoxOutcomeDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxOutcomeDescription.Size = new System.Drawing.Size(136, 56);
			this.textBoxOutcomeDescription.Text = "";
            this.textBoxOutcomeDescription.Font = MiscUtils.fontProperty;
			// 
			// labelOutcomeDescription
			// 
			this.labelOutcomeDescription.Location = new System.Drawing.Point(14, 80);
			this.labelOutcomeDescription.Size = new System.Drawing.Size(58, 32);
            this.labelOutcomeDescription.Text = "Outcome Description";
            this.labelOutcomeDescription.Font = MiscUtils.fontProperty;
			// 
			// textBoxOutcomePotentialOutcome
			// 
			this.textBoxOutcomePotentialOutcome.Location = new System.Drawing.Point(80, 17);
			this.textBoxOutcomePotentialOutcome.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
			this.textBoxOutcomePotentialOutcome.Multiline = true;
			this.textBoxOutcomePotentialOutcome.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxOutcomePotentialOutcome.Size = new System.Drawing.Size(136, 56);
			this.textBoxOutcomePotentialOutcome.Text = "";
            this.textBoxOutcomePotentialOutcome.Font = MiscUtils.fontProperty;
			// 
			// labelOutcomePotentialOutcome
			// 
			this.labelOutcomePotentialOutcome.Location = new System.Drawing.Point(14, 20);
			this.labelOutcomePotentialOutcome.Size = new System.Drawing.Size(58, 32);
			this.labelOutcomePotentialOutcome.Text = "Potential Outcome";
            this.labelOutcomePotentialOutcome.Font = MiscUtils.fontProperty;
            
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemNew);
			this.mainMenu.MenuItems.Add(this.menuUtils.AddMenuMenu());

			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.MenuItemNew_Click);
			// 
			// labelGeneralSource
			// 
			this.labelGeneralSource.Location = new System.Drawing.Point(23, 16);
			this.labelGeneralSource.Size = new System.Drawing.Size(57, 16);
			this.labelGeneralSource.Font = MiscUtils.fontProperty;
			// 
			// RiskForm
			// 
			this.ClientSize = new System.Drawing.Size(1000, 671);
            this.Controls.Add(this.tabRegister);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Register_Closing);
			this.Load += new System.EventHandler(this.Register_Load);
		}
		
		/// <summary>
		/// Fills the form each time it loads, starting from cleared fields and the General tab.
		/// When the parent is a RiskList or absent, no source caption is written.
		/// </summary>
		private void Register_Load(object sender, System.EventArgs e)
		{
			ClearFields();
			this.tabRegister.SelectedIndex = 0;
			this.labelGeneralSourceText.Text = Common.GetRiskSource(registerRisk);
			
			if(workPlanForm != null)
				labelGeneralSource.Text = "Work Plan";
			else if(hazardForm != null)
				labelGeneralSource.Text = "Hazard";
			else if(incidentForm != null)
				labelGeneralSource.Text = "Incident";

			if(registerRisk.ID == 0)
			{
				labelGeneralDateCreatedField.Text = System.DateTime.Today.ToString("dd/MMM/yyyy");
				labelGeneralDateUpdatedField.Text = System.DateTime.Today.ToString("dd/MMM/yyyy");
			}
			else
			{
				LoadRegister();
				LoadControl(true);
			}
			// Called directly so that the set of tabs matches the loaded name even if no
			// TextChanged event was raised.
			textBoxGeneralName_TextChanged(null,null);
			textBoxGeneralName.Focus();
		}

		/// <summary>
		/// With the input panel closed, the whole General panel fits, so the vertical bar is hidden
		/// and the panel returned to the top. With the panel open, the bar is shown so fields
		/// hidden under it can be reached.
		/// </summary>
		private void AjustScreenLayout()
		{
			if(!InputPanelManager.InputPanel.Enabled)
			{
				//Vertical scroll bar
				verticalScrollBar.Visible = false;
				panelGeneral.Top = 0;
			}
			else
				verticalScrollBar.Visible = true;

			AjustHorizontalScrollBar();
		}

		/// <summary>
		/// Both branches give the same size and position and differ only in visibility. For
		/// example, a 30-character source text shows the bar, while a 20-character one hides it.
		/// </summary>
		private void AjustHorizontalScrollBar()
		{
			// The horizontal bar appears only when the source text is longer than 24 characters.
			if(labelGeneralSourceText.Text.Length <= 24)
			{
				horizontalScrollBar.Size = new System.Drawing.Size(229, 13);
				panelHorizontalScrollBar.Size = new System.Drawing.Size(229, 13);
				panelHorizontalScrollBar.Location = new System.Drawing.Point(0, 157);
				panelHorizontalScrollBar.Visible = false;
			}
			else
			{
				horizontalScrollBar.Size = new System.Drawing.Size(229, 13);
				panelHorizontalScrollBar.Size = new System.Drawing.Size(229, 13);
				panelHorizontalScrollBar.Location = new System.Drawing.Point(0, 157);
				panelHorizontalScrollBar.Visible = true;
			}

		}

		#region Load
		/// <summary>
		/// Copies the stored risk into the controls. The combos hold names, so probability and
		/// consequence are looked up by ID, only when positive, and selected by name. When either
		/// one is missing, DisplayRating shows n/a.
		/// </summary>
		private void LoadRegister()
		{
			labelGeneralDateCreatedField.Text = registerRisk.DateCreated.ToString("dd/MMM/yyyy");
			labelGeneralDateUpdatedField.Text = registerRisk.DateUpdated.ToString("dd/MMM/yyyy");
			textBoxGeneralIdentifiedBy.Text = registerRisk.Username;
			textBoxGeneralName.Text = registerRisk.Name;
			textBoxGeneralDescription.Text = registerRisk.RiskDescription;
			// The argument is already a string, so the format leaves Frequency's own ToString text
			// unchanged.
			textBoxGeneralFrequency.Text = String.Format("{0:f}", registerRisk.Frequency.ToString());
			comboBoxGeneralFrequency.SelectedItem = registerRisk.TimesPer;
			textBoxOutcomePotentialOutcome.Text = registerRisk.Outcome;
			textBoxOutcomeDescription.Text = registerRisk.OutcomeDescription;
			
			RegisterConsequence c = null;
			RegisterProbability p = null;

			if(registerRisk.ProbabilityID > 0) 
			{
				p = (RegisterProbability)DataFacade.DF().GetEntity(typeof(RegisterProbability), registerRisk.ProbabilityID);
				comboAssessProbability.SelectedItem = p.Name;
			}
			if(registerRisk.ConsequenceID > 0) 
			{
				c = (RegisterConsequence)DataFacade.DF().GetEntity(typeof(RegisterConsequence), registerRisk.ConsequenceID);
				comboAssessConsequence.SelectedItem = c.Name;
			}
			DisplayRating(p, c);
		}
		#endregion

		/// <summary>
		/// Rebuilds the list rows from the controls whose RiskID equals this risk's ID. Each row
		/// holds name, status and the ID, which sits in the zero-width third column. autoFill is
		/// passed on to SortList unchanged.
		/// </summary>
		public void LoadControl(bool autoFill)
		{
			listViewControl.Items.Clear();
			riskControl = (ArrayList) DataFacade.DF().FindAll(typeof(RegisterRiskControl), registerRisk.ID, "RiskID", null);
			MiscUtils.SortList(riskControl, autoFill, this.sortBy, "RegisterForm");
			foreach (RegisterRiskControl rrc in riskControl)
			{
				ListViewItem v = new ListViewItem();
				v.Text = rrc.Name;
				v.SubItems.Add(rrc.ControlStatus);
				v.SubItems.Add(rrc.ID.ToString());
				listViewControl.Items.Add(v);
			}
		}

		/// <summary>
		/// Returns whether the form may proceed. False means a message was shown and the General
		/// tab selected. True covers a blank form, a name-less form that is not saved, and a
		/// successful save.
		/// </summary>
		private bool SaveRegister()
		{
			string Message = RegisterRisk.Validate(textBoxGeneralName.Text.Trim(), 
													textBoxGeneralIdentifiedBy.Text.Trim(),
													textBoxGeneralDescription.Text.Trim(),
													textBoxGeneralFrequency.Text.Trim(),
													textBoxOutcomePotentialOutcome.Text.Trim(), 
													textBoxOutcomeDescription.Text.Trim(),
													null);
			// When name, identified-by, description and frequency are all empty, the form is
			// treated as abandoned and nothing is saved, whatever the Outcome tab holds.
			if((textBoxGeneralName.Text.Trim() == null || textBoxGeneralName.Text.Trim().Length == 0)
				&& (textBoxGeneralIdentifiedBy.Text.Trim() == null || textBoxGeneralIdentifiedBy.Text.Trim().Length == 0)
				&& (textBoxGeneralDescription.Text.Trim() == null || textBoxGeneralDescription.Text.Trim().Length == 0)
				&& (textBoxGeneralFrequency.Text.Trim() == null || textBoxGeneralFrequency.Text.Trim().Length == 0))
				return true;

			if(Message != null)
			{
				MessageBox.Show(Message, "Error" ,MessageBoxButtons.OK , MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				// This re-enters TabsChanged when called from it, but the General branch does not
				// save, so there is no loop.
				this.tabRegister.SelectedIndex = 0;
				this.textBoxGeneralName.Focus();
				return false;
			}
			else
			{
				if(textBoxGeneralName.Text != "")
				{
					registerRisk.Name = textBoxGeneralName.Text.Trim();

					// DateCreated is written only for a new risk, and DateUpdated on every save.
					if (registerRisk.ID == 0)
						registerRisk.DateCreated = System.DateTime.Today;

					registerRisk.DateUpdated = System.DateTime.Today;
					registerRisk.Username = textBoxGeneralIdentifiedBy.Text.Trim();
					registerRisk.RiskDescription = textBoxGeneralDescription.Text.Trim();
					// An empty frequency is stored as 0. Other text is parsed with decimal.Parse
					// under the current culture.
					registerRisk.Frequency = (textBoxGeneralFrequency.Text.Trim().Length > 0 ? decimal.Parse(textBoxGeneralFrequency.Text.Trim()) : 0);
					registerRisk.TimesPer = (string) comboBoxGeneralFrequency.SelectedItem;
					registerRisk.Outcome = textBoxOutcomePotentialOutcome.Text.Trim();
					registerRisk.OutcomeDescription = textBoxOutcomeDescription.Text.Trim();
					
					// Combo selections are names and are mapped back to entities by Name. Nothing
					// selected stores ID 0.
					RegisterConsequence c = (comboAssessConsequence.SelectedItem == null ? null : (RegisterConsequence) DataFacade.DF().FindUnique(typeof(RegisterConsequence), comboAssessConsequence.SelectedItem, "Name"));
					RegisterProbability p = (comboAssessProbability.SelectedItem == null ? null : (RegisterProbability) DataFacade.DF().FindUnique(typeof(RegisterProbability), comboAssessProbability.SelectedItem, "Name"));

					registerRisk.ProbabilityID = (p == null ? 0 : p.ID);
					registerRisk.ConsequenceID = (c == null ? 0 : c.ID);
					
					labelGeneralDateUpdatedField.Text = System.DateTime.Today.ToString("dd/MMM/yyyy");
					
					// Duplicates are judged on name plus all four parent IDs, so one name may
					// repeat under a different work plan, step, hazard or incident.
					if(DataFacade.DF().HasDuplicate(registerRisk, new object[] {registerRisk.Name, registerRisk.WorkPlanID, registerRisk.StepID, 
						registerRisk.HazardID, registerRisk.IncidentID}, columns))
					{
						MessageBox.Show("Risk name '" + textBoxGeneralName.Text +
							"' already exists.", "Error" ,MessageBoxButtons.OK , MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						this.tabRegister.SelectedIndex = 0;
						this.textBoxGeneralName.Focus();
						return false;
					}
					DataFacade.DF().SaveEntity(registerRisk);
				}
				return true;
			}
		}

		private void ClearFields()
		{
			textBoxGeneralIdentifiedBy.Text = "";
			textBoxGeneralName.Text = "";
			textBoxGeneralDescription.Text = "";
			textBoxGeneralFrequency.Text = "";
			comboBoxGeneralFrequency.Text = "";
			textBoxOutcomePotentialOutcome.Text = "";
			textBoxOutcomeDescription.Text = "";
			comboAssessConsequence.Text = "";
			comboAssessProbability.Text = "";
			textBoxAssessRating.Text = "";
			textBoxAssessRating.BackColor = Color.White;
			listViewControl.Items.Clear();
		}
		
		/// <summary>
		/// Maps the two selected names to entities and lets the overload decide whether a rating
		/// can be shown.
		/// </summary>
		private void DisplayRating()
		{
			RegisterConsequence c = (RegisterConsequence)DataFacade.DF().FindUnique(
				typeof(RegisterConsequence), comboAssessConsequence.SelectedItem, "Name");
			RegisterProbability p = (RegisterProbability)DataFacade.DF().FindUnique(typeof(RegisterProbability),
				comboAssessProbability.SelectedItem, "Name");

			DisplayRating(p, c);
		}

		private void comboAssessConsequence_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DisplayRating();
		}

		private void cmdLeg_Click(object sender, System.EventArgs e)
		{
			// Opened modeless, so this form stays usable behind it.
			new Legend().Show();
		}

		private void comboAssessProbability_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DisplayRating();
		}

		/// <summary>
		/// A rating needs both values. The matrix cell matching both IDs gives the rating ID; for
		/// example, probability ID 2 with consequence ID 3 selects the cell with ProbabilityID 2
		/// and ConsequenceID 3. The rating's Color integer is used as an ARGB background.
		/// </summary>
		private void DisplayRating(RegisterProbability p, RegisterConsequence c)
		{
			if(p == null || c == null)
			{
				textBoxAssessRating.BackColor = Color.White;
				textBoxAssessRating.Text = "n/a";
			}
			else
			{
				RiskMatrixCell m = (RiskMatrixCell)DataFacade.DF().FindUnique(typeof(RiskMatrixCell),
					new object[] {p.ID, c.ID}, new string[] {"ProbabilityID", "ConsequenceID"});

				RiskRating r = (RiskRating)DataFacade.DF().GetEntity(typeof(RiskRating), m.RiskRatingID);

				textBoxAssessRating.BackColor = Color.FromArgb(r.Color);
				textBoxAssessRating.Text = r.Name;
			}
		}

		/// <summary>
		/// The rating box is for display only, so focus is moved to the legend button and no typing
		/// reaches it.
		/// </summary>
		private void textBoxRating_GotFocus(object sender, System.EventArgs e)
		{
			this.buttonAssessLegend.Focus();
		}

        #region ListView and Context Menu Events

		#region Context Menu
		/// <summary>
		/// Reads the hidden ID from the focused item, not necessarily the selected one. With no
		/// selection it returns 0, which ShowRiskControlForm treats as a new control, so Edit with
		/// nothing selected opens a blank control.
		/// </summary>
		private int GetSelectedRiskControlID()
		{
			int selControlID = 0;
			if (listViewControl.SelectedIndices != null && listViewControl.SelectedIndices.Count > 0)
				selControlID = Convert.ToInt32(listViewControl.FocusedItem.SubItems[2].Text);

			return selControlID;
		}
		#endregion
        #endregion
        #region Combo boxes fill
		private void RefillCombos()
		{
			RefillFrequencyCombo();
			RefillConsequenceCombo();
			RefillProbabilityCombo();
		}

		/// <summary>
		/// Items are names only. SaveRegister and DisplayRating find the entity again through
		/// FindUnique on Name.
		/// </summary>
		private void RefillProbabilityCombo()
		{
			IList probs = DataFacade.DF().FindAll(typeof(RegisterProbability), new Order("Order", true));
			comboAssessProbability.Items.Clear();
			foreach (RegisterProbability x in probs)
				comboAssessProbability.Items.Add(x.Name);
		}

		private void RefillConsequenceCombo()
		{
			comboAssessConsequence.Items.Clear();
			IList cons = DataFacade.DF().FindAll(typeof(RegisterConsequence), new Order("Order", true));
			foreach (RegisterConsequence x in cons)
				comboAssessConsequence.Items.Add(x.Name);
		}

		/// <summary>
		/// A fixed list of periods, with Year preselected.
		/// </summary>
		private void RefillFrequencyCombo()
		{
			comboBoxGeneralFrequency.Items.Clear();
			comboBoxGeneralFrequency.Items.Add("Day");
			comboBoxGeneralFrequency.Items.Add("Week");
			comboBoxGeneralFrequency.Items.Add("Month");
			comboBoxGeneralFrequency.Items.Add("Year");
			comboBoxGeneralFrequency.Items.Add("Decade");
			comboBoxGeneralFrequency.Items.Add("Century");
			comboBoxGeneralFrequency.SelectedItem = "Year";
		}
        #endregion

        #region Form Events
        /// <summary>
        /// The Outcome, Controls and Assessment tabs exist only while the trimmed name is
        /// non-empty. Adding them in this order gives indices 1, 2 and 3, which TabsChanged and
        /// Show rely on.
        /// </summary>
        private void textBoxGeneralName_TextChanged(object sender, System.EventArgs e)
		{
			if (textBoxGeneralName.Text.Trim().Length > 0)
			{
				if (!tabRegister.Controls.Contains(this.tabOutcome)) 
				{
					tabRegister.Controls.Add(this.tabOutcome);
					tabRegister.Controls.Add(this.tabControls);
					tabRegister.Controls.Add(this.tabAssess);
				}
			}
			else
			{
				if (tabRegister.Controls.Contains(this.tabOutcome))
				{
					tabRegister.Controls.Remove(this.tabOutcome);
					tabRegister.Controls.Remove(this.tabControls);
					tabRegister.Controls.Remove(this.tabAssess);
				}
			}
		}

		private void contextMenu_Popup(object sender, EventArgs e)
		{
			MiscUtils.EnableEditDelete(contextMenu, listViewControl);
		}

		/// <summary>
		/// Column 0 sorts by name and column 1 by status. A click on the hidden ID column keeps the
		/// previous key but still reloads.
		/// </summary>
		private void lvwControls_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
            if (e.Column == 0)
                sortBy = "Name";
            else if (e.Column == 1)
                sortBy = "Status";

            LoadControl(false);
		}

        /// <summary>
        /// Each scroll step moves the panel 10 pixels; for example, a value of 5 puts its top at
        /// -50.
        /// </summary>
        private void verticalScrollBar_ValueChanged(object sender, EventArgs e)
        {
            panelGeneral.Top = -(verticalScrollBar.Value * 10);
        }

        private void horizontalScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Value 0 sets Left to 0, not the -8 given at design time.
            panelGeneral.Left = -(horizontalScrollBar.Value * 10);
        }
        #endregion
        
        #region Events related to the MenuBar
		/// <summary>
		/// The New command is enabled only on the Controls tab. Entering tabs 1 to 3 with a name
		/// present saves the risk first, so it is stored before its controls are edited. The save
		/// result is ignored here, but on failure SaveRegister moves back to the General tab.
		/// </summary>
		private void TabsChanged(object sender, System.EventArgs e)
		{
			if (tabRegister.SelectedIndex == 0)
			{
				textBoxGeneralName.Focus();
				this.mainMenu.MenuItems[0].Enabled = false;
				AjustScreenLayout();
			}
			else if (tabRegister.SelectedIndex == 1)
			{
				this.mainMenu.MenuItems[0].Enabled = false;
				this.textBoxOutcomePotentialOutcome.Focus();
				if(textBoxGeneralName.Text != "")
					SaveRegister();
			}
			else if (tabRegister.SelectedIndex == 2)
			{
				this.mainMenu.MenuItems[0].Enabled = true;
				if(textBoxGeneralName.Text != "")
					SaveRegister();
				tabControls.Focus();
			}
			else if (tabRegister.SelectedIndex == 3)
			{
				this.mainMenu.MenuItems[0].Enabled = false;
				if(textBoxGeneralName.Text != "")
					SaveRegister();
				comboAssessProbability.Focus();
			}
		}

		private void MenuItemDelete_Click(object sender, System.EventArgs e)
		{
			int selControlID = GetSelectedRiskControlID();
			// selControlID is 0 when nothing is selected; that case is left to
			// MiscUtils.DeleteEntity.
			MiscUtils.DeleteEntity(typeof(RegisterRiskControl), listViewControl, selControlID, "Control");
		}

		private void MenuItemNew_Click(object sender, System.EventArgs e)
		{
			this.ShowRiskControlForm(0);
		}

		private void MenuItemEdit_Click(object sender, System.EventArgs e)
		{
			this.ShowRiskControlForm(this.GetSelectedRiskControlID());
		}

		/// <summary>
		/// ID 0 creates a new control; any other ID loads the stored one, and a null lookup does
		/// nothing. Before this form hides, input-panel events are detached so the hidden form does
		/// not react to them; Show attaches them again when the editor returns here.
		/// </summary>
		private void ShowRiskControlForm(int rrControlID)
		{
			RegisterRiskControl item;
			if(rrControlID == 0)
			{
				item = new RegisterRiskControl();
				item.ID = 0;
			}
			else
				item = (RegisterRiskControl) DataFacade.DF().GetEntity(typeof(RegisterRiskControl), rrControlID);

			if(item != null) 
			{
				item.RiskID = registerRisk.ID;
				RiskControlForm riskControlForm = new RiskControlForm(item, this);
				if(ipm.EventsWired)
					ipm.UnWireEvents();

				InputPanelManager.InputPanel.EnabledChanged -= IPMEnableChangedHandler;
				riskControlForm.Show();
				this.Hide();
			}
		}

        /// <summary>
        /// A RiskList is only re-shown. The other parents are re-shown and their risk lists
        /// reloaded, so a new or renamed risk appears.
        /// </summary>
        private void ShowParent()
        {
            if(riskList != null)
                riskList.Show();
            else if(hazardForm != null)
            {
                hazardForm.Show();
                hazardForm.LoadRisks(true);
            }
            else if(incidentForm != null)
            {
                incidentForm.Show();
                incidentForm.LoadRisks(true);
            }
            else if(workPlanForm != null)
            {
                workPlanForm.Show();
                workPlanForm.LoadListViewRisks();
            }
        }

        #endregion
        
		/// <summary>
		/// A failed save cancels the close. On success the input-panel wiring is removed and ipm
		/// dropped before the parent is shown.
		/// </summary>
		private void Register_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!SaveRegister())
				e.Cancel = true;
			else
			{
				ipm.UnWireEvents();
				InputPanelManager.InputPanel.EnabledChanged -= IPMEnableChangedHandler; 
                ipm = null;
                ShowParent();
            }
		}
        
		/// <summary>
		/// This hides Form.Show rather than overriding it, so only calls made through a RiskForm
		/// reference reach it. On the Controls tab the input panel is turned off, as the list takes
		/// no typing.
		/// </summary>
		public new void Show()
		{
			if(!ipm.EventsWired)
			{
				ipm.WireEvents();
				InputPanelManager.InputPanel.EnabledChanged += IPMEnableChangedHandler;
			}

			if(tabRegister.SelectedIndex == 2)
				InputPanelManager.InputPanel.Enabled = false;
			base.Show();
		}
    }
}
