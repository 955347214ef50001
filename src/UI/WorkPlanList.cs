/*
 * Lists every saved work plan and sends New, Edit and Delete on to WorkPlanForm or MiscUtils.
 * FillList rebuilds the rows from DataFacade on each call to this class's Show, sorted by the key
 * held in sortBy. Each row carries the plan's ID in a zero-width column, which
 * GetSelectedWorkPlanID parses back. Opening a plan hides this list and passes it to WorkPlanForm,
 * which later shows it again. Closing the list flushes the database and returns to the main
 * screen, but only when one was given.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// Work Plan List
	/// </summary>
	public class WorkPlanList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewWorkPlan;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem contextMenuItemNew;
		private System.Windows.Forms.MenuItem contextMenuItemEdit;
		private System.Windows.Forms.MenuItem contextMenuItemDelete;
		private System.Windows.Forms.ColumnHeader columnWorkPlanName;
		private System.Windows.Forms.ColumnHeader columnWorkPlanDateCreated;
		private System.Windows.Forms.ColumnHeader columnWorkPlanID;
		private MainScreen mainScreen;
		private MenuUtils menuUtils;

		public WorkPlanList() : this(null) {}
		public WorkPlanList(Form parent)
		{
			// Only a parent of exactly type MainScreen is kept, and otherwise closing shows no
			// other screen.
			if(parent != null && parent.GetType() == typeof(MainScreen)) mainScreen = (MainScreen)parent;
			// This must be created before InitializeComponent, which calls
			// menuUtils.AddMenuMenu(); in the reverse order that call would hit a null field.
			menuUtils = new MenuUtils();
			InitializeComponent();
		}

		/// <summary>
		/// OneClick activation makes a single tap on a row raise ItemActivate, which runs the same
		/// Edit handler as the context menu. The third column has width zero and no heading, so the
		/// ID it carries stays out of sight.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewWorkPlan = new System.Windows.Forms.ListView();
			this.columnWorkPlanName = new System.Windows.Forms.ColumnHeader();
			this.columnWorkPlanDateCreated = new System.Windows.Forms.ColumnHeader();
			this.columnWorkPlanID = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.contextMenuItemNew = new System.Windows.Forms.MenuItem();
			this.contextMenuItemEdit = new System.Windows.Forms.MenuItem();
			this.contextMenuItemDelete = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuNew = new System.Windows.Forms.MenuItem();
			// listViewWorkPlan
			this.listViewWorkPlan.Font = MiscUtils.fontProperty;
			this.listViewWorkPlan.Columns.Add(this.columnWorkPlanName);
			this.listViewWorkPlan.Columns.Add(this.columnWorkPlanDateCreated);
			this.listViewWorkPlan.Columns.Add(this.columnWorkPlanID);
			this.listViewWorkPlan.ContextMenu = this.contextMenu;
			this.listViewWorkPlan.FullRowSelect = true;
			this.listViewWorkPlan.Size = new System.Drawing.Size(241, 270);
			this.listViewWorkPlan.View = System.Windows.Forms.View.Details;
			this.listViewWorkPlan.ItemActivate += new System.EventHandler(this.MenuItemEdit_Click);
			this.listViewWorkPlan.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewWorkPlan.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewWorkPlan_ColumnClick);
			// columnWorkPlanName
			this.columnWorkPlanName.Text = "Work Plan Name";
			this.columnWorkPlanName.Width = 150;
			// columnWorkPlanDateCreated
			this.columnWorkPlanDateCreated.Text = "Date Created";
			this.columnWorkPlanDateCreated.Width = 89;
			// columnWorkPlanID
			this.columnWorkPlanID.Text = "";
			this.columnWorkPlanID.Width = 0;
			// contextMenu
			this.contextMenu.MenuItems.Add(this.contextMenuItemNew);
			this.contextMenu.MenuItems.Add(this.contextMenuItemEdit);
			this.contextMenu.MenuItems.Add(this.contextMenuItemDelete);
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// contextMenuItemNew
			this.contextMenuItemNew.Text = "New Work Plan";
			this.contextMenuItemNew.Click += new System.EventHandler(this.MenuItemNew_Click);
			// contextMenuItemEdit
			this.contextMenuItemEdit.Text = "Edit";
			this.contextMenuItemEdit.Click += new System.EventHandler(this.MenuItemEdit_Click);
			// contextMenuItemDelete
			this.contextMenuItemDelete.Text = "Delete";
			this.contextMenuItemDelete.Click += new System.EventHandler(this.MenuItemDelete_Click);
			// mainMenu
			this.mainMenu.MenuItems.Add(this.menuNew);
			this.mainMenu.MenuItems.Add(menuUtils.AddMenuMenu());
			// menuNew
			this.menuNew.Text = "New";
			this.menuNew.Click += new System.EventHandler(this.MenuItemNew_Click);
			// WorkPlanList
			this.ClientSize = new System.Drawing.Size(282, 535);
			this.Controls.Add(this.listViewWorkPlan);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WorkPlanList_Closing);
		}

		/// <summary>
		/// This is the sort key passed to MiscUtils.SortList. It starts at Name and is changed only
		/// by a header click.
		/// </summary>
		private String sortBy = "Name";
		private void FillList(bool autoFill)
		{
			this.listViewWorkPlan.Items.Clear();
			ArrayList workPlans = (ArrayList)DataFacade.DF().FindAll(typeof(WorkPlan));
			// The flag is passed through unchanged: Show passes true and a header click passes
			// false.
			MiscUtils.SortList(workPlans, autoFill, sortBy, "WorkPlanList");
			foreach(WorkPlan workPlan in workPlans)
			{
				ListViewItem aItem = new ListViewItem();
				aItem.Text = workPlan.Name;
				// The date is written as a two-digit day, abbreviated month name and four-digit
				// year, separated by slashes.
				aItem.SubItems.Add(workPlan.DateCreated.ToString("dd/MMM/yyyy"));
				// The zero-width third column carries the ID that GetSelectedWorkPlanID reads back.
				aItem.SubItems.Add(workPlan.ID.ToString());
				listViewWorkPlan.Items.Add(aItem);
			}
		}

		private void WorkPlanList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(mainScreen != null)
			{
				// The database is flushed before the main screen is shown again.
				mainScreen.FlushDatabase();
				mainScreen.Show();
			}
		}

		private void MenuItemNew_Click(object sender, EventArgs e) { ShowWorkPlanForm(0);}
		private void MenuItemEdit_Click(object sender, EventArgs e) { ShowWorkPlanForm(GetSelectedWorkPlanID());}

		private void ShowWorkPlanForm(int workPlanID)
		{
			WorkPlan current;
			// ID 0 means a new work plan, also for Edit with nothing selected.
			if(workPlanID == 0)
			{
				current = new WorkPlan();
				current.ID = 0;
			}
			else
				current = (WorkPlan)DataFacade.DF().GetEntity(typeof(WorkPlan),workPlanID);

			// When no stored work plan has the requested ID, current is null; nothing opens and
			// the list stays visible.
			if (current == null) return;
			WorkPlanForm form = new WorkPlanForm(current, this);
			form.Show();
			// Hidden rather than closed, because closing would return to the main screen.
			this.Visible = false;
		}

		private void listViewWorkPlan_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// A click on the hidden ID column keeps the current sort key.
			if(e.Column == 0) sortBy = "Name";
			else if(e.Column == 1) sortBy = "DateCreated";
			FillList(false);
		}

		private void MenuItemDelete_Click(object sender, System.EventArgs e)
		{
			int selectedWorkPlanID = GetSelectedWorkPlanID();
			// With nothing selected the ID passed on is 0.
			MiscUtils.DeleteEntity(typeof(WorkPlan),listViewWorkPlan,selectedWorkPlanID,"Work Plan");
		}

		private void contextMenu_Popup(object sender, EventArgs e) { MiscUtils.EnableEditDelete(contextMenu, listViewWorkPlan);}

		private int GetSelectedWorkPlanID()
		{
			int returnValue = 0;
			// The selection count is checked, but the ID is read from FocusedItem's third subitem
			// and parsed with Convert.ToInt32.
			if(listViewWorkPlan.SelectedIndices != null && listViewWorkPlan.SelectedIndices.Count > 0)
				returnValue = System.Convert.ToInt32(listViewWorkPlan.FocusedItem.SubItems[2].Text);
			return returnValue;
		}

		/// <summary>
		/// This hides Form.Show, so the list is refilled each time WorkPlanForm hands back.
		/// </summary>
		public new void Show()
		{
			// Filling before base.Show means the form is already up to date when it appears.
			this.FillList(true);
			base.Show();
		}
	}
}
