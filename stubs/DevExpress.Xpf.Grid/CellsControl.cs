// Stand-in for the grid's row cells control (DevExpress.Xpf.Grid, outside code that no registry serves), written
// from 014's callers, which look for it among a row's visual children. The plain grid stand-in draws no rows, so
// none is ever found there.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid {
	public class CellsControl : Control { }
}
