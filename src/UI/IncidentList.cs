/*
 * Shows every stored incident in a three-column list (name, severity name and a hidden ID) and
 * sends New, Edit and Delete from the menus to the incident editor or the shared delete helper.
 * Show refills the list from DataFacade before it displays the form, and a column click changes
 * sortBy and refills it. Opening an incident hides this list, and closing the list flushes the
 * database and shows the main screen again.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using WelraTor.RiskShield.Pocket.Util;
using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.UI
{
	public class IncidentList : Form
	{
		private MainScreen mainScreen;
		private MenuUtils menuUtils;

		private MainMenu mainMenu;
		private MenuItem menuItemNew;
		private ContextMenu contextMenu;
		private MenuItem contextMenuItemNew;
		private MenuItem contextMenuItemEdit;
		private MenuItem contextMenuItemDelete;
		protected ListView listViewIncident;
		protected ColumnHeader columnName;
		protected ColumnHeader columnSeverity;
		protected ColumnHeader columnID;

		private Form parent;

		public IncidentList() : this(null)
		{
		}

		/// <summary>
		/// Sort key passed to MiscUtils.SortList. Column clicks set only Name or Severity, and
		/// Severity is used until a click changes it.
		/// </summary>
		private string sortBy = "Severity";
		public IncidentList(Form parent)
		{
			// mainScreen is set only when the parent is exactly a MainScreen. IM_Closing uses it
			// to flush the database and return to that screen.
			if (parent != null && parent.GetType() == typeof(MainScreen))
				this.mainScreen = (MainScreen)parent;

			this.parent = parent;
			this.menuUtils = new MenuUtils();

			InitializeComponent();
			contextMenu.Popup += new EventHandler(contextMenu_Popup);
		}

		private void InitializeComponent()
		{
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnSeverity = new System.Windows.Forms.ColumnHeader();
			this.columnID = new System.Windows.Forms.ColumnHeader();
			this.listViewIncident = new System.Windows.Forms.ListView();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.contextMenuItemNew = new System.Windows.Forms.MenuItem();
			this.contextMenuItemEdit = new System.Windows.Forms.MenuItem();
			this.contextMenuItemDelete = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			// 
			// columnName
			// 
			this.columnName.Text = "Incidents Name";
			this.columnName.Width = 145;
			// 
			// columnSeverity
			// 
			this.columnSeverity.Text = "Severity";
			this.columnSeverity.Width = 93;
			// 
			// columnID
			// 
			this.columnID.Text = "";
			this.columnID.Width = 0;
			// 
			// listViewIncident
			// 
			this.listViewIncident.Columns.Add(this.columnName);
			this.listViewIncident.Columns.Add(this.columnSeverity);
			this.listViewIncident.Columns.Add(this.columnID);
			this.listViewIncident.ContextMenu = this.contextMenu;
			this.listViewIncident.FullRowSelect = true;
			this.listViewIncident.Size = new System.Drawing.Size(241, 270);
			this.listViewIncident.View = System.Windows.Forms.View.Details;
			this.listViewIncident.ItemActivate += new System.EventHandler(this.MenuItemEdit_Click);
			this.listViewIncident.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewIncident.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwIM_ColumnClick);
			this.listViewIncident.Font = MiscUtils.fontProperty;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.Add(this.contextMenuItemNew);
			this.contextMenu.MenuItems.Add(this.contextMenuItemEdit);
			this.contextMenu.MenuItems.Add(this.contextMenuItemDelete);
			// 
			// contextMenuItemNew
			// 
			this.contextMenuItemNew.Text = "New Incident";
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
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemNew);
			this.mainMenu.MenuItems.Add(this.menuUtils.AddMenuMenu());
			// 
			// menuItemNew
			// 
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.MenuItemNew_Click);
			// 
			// IncidentList
			// 
			this.ClientSize = new System.Drawing.Size(400, 630);
			this.Controls.Add(this.listViewIncident);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Resize += new System.EventHandler(this.IM_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.IM_Closing);
			this.Load += new EventHandler(IncidentList_Load);

		}

		private void IncidentList_Load(object sender, EventArgs e)
		{
		}

		private void FillList(bool autoFill)
		{
			listViewIncident.Items.Clear();
			// Every IncidentIM is reloaded and the list is rebuilt from scratch, so each refill
			// shows the current store.
			ArrayList lstIM = (ArrayList) DataFacade.DF().FindAll(typeof(IncidentIM));

			MiscUtils.SortList(lstIM, autoFill, sortBy, "IncidentList");

			foreach (IncidentIM im in lstIM)
			{
				ListViewItem lvi = new ListViewItem();
				lvi.Text = im.Name;

				// A SeverityID of zero or less, or an ID the store returns nothing for, shows as
				// n/a.
				IncidentSeverity severity = null;
				if (im.SeverityID > 0)
					severity = (IncidentSeverity) DataFacade.DF().GetEntity(typeof(IncidentSeverity), im.SeverityID);
				lvi.SubItems.Add( severity == null ? "n/a" : severity.Name);

				// The ID goes into the zero-width third column, where GetSeletedIncidentID reads
				// it back.
				lvi.SubItems.Add(im.ID.ToString());
				listViewIncident.Items.Add(lvi);
			}
		}

		private void MenuItemNew_Click(object sender, EventArgs e)
		{
			ShowIncidentForm(0);
		}

		private void MenuItemEdit_Click(object sender, EventArgs e)
		{
			ShowIncidentForm(GetSeletedIncidentID());
		}

		private void ShowIncidentForm(int incidentID)
		{
			IncidentIM im;
			// ID 0 means a new, unsaved incident. A nonzero ID that loads nothing returns without
			// opening a form.
			if (incidentID == 0)
			{
				im = new IncidentIM();
				im.ID = 0;
			}
			else im = (IncidentIM) DataFacade.DF().GetEntity(typeof(IncidentIM), incidentID);

			if (im == null)
				return;

			IncidentForm frm = new IncidentForm(im, this);
			frm.Show();
			// The list stays hidden while the editor, which gets this form as its parent, is open.
			this.Visible = false;
		}


		private void MenuItemDelete_Click(object sender, System.EventArgs e)
		{
			int incidentID = GetSeletedIncidentID();
			MiscUtils.DeleteEntity(typeof(IncidentIM), listViewIncident, 
			                       incidentID, "Incident");
		}

		private void lvwIM_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// A click on the hidden ID column leaves sortBy unchanged but still refills the list.
			if(e.Column == 0)
				this.sortBy = "Name";
			else if(e.Column == 1)
				this.sortBy = "Severity";

			FillList(false);
		}

		private void contextMenu_Popup(object sender, EventArgs e)
		{
			IList lstIP = DataFacade.DF().FindAll(typeof(IncidentPerson), GetSeletedIncidentID(),
			                                                 "IncidentID");
			IList lstIProp = DataFacade.DF().FindAll(typeof(IncidentProperty), GetSeletedIncidentID(),
			                                                    "IncidentID");

			MiscUtils.EnableEditDelete(contextMenu, listViewIncident);
		}


		private int GetSeletedIncidentID()
		{
			int id = 0;
			// Reads the focused item, not the selected index. With no selection it returns 0, so
			// Edit then opens a blank new incident.
			if (listViewIncident.SelectedIndices != null && listViewIncident.SelectedIndices.Count > 0)
				id = Convert.ToInt32(listViewIncident.FocusedItem.SubItems[2].Text);
			return id;
		}

		private void IM_Resize(object sender, System.EventArgs e)
		{
			// Keeps the form and the list at the full primary screen width on every resize.
			Width = Screen.PrimaryScreen.Bounds.Width;
			listViewIncident.Width = Width;
		}

		private void IM_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			mainScreen.FlushDatabase();
			mainScreen.Show();
		}

		/// <summary>
		/// Hides Form.Show, so only calls made through an IncidentList reference refill the list
		/// first.
		/// </summary>
		public new void Show()
		{
			this.FillList(true);
			base.Show();
		}
	}
}
