/*
 * Grid column whose constructor defaults grouping to display text and sorting to custom, so
 * STGridView's sort override decides the order. It also carries an image padding that
 * STGridViewInfo adds to the best-fit width, and it hides captions and padding from layout
 * serialization.
 */
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using MELRERO.Core;

namespace SYVIRIO.UserControls.STControls
{
  public sealed class STGridColumn : GridColumn
  {
    private int _imagePadding;
    public STGridColumn()
      : base()
    {
      GroupInterval = ColumnGroupInterval.DisplayText;
      // The default padding is 3 pixels; STGridView.DrawCell replaces it with the width of the
      // icon it draws.
      _imagePadding = 3;
      SortMode = ColumnSortMode.Custom;
    }

    [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
    public string CustomizationCaption
    {
      get => base.CustomizationCaption;
      set => base.CustomizationCaption = value;
    }
    [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
    public int ImagePadding
    {
      get => _imagePadding;
      set => _imagePadding = value;
    }
    [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
    public override string Caption
    {
      get => base.Caption;
      set => base.Caption = value;
    }
  }
}
