/*
 * Builds a risk rating legend and a coloured risk matrix from stored data while the form is being
 * constructed. InitializeComponent calls InitLegend and InitMatrix, which query DataFacade and add
 * small coloured panels to panelLegend and panelMatrix. Legend colours come from each RiskRating,
 * and each matrix cell takes the colour of the rating linked to its probability and consequence
 * pair.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.UI
{
	/// <summary>
	/// Shows the risk rating legend and the risk matrix.
	/// </summary>
	public class Legend : Form
	{
		#region Fields
		protected System.Windows.Forms.Panel panelMatrix;
		private System.Windows.Forms.Label labelRiskRatings;
		protected System.Windows.Forms.Panel panelLegend;
		#endregion

		#region Constructor
		public Legend()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.panelLegend = new System.Windows.Forms.Panel();
			this.panelMatrix = new System.Windows.Forms.Panel();
			this.labelRiskRatings = new System.Windows.Forms.Label();
			// 
			// panelMatrix
			// 
			this.panelMatrix.Location = new System.Drawing.Point(10, 10);
			this.panelMatrix.Size = new System.Drawing.Size(221, 167);
			this.panelMatrix.BackColor = System.Drawing.Color.Black;
			// 
			// panelLegend
			// 
			this.panelLegend.Location = new System.Drawing.Point(0, 208);
			this.panelLegend.Size = new System.Drawing.Size(240, 88);
			this.panelLegend.BackColor = System.Drawing.Color.Silver;
			// 
			// labelRiskRatings
			// 
			this.labelRiskRatings.Location = new System.Drawing.Point(67, 192);
			this.labelRiskRatings.Text = "Risk Ratings";
			this.labelRiskRatings.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// Legend
			// 
			this.ClientSize = new System.Drawing.Size(234, 295);
			this.BackColor = System.Drawing.Color.Silver;
			this.Controls.Add(this.labelRiskRatings);
			this.Controls.Add(this.panelLegend);
			this.Controls.Add(this.panelMatrix);
			this.MinimizeBox = false;
			this.Text = "Risk Shield";
			// 
			// Init Legends and Matrix
			// 
			InitLegend();
			InitMatrix();
		}
		#endregion

		#region Protected Methods
		protected void InitLegend()
		{
			IList riskRatings = DataFacade.DF().FindAll(typeof(RiskRating), new Order("Order", false));
			int legendCols = 2;
			int legendRowHeight = 21;
			int legendBoxStartX = 8;
			int legendBoxOffset = 140;
			int legendLabelStartX = 28;
			int legendStartY = 6;

			for (int i = 0; i < riskRatings.Count; i++)
			{
				// Entries fill two columns left to right, then move down a row: for i = 3 the
				// entry is in column 1, row 1, so its label sits at (168, 27) and its box at (148,
				// 27).
				int legendLabelX = legendLabelStartX + (i%legendCols) * legendBoxOffset;
				int legendLabelY = legendStartY + ((i/legendCols)*legendRowHeight);
				int legendBoxX = legendBoxStartX + (i%legendCols) * legendBoxOffset;

				RiskRating riskRating = (RiskRating)riskRatings[i];

				Label leglabl = new Label();
				Panel legpnl = new Panel();

				leglabl.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
				leglabl.Location = new Point(legendLabelX, legendLabelY);
				leglabl.Size = new Size(56, 16);
				leglabl.Text = riskRating.Name;

				// Color holds a packed ARGB integer.
				legpnl.BackColor = Color.FromArgb(riskRating.Color);
				legpnl.Location = new Point(legendBoxX, legendLabelY);
				legpnl.Size = new Size(16, 16);
                
				this.panelLegend.Controls.Add(leglabl);
				this.panelLegend.Controls.Add(legpnl);
			}
		}

		protected void InitMatrix()
		{
			IList rowSet = DataFacade.DF().FindAll(typeof(RegisterProbability), new Order("Order", false));
			IList columnSet = DataFacade.DF().FindAll(typeof(RegisterConsequence), new Order("Order", true));

			// The division is integer, so the 0.5 is added only after truncation: a width of 221
			// over 5 columns gives 44, then 44.5, which is cast back to 44.
			int matrixBoxWidth = (int)(this.panelMatrix.Size.Width / columnSet.Count + 0.5);
			int matrixBoxHeight = (int)(this.panelMatrix.Size.Height / rowSet.Count + 0.5);

			for (int r = 0; r < rowSet.Count; r++)
			{
				for (int c = 0; c < columnSet.Count; c++)
				{
					RegisterProbability probability = (RegisterProbability)rowSet[r];
					RegisterConsequence consequence = (RegisterConsequence)columnSet[c];	
									
					// Each probability and consequence pair is looked up to find the matrix cell
					// that names the rating whose colour fills it.
					RiskMatrixCell riskMatrixCell = (RiskMatrixCell)DataFacade.DF().FindUnique(typeof(RiskMatrixCell),
						new Object[] {probability.ID, consequence.ID},
						new string[] {"ProbabilityID", "ConsequenceID"});
					RiskRating riskRating = (RiskRating)DataFacade.DF().GetEntity(typeof(RiskRating), riskMatrixCell.RiskRatingID);

                    int matrixCellX = 1 + c * matrixBoxWidth;
					int matrixCellY = 1 + r * matrixBoxHeight;

					Panel matpnl = new Panel();
					matpnl.BackColor = Color.FromArgb(riskRating.Color);
					matpnl.Location = new Point(matrixCellX, matrixCellY);
					// Cells are one pixel smaller than the step and start at offset 1, so the
					// black panel background shows as grid lines between them.
					matpnl.Size = new Size(matrixBoxWidth - 1, matrixBoxHeight - 1);

					this.panelMatrix.Controls.Add(matpnl);
				}
			}
		}
		#endregion
	}
}
