/*
 * Column collection that STGridView creates, so every column added through CreateColumn is an
 * STGridColumn.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace SYVIRIO.UserControls.STControls
{
  public sealed class STGridColumnCollection : GridColumnCollection
  {
    public STGridColumnCollection(ColumnView view) : base(view) { }
    protected override GridColumn CreateColumn() => new STGridColumn();
  }
}
