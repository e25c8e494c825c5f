/*
 * Selects time cells by click-and-drag. On start, it commits any open inplace editor and finds the
 * hit cell that allows selection. If that cell's interval passes the handler's range check, it
 * clears the appointment selection and either extends the cell selection with Shift or replaces it
 * along with the cell's resource. Each later mouse move extends the selection to the cell under
 * the pointer.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Input {
	#region CellSelectionMouseInputState
	class CellSelectionMouseInputState : SchedulerMouseInputState {
		#region Public methods
		public override void Start(SchedulerMouseInputHandler handler) {
			DateTimeRange oldInterval = handler.SelectedInterval;
			handler.InplaceEditorController.CommitIfOpened();
			ISchedulerHitInfo selectionHitInfo = FindSelectionHitInfo(handler);
			DateTimeRange newInterval = TryGetSelectedRange(handler, selectionHitInfo);
			// An empty range means no selectable cell was hit or the range failed the check. The
			// selection is then left as it was, but the editor has already been committed.
			if(newInterval.IsEmpty)
				return;
			handler.AppointmentSelectionController.ClearSelection();
			if(handler.IsShiftPressed)
				handler.CellSelectionController.ContinueSelection(newInterval, true);
			else handler.CellSelectionController.SetSelection(newInterval, selectionHitInfo.ViewModel.Resource);
		}
		public override void OnMouseMove(SchedulerMouseInputHandler handler, MouseEventArgs e) {
			DateTimeRange currentInterval = TryGetSelectedRange(handler, FindSelectionHitInfo(handler));
			if(!currentInterval.IsEmpty)
				handler.CellSelectionController.ContinueSelection(currentInterval, true);
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Null hit info and invalid ranges both collapse to DateTimeRange.Empty, so callers only
		/// need to test IsEmpty.
		/// </summary>
		DateTimeRange TryGetSelectedRange(SchedulerMouseInputHandler handler, ISchedulerHitInfo selectionHitInfo) {
			if(selectionHitInfo == null)
				return DateTimeRange.Empty;
			DateTimeRange range = selectionHitInfo.ViewModel.Interval;
			if(!handler.CheckValidRange(range))
				return DateTimeRange.Empty;
			return range;
		}
		ISchedulerHitInfo FindSelectionHitInfo(SchedulerMouseInputHandler handler) {
			return handler.CurrentHitInfos.FindHitInfo(SchedulerHitTestType.CanSelectCells);
		}
		#endregion
	}
	#endregion
}
