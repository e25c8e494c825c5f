// Stand-in for the DevExpress WPF data grid (DevExpress.Xpf.Grid, outside code that no registry serves), written
// from 014's callers: a grid is a control holding its items and a view; rows are found by their row data (the
// DataContext of each row element), hit tests walk up from the element under a point. Nothing is drawn here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/grid", "dxg")]

namespace DevExpress.Xpf.Grid {
	public enum ShowSearchPanelMode { Default, Always, Never }

	/// <summary>The data context of a row element: the record it shows.</summary>
	public class RowData : DependencyObject {
		public static readonly DependencyProperty RowProperty = DependencyProperty.Register("Row", typeof(object), typeof(RowData));
		public object Row { get { return GetValue(RowProperty); } set { SetValue(RowProperty, value); } }
		public int RowHandle { get; set; }
	}
	/// <summary>The data context of a cell element: its row's data.</summary>
	public class GridCellData : DependencyObject {
		public static readonly DependencyProperty RowDataProperty = DependencyProperty.Register("RowData", typeof(RowData), typeof(GridCellData));
		public RowData RowData { get { return (RowData)GetValue(RowDataProperty); } set { SetValue(RowDataProperty, value); } }
	}

	public partial class GridControl : DataControlBase {
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(GridControl));
		public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(DataViewBase), typeof(GridControl),
			new PropertyMetadata(null, (d, e) => { if(e.NewValue != null) ((DataViewBase)e.NewValue).Grid = (GridControl)d; }));
		public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
		public object CurrentItem { get; set; }
		public GridColumnCollection Columns { get; } = new GridColumnCollection();
		/// <summary>The number of rows: the items of ItemsSource.</summary>
		public int VisibleRowCount { get { return (ItemsSource as IEnumerable)?.Cast<object>().Count() ?? 0; } }
		public DataViewBase View { get { return (DataViewBase)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
	}

	public abstract partial class DataViewBase : Control {
		internal GridControl Grid { get; set; }
		/// <summary>The cell editor open now (none: cells are not edited in place here).</summary>
		public Control ActiveEditor { get { return null; } }
		public event GetIsEditorActivationActionEventHandler GetIsEditorActivationAction;
		/// <summary>The row element (a descendant of the grid) whose row data has the handle.</summary>
		public FrameworkElement GetRowElementByRowHandle(int rowHandle) {
			return Grid == null ? null : Descendants(Grid).OfType<FrameworkElement>().FirstOrDefault(x => x.DataContext is RowData data && data.RowHandle == rowHandle);
		}
		internal static IEnumerable Descendants(DependencyObject root) {
			int count = VisualTreeHelper.GetChildrenCount(root);
			for(int i = 0; i < count; i++) {
				DependencyObject child = VisualTreeHelper.GetChild(root, i);
				yield return child;
				foreach(object descendant in Descendants(child)) yield return descendant;
			}
		}
		internal static RowData FindRowData(DependencyObject element) {
			for(; element != null; element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element))
				if(element is FrameworkElement fe && (fe.DataContext is RowData || fe.DataContext is GridCellData))
					return fe.DataContext as RowData ?? ((GridCellData)fe.DataContext).RowData;
			return null;
		}
	}

	public class GetIsEditorActivationActionEventArgs : RoutedEventArgs {
		public ActivationAction ActivationAction { get; set; }
		public KeyEventArgs KeyDownEventArgs { get; set; }
		public bool IsActivationAction { get; set; }
	}
	public delegate void GetIsEditorActivationActionEventHandler(object sender, GetIsEditorActivationActionEventArgs e);

	public class TableViewHitInfo {
		internal TableViewHitInfo(RowData row) { RowHandle = row?.RowHandle ?? int.MinValue; InRowCell = row != null; }
		public bool InRowCell { get; }
		public int RowHandle { get; }
	}
	public class TableView : DataViewBase {
		/// <summary>The row under a point of this view.</summary>
		public TableViewHitInfo CalcHitInfo(Point point) {
			HitTestResult result = VisualTreeHelper.HitTest(this, point);
			return new TableViewHitInfo(result == null ? null : FindRowData(result.VisualHit));
		}
	}
}
