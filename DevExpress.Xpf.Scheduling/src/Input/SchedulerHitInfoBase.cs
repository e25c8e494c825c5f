/*
 * Builds lists of hit info for a point in the scheduler. Build and BuildDragDropHitInfo each fill
 * a fresh collection through BuildCore. The drag-drop variant raises IsDragDropPerformed only for
 * the length of that call, so BuildCore can tell the two cases apart. The list builder reports at
 * most one appointment hit, found through the list view's grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Grid;
using DevExpress.Utils;
namespace DevExpress.Xpf.Scheduling.Input {
	#region HitInfoBuilderBase (abstract class)
	abstract class HitInfoBuilderBase {
		internal bool IsDragDropPerformed;
		#region Methods
		protected abstract void BuildCore(SchedulerControl scheduler, Point hitPoint, SchedulerHitInfoCollection hitInfoCollection);
		public SchedulerHitInfoCollection Build(SchedulerControl scheduler, Point hitPoint) {
			SchedulerHitInfoCollection hitInfoCollection = new SchedulerHitInfoCollection();
			BuildCore(scheduler, hitPoint, hitInfoCollection);
			return hitInfoCollection;
		}
		internal SchedulerHitInfoCollection BuildDragDropHitInfo(SchedulerControl scheduler, Point hitPoint) {
			SchedulerHitInfoCollection hitInfoCollection = new SchedulerHitInfoCollection();
			IsDragDropPerformed = true;
			BuildCore(scheduler, hitPoint, hitInfoCollection);
			IsDragDropPerformed = false;
			return hitInfoCollection;
		}
		#endregion
	}
	#endregion
	#region ListHitInfoBuilder
	class ListHitInfoBuilder : HitInfoBuilderBase {
		protected override void BuildCore(SchedulerControl scheduler, Point hitPoint, SchedulerHitInfoCollection hitInfoCollection) {
			// Any failed step returns early and leaves the collection empty.
			if (scheduler.ActiveView == null || !(scheduler.ActiveView is ListView))
				return;
			ListViewVisualData visualData = (ListViewVisualData)scheduler.ActiveView.VisualData;
			GridControl grid = visualData.TryGetGridControl();
			if (grid == null)
				return;
			TableView view = (TableView)grid.View;
			if (view == null)
				return;
			// The point arrives in scheduler coordinates and must be moved into the grid's
			// coordinates before the grid can test it.
			Point viewHitPoint = scheduler.TranslatePoint(hitPoint, grid);
			TableViewHitInfo gridHitInfo = view.CalcHitInfo(viewHitPoint);
			// Only hits on a row cell count; other grid areas yield nothing.
			if (gridHitInfo == null || !gridHitInfo.InRowCell)
				return;
			FrameworkElement rowElement = ((DataViewBase)view).GetRowElementByRowHandle(gridHitInfo.RowHandle);
			if (rowElement == null)
				return;
			// The interval comes from the row that was hit.
			ISelectableInterval interval = grid.GetRow(gridHitInfo.RowHandle) as ISelectableInterval;
			if (interval == null)
				return;
			hitInfoCollection.Add(new SchedulerHitInfo(hitPoint, SchedulerHitTestType.Appointment, rowElement, interval));
		}
	}
	#endregion
}
