// Stand-in for the DevExpress WPF grid's data-control base and the grid's rows and layout (DevExpress.Xpf.Grid), written
// from 045's callers: the loading panel flag, the selection, rows by handle (a row's handle is its index among the
// items; the grid shows no groups), and the columns' layout saved to and restored from an XML file.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid {
	public abstract class DataControlBase : Control {
		public bool ShowLoadingPanel { get; set; }
		/// <summary>The rows selected now.</summary>
		public IList SelectedItems { get; set; } = new List<object>();
		public object SelectedItem { get; set; }
	}

	public partial class GridControl {
		/// <summary>Shows the items again (nothing is drawn here).</summary>
		public void RefreshData() { }
		public object GetRow(int rowHandle) { return (ItemsSource as IEnumerable)?.Cast<object>().ElementAtOrDefault(rowHandle); }
		public int GetRowHandleByVisibleIndex(int visibleIndex) { return visibleIndex; }
		public bool IsGroupRowHandle(int rowHandle) { return rowHandle < 0; }
		public bool IsGroupRowExpanded(int rowHandle) { return true; }
		public int GetChildRowCount(int rowHandle) { return 0; }
		public int GetChildRowHandle(int rowHandle, int childIndex) { return rowHandle; }

		public void SaveLayoutToXml(string path) {
			new XElement("Layout", Columns.Select(column => new XElement("Column",
				new XAttribute("FieldName", column.FieldName ?? string.Empty), new XAttribute("Visible", column.Visible),
				new XAttribute("VisibleIndex", column.VisibleIndex), new XAttribute("Width", column.Width)))).Save(path);
		}

		public void RestoreLayoutFromXml(string path) {
			foreach(XElement saved in XElement.Load(path).Elements("Column")) {
				GridColumn column = Columns.FirstOrDefault(x => x.FieldName == (string)saved.Attribute("FieldName"));
				if(column == null) continue;
				column.Visible = (bool)saved.Attribute("Visible");
				column.VisibleIndex = (int)saved.Attribute("VisibleIndex");
				column.Width = (double)saved.Attribute("Width");
			}
		}
	}

	public abstract partial class DataViewBase {
		/// <summary>The search box over the rows, with its most recent searches.</summary>
		public SearchControl SearchControl { get; set; }
	}

	/// <summary>The light editor a grid cell shows while not edited.</summary>
	public class LightweightCellEditor : Control { }
}
