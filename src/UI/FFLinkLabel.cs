using System.Windows.Forms;

namespace WelraTor.RiskShield.Pocket.UI{
	/// <summary>
	/// Implementation of Click event.
	/// </summary>
	public delegate void LinkLabelLinkClickedEventHandler(object sender, LinkLabelLinkClickedEventArgs e);

	/// <summary>
	/// The values are explicit; 2 is not a defined member.
	/// </summary>
	public enum LinkBehavior{
		AlwaysUnderline =1,
		NeverUnderline = 3
	}
}
