/*
 * Decides, per resource row, whether the previous and next navigation buttons of the interval view
 * models get commands, and what those commands do. CreateCommands sorts a row's view models by
 * start and gives a previous command only to the first interval and a next command only to the
 * last. It leaves both null where the visibility setting says no button is needed. Per-resource
 * answers are cached: whether each resource has an appointment in the viewport, and the nearest
 * appointment before and after the layout, built lazily from the appointment tree. UpdateViewport
 * must receive each new viewport so it can keep or drop those caches; Clear drops them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class NavigationButtonsCalculator {
		/// <summary>
		/// Per-resource answer to whether the layout intervals hold an appointment for it; filled
		/// on demand and emptied whenever the viewport start moves.
		/// </summary>
		readonly Dictionary<object, bool> hasAnyAppointmentInViewport = new Dictionary<object, bool>();
		/// <summary>
		/// Resource ids known to have an appointment before (left) or after (right) the layout;
		/// null means the list is built from the appointment tree on the next check.
		/// </summary>
		List<object> resourceIdsWithAnyAppointmentOnTheLeft;
		List<object> resourceIdsWithAnyAppointmentOnTheRight;
		/// <summary>
		/// Maps from resource id to the nearest appointment before the first layout interval and
		/// after the last one, searched within AppointmentSearchInterval; null means not built yet
		/// or dropped by UpdateViewport.
		/// </summary>
		Dictionary<object, AppointmentItem> rightmostAppointmentsOnTheLeft;
		Dictionary<object, AppointmentItem> leftmostAppointmentsOnTheRight;
		/// <summary>
		/// Viewport last passed to UpdateViewport; its Start is compared with the next viewport's
		/// Start to tell the direction of the move.
		/// </summary>
		DateTimeRange interval;
		public void CreateCommands(SchedulerControl scheduler, IEnumerable<IntervalResourceViewModel> viewModels, NavigationButtonVisibility visibility, AppointmentsCache appointmentsCache, IEnumerable<DateTimeRange> layoutIntervals) {
			if(scheduler == null)
				return;
			List<IntervalResourceViewModel> models = viewModels.ToList();
			int count = models.Count;
			if(count == 0)
				return;
			// After sorting by start, models[0] and the last model are the row's first and last
			// intervals, the only ones that can carry a previous or next command.
			models.Sort((x, y) => DateTime.Compare(x.Interval.Start, y.Interval.Start));
			DateTimeRange firstIntervalInRow = models[0].Interval;
			DateTimeRange lastIntervalInRow = models[count - 1].Interval;
			for(int i = 0; i < count; i++) {
				IntervalResourceViewModel viewModel = models[i]; object resourceId = viewModel.Resource.Id;
				// A model whose resource needs no button gets both commands cleared rather than
				// keeping old ones.
				if(!IsNavigationButtonNeeded(visibility, appointmentsCache, layoutIntervals, resourceId)) {
					viewModel.UpdateCommands(null, null);
					continue;
				}
				DateTimeRange currentInterval = viewModel.Interval;
				DelegateCommand prevCommand = GetPrevCommand(scheduler, layoutIntervals, resourceId, firstIntervalInRow, currentInterval);
				DelegateCommand nextCommand = GetNextCommand(scheduler, layoutIntervals, resourceId, lastIntervalInRow, currentInterval);
				viewModel.UpdateCommands(prevCommand, nextCommand);
			}
		}
		public void UpdateViewport(DateTimeRange newInterval) {
			try {
				// The first call after Clear, or a viewport with the same start, resets every
				// cache. The finally block still stores newInterval, so the next call has a start
				// to compare with.
				if(interval == DateTimeRange.Empty || newInterval.Start == interval.Start) {
					Clear();
					return;
				}
				// Moving later: resources that had an appointment in the old viewport now have one
				// on the left, so they are merged into the left list. The merged list holds only
				// resources recorded in the viewport cache. The left map is dropped so the nearest
				// appointment is looked up again when navigating.
				if(newInterval.Start > interval.Start) {
					if(resourceIdsWithAnyAppointmentOnTheLeft != null) {
						var list = new List<object>();
						foreach(var pair in hasAnyAppointmentInViewport) {
							if(pair.Value || resourceIdsWithAnyAppointmentOnTheLeft.Contains(pair.Key))
								list.Add(pair.Key);
						}
						resourceIdsWithAnyAppointmentOnTheLeft = list;
						rightmostAppointmentsOnTheLeft = null;
					}
					// The cached right-hand appointments stay valid only if all of them start
					// after the new viewport's end. For a viewport ending on the 10th, one
					// starting on the 12th is kept, while one starting on the 9th drops both
					// right-side caches.
					if(leftmostAppointmentsOnTheRight != null && !leftmostAppointmentsOnTheRight.Values.All(x => x.Start > newInterval.End)) {
						leftmostAppointmentsOnTheRight = null;
						resourceIdsWithAnyAppointmentOnTheRight = null;
					}
					// Viewport answers belong to the old intervals and are recomputed for the new
					// ones.
					hasAnyAppointmentInViewport.Clear();
				} else if(newInterval.Start < interval.Start) {
					if(resourceIdsWithAnyAppointmentOnTheRight != null) {
						var list = new List<object>();
						foreach(var pair in hasAnyAppointmentInViewport) {
							if(pair.Value || resourceIdsWithAnyAppointmentOnTheRight.Contains(pair.Key))
								list.Add(pair.Key);
						}
						resourceIdsWithAnyAppointmentOnTheRight = list;
						leftmostAppointmentsOnTheRight = null;
					}
					if(rightmostAppointmentsOnTheLeft != null && !rightmostAppointmentsOnTheLeft.Values.All(x => x.Start < newInterval.Start)) {
						rightmostAppointmentsOnTheLeft = null;
						resourceIdsWithAnyAppointmentOnTheLeft = null;
					}
					hasAnyAppointmentInViewport.Clear();
				}
			} finally { interval = newInterval; }
		}
		public void Clear() {
			hasAnyAppointmentInViewport.Clear();
			resourceIdsWithAnyAppointmentOnTheLeft = null;
			resourceIdsWithAnyAppointmentOnTheRight = null;
			rightmostAppointmentsOnTheLeft = null;
			leftmostAppointmentsOnTheRight = null;
			interval = DateTimeRange.Empty;
		}
		bool IsNavigationButtonNeeded(NavigationButtonVisibility visibility, AppointmentsCache cache,
				IEnumerable<DateTimeRange> visibleIntervals, object resourceId) {
			// Auto shows a button only for resources with no appointment in the visible intervals;
			// an unknown enum value throws.
			switch(visibility) {
				case NavigationButtonVisibility.Always:
					return true;
				case NavigationButtonVisibility.Never:
					return false;
				case NavigationButtonVisibility.Auto:
					return !HasAnyAppointmentInViewport(cache, visibleIntervals, resourceId);
				default:
					throw new NotImplementedException();
			}
		}
		DelegateCommand GetPrevCommand(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals, object resourceId,
				DateTimeRange firstInterval, DateTimeRange currentInterval) {
			// Only the row's first interval gets a previous command; other intervals get null.
			return currentInterval.Equals(firstInterval) ? GetNavigationCommand(GetRightmostAppointmentOnTheLeft, scheduler, 
				layoutIntervals, resourceId, HasAnyAppointmentOnTheLeft) : null;
		}
		DelegateCommand GetNextCommand(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals, object resourceId,
				DateTimeRange lastInterval, DateTimeRange currentInterval) {
			return currentInterval.Equals(lastInterval) ? GetNavigationCommand(GetLeftmostAppointmentOnTheRight, scheduler,
				layoutIntervals, resourceId, HasAnyAppointmentOnTheRight) : null;
		}
		DelegateCommand GetNavigationCommand(Func<SchedulerControl, IEnumerable<DateTimeRange>, object, AppointmentItem> getNavigateTo, SchedulerControl scheduler, 
				IEnumerable<DateTimeRange> layoutIntervals, object resourceId, Func<SchedulerControl, IEnumerable<DateTimeRange>, object, bool> hasAnyAppointment) {
			// With nothing on that side, the command does nothing and its CanExecute returns
			// false. Otherwise executing it looks up the target appointment at that moment, from
			// the caches as they are then, and navigates to it.
			return !hasAnyAppointment(scheduler, layoutIntervals, resourceId)
				? new DelegateCommand(() => { }, () => false, false) : new DelegateCommand(() => {
					Navigate(scheduler, getNavigateTo(scheduler, layoutIntervals, resourceId));
				}, () => true, false);
		}
		void Navigate(SchedulerControl scheduler, AppointmentItem appointment) {
			// Runs through the scheduler's ActionQueue. It moves Start to the appointment, selects
			// the appointment alone, sets the cell selection to its interval and resource, and
			// calls MakeAppointmentVisible.
			scheduler.ActionQueue.Immediate(() => {
				scheduler.Start = appointment.Start;
				scheduler.AppointmentSelectionController.SelectSingleAppointment(appointment);
				scheduler.CellSelectionController.SetSelection(appointment.Interval, scheduler.GetResourceItemById(appointment.ResourceId));
				scheduler.MakeAppointmentVisible(appointment);
			});
		}
		bool HasAnyAppointmentInViewport(AppointmentsCache cache, IEnumerable<DateTimeRange> layoutIntervals, object resourceId) {
			// A null resource id counts as having no appointment, so in Auto mode its button is
			// shown; its commands are disabled because the side checks also return false for null.
			if(resourceId == null)
				return false;
			bool result;
			if(!hasAnyAppointmentInViewport.TryGetValue(resourceId, out result)) {
				result = cache.HasAnyAppointment(layoutIntervals, resourceId);
				hasAnyAppointmentInViewport[resourceId] = result;
			}
			return result;
		}
		bool HasAnyAppointmentOnTheLeft(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals, object resourceId) {
			if(resourceId == null) return false;
			// The first check after a reset builds both the left map and the left list from the
			// appointment tree.
			if(resourceIdsWithAnyAppointmentOnTheLeft == null)
				BuildRightmostAppointmentsOnTheLeft(scheduler, layoutIntervals);
			return resourceIdsWithAnyAppointmentOnTheLeft.Contains(resourceId);
		}
		bool HasAnyAppointmentOnTheRight(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals, object resourceId) {
			if(resourceId == null) return false;
			if(resourceIdsWithAnyAppointmentOnTheRight == null)
				BuildLeftmostAppointmentsOnTheRight(scheduler, layoutIntervals);
			return resourceIdsWithAnyAppointmentOnTheRight.Contains(resourceId);
		}
		AppointmentItem GetRightmostAppointmentOnTheLeft(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals, object resourceId) {
			if(rightmostAppointmentsOnTheLeft == null)
				BuildRightmostAppointmentsOnTheLeft(scheduler, layoutIntervals);
			// Indexer lookup, so resourceId must be a key of the map or a KeyNotFoundException is
			// thrown.
			return rightmostAppointmentsOnTheLeft[resourceId];
		}
		AppointmentItem GetLeftmostAppointmentOnTheRight(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals, object resourceId) {
			if(leftmostAppointmentsOnTheRight == null)
				BuildLeftmostAppointmentsOnTheRight(scheduler, layoutIntervals);
			return leftmostAppointmentsOnTheRight[resourceId];
		}
		void BuildRightmostAppointmentsOnTheLeft(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals) {
			// The search range ends at the first layout interval's start and reaches back by
			// AppointmentSearchInterval. GetRightmostItems gives the nearest appointment per
			// resource in that range, and its keys become the left list.
			DateTime firstIntervalStart = layoutIntervals.FirstOrDefault().Start;
			DateTime searchStart = DateTimeHelper.SubTimeSpanWithoutOverfull(firstIntervalStart, scheduler.AppointmentSearchInterval);
			rightmostAppointmentsOnTheLeft = scheduler.AppointmentItems.TreeController.GetRightmostItems(new DateTimeRange(searchStart, firstIntervalStart),
				scheduler.VisibleResources.Select(x => x.Id).ToList(), scheduler.ShowOnlyResourceAppointments, scheduler.GroupType != SchedulerGroupType.None,
				scheduler.ResourceItems.VisibleResources.Select(x => x.Id).ToList());
			resourceIdsWithAnyAppointmentOnTheLeft = rightmostAppointmentsOnTheLeft.Keys.ToList();
		}
		void BuildLeftmostAppointmentsOnTheRight(SchedulerControl scheduler, IEnumerable<DateTimeRange> layoutIntervals) {
			// Mirror of the left search: the range starts at the last layout interval's end and
			// reaches forward by AppointmentSearchInterval.
			DateTime lastIntervalEnd = layoutIntervals.LastOrDefault().End;
			DateTime searchEnd = DateTimeHelper.AddTimeSpanWithoutOverfull(lastIntervalEnd, scheduler.AppointmentSearchInterval);
			leftmostAppointmentsOnTheRight = scheduler.AppointmentItems.TreeController.GetLeftmostItems(new DateTimeRange(lastIntervalEnd, searchEnd),
				scheduler.VisibleResources.Select(x => x.Id).ToList(), scheduler.ShowOnlyResourceAppointments, scheduler.GroupType != SchedulerGroupType.None,
				scheduler.ResourceItems.VisibleResources.Select(x => x.Id).ToList());
			resourceIdsWithAnyAppointmentOnTheRight = leftmostAppointmentsOnTheRight.Keys.ToList();
		}
	}
}
