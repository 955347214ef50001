using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	public class WorkPlanForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabWorkPlanMain;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabSteps;
		private System.Windows.Forms.TabPage tabRisks;
		private System.Windows.Forms.Label labelWorkPlanName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.ColumnHeader columnStepName;
		private System.Windows.Forms.ColumnHeader columnStepOrder;
		private System.Windows.Forms.ColumnHeader columnStepID;
		private System.Windows.Forms.Label labelDateCreated;
		private System.Windows.Forms.Label labelDateCreatedField;
		private System.Windows.Forms.Label labelDateUpdated;
		private System.Windows.Forms.Label labelDateUpdatedField;
		private System.Windows.Forms.ListView listViewSteps;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem contextMenuItemNew;
		private System.Windows.Forms.MenuItem contextMenuItemEdit;
		private System.Windows.Forms.MenuItem contextMenuItemDelete;
		private System.Windows.Forms.Panel panelRisk;
		private System.Windows.Forms.ListView listViewRisk;
		private System.Windows.Forms.ComboBox comboBoxRiskStep;
		private System.Windows.Forms.ColumnHeader columnRiskName;
		private System.Windows.Forms.ColumnHeader columnRiskRating;
		private System.Windows.Forms.ColumnHeader columnRiskID;
		private System.Windows.Forms.PictureBox pictureBoxRequired;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textBoxDescription;
		private InputPanelManager ipm;
		private MenuUtils menuUtils;
		private Form parent = null;
		private int listCount = 0;
		
		// sort order of the risks list; steps are always listed by order ID
		String sortBy = "OrderID";
		
		private WorkPlan workPlan;
		private WorkPlanList workPlanList;

		public WorkPlanForm(WorkPlan workPlan): this(workPlan,null)
		{
		}
		public WorkPlanForm(WorkPlan workPlan, Form parent)
		{
			this.workPlan = workPlan;
			// The exact type is compared, so a parent derived from WorkPlanList is not kept and
			// will not be shown again on close.
			if(parent != null && parent.GetType() == typeof(WorkPlanList))
				this.workPlanList = (WorkPlanList)parent;
			this.parent = parent;
			this.menuUtils = new MenuUtils();
			// Required for Windows Form Designer support
			this.InitializeComponent();
			// disable New menu form Edit menu 
			this.mainMenu.MenuItems[0].Enabled = false;

			
			// Input Panel Manager for this form
			Control[] controls = new Control[] {textBoxName, textBoxDescription};
			this.ipm = new InputPanelManager(this.tabWorkPlanMain, controls);
            
		}
        /// <summary>
        /// Property- total number of items in either both WP-Step list and 
        /// RegisterRisk list selected by user
        /// </summary>
        /// <returns>int - number of items in a list</returns>
		public int numberOfListItems
		{
			get{return listCount;}
			set{listCount = value;}
		}

		private void InitializeComponent()
		{  
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WorkPlanForm));
            this.tabWorkPlanMain = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
            this.labelDateUpdatedField = new System.Windows.Forms.Label();
            this.labelDateUpdated = new System.Windows.Forms.Label();
            this.labelDateCreatedField = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelDateCreated = new System.Windows.Forms.Label();
            this.labelWorkPlanName = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.tabRisks = new System.Windows.Forms.TabPage();
            this.panelRisk = new System.Windows.Forms.Panel();
            this.listViewRisk = new System.Windows.Forms.ListView();
            this.columnRiskName = new System.Windows.Forms.ColumnHeader();
            this.columnRiskRating = new System.Windows.Forms.ColumnHeader();
            this.columnRiskID = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.contextMenuItemNew = new System.Windows.Forms.MenuItem();
            this.contextMenuItemEdit = new System.Windows.Forms.MenuItem();
            this.contextMenuItemDelete = new System.Windows.Forms.MenuItem();
            this.comboBoxRiskStep = new System.Windows.Forms.ComboBox();
            this.tabSteps = new System.Windows.Forms.TabPage();
            this.listViewSteps = new System.Windows.Forms.ListView();
            this.columnStepOrder = new System.Windows.Forms.ColumnHeader();
            this.columnStepName = new System.Windows.Forms.ColumnHeader();
            this.columnStepID = new System.Windows.Forms.ColumnHeader();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            tabWorkPlanMain.Controls.Add(tabGeneral);
            tabWorkPlanMain.SelectedIndex = 0;
            tabWorkPlanMain.Size = new System.Drawing.Size(264, 272);
            this.tabWorkPlanMain.SelectedIndexChanged += new System.EventHandler(this.TabsChanged);
            // 
            // TabPage tabGeneral
            // 
            tabGeneral.Controls.Add(this.pictureBoxRequired);
            tabGeneral.Controls.Add(this.labelDateUpdatedField);
            tabGeneral.Controls.Add(this.labelDateUpdated);
            tabGeneral.Controls.Add(this.labelDateCreatedField);
            tabGeneral.Controls.Add(this.textBoxName);
            tabGeneral.Controls.Add(this.labelDateCreated);
            tabGeneral.Controls.Add(this.labelWorkPlanName);
            tabGeneral.Controls.Add(this.labelDescription);
            tabGeneral.Controls.Add(this.textBoxDescription);
            tabGeneral.Location = new System.Drawing.Point(4, 22);
            tabGeneral.Size = new System.Drawing.Size(256, 246);
            
            tabGeneral.Text = "General";
            // 
            // picture box- required sign for name textbox
            // 
            pictureBoxRequired.Image = ((System.Drawing.Image) (resources.GetObject("pictureBoxRequired.Image")));
            pictureBoxRequired.Location = new System.Drawing.Point(233, 57);
            pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
            // 
            // labelDateUpdatedField
            // 
            this.labelDateUpdatedField.Location = new System.Drawing.Point(95, 34);
            this.labelDateUpdatedField.Font=MiscUtils.fontProperty;
            this.labelDateUpdatedField.Size = new System.Drawing.Size(100, 11);
            // 
            // labelDateUpdated
            // 
            labelDateUpdated.Location = new System.Drawing.Point(16, 34);
            labelDateUpdated.Size = new System.Drawing.Size(64, 20);
            labelDateUpdated.Text = "Date Updated";
 			labelDateUpdated.Font=MiscUtils.fontProperty;
			 // 
            // labelDateCreatedField
            // 
            labelDateCreatedField.Location = new System.Drawing.Point(95, 18);
            labelDateCreatedField.Size = new System.Drawing.Size(100, 14);
            labelDateCreatedField.Font=MiscUtils.fontProperty;
            // 
            // textBoxGenName
            // 
            textBoxName.Location = new System.Drawing.Point(95, 51);
            textBoxName.Size = new System.Drawing.Size(136, 18);
            textBoxName.Text = "";
            textBoxName.TextChanged += new System.EventHandler(this.textBoxGenName_TextChanged);
           textBoxName.MaxLength=ValidationUtils.MAX_SHORT_LENGTH;
            textBoxName.Font=MiscUtils.fontProperty;
           // 
            // labelDateCreated
            // 
            labelDateCreated.Location = new System.Drawing.Point(16, 18);
            labelDateCreated.Size = new System.Drawing.Size(64, 20);
            labelDateCreated.Text = "Date Created";
            labelDateCreated.Font = MiscUtils.fontProperty;
            // 
            // label
            // 
            labelWorkPlanName.Location = new System.Drawing.Point(16, 54);
            labelWorkPlanName.Size = new System.Drawing.Size(80, 20);
            labelWorkPlanName.Text = "Work Plan Name";
            labelWorkPlanName.Font=MiscUtils.fontProperty;
			// 
			// label-description
			// 
			labelDescription.Location = new System.Drawing.Point(16, 74);
			labelDescription.Size = new System.Drawing.Size(64, 32);
			labelDescription.Text = "Description";
			labelDescription.Font=MiscUtils.fontProperty;
            // 
			// textBoxDescription
			// 
			textBoxDescription.Location = new System.Drawing.Point(95, 72);
			textBoxDescription.MaxLength = 100;
			textBoxDescription.Multiline=true;
			textBoxDescription.ScrollBars = ScrollBars.Vertical;
			textBoxDescription.Size = new System.Drawing.Size(136, 56);
			textBoxDescription.Text = "";
            textBoxDescription.MaxLength=ValidationUtils.MAX_LARGE_LENGTH;
            textBoxDescription.Font=MiscUtils.fontProperty;
			// 
			// tabRisk
			// 
			tabRisks.Controls.Add(this.panelRisk);
			tabRisks.Location = new System.Drawing.Point(4, 22);
			tabRisks.Size = new System.Drawing.Size(232, 246);
			tabRisks.Text = "Risks";
			// 
			// panel Risk
			// 
			panelRisk.Controls.Add(this.listViewRisk);
			panelRisk.Controls.Add(this.comboBoxRiskStep);
			panelRisk.Size = new System.Drawing.Size(232, 246);
			// 
			// listView risk
			// 

			listViewRisk.Columns.Add(columnRiskName);
			listViewRisk.Columns.Add(columnRiskRating);
			listViewRisk.Columns.Add(columnRiskID);
			listViewRisk.ContextMenu = contextMenu;
			listViewRisk.FullRowSelect = true;
			listViewRisk.Location = new System.Drawing.Point(8, 40);
			listViewRisk.Size = new System.Drawing.Size(224, 200);
			listViewRisk.View = View.Details;
			listViewRisk.ItemActivate += new EventHandler(this.MenuItemEdit_Click);
			listViewRisk.Activation = System.Windows.Forms.ItemActivation.Standard;
            listViewRisk.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewRisk_ColumnClick);
			listViewRisk.Font=MiscUtils.fontProperty;
			// 
			// ColumnHeader- Risk Name
			// 
			columnRiskName.Text = "Risk Name";
			columnRiskName.Width = 150;
			// 
			// Columnheader-risk Rating
			// 
			columnRiskRating.Text = "Risk Rating";
			columnRiskRating.Width = 72;
			// 
			// ColumnHeader-RiskID
			// 
			columnRiskID.Text = "";
			columnRiskID.Width = 0;
			// 
			// Context menu for risk list view
			// 
			contextMenu.MenuItems.Add(contextMenuItemNew);
			contextMenuItemNew.Text = "New";
			contextMenuItemNew.Click += new EventHandler(this.MenuItemNew_Click);
			
			contextMenu.MenuItems.Add(contextMenuItemEdit);
			contextMenuItemEdit.Text = "Edit";
			contextMenuItemEdit.Click += new EventHandler(this.MenuItemEdit_Click);
			
			contextMenu.MenuItems.Add(contextMenuItemDelete);
			contextMenuItemDelete.Text = "Delete";
			contextMenuItemDelete.Click += new EventHandler(this.MenuItemDelete_Click);
			contextMenu.Popup += new EventHandler(this.contextMenu_Popup);
			// 
			// combo box to select Step
			// 
			comboBoxRiskStep.Location = new System.Drawing.Point(8, 8);
			comboBoxRiskStep.Size = new System.Drawing.Size(224, 21);
			comboBoxRiskStep.SelectedIndexChanged += new System.EventHandler(this.comboBoxRiskStep_SelectedIndexChanged);
			comboBoxRiskStep.Font=MiscUtils.fontProperty;
			// 
			// TabPage tabSteps
			// 
			tabSteps.Controls.Add(this.listViewSteps);
			tabSteps.Location = new System.Drawing.Point(4, 22);
			tabSteps.Size = new System.Drawing.Size(232, 246);
			tabSteps.Text = "Steps";
			// 
			// listViewSteps
			// 
			listViewSteps.Columns.Add(columnStepOrder);
			listViewSteps.Columns.Add(columnStepName);
			listViewSteps.Columns.Add(columnStepID);
			listViewSteps.ContextMenu = contextMenu;
			listViewSteps.FullRowSelect = true;
            listViewSteps.Size = new System.Drawing.Size(241, 270);
			listViewSteps.View = View.Details;
            listViewSteps.ItemActivate += new System.EventHandler(this.MenuItemEdit_Click);
			listViewSteps.Activation = System.Windows.Forms.ItemActivation.Standard;
            listViewSteps.Font=MiscUtils.fontProperty;
			// 
			// ColumnHeader- WP Step Order
			// 
			columnStepOrder.Text = "Order";
			columnStepOrder.Width = 55;
			// 
			// ColumnHeader- WP Step Name
			// 
			columnStepName.Text = "Step Name";
			columnStepName.Width = 185;
			// 
			// ColumnHeader- WP Step ID
			// 
			columnStepID.Text = "";
			columnStepID.Width = 0;
			// 
			// main menu 
			// 
			mainMenu.MenuItems.Add(menuItemNew);
			mainMenu.MenuItems.Add(this.menuUtils.AddMenuMenu());
			menuItemNew.Text = "New";
			menuItemNew.Click += new EventHandler(this.MenuItemNew_Click);
			// 
			// WorkPlanForm 
			// 
			this.ClientSize = new System.Drawing.Size(306, 759);
			this.Controls.Add(this.tabWorkPlanMain);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WorkPlanForm_Closing);
			this.Load += new System.EventHandler(this.WorkPlanForm_Load);
		}
        /// <summary>
        /// when form is first loaded, call this method to fill all flelds with existing data
        /// </summary>
        private void WorkPlanForm_Load(object sender, System.EventArgs e)
        {
            ClearFields();
            tabWorkPlanMain.SelectedIndex = 0;

            // A new plan shows today as both created and updated, in the form day, abbreviated
            // month, four-digit year.
            if (this.workPlan.ID ==0)
            {
                this.labelDateCreatedField.Text = DateTime.Today.ToString("dd/MMM/yyyy");
                this.labelDateUpdatedField.Text = DateTime.Today.ToString("dd/MMM/yyyy");
            }
            else
            {
                LoadWorkPlan();
                LoadListViewSteps(true);
                LoadComboBoxSteps(true);
            }
            // Only the General tab is added in InitializeComponent. This call adds Steps and Risks
            // when the loaded name is non-blank.
            textBoxGenName_TextChanged(null, null);
			this.textBoxName.Focus();
        }
		private void ClearFields()
		{
			textBoxName.Text="";
			textBoxDescription.Text="";
		}

        /// <summary>
        /// if the workplan exists, displaying the content in work plan first.
        /// </summary>
        private void LoadWorkPlan()
        {
            labelDateCreatedField.Text= workPlan.DateCreated.ToString("dd/MMM/yyyy");
            labelDateUpdatedField.Text= workPlan.DateUpdated.ToString("dd/MMM/yyyy") ;
            textBoxName.Text=this.workPlan.Name;
            this.textBoxDescription.Text= this.workPlan.Description;
        }

        /// <summary>
        /// Load Steps that belong to this workplan if this WP exists
        /// </summary>
        /// <param name="autoFill">do we need to update the sort order</param>
        public void LoadListViewSteps(bool autoFill)
        {
            // An ID of 0 marks a plan not yet saved, so there are no steps to query.
            if (this.workPlan.ID ==0 )
                return;
            this.listViewSteps.Items.Clear();
            ArrayList list = (ArrayList)DataFacade.DF().FindAll(typeof(WorkPlanStep),this.workPlan.ID, "WorkPlanID", null);
            MiscUtils.SortList(list, autoFill, "OrderID", "WorkPlanForm");
            // listCount holds the number of steps from the latest load and is exposed through
            // numberOfListItems.
            this.listCount = list.Count;
            ListViewItem item;
            foreach(WorkPlanStep step in list)
            {
                item = new ListViewItem();
                item.Text = step.OrderID.ToString();
                item.SubItems.Add(step.Name);
                item.SubItems.Add(step.ID.ToString());
                this.listViewSteps.Items.Add(item);

            }            
        }
        /// <summary>
        /// loading steps to comboBox 'comboStepSelected'
        /// </summary>
        /// <param name="autoFill">bool-  does it need to resort the list</param>
        public void LoadComboBoxSteps(bool autoFill)
        {
            this.listViewRisk.Items.Clear();
            this.comboBoxRiskStep.Items.Clear();

            ArrayList list =(ArrayList) DataFacade.DF().FindAll(typeof(WorkPlanStep),this.workPlan.ID,"WorkPlanID", null);
            MiscUtils.SortList(list, autoFill, "OrderID", "WorkPlanForm");
            // listCount is refreshed with the step count, as in LoadListViewSteps.
            this.listCount = list.Count;

            // "All Steps" sits at index 0, so the first step entry is at index 1.
            this.comboBoxRiskStep.Items.Add("All Steps");
            //add step content to combo box
            foreach(WorkPlanStep step in list)
                comboBoxRiskStep.Items.Add(step.OrderID+". "+step.Name);

            // Items.Clear left no selection, so setting index 0 raises
            // comboBoxRiskStep_SelectedIndexChanged. That refills the risk list, which was cleared
            // above, with risks for all steps.
            this.comboBoxRiskStep.SelectedIndex = 0;
            DisableNewMenu();
        }

        /// <summary>
        /// load risk when a different step is selected in comboBox
        /// </summary>
        public void LoadListViewRisks()
        {
            // The handler ignores its arguments, so it can be called with nulls to refresh the
            // risk list.
            this.comboBoxRiskStep_SelectedIndexChanged(null, null);
        }
        /// <summary>
        /// save a new worknote or updating current record
        /// if its updating, save in memory 
        /// </summary>
        private bool SaveWorkPlan()
        {
            String strMessage = WorkPlan.Validate(this.textBoxName.Text.Trim(),
                this.textBoxDescription.Text.Trim());
            // A blank name and a blank description count as success without saving or showing the
            // validation message. Closing an untouched form therefore creates no record.
            if (this.textBoxName.Text.Trim() == null || this.textBoxName.Text.Trim().Length == 0)
                if(this.textBoxDescription.Text.Trim() == null || this.textBoxDescription.Text.Trim().Length == 0)
                    return true;
            if (strMessage != null)
            {
                MessageBox.Show(strMessage, "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // On a validation failure the General tab is brought back and the name gets focus.
                this.tabGeneral.Visible = true;
                this.tabWorkPlanMain.SelectedIndex =0;
                this.textBoxName.Focus();
                return false;
            }            
            // save a new record to db
            if (textBoxName.Text != "")    
            {
                workPlan.Name = textBoxName.Text.Trim();
                workPlan.Description=this.textBoxDescription.Text.Trim();
                if (this.workPlan.ID == 0)
                {
                    // The created date is set only on the first save; the updated date changes on
                    // every save.
                    workPlan.DateCreated= DateTime.Today;
                }                
                workPlan.DateUpdated= DateTime.Today;
                // The duplicate check runs after the name, description and dates are copied onto
                // workPlan, so it sees the edited values. On a duplicate those values stay on the
                // object unsaved.
                if(DataFacade.DF().HasDuplicate(this.workPlan))
                {
                    MessageBox.Show("Work Plan '"+this.textBoxName.Text+"' already exists.", "Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    this.tabWorkPlanMain.SelectedIndex = 0;
                    this.textBoxName.Focus();
                    return false;
                }
                else
                {
                    DataFacade.DF().SaveEntity(workPlan);                   
                }                
            }
            return true;	
        }
        #region events

        /// <summary>
        /// when text in worknote name textbox changed, display tabs step and risk 
        /// if no worknote name is is input, remove tab Step and Risk 
        /// </summary>
		private void textBoxGenName_TextChanged(object sender, System.EventArgs e)
		{
            // Steps and Risks are offered only while the name holds non-space text, because saving
            // needs a name.
            if (this.textBoxName.Text.Trim().Length > 0)
            {
                if (!this.tabWorkPlanMain.Controls.Contains(this.tabSteps))
                {
                    // Steps is added before Risks so that they land at tab indexes 1 and 2.
                    // TabsChanged, DisableNewMenu, the menu handlers and the delete handler all
                    // branch on those indexes.
                    this.tabWorkPlanMain.Controls.Add(this.tabSteps);
                    this.tabWorkPlanMain.Controls.Add(this.tabRisks);
                }
            }
            else if (this.tabWorkPlanMain.Controls.Contains(this.tabSteps))
            {
                this.tabWorkPlanMain.Controls.Remove(this.tabSteps);
                this.tabWorkPlanMain.Controls.Remove(this.tabRisks);
            }
		}
        /// <summary>
        /// when any of tabs on workPlanForm is changed, this method controls:
        /// - contextMenu &amp; MainMenu's access status(enabled/disabled)
        /// - to save &amp; update any changes
        /// - when select tab 'Steps' or 'Risk', load step in comboBox &amp; risk related to that step
        /// </summary>
        private void TabsChanged(object sender, System.EventArgs e)
        {
            MiscUtils.SetTabIndex=0;

            if (this.tabWorkPlanMain.SelectedIndex == 0)
            {
                this.textBoxName.Focus();
                // disable New menu form Edit menu 
                this.mainMenu.MenuItems[0].Enabled = false;                
            }
            else if (this.tabWorkPlanMain.SelectedIndex == 1 || this.tabWorkPlanMain.SelectedIndex == 2)
            {
                this.tabWorkPlanMain.Focus();

                if (this.tabWorkPlanMain.SelectedIndex == 1)
                    MiscUtils.SetTabIndex = 1;
                
                this.tabWorkPlanMain.Focus();
                
                // enable New menu form Edit menu 
                this.mainMenu.MenuItems[0].Enabled = true;
                
                // save a new workplan
                if (this.textBoxName.Text != "")
                {
                   // The plan is saved before the combo reloads. The step and risk loaders return
                   // early while workPlan.ID is still 0. The result of SaveWorkPlan is not checked
                   // here.
                   SaveWorkPlan();
                   LoadComboBoxSteps(true);
                }

                // enable or disable New menu
                this.DisableNewMenu();
                
            }
        }

        /// <summary>
        /// based on the number of steps created and what step is selected in risk tab,
        /// controls if contextMenu and mainMenu's 'New' sub-menu should be enabled or disabled
        /// </summary>
		private void DisableNewMenu()
		{
            // A new risk takes its StepID from the combo, so New stays disabled on the Risks tab
            // until a real step is chosen. On the General tab neither branch runs, and the main
            // menu's first item is disabled by TabsChanged instead.
            if (this.tabWorkPlanMain.SelectedIndex==2
                && this.GetComboBoxSelectStepID() == 0)
            {
                //contextMenu's new
                this.contextMenu.MenuItems[0].Enabled = false;
                //mainMenu's new
                this.menuItemNew.Enabled = false;
            }
            else if (this.tabWorkPlanMain.SelectedIndex==1 
                || (this.tabWorkPlanMain.SelectedIndex==2
                &&this.GetComboBoxSelectStepID()!=0)) 
            {
                this.contextMenu.MenuItems[0].Enabled = true;
                this.menuItemNew.Enabled = true;
            }
		}

        /// <summary>
        /// when user right clicks on a step or a risk, enables option 'Edit' and 'Delete'
        /// when 'New' is selected, provide approriate text according to tabIndex 
        /// </summary>
		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
			
			if (this.tabWorkPlanMain.SelectedIndex == 1)
			{
				listViewSteps.ContextMenu.MenuItems[0].Text = "New Step";
				MiscUtils.EnableEditDelete(this.contextMenu,this.listViewSteps);
			}
			else if (this.tabWorkPlanMain.SelectedIndex == 2)
			{
                listViewRisk.ContextMenu.MenuItems[0].Text = "New Risk";
                MiscUtils.EnableEditDelete(this.contextMenu,this.listViewRisk);
            }
		}

        /// <summary>
        /// when 'New' is selected, go to associated form for data enter
        /// </summary>
		private void MenuItemNew_Click(object sender, System.EventArgs e)
		{
			switch (this.tabWorkPlanMain.SelectedIndex)
			{
				case 1:
					this.ShowWorkPlanStepForm(0);
					break;					
				case 2:
					this.ShowRiskForm(0);
					break;
			}
		}

        /// <summary>
        /// when 'Edit' is selected, go to associated form for data enter &amp; edit
        /// </summary>
		private void MenuItemEdit_Click(object sender, System.EventArgs e)
		{
			switch (this.tabWorkPlanMain.SelectedIndex)
			{
				case 1:
					this.ShowWorkPlanStepForm(GetStepListSeletedStepID());
					break;					
				
				case 2:
					this.ShowRiskForm(GetSeletedRiskID());
					break;
			}
		}

        /// <summary>
        /// get selected step id from ListView 'listViewSteps'
        /// </summary>
        /// <returns>int: id of selected step in listView</returns>
        private int GetStepListSeletedStepID()
        {
            int stepID=0;
            // get step id from the selected list item
            if (this.listViewSteps.SelectedIndices != null
                && this.listViewSteps.SelectedIndices.Count > 0)
                stepID=System.Convert.ToInt32(this.listViewSteps.FocusedItem.SubItems[2].Text);
            
            return stepID;
        }


        /// <summary>
        /// get selected step id from ComboBox 'comboBoxRiskStep'
        /// </summary>
        /// <returns>int - id of selected step in comboBox</returns>
        private int GetComboBoxSelectStepID()
        {
            // The combo position is matched against OrderID within this plan. Entry 3 finds the
            // step whose OrderID is 3, and "All Steps" at position 0 yields 0 unless a step has
            // OrderID 0. This holds only while the combo lists steps in OrderID order, numbered
            // from 1 without gaps.
            WorkPlanStep step = (WorkPlanStep)DataFacade.DF().FindUnique(typeof(WorkPlanStep),
                new object[] {this.workPlan.ID, this.comboBoxRiskStep.SelectedIndex},
                new string[] {"WorkPlanID", "OrderID"});
            if(step != null)
				return step.ID ;
			else
				return 0;

        }
		
        /// <summary>
        /// method will delete any selected entity 
        /// </summary>
        private void MenuItemDelete_Click(object sender, System.EventArgs e)
		{
		
			if (this.tabWorkPlanMain.SelectedIndex == 1)
			{
			    int stepID = GetStepListSeletedStepID();
			    MiscUtils.DeleteEntity(typeof(WorkPlanStep), this.listViewSteps, stepID ,"Step");
			}
			else if (this.tabWorkPlanMain.SelectedIndex == 2)
			{
			    int riskID = GetSeletedRiskID();
			    MiscUtils.DeleteEntity(typeof(RegisterRisk), this.listViewRisk, riskID, "Risk");
			}
			// Both lists reload after any delete. LoadComboBoxSteps also resets the risk filter to
			// "All Steps".
			this.LoadListViewSteps(true);
			this.LoadComboBoxSteps(true);
		}

        /// <summary>
        /// get selected risk there are records in risk list view
        /// </summary>
        /// <returns>int- id of selected risk</returns>
		private int GetSeletedRiskID()
		{
			int riskID=0;
			// get risk id from the selected list item
			if (this.listViewRisk.SelectedIndices != null 
				&& this.listViewRisk.SelectedIndices.Count > 0)
				riskID=Int32.Parse(this.listViewRisk.FocusedItem.SubItems[2].Text);
			
			return riskID;
		}

        /// <summary>
        /// when other selection other than default 'AllSteps' is selected, 
        /// load risk associated with that selection from database 
        /// </summary>
        private void comboBoxRiskStep_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.DisableNewMenu();
            this.FillListViewRisk(true,this.workPlan.ID,this.GetComboBoxSelectStepID());                
        }
        
        /// <summary>
        /// get all risk or risk related to the step based on param 'stepID'
        /// </summary>
        /// <param name="autoFill">bool- is sorted</param>
        /// <param name="workPlanID">int- work plan id</param>
        /// <param name="stepID">int- step id among that work plan</param>
        private void FillListViewRisk(bool autoFill, int workPlanID,int stepID)
        {
            // A plan with no ID has no risks stored, and the list keeps its previous contents.
            if (workPlanID == 0)
                return;
            
            ArrayList riskList;
            if (stepID == 0)
                riskList =(ArrayList) DataFacade.DF().FindAll(typeof(RegisterRisk),workPlanID,"WorkPlanID",null);
            else
                riskList = (ArrayList)DataFacade.DF().FindAll(typeof(RegisterRisk),
                new object[] {workPlanID,stepID}, new string[] {"WorkPlanID", "StepID"},null);
            
            this.listViewRisk.Items.Clear();
            
            //sorted flag , sort column , which form
            MiscUtils.SortList(riskList, autoFill, sortBy, "RiskForm");

            foreach (RegisterRisk risk in riskList)
            {
                ListViewItem item = new ListViewItem();
                item.Text = risk.Name;
                // The rating shown is derived from the risk's probability and consequence IDs.
                item.SubItems.Add(Common.GetRiskRating(risk.ProbabilityID, risk.ConsequenceID));
                item.SubItems.Add(risk.ID.ToString());
                this.listViewRisk.Items.Add(item);
            }
        }

        /// <summary>
        /// this method provides sorting option. Risks are sorted by the clicked column
        /// </summary>
        private void listViewRisk_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // The hidden ID column leaves sortBy unchanged.
            switch (e.Column)
            {
                case 0:
                    this.sortBy = "Name";
                    break;
                case 1:
                    this.sortBy = "Rating";
                    break;
            }
            this.FillListViewRisk(false, this.workPlan.ID, this.GetComboBoxSelectStepID());
        }
        
        /// <summary>
        /// when this form is closing, save the work plan, release the input panel
        /// manager and show the work plan list again
        /// </summary>
        private void WorkPlanForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A failed save cancels the close, so the user stays on the form after a validation or
            // duplicate message.
            if (!this.SaveWorkPlan())
            {
                 e.Cancel = true;
            }
            else
            {
                // The input panel is released only after a successful save, so a cancelled close
                // keeps it in use.
                ipm.UnWireEvents();
                ipm = null;
                // The Steps tab set the delete prompt to the step name column; other lists name
                // the first column.
                MiscUtils.SetTabIndex = 0;
                if (this.workPlanList != null)
                    this.workPlanList.Show();
            }
        }

        /// <summary>
        /// the event that control navigation from WP form to Risk Register
        /// </summary>
        /// <param name="riskID"></param>
        private void ShowRiskForm(int riskID)
        {
            RegisterRisk risk;
            if (riskID == 0)
            {
                risk = new RegisterRisk();
                // An ID of 0 tells the child form this is a new risk.
                risk.ID = 0;
            }
            else
                risk = (RegisterRisk)DataFacade.DF().GetEntity(typeof(RegisterRisk), riskID);

            // If a lookup finds nothing, navigation stops and this form stays visible.
            if (risk == null)
                return;

            risk.WorkPlanID = this.workPlan.ID;
            // A new risk takes the step the combo shows; an existing risk keeps its step.
            if (riskID == 0)
                risk.StepID = this.GetComboBoxSelectStepID();

            RiskForm riskForm = new RiskForm(risk, this);
            // The input panel events are unwired while the child form is open. They are wired
            // again through Show when this form returns.
            if (ipm.EventsWired)
                ipm.UnWireEvents();

            riskForm.Show();
            this.Visible = false;
        }

        /// <summary>
        /// the event that control navigation from WP form to WP Step form
        /// </summary>
        /// <param name="workPlanStepID"></param>
        private void ShowWorkPlanStepForm(int workPlanStepID)
        {
            WorkPlanStep step;
            if (workPlanStepID == 0)
            {
                step = new WorkPlanStep();
                // An ID of 0 tells the child form this is a new step.
                step.ID = 0;
            }
            else
                step = (WorkPlanStep)DataFacade.DF().GetEntity(typeof(WorkPlanStep),
                    workPlanStepID);

            if (step == null)
                return;

            step.WorkPlanID = this.workPlan.ID;

            WorkPlanStepForm workPlanStepForm = new WorkPlanStepForm(step,this);
            if (ipm.EventsWired)
                ipm.UnWireEvents();
            workPlanStepForm.Show();

            this.Visible = false;
        }

        #endregion events

        /// <summary>
        /// The new modifier hides Form.Show rather than overriding it. Only calls made through a
        /// WorkPlanForm reference rewire the input panel; calls through a Form reference go
        /// straight to base.Show.
        /// </summary>
        public new void Show()
		{
			if (!ipm.EventsWired)
				ipm.WireEvents();
			base.Show ();
		}
	}
}
