/*
 * Registers the view name STGridView with factories for STGridView, its STGridViewInfo and the
 * standard GridHandler, so STGridControl can create the custom view by name. ViewName must equal
 * the name that STGridControl.CreateDefaultView requests.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.Handler;

namespace SYVIRIO.UserControls.STControls
{
  public sealed class STGridInfoRegistrator : GridInfoRegistrator
  {
    public override BaseViewHandler CreateHandler(BaseView view)
    {
      return new GridHandler(view as STGridView);
    }

    public override BaseView CreateView(GridControl grid)
    {
      return new STGridView(grid);
    }

    public override string ViewName => "STGridView";

    public override BaseViewInfo CreateViewInfo(BaseView view)
    {
      return new STGridViewInfo(view as STGridView);
    }
  }
}
