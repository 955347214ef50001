// Stand-in for the Pocket PC's soft input panel (Microsoft.WindowsCE.Forms.InputPanel), a device
// that a desktop does not have. It keeps the panel's state and reports the screen area above it,
// so that the program's own layout code runs; it shows no keyboard.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel : Component
	{
		/// <summary>
		/// Height of the Pocket PC's on-screen keyboard.
		/// </summary>
		private const int PANEL_HEIGHT = 80;
		private bool enabled;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled == value) return;
				enabled = value;
				if (EnabledChanged != null) EnabledChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The screen's working area that the panel, while shown, leaves uncovered.
		/// </summary>
		public Rectangle VisibleDesktop
		{
			get
			{
				Rectangle area = Screen.PrimaryScreen.WorkingArea;
				if (enabled) area.Height -= PANEL_HEIGHT;
				return area;
			}
		}
	}
}
