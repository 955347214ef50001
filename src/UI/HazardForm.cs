/*
 * Edits one Hazard on a General tab and lists the risks linked to it on a Risks tab. The Risks tab
 * is attached only while the name field is non-blank. Switching to it saves the hazard and reloads
 * its risks. Closing the form saves too: a validation or duplicate error cancels the close, and
 * otherwise the input-panel events are unwired and the parent HazardList is shown again. Opening a
 * risk hides this form and passes it to RiskForm. Show re-wires the input panel and reruns
 * TabsChanged, so coming back to the Risks tab refreshes the list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// Hazard Management 
	/// </summary>
	public class HazardForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.ColumnHeader columnRiskName;
		private System.Windows.Forms.ColumnHeader columnRiskRating;
		private System.Windows.Forms.ColumnHeader columnRiskID;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem contextMenuItemNew;
		private System.Windows.Forms.MenuItem contextMenuItemEdit;
		private System.Windows.Forms.MenuItem contextMenuItemDelete;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.TabControl tabHazardMain;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.PictureBox pictureBoxRequired;
		private System.Windows.Forms.Label labelDateUpdatedField;		
		private System.Windows.Forms.Label labelDateUpdated;
		private System.Windows.Forms.Label labelDateCreatedField;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelDateCreated;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.ListView listViewRisk;
		private System.Windows.Forms.TabPage tabRisk;        
        private Hazard hazard;
        private Form parent;
        private InputPanelManager ipm;
        private MenuUtils menuUtils;
        private HazardList hazardList;
        private int listCount;

        public HazardForm(Hazard hazard) : this(hazard,null) { }
        public HazardForm(Hazard hazard, Form parent)
		{
			this.hazard = hazard;
            // As in HazardList, only an exact HazardList parent is kept for returning to on close.
            if(parent != null && parent.GetType() == typeof(HazardList)) hazardList = (HazardList)parent;
			this.parent = parent;

            menuUtils = new MenuUtils();
			InitializeComponent();
            // Item 0 is "New". It starts disabled because the General tab is selected first, and
            // TabsChanged turns it on only on the Risks tab.
            this.mainMenu.MenuItems[0].Enabled = false;
            // The manager receives the tab control and the three text boxes. Its event wiring is
            // toggled in Show, ShowRiskForm and HazardForm_Closing.
            ipm = new InputPanelManager(this.tabHazardMain, new Control[] { this.textBoxName, this.textBoxDescription, this.textBoxLocation });
        }
        public int numberOfListItems
        {
            get { return listCount; }
            set { listCount = value; }
        }

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HazardForm));
            this.columnRiskName = new System.Windows.Forms.ColumnHeader();
            this.columnRiskRating = new System.Windows.Forms.ColumnHeader();
            this.columnRiskID = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.contextMenuItemNew = new System.Windows.Forms.MenuItem();
            this.contextMenuItemEdit = new System.Windows.Forms.MenuItem();
            this.contextMenuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.tabHazardMain = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
            this.labelDateUpdatedField = new System.Windows.Forms.Label();
            this.labelDateUpdated = new System.Windows.Forms.Label();
            this.labelDateCreatedField = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelDateCreated = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.labelLocation = new System.Windows.Forms.Label();
            this.tabRisk = new System.Windows.Forms.TabPage();
            this.listViewRisk = new System.Windows.Forms.ListView();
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
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.Add(this.contextMenuItemNew);
            this.contextMenu.MenuItems.Add(this.contextMenuItemEdit);
            this.contextMenu.MenuItems.Add(this.contextMenuItemDelete);
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // contextMenuItemNew
            // 
            this.contextMenuItemNew.Text = "New";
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
            // menuItemNew
            // 
            this.menuItemNew.Text = "New";
            this.menuItemNew.Click += new System.EventHandler(this.MenuItemNew_Click);
            // 
            // tabHazardMain
            // 
            this.tabHazardMain.Controls.Add(this.tabGeneral);
            this.tabHazardMain.SelectedIndex = 0;
            this.tabHazardMain.Size = new System.Drawing.Size(264, 272);
            this.tabHazardMain.SelectedIndexChanged += new System.EventHandler(this.TabsChanged);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.textBoxLocation);
            this.tabGeneral.Controls.Add(this.labelLocation);
            this.tabGeneral.Controls.Add(this.pictureBoxRequired);
            this.tabGeneral.Controls.Add(this.labelDateUpdatedField);
            this.tabGeneral.Controls.Add(this.labelDateUpdated);
            this.tabGeneral.Controls.Add(this.labelDateCreatedField);
            this.tabGeneral.Controls.Add(this.textBoxName);
            this.tabGeneral.Controls.Add(this.labelDateCreated);
            this.tabGeneral.Controls.Add(this.labelName);
            this.tabGeneral.Controls.Add(this.labelDescription);
            this.tabGeneral.Controls.Add(this.textBoxDescription);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Size = new System.Drawing.Size(256, 246);
            this.tabGeneral.Text = "General";
            // 
            // pictureBoxRequired
            // 
            this.pictureBoxRequired.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRequired.Image")));
            this.pictureBoxRequired.Location = new System.Drawing.Point(224, 56);
            this.pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
            // 
            // labelDateUpdatedField
            // 
            this.labelDateUpdatedField.Font = MiscUtils.fontProperty;
            this.labelDateUpdatedField.Location = new System.Drawing.Point(88, 33);
            this.labelDateUpdatedField.Size = new System.Drawing.Size(100, 13);
            // 
            // labelDateUpdated
            // 
            this.labelDateUpdated.Font = MiscUtils.fontProperty;
            this.labelDateUpdated.Location = new System.Drawing.Point(13, 33);
            this.labelDateUpdated.Size = new System.Drawing.Size(64, 20);
            this.labelDateUpdated.Text = "Date Updated";
            // 
            // labelDateCreatedField
            // 
            this.labelDateCreatedField.Font = MiscUtils.fontProperty;
            this.labelDateCreatedField.Location = new System.Drawing.Point(88, 16);
            // 
            // textBoxName
            // 
            this.textBoxName.Font = MiscUtils.fontProperty;
            this.textBoxName.Location = new System.Drawing.Point(88, 51);
            this.textBoxName.Size = new System.Drawing.Size(136, 18);
            this.textBoxName.Text = "";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            this.textBoxName.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
            // 
            // labelDateCreated
            // 
            this.labelDateCreated.Font = MiscUtils.fontProperty;
            this.labelDateCreated.Location = new System.Drawing.Point(13, 16);
            this.labelDateCreated.Size = new System.Drawing.Size(64, 20);
            this.labelDateCreated.Text = "Date Created";
            // 
            // labelName
            // 
            this.labelName.Font = MiscUtils.fontProperty;
            this.labelName.Location = new System.Drawing.Point(13, 54);
            this.labelName.Size = new System.Drawing.Size(67, 20);
            this.labelName.Text = "Hazard Name";
            // 
            // labelDescription
            // 
            this.labelDescription.Font = MiscUtils.fontProperty;
            this.labelDescription.Location = new System.Drawing.Point(13, 75);
            this.labelDescription.Size = new System.Drawing.Size(64, 16);
            this.labelDescription.Text = "Description";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Font = MiscUtils.fontProperty;
            this.textBoxDescription.Location = new System.Drawing.Point(88, 73);
            this.textBoxDescription.MaxLength = ValidationUtils.MAX_LARGE_LENGTH;
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDescription.Size = new System.Drawing.Size(136, 56);
            this.textBoxDescription.Text = "";
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemNew);
            this.mainMenu.MenuItems.Add(menuUtils.AddMenuMenu());
            // 
            // textBoxLocation
            // 
            this.textBoxLocation.Font = MiscUtils.fontProperty;
            this.textBoxLocation.Location = new System.Drawing.Point(88, 133);
            this.textBoxLocation.Size = new System.Drawing.Size(136, 18);
            this.textBoxLocation.Text = "";
            this.textBoxLocation.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
            // 
            // labelLocation
            // 
            this.labelLocation.Font = MiscUtils.fontProperty;
            this.labelLocation.Location = new System.Drawing.Point(13, 136);
            this.labelLocation.Size = new System.Drawing.Size(50, 16);
            this.labelLocation.Text = "Location";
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
            this.listViewRisk.Font = MiscUtils.fontProperty;
            this.listViewRisk.Columns.Add(this.columnRiskName);
            this.listViewRisk.Columns.Add(this.columnRiskRating);
            this.listViewRisk.Columns.Add(this.columnRiskID);
            this.listViewRisk.ContextMenu = this.contextMenu;
            this.listViewRisk.FullRowSelect = true;
            this.listViewRisk.Size = new System.Drawing.Size(240, 250);
            this.listViewRisk.View = System.Windows.Forms.View.Details;
            this.listViewRisk.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewRisk_ColumnClick);
            this.listViewRisk.ItemActivate += new System.EventHandler(this.MenuItemEdit_Click);
            this.listViewRisk.Activation = System.Windows.Forms.ItemActivation.OneClick; 
            // 
            // HazardForm
            // 
            this.BackColor = Color.Silver;
            this.ClientSize = new System.Drawing.Size(306, 690);
            this.Controls.Add(this.tabHazardMain);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Text = "Risk Shield";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.HazardForm_Closing);
            this.Load += new System.EventHandler(this.HazardForm_Load);
		}
		
		private void HazardForm_Load(object sender, System.EventArgs e)
        { 
            ClearFields();
            this.tabHazardMain.SelectedIndex = 0;
            // An ID of 0 marks a hazard not yet saved, so both date labels show today instead of
            // stored dates.
            if(hazard.ID == 0)
            {
                this.labelDateCreatedField.Text = DateTime.Today.ToString("dd/MMM/yyyy");
                this.labelDateUpdatedField.Text = DateTime.Today.ToString("dd/MMM/yyyy");
            }
            else LoadHazard();
            // Calls the handler directly so the Risks tab matches the loaded name even if no
            // change event fired.
            textBoxName_TextChanged(null, null);
            textBoxName.Focus();
        }		
		
		private void ClearFields()
		{ 
            textBoxName.Text = "";
            textBoxDescription.Text = "";
            textBoxLocation.Text = "";
		}
		
		private void LoadHazard()
		{ 
            this.labelDateCreatedField.Text = hazard.DateCreated.ToString("dd/MMM/yyyy");
            this.labelDateUpdatedField.Text = hazard.DateUpdated.ToString("dd/MMM/yyyy");
            this.textBoxName.Text = hazard.Name;
            this.textBoxDescription.Text = hazard.Description;
            this.textBoxLocation.Text = hazard.Location;
		}
		
        // Validate fields before saving  
		private bool SaveHazard()
		{
            // The validation result is checked only after the all-blank test below. A form with
            // all three fields blank therefore returns true with no message and no save, which
            // lets an untouched new form close.
            string error = Hazard.Validate(this.textBoxName.Text.Trim(), this.textBoxDescription.Text.Trim(), this.textBoxLocation.Text.Trim());

            // Don't save if all fields are empty
            if ((this.textBoxName.Text.Trim() == null || this.textBoxName.Text.Trim().Length == 0) &&
                (this.textBoxDescription.Text.Trim() == null || this.textBoxDescription.Text.Trim().Length == 0) &&
                (this.textBoxLocation.Text.Trim() == null || this.textBoxLocation.Text.Trim().Length == 0))
                return true;
                                
            
            // Don't save if there are validation errors
            if(error != null)
            {
                MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                // Sends the user back to the General tab so the offending name field gets focus.
                this.tabGeneral.Visible = true;
                this.tabHazardMain.SelectedIndex = 0;
                this.textBoxName.Focus();
                return false;
            }
			
            // Fields are copied to the entity and saved only when the name text is non-empty.
            if(this.textBoxName.Text != "")
            {
                hazard.Name = this.textBoxName.Text.Trim();

                // If it's a new hazard, update date created. If edit, don't update
                if(hazard.ID == 0)
                {
                    // DateCreated is set only while the ID is still 0. DateUpdated is set on every
                    // save.
                    hazard.DateCreated = DateTime.Today;
                }
				hazard.DateUpdated = DateTime.Today;						
				hazard.Description = this.textBoxDescription.Text.Trim();
                hazard.Location = this.textBoxLocation.Text.Trim();
                //	Check for duplicates	
                if(DataFacade.DF().HasDuplicate(hazard))
                {
                    MessageBox.Show("Hazard '" +this.textBoxName.Text + "' already exists.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    this.tabHazardMain.SelectedIndex = 0;
                    this.textBoxName.Focus();
                    return false;
                }

                DataFacade.DF().SaveEntity(hazard);
            }
			return true;
		}

        private void ShowHazardList()
        {
            if(hazardList != null)
                hazardList.Show();
        }

        private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// If there is no hazard name do not show the Risks tab
			if(this.textBoxName.Text.Trim().Length > 0)
			{
				// The Contains check keeps the tab from being added twice. When present it becomes
				// index 1, which TabsChanged relies on.
				if(this.tabHazardMain.Controls.Contains(tabRisk) == false)
					this.tabHazardMain.Controls.Add(tabRisk);
			}
			else
			{
				if(this.tabHazardMain.Controls.Contains(tabRisk))
					this.tabHazardMain.Controls.Remove(this.tabRisk);
			}
		}

        private void TabsChanged(object sender, System.EventArgs e)
        {
            // Show calls this with null arguments to re-run the logic for whichever tab is
            // currently selected.
            if(tabHazardMain.SelectedIndex == 0)
            {
                this.textBoxName.Focus();
                mainMenu.MenuItems[0].Enabled = false;
            }
            else if(tabHazardMain.SelectedIndex == 1)
            {
                mainMenu.MenuItems[0].Enabled = true;
                this.tabRisk.Focus();
                if(textBoxName.Text != "")
                {
                    // The save result is ignored here. If the hazard still has ID 0, LoadRisks
                    // returns without filling the list.
                    SaveHazard();
                    LoadRisks(true);
                }
            }
        }

        private void contextMenu_Popup(object sender, EventArgs e)
        {
            // The context menu's first item reads "New" at design time and is renamed on every
            // popup.
            listViewRisk.ContextMenu.MenuItems[0].Text = "New Risk";
            MiscUtils.EnableEditDelete(contextMenu, listViewRisk);
        }

        private void MenuItemNew_Click(object sender, EventArgs e)
        {
            ShowRiskForm(0);
        }

        private void MenuItemEdit_Click(object sender, EventArgs e) { ShowRiskForm(GetSelectedRiskID());}

        private void ShowRiskForm(int riskID)
        {
            RegisterRisk current;
            if(riskID == 0)
            {
                current = new RegisterRisk();
                current.ID = 0;
            }
            else
                 current = (RegisterRisk)DataFacade.DF().GetEntity(typeof(RegisterRisk),riskID); 
            if (current == null) return;

            // Links the risk to this hazard, overwriting HazardID on existing risks as well as new
            // ones.
            current.HazardID = hazard.ID;
                                        
            RiskForm form = new RiskForm(current,this);

            // Events are unwired before this form hides. Show wires them again when the form is
            // shown.
            if(ipm.EventsWired)
                ipm.UnWireEvents();
            form.Show();
            this.Visible = false;
        }
        
        private void MenuItemDelete_Click(object sender, System.EventArgs e)
        {
            int selectedRiskID = GetSelectedRiskID();
            MiscUtils.DeleteEntity(typeof(RegisterRisk),this.listViewRisk,selectedRiskID,"Risk");
        }

        private String sortBy = "Rating";
        public void LoadRisks(bool autoFill)
        {
            if(hazard.ID == 0) return;
            this.listViewRisk.Items.Clear();
            // Only risks whose HazardID field equals this hazard's ID are fetched.
            ArrayList risks = (ArrayList)DataFacade.DF().FindAll(typeof(RegisterRisk), hazard.ID, "HazardID",null);
            MiscUtils.SortList(risks, autoFill, sortBy, "RiskForm");
            foreach(RegisterRisk risk in risks)
            {
                ListViewItem aItem = new ListViewItem();
                aItem.Text = risk.Name;
                // The rating text is derived from the risk's probability and consequence IDs
                // through Common.
                aItem.SubItems.Add(Common.GetRiskRating(risk.ProbabilityID,risk.ConsequenceID));
                aItem.SubItems.Add(risk.ID.ToString());
                listViewRisk.Items.Add(aItem);
            }
            // The key resets to "Rating" after each fill, so a Name choice from a column click
            // lasts for that one refill only.
            sortBy = "Rating";
        }

        private void listViewRisk_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Column indexes are fixed here. A click on column 2 (the hidden ID) keeps the current
            // key.
            if(e.Column == 0) sortBy = "Name";
            else if(e.Column == 1) sortBy = "Rating";
            LoadRisks(false);
        }
							
        private int GetSelectedRiskID()
        {
            int returnValue = 0;
            if(listViewRisk.SelectedIndices != null && listViewRisk.SelectedIndices.Count > 0)
                returnValue = int.Parse(listViewRisk.FocusedItem.SubItems[2].Text);
            return returnValue;
        }
        
        private void HazardForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			// Cancelling the close keeps the form open, so the user can correct the name or
			// resolve the duplicate.
			if (!SaveHazard())
                e.Cancel = true;
			else
            {
                ipm.UnWireEvents();
                ipm = null;
                ShowHazardList();
            }		
        }

        /// <summary>
        /// Like HazardList.Show, this hides Form.Show, so only calls typed as HazardForm rewire the
        /// events and refresh the current tab.
        /// </summary>
        public new void Show()
        {
            if(!ipm.EventsWired)
                ipm.WireEvents();
            this.TabsChanged(null,null);
            base.Show();
        }



	}
}
