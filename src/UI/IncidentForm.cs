/*
 * A form for creating or editing one incident. Its General tab holds the name, severity, date,
 * time, location and comments; three more tabs list the persons, properties and risks attached to
 * the incident through DataFacade. On Load the fields are reset and the combos refilled, and when
 * the incident has a nonzero ID the stored values and child lists are loaded. The three child tabs
 * appear only while the name box is nonblank, and switching to one calls SaveIncident. Opening a
 * child form unwires the input panel manager and hides this form, and the overridden Show rewires
 * it. Closing saves the incident, cancels the close if saving fails, and otherwise detaches the
 * handlers and shows the owning IncidentList.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	public class IncidentForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelGeneralTimeOccured;
		private System.Windows.Forms.TextBox textboxGeneralLocation;
		private System.Windows.Forms.Label labelGeneralLocation;
		private System.Windows.Forms.TextBox textboxGeneralComments;
		private System.Windows.Forms.Label labelGeneralComments;
		private System.Windows.Forms.ComboBox comboBoxGeneralAmPm;
		private System.Windows.Forms.ComboBox comboBoxGeneralMinutes;
		private System.Windows.Forms.ComboBox comboBoxGeneralHour;
		private System.Windows.Forms.Label labelGeneralDateOccured;
		private System.Windows.Forms.ComboBox comboBoxGeneralSeverity;
		private System.Windows.Forms.Label labelGeneralSeverity;
		private System.Windows.Forms.TextBox textboxGeneralName;
		private System.Windows.Forms.Label labelGeneralName;
		private System.Windows.Forms.TabControl tabIMMain;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabPerson;
		private System.Windows.Forms.TabPage tabProperty;
		private System.Windows.Forms.TabPage tabRisk;
		private System.Windows.Forms.ListView listViewRisk;
		private System.Windows.Forms.ListView listViewPerson;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem contextMenuItemNew;
		private System.Windows.Forms.MenuItem contextMenuItemEdit;
		private System.Windows.Forms.MenuItem contextMenuItemDelete;
		private System.Windows.Forms.ColumnHeader columnPersonName;
		private System.Windows.Forms.ColumnHeader columnPersonContactNo;
		private System.Windows.Forms.ColumnHeader columnPersonID;
		private System.Windows.Forms.ColumnHeader columnPropertyName;
		private System.Windows.Forms.ColumnHeader columnPropertyOwner;
		private System.Windows.Forms.ColumnHeader columnPropertyOwnerContactNo;
		private System.Windows.Forms.ColumnHeader columnPropertyID;
		private System.Windows.Forms.ListView listViewProperty;
		private System.Windows.Forms.ColumnHeader columnRiskName;
		private System.Windows.Forms.ColumnHeader columnRiskRating;
		private System.Windows.Forms.ColumnHeader columnRiskID;

		/// <summary>
		/// Hold the child records from the last LoadPersons and LoadProperties call; risks are
		/// loaded into a local list instead.
		/// </summary>
		private ArrayList personList, propertyList;
		/// <summary>
		/// Built in the constructor over the tab control and the three text boxes; set to null once
		/// the form closes successfully.
		/// </summary>
		private InputPanelManager ipm;
		/// <summary>
		/// Set only when the parent's exact runtime type is IncidentList, because GetType() is
		/// compared, not `is`; shown again when this form closes.
		/// </summary>
		private IncidentList incidentList;
		private MenuUtils menuUtils;
		private VScrollBar verticalScrollBar;
		private WelraTor.RiskShield.Pocket.Util.DateTimePicker dateTimePickerDateOccured;
		private MainMenu mainMenu;
		private MenuItem menuItemNew;
		private PictureBox pictureBoxRequired;
		private PictureBox pictureBoxRequired1;
		private Panel panelGeneral;
		private Form parent;
		private IncidentIM incidentIM;

		/// <summary>
		/// Kept in a field so that Show and IMForm_Closing can detach the same handler the
		/// constructor attached.
		/// </summary>
		private EventHandler IPMEnableChangedHandler;
		#region GUI Builders: Constructor and Initialisation
		/// <summary>
		/// With a null parent, incidentList stays null and closing shows no list.
		/// </summary>
		public IncidentForm(IncidentIM incidentIM) : this(incidentIM, null){}
		/// <summary>
		/// Each list keeps its own sort key, changed by a click on its column headers.
		/// </summary>
		private string sortBy = "Name";
		private string propertySortBy = "Name";
		private string riskSortBy = "Rating";
		/// <summary>
		/// InitializeComponent must run before the Popup subscription and the InputPanelManager,
		/// because both use controls created there.
		/// </summary>
		public IncidentForm(IncidentIM incidentIM, Form parent)
		{
			if(parent != null && (parent.GetType() == typeof(IncidentList)))
				incidentList = (IncidentList) parent;
			this.incidentIM = incidentIM;
			this.parent = parent;
			
			this.menuUtils = new MenuUtils();
			InitializeComponent();
			contextMenu.Popup += new EventHandler(contextMenu_Popup);
			ipm = new InputPanelManager(tabIMMain, textboxGeneralName, textboxGeneralLocation, textboxGeneralComments);
			IPMEnableChangedHandler = new EventHandler(IPMEnableChanged);
			InputPanelManager.InputPanel.EnabledChanged += IPMEnableChangedHandler;
		}
		
		/// <summary>
		/// Re-runs the layout each time the soft input panel is raised or lowered.
		/// </summary>
		private void IPMEnableChanged(object sender, EventArgs e)
		{
			AjustScreenLayout();
		}
		
		/// <summary>
		/// Only tabGeneral is added to tabIMMain here; txtGenName_TextChanged adds the other three
		/// later. Each ID column has width 0, so it is hidden but still holds the entity ID that
		/// the GetSelected methods read. ItemActivate on all three lists is bound to
		/// MenuItemEdit_Click with OneClick activation, so a single tap opens the edit form.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IncidentForm));

			#region Initialise New Variables
			this.columnRiskName = new System.Windows.Forms.ColumnHeader();
			this.columnRiskRating = new System.Windows.Forms.ColumnHeader();
			this.columnRiskID = new System.Windows.Forms.ColumnHeader();
			this.tabIMMain = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.tabRisk = new System.Windows.Forms.TabPage();
			this.listViewRisk = new System.Windows.Forms.ListView();
			this.verticalScrollBar = new System.Windows.Forms.VScrollBar();
			this.panelGeneral = new System.Windows.Forms.Panel();
			this.pictureBoxRequired1 = new System.Windows.Forms.PictureBox();
			this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
			this.labelGeneralTimeOccured = new System.Windows.Forms.Label();
			this.textboxGeneralLocation = new System.Windows.Forms.TextBox();
			this.labelGeneralLocation = new System.Windows.Forms.Label();
			this.textboxGeneralComments = new System.Windows.Forms.TextBox();
			this.labelGeneralComments = new System.Windows.Forms.Label();
			this.comboBoxGeneralAmPm = new System.Windows.Forms.ComboBox();
			this.comboBoxGeneralMinutes = new System.Windows.Forms.ComboBox();
			this.comboBoxGeneralHour = new System.Windows.Forms.ComboBox();
			this.labelGeneralDateOccured = new System.Windows.Forms.Label();
			this.comboBoxGeneralSeverity = new System.Windows.Forms.ComboBox();
			this.labelGeneralSeverity = new System.Windows.Forms.Label();
			this.textboxGeneralName = new System.Windows.Forms.TextBox();
			this.labelGeneralName = new System.Windows.Forms.Label();
			this.tabPerson = new System.Windows.Forms.TabPage();
			this.listViewPerson = new System.Windows.Forms.ListView();
			this.columnPersonName = new System.Windows.Forms.ColumnHeader();
			this.columnPersonContactNo = new System.Windows.Forms.ColumnHeader();
			this.columnPersonID = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.contextMenuItemNew = new System.Windows.Forms.MenuItem();
			this.contextMenuItemEdit = new System.Windows.Forms.MenuItem();
			this.contextMenuItemDelete = new System.Windows.Forms.MenuItem();
			this.tabProperty = new System.Windows.Forms.TabPage();
			this.listViewProperty = new System.Windows.Forms.ListView();
			this.columnPropertyName = new System.Windows.Forms.ColumnHeader();
			this.columnPropertyOwner = new System.Windows.Forms.ColumnHeader();
			this.columnPropertyOwnerContactNo = new System.Windows.Forms.ColumnHeader();
			this.columnPropertyID = new System.Windows.Forms.ColumnHeader();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.dateTimePickerDateOccured = new WelraTor.RiskShield.Pocket.Util.DateTimePicker();
			#endregion
			
			#region Initialise Risk Columns
			// 
			// columnRiskName
			// 
			this.columnRiskName.Text = "Risk Name";
			this.columnRiskName.Width = 166;
			// 
			// columnRiskRating
			// 
			this.columnRiskRating.Text = "Risk Rating";
			this.columnRiskRating.Width = 72;
			// 
			// columnRiskID
			// 
			this.columnRiskID.Text = "";
			this.columnRiskID.Width = 0;
			#endregion
			#region Initialise General Tabs
			// 
			// tabIMMain
			// 
			this.tabIMMain.Controls.Add(this.tabGeneral);
			this.tabIMMain.SelectedIndex = 0;
			this.tabIMMain.Size = new System.Drawing.Size(304, 272);
			this.tabIMMain.SelectedIndexChanged += new EventHandler(TabsChanged);
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.verticalScrollBar);
			this.tabGeneral.Controls.Add(this.panelGeneral);
			this.tabGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabGeneral.Size = new System.Drawing.Size(296, 246);
			this.tabGeneral.Text = "General";
			// 
			// verticalScrollBar
			// 
			this.verticalScrollBar.Location = new System.Drawing.Point(228, 0);
			this.verticalScrollBar.Maximum = 20;
			this.verticalScrollBar.Size = new System.Drawing.Size(13, 170);
			this.verticalScrollBar.Visible = false;
			this.verticalScrollBar.ValueChanged += new EventHandler(verticalScrollBar_ValueChanged);
			#endregion
			#region Initialise Context Menu
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.Add(this.contextMenuItemNew);
			this.contextMenu.MenuItems.Add(this.contextMenuItemEdit);
			this.contextMenu.MenuItems.Add(this.contextMenuItemDelete);
			// 
			// contextMenuItemNew
			// 
			this.contextMenuItemNew.Text = "New";
			this.contextMenuItemNew.Click += new EventHandler(MenuItemNew_Click);
			// 
			// contextMenuItemEdit
			// 
			this.contextMenuItemEdit.Text = "Edit";
			this.contextMenuItemEdit.Click += new EventHandler(MenuItemEdit_Click);
			// 
			// contextMenuItemDelete
			// 
			this.contextMenuItemDelete.Text = "Delete";
			this.contextMenuItemDelete.Click += new EventHandler(MenuItemDelete_Click);
			#endregion
			#region Initialise Tab General
			// 
			// pnlGeneral
			// 
			this.panelGeneral.Controls.Add(this.pictureBoxRequired1);
			this.panelGeneral.Controls.Add(this.pictureBoxRequired);
			this.panelGeneral.Controls.Add(this.labelGeneralTimeOccured);
			this.panelGeneral.Controls.Add(this.textboxGeneralLocation);
			this.panelGeneral.Controls.Add(this.labelGeneralLocation);
			this.panelGeneral.Controls.Add(this.textboxGeneralComments);
			this.panelGeneral.Controls.Add(this.labelGeneralComments);
			this.panelGeneral.Controls.Add(this.comboBoxGeneralAmPm);
			this.panelGeneral.Controls.Add(this.comboBoxGeneralMinutes);
			this.panelGeneral.Controls.Add(this.comboBoxGeneralHour);
			this.panelGeneral.Controls.Add(this.labelGeneralDateOccured);
			this.panelGeneral.Controls.Add(this.comboBoxGeneralSeverity);
			this.panelGeneral.Controls.Add(this.labelGeneralSeverity);
			this.panelGeneral.Controls.Add(this.textboxGeneralName);
			this.panelGeneral.Controls.Add(this.labelGeneralName);
			this.panelGeneral.Controls.Add(this.dateTimePickerDateOccured);
			this.panelGeneral.Location = new System.Drawing.Point(-6, 0);
			this.panelGeneral.Size = new System.Drawing.Size(234, 216);
			// 
			// dateTimePickerDateOccured
			// 
			this.dateTimePickerDateOccured.BackColor = System.Drawing.SystemColors.Window;
			this.dateTimePickerDateOccured.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			this.dateTimePickerDateOccured.Location = new System.Drawing.Point(89, 60);
			this.dateTimePickerDateOccured.Size = new System.Drawing.Size(136, 23);
			this.dateTimePickerDateOccured.Value = DateTime.Today;
			this.dateTimePickerDateOccured.Format = WelraTor.RiskShield.Pocket.Util.DateTimePickerFormat.Australian;
			// 
			// pictureBoxReqired1
			// 
			this.pictureBoxRequired1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRequired1.Image")));
			this.pictureBoxRequired1.Location = new System.Drawing.Point(226, 44);
			this.pictureBoxRequired1.Size = new System.Drawing.Size(8, 8);
			// 
			// pictureBoxReqired
			// 
			this.pictureBoxRequired.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRequired.Image")));
			this.pictureBoxRequired.Location = new System.Drawing.Point(226, 24);
			this.pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
			// 
			// lblGeneralTimeOccured
			// 
			this.labelGeneralTimeOccured.Location = new System.Drawing.Point(14, 91);
			this.labelGeneralTimeOccured.Size = new System.Drawing.Size(74, 20);
			this.labelGeneralTimeOccured.Text = "Time Occurred";
			this.labelGeneralTimeOccured.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;

			// 
			// txtGeneralLocation
			// 
			this.textboxGeneralLocation.Location = new System.Drawing.Point(89, 111);
			this.textboxGeneralLocation.Size = new System.Drawing.Size(136, 18);
			this.textboxGeneralLocation.Text = "";
			this.textboxGeneralLocation.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textboxGeneralLocation.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;

			// 
			// lblGeneralLocation
			// 
			this.labelGeneralLocation.Location = new System.Drawing.Point(14, 114);
			this.labelGeneralLocation.Size = new System.Drawing.Size(48, 20);
			this.labelGeneralLocation.Text = "Location";
			this.labelGeneralLocation.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// txtGeneralComments
			// 
			this.textboxGeneralComments.Location = new System.Drawing.Point(89, 132);
			this.textboxGeneralComments.Multiline = true;
			this.textboxGeneralComments.ScrollBars = ScrollBars.Vertical;
			this.textboxGeneralComments.Size = new System.Drawing.Size(136, 64);
			this.textboxGeneralComments.Text = "";
			this.textboxGeneralComments.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
			this.textboxGeneralComments.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;

			// 
			// lblGeneralComments
			// 
			this.labelGeneralComments.Location = new System.Drawing.Point(14, 134);
			this.labelGeneralComments.Size = new System.Drawing.Size(56, 20);
			this.labelGeneralComments.Text = "Comments";
			this.labelGeneralComments.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// cmbGeneralAmPm
			// 
			this.comboBoxGeneralAmPm.Items.Add("AM");
			this.comboBoxGeneralAmPm.Items.Add("PM");
			this.comboBoxGeneralAmPm.SelectedItem = "AM";
			this.comboBoxGeneralAmPm.Location = new System.Drawing.Point(185, 88);
			this.comboBoxGeneralAmPm.Size = new System.Drawing.Size(40, 20);
			this.comboBoxGeneralAmPm.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// cmbGeneralMinutes
			// 
			this.comboBoxGeneralMinutes.Location = new System.Drawing.Point(137, 88);
			this.comboBoxGeneralMinutes.Size = new System.Drawing.Size(40, 20);
			this.comboBoxGeneralMinutes.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// cmbGeneralHour
			// 
			this.comboBoxGeneralHour.Location = new System.Drawing.Point(89, 87);
			this.comboBoxGeneralHour.Size = new System.Drawing.Size(40, 20);
			this.comboBoxGeneralHour.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// lblGeneralDateOccured
			// 
			this.labelGeneralDateOccured.Location = new System.Drawing.Point(14, 66);
			this.labelGeneralDateOccured.Size = new System.Drawing.Size(72, 20);
			this.labelGeneralDateOccured.Text = "Date Occurred";
			this.labelGeneralDateOccured.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;

			// 
			// cmbGeneralSeverity
			// 
			this.comboBoxGeneralSeverity.Location = new System.Drawing.Point(89, 37);
			this.comboBoxGeneralSeverity.Size = new System.Drawing.Size(136, 20);
			this.comboBoxGeneralSeverity.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// lblGeneralSeverity
			// 
			this.labelGeneralSeverity.Location = new System.Drawing.Point(14, 40);
			this.labelGeneralSeverity.Size = new System.Drawing.Size(48, 20);
			this.labelGeneralSeverity.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			this.labelGeneralSeverity.Text = "Severity";
			// 
			// txtGeneralName
			// 
			this.textboxGeneralName.Location = new System.Drawing.Point(89, 16);
			this.textboxGeneralName.Size = new System.Drawing.Size(136, 18);
			this.textboxGeneralName.Text = "";
			this.textboxGeneralName.TextChanged += new EventHandler(txtGenName_TextChanged);
			this.textboxGeneralName.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textboxGeneralName.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// lblGeneralName
			// 
			this.labelGeneralName.Location = new System.Drawing.Point(14, 19);
			this.labelGeneralName.Size = new System.Drawing.Size(72, 20);
			this.labelGeneralName.Text = "Incident Name";
			this.labelGeneralName.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			#endregion
			#region Initialise Person List
			// 
			// tabPerson
			// 
			this.tabPerson.Controls.Add(this.listViewPerson);
			this.tabPerson.Location = new System.Drawing.Point(4, 22);
			this.tabPerson.Size = new System.Drawing.Size(296, 246);
			this.tabPerson.Text = "Affected Persons";
			// 
			// lvwPerson
			// 
			this.listViewPerson.Columns.Add(this.columnPersonName);
			this.listViewPerson.Columns.Add(this.columnPersonContactNo);
			this.listViewPerson.Columns.Add(this.columnPersonID);
			this.listViewPerson.ContextMenu = this.contextMenu;
			this.listViewPerson.FullRowSelect = true;
			this.listViewPerson.Size = new System.Drawing.Size(240, 250);
			this.listViewPerson.View = System.Windows.Forms.View.Details;
			this.listViewPerson.ColumnClick += new ColumnClickEventHandler(lvwPerson_ColumnClick);
			this.listViewPerson.ItemActivate +=new EventHandler(MenuItemEdit_Click);			
			this.listViewPerson.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewPerson.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			// 
			// columnPersonName
			// 
			this.columnPersonName.Text = "Person Name";
			this.columnPersonName.Width = 128;
			// 
			// columnPersonContactNo
			// 
			this.columnPersonContactNo.Text = "Contact No";
			this.columnPersonContactNo.Width = 110;
			// 
			// columnPersonID
			// 
			this.columnPersonID.Text = "";
			this.columnPersonID.Width = 0;
			#endregion
			#region Initialise Property List
			// 
			// tabProperty
			// 
			this.tabProperty.Controls.Add(this.listViewProperty);
			this.tabProperty.Location = new System.Drawing.Point(4, 22);
			this.tabProperty.Size = new System.Drawing.Size(296, 246);
			this.tabProperty.Text = "Affected Properties";
			// 
			// lvwProperty
			// 
			this.listViewProperty.Columns.Add(this.columnPropertyName);
			this.listViewProperty.Columns.Add(this.columnPropertyOwner);
			this.listViewProperty.Columns.Add(this.columnPropertyOwnerContactNo);
			this.listViewProperty.Columns.Add(this.columnPropertyID);
			this.listViewProperty.ContextMenu = this.contextMenu;
			this.listViewProperty.FullRowSelect = true;
			this.listViewProperty.Size = new System.Drawing.Size(240, 250);
			this.listViewProperty.View = System.Windows.Forms.View.Details;
			this.listViewProperty.ColumnClick += new ColumnClickEventHandler(lvwProperty_ColumnClick);
			this.listViewProperty.ItemActivate +=new EventHandler(MenuItemEdit_Click);
			this.listViewProperty.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewProperty.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			#endregion
			#region Initialise Risk List
			// 
			// tabRisk
			// 
			this.tabRisk.Controls.Add(this.listViewRisk);
			this.tabRisk.Location = new System.Drawing.Point(4, 22);
			this.tabRisk.Size = new System.Drawing.Size(296, 246);
			this.tabRisk.Text = "Risks";
			// 
			// listViewRisk
			// 
			this.listViewRisk.Columns.Add(this.columnRiskName);
			this.listViewRisk.Columns.Add(this.columnRiskRating);
			this.listViewRisk.Columns.Add(this.columnRiskID);
			this.listViewRisk.ContextMenu = this.contextMenu;
			this.listViewRisk.FullRowSelect = true;
			this.listViewRisk.Size = new System.Drawing.Size(240, 250);
			this.listViewRisk.View = System.Windows.Forms.View.Details;
			this.listViewRisk.ColumnClick += new ColumnClickEventHandler(listViewRisk_ColumnClick);
			this.listViewRisk.ItemActivate +=new EventHandler(MenuItemEdit_Click);
			this.listViewRisk.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewRisk.Font = WelraTor.RiskShield.Pocket.Util.MiscUtils.fontProperty;
			#endregion
			#region Initialise Property List
			// 
			// columnPropertyName
			// 
			this.columnPropertyName.Text = "Property Name";
			this.columnPropertyName.Width = 128;
			// 
			// columnPropertyOwner
			// 
			this.columnPropertyOwner.Text = "Owner";
			this.columnPropertyOwner.Width = 110;
			// 
			// columnPropertyOwnerContactNo
			// 
			this.columnPropertyOwnerContactNo.Text = "Contact No";
			this.columnPropertyOwnerContactNo.Width = 85;
			// 
			// columnPropertyID
			// 
			this.columnPropertyID.Text = "";
			this.columnPropertyID.Width = 0;
			#endregion
			#region Initialise Main Menu
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemNew);
			this.mainMenu.MenuItems.Add(this.menuUtils.AddMenuMenu());
			// 
			// menuItemNew
			// 
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new EventHandler(MenuItemNew_Click);
			#endregion
			#region Initialise IMForm
			// 
			// IMForm
			// 
			this.ClientSize = new System.Drawing.Size(634, 740);
			this.Controls.Add(this.tabIMMain);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new System.ComponentModel.CancelEventHandler(IMForm_Closing);
			this.Load += new EventHandler(IMForm_Load);
			#endregion
		}
		#endregion
		/// <summary>
		/// ClearFields already refills the combos, and RefillCombos resets severity to its
		/// placeholder, the hour to "01" and the minute to "00". LoadIncident must run after both
		/// so that its selections are not overwritten. An ID of 0 means a new incident, so the
		/// fields stay blank.
		/// </summary>
		private void IMForm_Load(object sender, EventArgs e)
		{
			ClearFields();
			tabIMMain.SelectedIndex = 0;
			RefillCombos();
			
			if(incidentIM.ID != 0)
			{
				LoadIncident();
				LoadPersons(true);
				LoadProperties(true);
				LoadRisks(true);
			}
			
			textboxGeneralName.Focus();
		}
		/// <summary>
		/// While the input panel is up, the scroll bar lets the General panel be moved through
		/// verticalScrollBar_ValueChanged.
		/// </summary>
		private void AjustScreenLayout()
		{
			try
			{
				//	If it is called at the app exit event, disposed inputpanel 
				//	will throw object already disposed exception.
				if(InputPanelManager.InputPanel.Enabled)
          		{
          			verticalScrollBar.Visible = true;
          		}
          		else
          		{
					// Once the panel is hidden, the General panel goes back to the top.
					panelGeneral.Top = 0;
					verticalScrollBar.Visible = false;
          		}
			}
			catch(ObjectDisposedException){}
		}
		#region Incident Methods
		/// <summary>
		/// AM is selected directly because its two items are fixed; the other combos are rebuilt by
		/// RefillCombos.
		/// </summary>
		private void ClearFields()
		{
			textboxGeneralName.Text = "";
			dateTimePickerDateOccured.Value = DateTime.Today;
			comboBoxGeneralAmPm.SelectedItem = "AM";
			RefillCombos();
			textboxGeneralLocation.Text = "";
			textboxGeneralComments.Text = "";
		}
		
		/// <summary>
		/// Returns true when the caller may go on (closing or changing tabs) and false after
		/// showing an error. IncidentIM.Validate returns null when the fields pass.
		/// </summary>
		private bool SaveIncident()
		{
			string resultLabel = IncidentIM.Validate(textboxGeneralName.Text.Trim(), 
											  ((String)comboBoxGeneralSeverity.SelectedItem), 
											  textboxGeneralLocation.Text.Trim(),
											  textboxGeneralComments.Text.Trim());
			// A date later than DateTimePicker.MaxDateTime replaces any message from Validate.
			if (DateTime.Compare(dateTimePickerDateOccured.Value, WelraTor.RiskShield.Pocket.Util.DateTimePicker.MaxDateTime) > 0)
				resultLabel = "'Date Occured' can not be later than the current date";
			// When every field is blank and severity is still the placeholder, the method returns
			// true without saving or showing an error, so an untouched form can close.
			if((textboxGeneralName.Text.Trim() == null || textboxGeneralName.Text.Trim().Length == 0)
				&& ((String)comboBoxGeneralSeverity.SelectedItem == "(Select a Severity)")
				&& (comboBoxGeneralHour.SelectedItem == null || comboBoxGeneralHour.SelectedItem.ToString().Length == 0)
				&& (comboBoxGeneralMinutes.SelectedItem == null || comboBoxGeneralMinutes.SelectedItem.ToString().Length == 0 )
				&& (comboBoxGeneralAmPm.SelectedItem == null || comboBoxGeneralAmPm.SelectedItem.ToString().Length == 0)
				&& (textboxGeneralLocation.Text.Trim() == null || textboxGeneralLocation.Text.Trim().Length == 0)
				&& (textboxGeneralComments.Text.Trim() == null || textboxGeneralComments.Text.Trim().Length == 0))
				return true;
			// On an error the General tab is selected again and false is returned, which makes
			// IMForm_Closing cancel the close.
			if(resultLabel != null)
			{
				MessageBox.Show(resultLabel, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				tabGeneral.Visible = true;
				tabIMMain.SelectedIndex = 0;
				textboxGeneralName.Focus();
				return false;
			}
			else
			{
				// The record is written only when the name text is non-empty; otherwise the method
				// still returns true.
				if(textboxGeneralName.Text != "")
				{
					incidentIM.Name = textboxGeneralName.Text.Trim();
					incidentIM.DateRecorded = DateTime.Today;
					// DateOccured is parsed from the picker's displayed text, so that text must be
					// in a form DateTime.Parse accepts under the current culture.
					incidentIM.DateOccured = DateTime.Parse(dateTimePickerDateOccured.Text);
					incidentIM.Hour = (String) comboBoxGeneralHour.SelectedItem;
					incidentIM.Minutes = (String) comboBoxGeneralMinutes.SelectedItem;
					incidentIM.Ampm = (String) comboBoxGeneralAmPm.SelectedItem;
					incidentIM.Location = textboxGeneralLocation.Text.Trim();
					incidentIM.Comments = textboxGeneralComments.Text.Trim();
					// The selected severity name is mapped back to its entity; a null selection or
					// a null lookup result stores SeverityID 0.
					IncidentSeverity aSeverity = (IncidentSeverity) (comboBoxGeneralSeverity.SelectedItem == null ? null : DataFacade.DF().FindUnique(typeof(IncidentSeverity),(String)comboBoxGeneralSeverity.SelectedItem,"Name"));
					incidentIM.SeverityID = (aSeverity == null ? 0 : aSeverity.ID);
					// The duplicate check runs before SaveEntity, so a duplicate name returns
					// false with nothing written.
					if  (DataFacade.DF().HasDuplicate(incidentIM))
					{
						MessageBox.Show("Incident '"+ textboxGeneralName.Text + "' already exists.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						tabIMMain.SelectedIndex = 0;
						textboxGeneralName.Focus();
						return false;
					}
					DataFacade.DF().SaveEntity(incidentIM);
				}
				return true;
			}
		}
		
		private void RefillCombos()
		{
			RefillSeverityCombo();
			RefillHoursCombo();
			RefillMinutesCombo();
		}
		
		/// <summary>
		/// The placeholder goes first and is selected; its text must match the literal that
		/// SaveIncident compares against. The severities follow, fetched with an Order on their
		/// "Order" field.
		/// </summary>
		private void RefillSeverityCombo()
		{
			ArrayList severityImList = new ArrayList(DataFacade.DF().FindAll(typeof(IncidentSeverity), new Order("Order", true)));
			comboBoxGeneralSeverity.Items.Clear();
			comboBoxGeneralSeverity.Items.Add("(Select a Severity)");
			comboBoxGeneralSeverity.SelectedItem = "(Select a Severity)";
			foreach (IncidentSeverity severity in severityImList)
				comboBoxGeneralSeverity.Items.Add(severity.Name);
		}
		
		/// <summary>
		/// Builds the hours 1 to 12 as two-digit strings: char '0' plus "7" concatenates to "07",
		/// while "10" to "12" are left as they are. "01" is selected. The stored Hour must use this
		/// same form for LoadIncident to reselect it.
		/// </summary>
		private void RefillHoursCombo()
		{
			this.comboBoxGeneralHour.Items.Clear();
			for (int i = 1; i <= 12; i++)
			{
				string hour = i.ToString();
				if (hour == "1" 
					|| hour == "2" 
					|| hour == "3" 
					|| hour == "4" 
					|| hour == "5" 
					|| hour == "6" 
					|| hour == "7" 
					|| hour == "8" 
					|| hour == "9")
					hour = 	'0'+hour;
				this.comboBoxGeneralHour.Items.Add(hour);
				if (hour == "01")
					this.comboBoxGeneralHour.SelectedItem = hour;
			}
		}
		
		/// <summary>
		/// Builds the minutes "00" to "59" with the same zero padding and selects "00".
		/// </summary>
		private void RefillMinutesCombo()
		{
			this.comboBoxGeneralMinutes.Items.Clear();
			for (int i = 0; i < 60; i++)
			{
				string minute = i.ToString();
				if (minute == "0" 
					|| minute == "1" 
					|| minute == "2" 
					|| minute == "3" 
					|| minute == "4" 
					|| minute == "5" 
					|| minute == "6" 
					|| minute == "7" 
					|| minute == "8" 
					|| minute == "9")
					minute = '0'+ minute;
		 		this.comboBoxGeneralMinutes.Items.Add(minute);
				if (minute == "00")
					this.comboBoxGeneralMinutes.SelectedItem = minute;
			}
		}
		
		/// <summary>
		/// Copies the stored incident into the controls; a DateOccured of DateTime.MinValue is
		/// treated as unset and shown as today.
		/// </summary>
		public void LoadIncident()
		{
			textboxGeneralName.Text = incidentIM.Name;
			textboxGeneralName.Focus();
			// When the severity ID finds no entity, the combo stays at its placeholder.
			IncidentSeverity aSeverity = ((IncidentSeverity) DataFacade.DF().GetEntity(typeof(IncidentSeverity), incidentIM.SeverityID));
			if (aSeverity != null) comboBoxGeneralSeverity.SelectedItem = aSeverity.Name;
			if (incidentIM.DateOccured != DateTime.MinValue)
				dateTimePickerDateOccured.Value = incidentIM.DateOccured;
			else
				dateTimePickerDateOccured.Value = DateTime.Today;
			comboBoxGeneralHour.SelectedItem = incidentIM.Hour;
			comboBoxGeneralMinutes.SelectedItem = incidentIM.Minutes;
			comboBoxGeneralAmPm.SelectedItem = incidentIM.Ampm;
			textboxGeneralLocation.Text = incidentIM.Location;
			textboxGeneralComments.Text = incidentIM.Comments;
		}

		/// <summary>
		/// Does nothing for an unsaved incident (ID 0). The list is sorted by MiscUtils.SortList
		/// using sortBy and the autoFill flag. Each row holds name, contact (shown as "n/a" when
		/// empty) and, in hidden sub-item 2, the ID read by GetSeletedPersonID.
		/// </summary>
		public void LoadPersons(bool autoFill)
		{
			if (incidentIM.ID == 0) return;// don't load if incidend is not created
			listViewPerson.Items.Clear();
			personList = new ArrayList(DataFacade.DF().FindAll(typeof(IncidentPerson),incidentIM.ID,"IncidentID",null));
			MiscUtils.SortList(personList,autoFill,sortBy,"IncidentForm");
			foreach (IncidentPerson aPerson in personList)
			{	
				ListViewItem itemResident = new ListViewItem();
				itemResident.Text = aPerson.Name;
				itemResident.SubItems.Add((aPerson.ContactNo == "" ? "n/a" : aPerson.ContactNo.ToString()));
				itemResident.SubItems.Add(aPerson.ID.ToString());
				this.listViewPerson.Items.Add(itemResident);
			}	
		}

		/// <summary>
		/// Rows hold name, owner and contact, with empty values shown as "n/a"; the ID sits in
		/// hidden sub-item 3, which GetSeletedPropertyID reads.
		/// </summary>
		public void LoadProperties(bool autoFill)
		{
			if (incidentIM.ID == 0) return;// don't load if incidend is not created
			listViewProperty.Items.Clear();
			propertyList = new ArrayList(DataFacade.DF().FindAll(typeof(IncidentProperty), incidentIM.ID, "IncidentID", null));
			MiscUtils.SortList(propertyList,autoFill,propertySortBy,"IncidentForm");
			foreach (IncidentProperty aProperty in propertyList)
			{	
				ListViewItem itemResident = new ListViewItem();
				itemResident.Text = aProperty.Name;
				itemResident.SubItems.Add((aProperty.Owner == "" ? "n/a" : aProperty.Owner.ToString()));
				itemResident.SubItems.Add((aProperty.ContactNo == "" ? "n/a" : aProperty.ContactNo.ToString()));
				itemResident.SubItems.Add(aProperty.ID.ToString());
				this.listViewProperty.Items.Add(itemResident);				
			}		
		}

		/// <summary>
		/// The rating column is worked out by Common.GetRiskRating from each risk's probability and
		/// consequence IDs; the ID sits in hidden sub-item 2.
		/// </summary>
		public void LoadRisks(bool autoFill)
		{
			if (incidentIM.ID == 0) return;// don't load if incidend is not created
			listViewRisk.Items.Clear();
			ArrayList riskArray = new ArrayList(DataFacade.DF().FindAll(typeof(RegisterRisk), incidentIM.ID, "IncidentID", null));
			MiscUtils.SortList(riskArray,autoFill,riskSortBy,"RiskForm");
			foreach (RegisterRisk aRisk in riskArray)
			{	
				ListViewItem itemRisk = new ListViewItem();
				itemRisk.Text = aRisk.Name;
				itemRisk.SubItems.Add(Common.GetRiskRating(aRisk.ProbabilityID, aRisk.ConsequenceID));
				itemRisk.SubItems.Add(aRisk.ID.ToString());
				this.listViewRisk.Items.Add(itemRisk);	
			}
			// A header-click sort lasts one reload, as in HazardForm.
			riskSortBy = "Rating";
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// Index 0 is General, where main-menu New is disabled. Indexes 1 to 3 are the child tabs,
		/// where New is enabled and the incident is saved if named. When validation fails,
		/// SaveIncident itself selects tab 0, which re-enters this handler.
		/// </summary>
		private void TabsChanged(object sender, EventArgs e)
		{
			if(tabIMMain.SelectedIndex == 0)
			{
				textboxGeneralName.Focus();
				mainMenu.MenuItems[0].Enabled = false;
			}
			else if(tabIMMain.SelectedIndex == 1 || 
					tabIMMain.SelectedIndex == 2 || 
					tabIMMain.SelectedIndex == 3)
			{
				mainMenu.MenuItems[0].Enabled = true;
				tabIMMain.Focus();
				if (textboxGeneralName.Text != "")
					SaveIncident();
			}
		}
		
		/// <summary>
		/// The three tabs are added in Person, Property, Risk order so that they get indexes 1, 2
		/// and 3, which every tab-index check here relies on. The presence of tabPerson stands for
		/// all three.
		/// </summary>
		private void txtGenName_TextChanged(object sender, EventArgs e)
		{
			if(textboxGeneralName.Text.Trim().Length > 0)
			{
				if (!tabIMMain.Controls.Contains(tabPerson))
				{
					tabIMMain.Controls.Add(tabPerson);
					tabIMMain.Controls.Add(tabProperty);
					tabIMMain.Controls.Add(tabRisk);
				}
			}
			else
			{
				if (tabIMMain.Controls.Contains(tabPerson))
				{
					tabIMMain.Controls.Remove(tabPerson);
					tabIMMain.Controls.Remove(tabProperty);
					tabIMMain.Controls.Remove(tabRisk);
				}
			}	
		}
		#endregion
		#region Shortcut Menu Handlers
		/// <summary>
		/// Returns 0 when nothing is selected; the Show methods treat 0 as a new record, so Edit
		/// with no selection opens a blank form. The ID is read from the focused item.
		/// </summary>
		private int GetSeletedPropertyID()
		{
		    int selectedPropertyID = 0;
		    if(listViewProperty.SelectedIndices != null && listViewProperty.SelectedIndices.Count > 0)
		        selectedPropertyID=int.Parse(listViewProperty.FocusedItem.SubItems[3].Text); 
		   
		  	return selectedPropertyID;
		}

		private int GetSeletedPersonID()
		{
		    int selectedIncidentPersonID=0;
		    if(listViewPerson.SelectedIndices != null && listViewPerson.SelectedIndices.Count > 0)
		        selectedIncidentPersonID=int.Parse(listViewPerson.FocusedItem.SubItems[2].Text); 
		   
		  	return selectedIncidentPersonID;
		}

		private int GetSelectedRiskID()
		{
		    int aID = 0;
		    if(listViewRisk.SelectedIndices != null && listViewRisk.SelectedIndices.Count > 0)
		        aID=int.Parse(listViewRisk.FocusedItem.SubItems[2].Text); 
		   
		  	return aID;
		}
		#endregion
		#region Context Menu handlers
		/// <summary>
		/// The one context menu is shared by all three lists; item 0 is relabelled for the current
		/// tab, and Edit and Delete are enabled through MiscUtils.EnableEditDelete against that
		/// tab's list.
		/// </summary>
		private void contextMenu_Popup(object sender, EventArgs e)
		{
			if(tabIMMain.SelectedIndex == 1) // Person Tab
			{
				contextMenu.MenuItems[0].Text = "New Person";
				// Check the enabled status of edit and delete
				MiscUtils.EnableEditDelete(contextMenu,listViewPerson);
			}
			else if(tabIMMain.SelectedIndex == 2) // Incident Property Tab
			{
				contextMenu.MenuItems[0].Text = "New Property";
				// Check the enabled status of edit and delete
				MiscUtils.EnableEditDelete(contextMenu,listViewProperty);
			}
			else if(tabIMMain.SelectedIndex == 3) // Risk Tab
			{
				contextMenu.MenuItems[0].Text = "New Risk";
				// Check the enabled status of edit and delete
				MiscUtils.EnableEditDelete(contextMenu,listViewRisk);
			}
		}
		
		/// <summary>
		/// An ID of 0 creates a new person; otherwise the person is fetched, and a null result
		/// returns before the form is hidden. The IncidentID is set to this incident, and ipm is
		/// unwired before the child form opens. The child gets this form as its parent.
		/// </summary>
		private void ShowPersonForm(int personID)
		{
			// Check if a person has been selected      
			IncidentPerson aIncidentPerson;
			if(personID == 0)
			{
				// New person
				aIncidentPerson = new IncidentPerson();
				aIncidentPerson.ID = 0;
			}
			else
				// Get the person details
				aIncidentPerson = (IncidentPerson)(DataFacade.DF().GetEntity(typeof(IncidentPerson), personID));
			// check if person does exist
			if (aIncidentPerson == null) return;
			aIncidentPerson.IncidentID = incidentIM.ID;
			IncidentPersonForm aIncidentPersonForm = new IncidentPersonForm(aIncidentPerson,this);
			if (ipm.EventsWired) ipm.UnWireEvents();
			aIncidentPersonForm.Show();
			this.Visible = false;			
		}

		/// <summary>
		/// Works the same way as ShowPersonForm, for a risk and RiskForm.
		/// </summary>
		private void ShowRiskForm(int riskID)
		{
			// Check if a risk has been selected      
			RegisterRisk aRegisterRisk;
			if(riskID == 0)
			{
				// New risk
				aRegisterRisk = new RegisterRisk();
				aRegisterRisk.ID = 0;
			}
			else
				// Get the risk details
				aRegisterRisk = (RegisterRisk)(DataFacade.DF().GetEntity(typeof(RegisterRisk), riskID));
			// check if risk does exist
			if (aRegisterRisk == null) return;
			aRegisterRisk.IncidentID = incidentIM.ID;
			RiskForm aRiskForm = new RiskForm(aRegisterRisk, this);
			if (ipm.EventsWired) ipm.UnWireEvents();
			aRiskForm.Show();
			this.Visible = false;			
		}
		
		/// <summary>
		/// Works the same way as ShowPersonForm, for a property and IncidentPropertyForm.
		/// </summary>
		private void ShowPropertyForm(int propertyID)
		{
			// Check if a property has been selected      
			IncidentProperty aProperty;
			if(propertyID == 0)
			{
				// New property
				aProperty = new IncidentProperty();
				aProperty.ID = 0;
			}
			else
				// Get the property details
				aProperty = (IncidentProperty)(DataFacade.DF().GetEntity(typeof(IncidentProperty), propertyID));
			// check if property does exist
			if (aProperty == null) return;
			aProperty.IncidentID = incidentIM.ID;
			IncidentPropertyForm aIncidentPropertyForm = new IncidentPropertyForm(aProperty, this);
			if (ipm.EventsWired) ipm.UnWireEvents();
			aIncidentPropertyForm.Show();
			this.Visible = false;
		}
		/// <summary>
		/// Only column 0 changes the key; a click on any other column reloads with the current key.
		/// </summary>
		private void lvwPerson_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if(e.Column == 0)
				sortBy = "Name";
			LoadPersons(false);
		}

		/// <summary>
		/// Column 0 sorts by name and column 1 by owner; other columns keep the current key.
		/// </summary>
		private void lvwProperty_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if(e.Column == 0)
				propertySortBy = "Name";
			else if(e.Column == 1)
				propertySortBy = "Owner";
			LoadProperties(false);
		}
		/// <summary>
		/// Column 0 sorts by name and column 1 by rating; LoadRisks sets the key back to "Rating"
		/// after each reload.
		/// </summary>
		private void listViewRisk_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if(e.Column == 0)
				riskSortBy = "Name";
			else if(e.Column == 1)
				riskSortBy = "Rating";
			LoadRisks(false);
		}

		/// <summary>
		/// Each scroll step moves the panel up 10 pixels; for example, Value 5 puts Top at -50.
		/// </summary>
		private void verticalScrollBar_ValueChanged(object sender, EventArgs e)
		{
			//  Change the top position
			this.panelGeneral.Top = -(verticalScrollBar.Value * 10);
		}
		#endregion
		#region Main Menu Handlers
		/// <summary>
		/// On the General tab (index 0) nothing happens; TabsChanged also disables this menu item
		/// there.
		/// </summary>
		private void MenuItemNew_Click(object sender, EventArgs e)
		{
			if(tabIMMain.SelectedIndex == 1) // Person Tab
			{
				ShowPersonForm (0);
				this.Visible = false;
			}
			else if(tabIMMain.SelectedIndex == 2) // Incident Property Tab
			{
				ShowPropertyForm (0);
				this.Visible = false;
				return;
			}
			else if(tabIMMain.SelectedIndex == 3) // Risk Tab
			{
				ShowRiskForm (0);
				this.Visible = false;
				return;
			}
		}
		#endregion
		#region Context Menu Handlers
		private void MenuItemEdit_Click(object sender, EventArgs e)
		{
			if(tabIMMain.SelectedIndex == 1) // Person Tab
			{
				ShowPersonForm(GetSeletedPersonID());
				this.Visible = false;
			}
			else if(tabIMMain.SelectedIndex == 2) // Incident Property Tab
			{
				ShowPropertyForm(GetSeletedPropertyID());
				this.Visible = false;
			}
			else if(tabIMMain.SelectedIndex == 3) // Risk Tab
			{
				ShowRiskForm(GetSelectedRiskID());
				this.Visible = false;
			}
		}
		/// <summary>
		/// MiscUtils.DeleteEntity receives the entity type, the list, the selected ID (0 when
		/// nothing is selected) and a label for the record kind.
		/// </summary>
		private void MenuItemDelete_Click(object sender, EventArgs e)
		{
			// Check for the source
			if(tabIMMain.SelectedIndex == 1) // Person Tab
			{
				// Get the selected ID
				int selectedID = GetSeletedPersonID();
				MiscUtils.DeleteEntity(typeof(IncidentPerson), listViewPerson , selectedID, "Person");
			}
			else if(tabIMMain.SelectedIndex == 2) // Incident Property Tab
			{
				int selectedID = GetSeletedPropertyID();
				MiscUtils.DeleteEntity(typeof(IncidentProperty), listViewProperty , selectedID, "Property");
			}
			else if(tabIMMain.SelectedIndex == 3) // Risk Tab
			{
				int selectedID = GetSelectedRiskID();
				MiscUtils.DeleteEntity(typeof(RegisterRisk), listViewRisk , selectedID, "Risk");
			}
		}
		#endregion
		/// <summary>
		/// A failed SaveIncident cancels the close. Otherwise ipm and the input panel handler are
		/// detached before ipm is set to null, and the owning list is shown again.
		/// </summary>
		private void IMForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//do input validation here for the Incident General Data
			if (! SaveIncident())
				e.Cancel = true;
			else
			{
				ipm.UnWireEvents();
				InputPanelManager.InputPanel.EnabledChanged -= IPMEnableChangedHandler;
				ipm = null;
				if (this.incidentList != null)
					this.incidentList.Show();
			}
		}
		#region IMForm methods
		/// <summary>
		/// Because `new` hides Form.Show, this runs only when it is called through an IncidentForm
		/// reference. Removing the handler before adding it keeps it attached once. Off the General
		/// tab the input panel is turned off.
		/// </summary>
		public new void Show()
		{
			if(!ipm.EventsWired)
			{
				ipm.WireEvents();
				// Opening a child form unwires ipm but leaves this handler attached.
				InputPanelManager.InputPanel.EnabledChanged -= IPMEnableChangedHandler;
				InputPanelManager.InputPanel.EnabledChanged += IPMEnableChangedHandler;
			}
			if (tabIMMain.SelectedIndex != 0)
				InputPanelManager.InputPanel.Enabled = false;
			base.Show();
		}
		#endregion
	}
}
