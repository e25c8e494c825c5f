/*
 * Layout info for STGridView that widens the best-fit width of each STGridColumn by its
 * ImagePadding; for example, a base width of 120 plus the default 3 gives 123. Other columns keep
 * the base width.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace SYVIRIO.UserControls.STControls
{
  public sealed class STGridViewInfo : GridViewInfo
  {
    public STGridViewInfo(STGridView view) : base(view) { }

    public override int CalcColumnBestWidth(GridColumn column)
    {
      return CalcColumnBestWidthInternal(column, column as STGridColumn);
    }

    private int CalcColumnBestWidthInternal(GridColumn column, STGridColumn customColumn)
    {
      if (customColumn != null)
      {
        return base.CalcColumnBestWidth(customColumn) + customColumn.ImagePadding;
      }
      return base.CalcColumnBestWidth(column);
    }
  }
}
