/*
 * Lists every Hazard from DataFacade in a details ListView and opens a HazardForm to create or
 * edit one. A hidden third column holds each hazard's ID, which edit and delete read back to find
 * the entity. Show refills and sorts the list before displaying it. Opening a hazard hides this
 * form and passes it to HazardForm as parent. When this form closes and its parent is a
 * MainScreen, that screen's database is flushed and the screen is shown again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.UI;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket
{
	/// <summary>
	/// Hazard List 
	/// </summary>
	public class HazardList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewHazard;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem contextMenuItemNew;
		private System.Windows.Forms.MenuItem contextMenuItemEdit;
		private System.Windows.Forms.MenuItem contextMenuItemDelete;		
        private System.Windows.Forms.ColumnHeader columnHazardName;
		private System.Windows.Forms.ColumnHeader columnHazardDateCreated;
        private System.Windows.Forms.ColumnHeader columnHazardID;        
        private MainScreen mainScreen;              
        private MenuUtils menuUtils;
        /// <summary>
        /// These indexes come from Columns.Add. Name and date are added first, so they get 0 and 1,
        /// and the ID column added later sits at index 2, which GetSelectedHazardID reads.
        /// </summary>
        private int columnHazardNameIndex;
		private int columnHazardDateIndex; 
        private Form parent;             
		
        public HazardList() : this(null) {}
        public HazardList(Form parent)
		{
			this.parent = parent;
            // The type must match exactly, so a subclass of MainScreen is not kept. Any other
            // parent leaves mainScreen null, and closing then returns to no screen.
            if(parent != null && parent.GetType() == typeof(MainScreen)) mainScreen = (MainScreen)parent;
            menuUtils = new MenuUtils();
			InitializeComponent();
		}

		private void InitializeComponent()
		{
            this.listViewHazard = new System.Windows.Forms.ListView();
            this.columnHazardName = new System.Windows.Forms.ColumnHeader();
            this.columnHazardDateCreated = new System.Windows.Forms.ColumnHeader();
            this.columnHazardID = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.contextMenuItemNew = new System.Windows.Forms.MenuItem();
            this.contextMenuItemEdit = new System.Windows.Forms.MenuItem();
            this.contextMenuItemDelete = new System.Windows.Forms.MenuItem();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuNew = new System.Windows.Forms.MenuItem();
            columnHazardNameIndex = listViewHazard.Columns.Add(this.columnHazardName);
            columnHazardDateIndex = listViewHazard.Columns.Add(this.columnHazardDateCreated);

            // listViewHazard
            this.listViewHazard.Font = MiscUtils.fontProperty;
            this.listViewHazard.Columns.Add(this.columnHazardID);
            this.listViewHazard.ContextMenu = this.contextMenu;
            this.listViewHazard.FullRowSelect = true;
            this.listViewHazard.Size = new System.Drawing.Size(241, 270);
            this.listViewHazard.View = System.Windows.Forms.View.Details;
            this.listViewHazard.ItemActivate += new System.EventHandler(this.MenuItemEdit_Click);
            this.listViewHazard.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewHazard.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewHazard_ColumnClick);
            // columnHazardName
            this.columnHazardName.Text = "Hazard Name";
            this.columnHazardName.Width = 150;
            // columnHazardDateCreated
            this.columnHazardDateCreated.Text = "Date Created";
            this.columnHazardDateCreated.Width = 89;
            // columnHazardID
            this.columnHazardID.Text = "";
            this.columnHazardID.Width = 0;
            // contextMenu
            this.contextMenu.MenuItems.Add(this.contextMenuItemNew);
            this.contextMenu.MenuItems.Add(this.contextMenuItemEdit);
            this.contextMenu.MenuItems.Add(this.contextMenuItemDelete);
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // contextMenuItemNew
            this.contextMenuItemNew.Text = "New Hazard";
            this.contextMenuItemNew.Click += new System.EventHandler(this.MenuItemNew_Click);
            // contextMenuItemEdit
            this.contextMenuItemEdit.Text = "Edit";
            this.contextMenuItemEdit.Click += new System.EventHandler(this.MenuItemEdit_Click);
            // contextMenuItemDelete
            this.contextMenuItemDelete.Text = "Delete";
            this.contextMenuItemDelete.Click += new System.EventHandler(this.MenuItemDelete_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuNew);
            this.mainMenu.MenuItems.Add(menuUtils.AddMenuMenu());
            // menuNew
            this.menuNew.Text = "New";
            this.menuNew.Click += new System.EventHandler(this.MenuItemNew_Click);
            // 
            // HazardList
            // 
            this.ClientSize = new System.Drawing.Size(282, 535);
            this.Controls.Add(this.listViewHazard);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Text = "Risk Shield";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.HazardList_Closing);
            this.Load += new System.EventHandler(this.HazardList_Load);
		}
		
		private void HazardList_Load(object sender, System.EventArgs e) 
        {
		}

        
        /// <summary>
        /// Keeps the last chosen sort key across refills. It starts as "Name" and is changed only
        /// by column clicks.
        /// </summary>
        private String sortBy = "Name";
        private void FillList(bool autoFill)
        {
            this.listViewHazard.Items.Clear();
            ArrayList hazards = (ArrayList)DataFacade.DF().FindAll(typeof(Hazard),null);
            MiscUtils.SortList(hazards, autoFill, sortBy, "HazardList");
            foreach(Hazard hazard in hazards)
            {
                ListViewItem aItem = new ListViewItem();
                aItem.Text = hazard.Name;
                aItem.SubItems.Add(hazard.DateCreated.ToString("dd/MMM/yyyy"));
                // The ID goes into the zero-width column so it stays out of sight but can still be
                // parsed when the user edits or deletes.
                aItem.SubItems.Add(hazard.ID.ToString());
                listViewHazard.Items.Add(aItem);
            }
        }
		
		private void HazardList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(mainScreen != null)
            {
                // The database is flushed before the main screen reappears.
                mainScreen.FlushDatabase();
                mainScreen.Show();
            }
        }

        /// <summary>
        /// An ID of 0 tells ShowHazardForm to build a new, unsaved Hazard instead of loading one.
        /// </summary>
        private void MenuItemNew_Click(object sender, EventArgs e) { ShowHazardForm(0);}
        private void MenuItemEdit_Click(object sender, EventArgs e) { ShowHazardForm(GetSelectedHazardID());}

        private void ShowHazardForm(int hazardID)
        {   
            Hazard current;
            if(hazardID == 0)
            {
                current = new Hazard();
                current.ID = 0;
            }
            else
                 current = (Hazard)DataFacade.DF().GetEntity(typeof(Hazard),hazardID);

            // If the lookup finds no entity, no form opens and the list stays visible.
            if (current == null) return;
            HazardForm form = new HazardForm(current, this);
            form.Show();
            // The list stays hidden until HazardForm closes after a successful save and calls
            // Show, which also refills it.
            this.Visible = false;
        }

        private void listViewHazard_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // A click on the hidden ID column leaves sortBy unchanged but still refills the list.
            if(e.Column == this.columnHazardNameIndex)
                sortBy = "Name";
            else if(e.Column == this.columnHazardDateIndex)
                sortBy = "DateCreated";
            FillList(false);
        }

        private void MenuItemDelete_Click(object sender, System.EventArgs e)
        {
            int selectedHazardID = GetSelectedHazardID();
            MiscUtils.DeleteEntity(typeof(Hazard),listViewHazard,selectedHazardID,"Hazard");
        }
		
        private void contextMenu_Popup(object sender, EventArgs e) { MiscUtils.EnableEditDelete(contextMenu, listViewHazard);}
        
        private int GetSelectedHazardID()
        {
            int returnValue = 0;
            // The ID is read from FocusedItem, not from a selected item. With no selection this
            // returns 0, which ShowHazardForm treats as a new hazard.
            if(listViewHazard.SelectedIndices != null && listViewHazard.SelectedIndices.Count > 0)
                returnValue = System.Convert.ToInt32(listViewHazard.FocusedItem.SubItems[2].Text);
            return returnValue;
        }

        /// <summary>
        /// Because this hides Form.Show with new, only calls made through a HazardList reference
        /// refill the list. A call through a plain Form reference skips FillList.
        /// </summary>
        public new void Show()
        {
            this.FillList(true);
            base.Show();
        }
	}
}
