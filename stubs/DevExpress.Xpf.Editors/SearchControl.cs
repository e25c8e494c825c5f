// Stand-in for the DevExpress WPF editors' search box and in-place editor base (DevExpress.Xpf.Editors), written from
// 045's callers: the search text and the list of recent searches, capped at MRULength.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors {
	public class SearchControl : Control {
		public ObservableCollection<string> MRU { get; } = new ObservableCollection<string>();
		public int MRULength { get; set; }
		public string SearchText { get; set; }
	}

	/// <summary>The base of the editors that a grid cell opens in place.</summary>
	public class InplaceBaseEdit : Control { }
}
