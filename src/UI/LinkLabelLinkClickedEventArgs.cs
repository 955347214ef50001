/*
 * Carries the data object of a clicked link to handlers of a link-click event.
 */
using System;

namespace WelraTor.RiskShield.Pocket.UI
{
	public class LinkLabelLinkClickedEventArgs : EventArgs
	{
		#region Fileds
		private object linkData;
		#endregion

		public LinkLabelLinkClickedEventArgs(object linkData) 
		{
			this.linkData = linkData;
		}

		public object LinkData
		{
			get { return this.linkData; }
		}
	}
}
