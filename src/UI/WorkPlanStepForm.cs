using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelraTor.RiskShield.Pocket.Data;
using WelraTor.RiskShield.Pocket.Util;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// Edits one step of a work plan and its place in the plan. Saving happens when the form
	/// closes.
	/// </summary>
	public class WorkPlanStepForm : Form
	{
		private MainMenu mainMenu;
		private PictureBox pictureBoxRequired;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelOrder;
		private ComboBox comboBoxOrder;

		private WorkPlanStep workPlanStep;
		private WorkPlanForm workPlanForm;
		private InputPanelManager ipm;

		public WorkPlanStepForm(WorkPlanStep workPlanStep, Form parent)
		{
			// Only an exact WorkPlanForm is kept. ShowWorkPlanForm relies on it being set.
			if (parent != null && parent.GetType() == typeof(WorkPlanForm))
				this.workPlanForm = (WorkPlanForm)parent;

			this.workPlanStep = workPlanStep;

			InitializeComponent();

			// Created after InitializeComponent, because the text box has to exist first.
			this.ipm = new InputPanelManager(this, this.textBoxName);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WorkPlanStepForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.pictureBoxRequired = new System.Windows.Forms.PictureBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelOrder = new System.Windows.Forms.Label();
			this.comboBoxOrder = new System.Windows.Forms.ComboBox();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(13, 19);
			this.labelName.Size = new System.Drawing.Size(80, 16);
			this.labelName.Text = "Step Name";
			this.labelName.Font = MiscUtils.fontProperty;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(96, 16);
			this.textBoxName.MaxLength = ValidationUtils.MAX_SHORT_LENGTH;
			this.textBoxName.Size = new System.Drawing.Size(136, 18);
			this.textBoxName.Text = "";
			this.textBoxName.Font = MiscUtils.fontProperty;
			// 
			// pictureBoxRequired
			// 
			this.pictureBoxRequired.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRequired.Image")));
			this.pictureBoxRequired.Location = new System.Drawing.Point(232, 20);
			this.pictureBoxRequired.Size = new System.Drawing.Size(8, 8);
			// 
			// labelOrder
			// 
			this.labelOrder.Location = new System.Drawing.Point(13, 42);
			this.labelOrder.Size = new System.Drawing.Size(80, 16);
			this.labelOrder.Text = "Order";
			this.labelOrder.Font = MiscUtils.fontProperty;
			// 
			// comboBoxOrder
			// 
			this.comboBoxOrder.Location = new System.Drawing.Point(96, 40);
			this.comboBoxOrder.Size = new System.Drawing.Size(56, 20);
			this.comboBoxOrder.Font = MiscUtils.fontProperty;
			// 
			// WorkPlanStepForm
			// 
			this.ClientSize = new System.Drawing.Size(306, 200);
			this.Controls.Add(this.pictureBoxRequired);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.comboBoxOrder);
			this.Controls.Add(this.labelOrder);
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.StepForm_Closing);
			this.Load += new System.EventHandler(this.StepForm_Load);
		}

		/// <summary>
		/// Positions run from 1 to the number of steps; a new step gets one more place, the last,
		/// which it takes by default.
		/// </summary>
		private void StepForm_Load(object sender, System.EventArgs e)
		{
			int count = workPlanForm.numberOfListItems;
			if (workPlanStep.ID == 0)
				count++;

			this.comboBoxOrder.Items.Clear();
			for (int i = 1; i <= count; i++)
				this.comboBoxOrder.Items.Add(i.ToString());
			this.comboBoxOrder.SelectedIndex = (workPlanStep.ID == 0 ? count : workPlanStep.OrderID) - 1;

			this.textBoxName.Text = workPlanStep.Name;
			this.textBoxName.Focus();
		}

		private bool SaveStep()
		{
			string name = this.textBoxName.Text.Trim();
			// A new step left blank closes the form and nothing is saved.
			if (workPlanStep.ID == 0 && name.Length == 0)
				return true;

			string error = WorkPlanStep.Validate(name);
			if (error != null)
			{
				MessageBox.Show(error, "Error", MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				this.textBoxName.Focus();
				return false;
			}

			workPlanStep.Name = name;
			// Duplicates are only checked among the steps of the same plan.
			if (DataFacade.DF().HasDuplicate(workPlanStep, workPlanStep.WorkPlanID, "WorkPlanID"))
			{
				MessageBox.Show("Step '" + this.textBoxName.Text + "' already exists.", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				this.textBoxName.Focus();
				return false;
			}

			if (workPlanStep.ID == 0)
				workPlanStep.OrderID = workPlanForm.numberOfListItems + 1;
			DataFacade.DF().SaveEntity(workPlanStep);

			// A changed position moves the step, and every step of the plan is renumbered 1 … n.
			int newOrder = this.comboBoxOrder.SelectedIndex + 1;
			if (newOrder != workPlanStep.OrderID)
			{
				IList steps = DataFacade.DF().FindAll(typeof(WorkPlanStep), workPlanStep.WorkPlanID, "WorkPlanID");
				ListOrderUtils.ReorderList(steps, workPlanStep.OrderID, newOrder);
				DataFacade.DF().SaveEntities(steps);
			}
			return true;
		}

		private void ShowWorkPlanForm()
		{
			// Reloads the step list so the saved step shows in its place.
			workPlanForm.LoadListViewSteps(true);
			workPlanForm.Show();
		}

		private void StepForm_Closing(object sender, CancelEventArgs e)
		{
			// A failed save cancels the close, so the user stays on this form to correct the
			// entry.
			if (!SaveStep())
				e.Cancel = true;
			else
			{
				// Input panel events are unwired before control returns to the work plan form.
				this.ipm.UnWireEvents();
				this.ipm = null;
				ShowWorkPlanForm();
			}
		}

		public new void Show()
		{
			// This guard stops a repeated Show from wiring the events twice.
			if (!this.ipm.EventsWired)
				this.ipm.WireEvents();
			base.Show();
		}
	}
}
