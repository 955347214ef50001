/*
 * Shows every stored RegisterRisk in a details list and opens a RiskForm to create or edit one.
 * Show() refills the list from DataFacade and sorts it by the current key before displaying the
 * form. A column click changes the key and refills the list. Tapping a row or choosing the New or
 * Edit menu item hides this form and opens RiskForm. Closing the form flushes the database and
 * shows the parent when that parent is a MainScreen.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI {
	public class RiskList : Form {
		Form parent;
		MenuUtils menuUtils;
		private MainMenu mainMenu;
		private MenuItem menuItemNew;
		private ContextMenu contextMenu;
		private MenuItem contextMenuNew;
		private MenuItem contextMenuEdit;
		private MenuItem contextMenuDelete;
		private ListView listViewRisk;
		private ColumnHeader columnName;
		private ColumnHeader columnRating;
		private ColumnHeader columnSource;
		private ColumnHeader columnRiskID;
		private ColumnHeader columnStepID;

		public RiskList() : this(null) {
		}
		/// <summary>
		/// Sort key passed to MiscUtils.SortList; a column click sets it, and FillList resets it to
		/// "Rating" after every fill.
		/// </summary>
		string sortBy = "Rating";

		public RiskList(Form parent) {
			this.parent = parent;
			menuUtils = new MenuUtils();
			InitializeComponent();
			// Attached after InitializeComponent, because contextMenu is created there.
			contextMenu.Popup += new EventHandler(contextMenu_Popup);
		}

		private void InitializeComponent() {
			this.mainMenu = new MainMenu();
			this.menuItemNew = new MenuItem();
			this.listViewRisk = new ListView();
			this.columnRiskID = new ColumnHeader();
			this.columnStepID = new ColumnHeader();
			this.contextMenu = new ContextMenu();
			this.contextMenuNew = new MenuItem();
			this.contextMenuEdit = new MenuItem();
			this.contextMenuDelete = new MenuItem();
			this.columnName = new ColumnHeader();
			this.columnRating = new ColumnHeader();
			this.columnSource = new ColumnHeader();
			this.mainMenu.MenuItems.Add(this.menuItemNew);
			this.mainMenu.MenuItems.Add(this.menuUtils.AddMenuMenu());
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new EventHandler(contextMenuItemNew_Click);
			this.listViewRisk.Columns.Add(this.columnName);
			this.listViewRisk.Columns.Add(this.columnRating);
			this.listViewRisk.Columns.Add(this.columnSource);
			this.listViewRisk.Columns.Add(this.columnRiskID);
			this.listViewRisk.Columns.Add(this.columnStepID);
			this.listViewRisk.ContextMenu = this.contextMenu;
			this.listViewRisk.FullRowSelect = true;
			this.listViewRisk.Size = new System.Drawing.Size(241, 270);
			this.listViewRisk.View = View.Details;
			this.listViewRisk.ItemActivate += new EventHandler(contextMenuItemEdit_Click);
			this.listViewRisk.Activation = ItemActivation.OneClick;
			this.listViewRisk.ColumnClick += new ColumnClickEventHandler(this.listViewRisk_ColumnClick);
			this.listViewRisk.Font = MiscUtils.fontProperty;
			this.columnRiskID.Text = "";
			this.columnRiskID.Width = 0;
			this.columnStepID.Text = "";
			this.columnStepID.Width = 0;
			this.contextMenu.MenuItems.Add(this.contextMenuNew);
			this.contextMenu.MenuItems.Add(this.contextMenuEdit);
			this.contextMenu.MenuItems.Add(this.contextMenuDelete);
			this.contextMenuNew.Text = "New Risk";
			this.contextMenuNew.Click += new EventHandler(this.contextMenuItemNew_Click);
			this.contextMenuEdit.Text = "Edit";
			this.contextMenuEdit.Click += new EventHandler(this.contextMenuItemEdit_Click);
			this.contextMenuDelete.Text = "Delete";
			this.contextMenuDelete.Click += new EventHandler(this.contextMenuItemDelete_Click);
			this.columnName.Text = "Risk Name";
			this.columnName.Width = 102;
			this.columnRating.Text = "Rating";
			this.columnRating.Width = 68;
			this.columnSource.Text = "Source";
			this.columnSource.Width = 168;
			this.ClientSize = new System.Drawing.Size(634, 556);
			this.Controls.Add(this.listViewRisk);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			Resize += new EventHandler(this.Risk_Resize);
			Closing += new CancelEventHandler(this.Risk_Closing);
			Load += new EventHandler(this.Risk_Load);
		}

		private void Risk_Load(object sender, EventArgs e) {
		}
		#region Functions

		private void FillList(bool autoFill) {
			listViewRisk.Items.Clear();
			ArrayList risks = (ArrayList)DataFacade.DF().FindAll(typeof(RegisterRisk));
			// autoFill is true from Show() and false from a column click.
			MiscUtils.SortList(risks, autoFill, sortBy, "RiskForm");
			foreach (RegisterRisk aRisk in risks) {
				ListViewItem aListViewItem = new ListViewItem();
				aListViewItem.Text = aRisk.Name;
				aListViewItem.SubItems.Add(Common.GetRiskRating(aRisk.ProbabilityID, aRisk.ConsequenceID));
				aListViewItem.SubItems.Add(Common.GetRiskSource(aRisk));
				// The risk and work plan IDs go into the zero-width columns 3 and 4, so they stay
				// hidden but can be read back from the row.
				aListViewItem.SubItems.Add(aRisk.ID.ToString());
				aListViewItem.SubItems.Add(aRisk.WorkPlanID.ToString());
				listViewRisk.Items.Add(aListViewItem);
			}
			// A chosen sort lasts for one fill only: after a click on Name, the next Show() sorts
			// by Rating again.
			sortBy = "Rating";
		}
		#endregion

		#region Events
		private void contextMenuItemNew_Click(object sender, EventArgs e) {
			ShowRiskForm(0);
		}

		private void contextMenuItemDelete_Click(object sender, EventArgs e) {
			int riskID = GetSelectedRiskID();
			MiscUtils.DeleteEntity(typeof(RegisterRisk), listViewRisk, riskID, "Risk");

		}

		private void contextMenuItemEdit_Click(object sender, EventArgs e) {
			ShowRiskForm(GetSelectedRiskID());
		}

		private int GetSelectedRiskID() {
			int riskID = 0;
			// Sub-item 3 is the hidden risk ID column. The result is 0 when no row is selected.
			if (listViewRisk.SelectedIndices != null && listViewRisk.SelectedIndices.Count > 0) riskID = int.Parse(listViewRisk.FocusedItem.SubItems[3].Text);
			return riskID;
		}
		///<summary>Method to show Risk Form to user for editing / entering a new Risk</summary>
		///<param name="riskID">id of the risk to edit, 0 for a new risk</param>
		private void ShowRiskForm(int riskID) {
			RegisterRisk aRisk;
			// An ID of 0 opens the form on a new risk with ID 0. Otherwise the risk is loaded, and
			// if none is found the method returns without opening a form.
			if (riskID == 0) {
				aRisk = new RegisterRisk();
				aRisk.ID = 0;
			} else aRisk = DataFacade.DF().GetEntity(typeof(RegisterRisk), riskID) as RegisterRisk;

			if (aRisk == null) return;

			RiskForm riskForm = new RiskForm(aRisk, this);
			riskForm.Show();
			Hide();
		}

		private void Risk_Resize(object sender, EventArgs e) {
			this.Width = Screen.PrimaryScreen.Bounds.Width;
			this.listViewRisk.Width = this.Width;
		}

		private void listViewRisk_ColumnClick(object sender, ColumnClickEventArgs e) {
			switch (e.Column) {
				case 0: sortBy = "Name"; break;
				case 1: sortBy = "Rating"; break;
				case 2: sortBy = "Source"; break;
				// Clicks on the hidden columns keep the current key, but the list is still
				// refilled.
				default: break;
			}
			FillList(false);
		}

		private void contextMenu_Popup(object sender, System.EventArgs e) {
			int riskID = GetSelectedRiskID();
			IList controls = DataFacade.DF().FindAll(typeof(RegisterRiskControl), riskID, "RiskID");
			MiscUtils.EnableEditDelete(contextMenu, listViewRisk);
		}

		private void Risk_Closing(object sender, CancelEventArgs e) {
			// The parameterless constructor leaves parent null, so this step is skipped.
			if (parent != null && parent.GetType() == typeof(MainScreen)) {
				MainScreen mainScreen = (MainScreen)parent;
				mainScreen.FlushDatabase();
				mainScreen.Show();
			}
		}
		#endregion
		/// <summary>
		/// Because this hides Form.Show with new, the list is refilled only when Show is called
		/// through a RiskList reference.
		/// </summary>
		public new void Show() {
			FillList(true);
			base.Show();
		}
	}
}
