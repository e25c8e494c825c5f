// Stand-in for the DevExpress WPF grid's columns (DevExpress.Xpf.Grid): a column names the field it shows, its
// header, whether it is shown and its place among the shown columns, its binding and width.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

namespace DevExpress.Xpf.Grid {
	public class GridColumn : DependencyObject {
		public object Header { get; set; }
		public string FieldName { get; set; }
		public bool Visible { get; set; } = true;
		public int VisibleIndex { get; set; }
		public BindingBase Binding { get; set; }
		public object ColumnChooserHeaderCaption { get; set; }
		public double Width { get; set; } = double.NaN;
	}

	public class GridColumnCollection : ObservableCollection<GridColumn> { }
}
