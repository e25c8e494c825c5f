/*
 * DevExpress grid control that gives UI Automation clients an STGridPeer instead of the default
 * peer.
 */
using DevExpress.Xpf.Grid;
using System.Windows.Automation.Peers;
using SYVIRIO.Views.AutomationPeers;

namespace SYVIRIO.Views
{
	internal sealed class STXpfGrid : GridControl
	{
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new STGridPeer(this);
		}
	}
}
