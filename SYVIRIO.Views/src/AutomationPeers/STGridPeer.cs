using System.Windows.Automation.Peers;
using DevExpress.Xpf.Grid;

namespace SYVIRIO.Views.AutomationPeers
{
    /// <summary>
    /// How UI Automation clients see the views' grid: as a data grid.
    /// </summary>
    internal sealed class STGridPeer : FrameworkElementAutomationPeer
    {
        internal STGridPeer(GridControl owner)
            : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.DataGrid;

        protected override string GetClassNameCore() => "STXpfGrid";
    }
}
