/*
 * Runs a drag-and-drop of scheduler appointments, either started on an appointment inside the
 * scheduler or fed by appointment items carried in a data object. A factory checks the effects and
 * hit info, then an Init method builds the drag view models, with the pressed or first appointment
 * at index 0 and the others after it, and registers itself on the handler as LegacyDragController
 * together with a cache callback. On each enter or over, the primary view model is placed from the
 * hit cell, secondaries follow at their original offsets, conflicts are recomputed and the
 * AppointmentDrag event may veto. Drop, a command or a context-menu close then picks the final
 * selection, and Clear resets the flags and releases the handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.XtraScheduler;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Four flags steer the finish step: CanDrag reflects the last move check, CanFinish gates the
	/// finish methods, UndoChanges decides whether the original appointments are restored, and
	/// HasDrop records whether Drop ran since the last enter or over.
	/// </summary>
	class LegacyAppointmentDragController {
		/// <summary>
		/// Returns null when there is no active view, when the allowed effects hold neither Move
		/// nor Copy, when the start effects are empty or not within the allowed ones, or when the
		/// pointer is not over a cell or the all-day area.
		/// </summary>
		public static LegacyAppointmentDragController CreateInternal(SchedulerMouseInputHandler handler, AppointmentItem pressedAppointment, DragDropEffects startEffects, DragDropEffects allowedEffects) {
			// InternalInit can still return early without building ViewModels; HasViewModels tells
			// the two cases apart.
			if (!handler.ActiveViewType.HasValue || !CanCreateInternal(handler.CurrentLayoutHitInfo, startEffects, allowedEffects)) {
				return null;
			}
			var result = new LegacyAppointmentDragController();
			result.InternalInit(handler, pressedAppointment, startEffects, allowedEffects);
			return result;
		}

		/// <summary>
		/// Builds a controller for items dropped in from outside; it returns null when there is no
		/// active view or the data object yields no appointments.
		/// </summary>
		public static LegacyAppointmentDragController CreateExternal(SchedulerMouseInputHandler handler, IDataObject data, DragDropEffects startEffects, DragDropEffects allowedEffects) {
			if (!handler.ActiveViewType.HasValue) {
				return null;
			}
			var appointments = TryGetAppointments(data);
			if (!CanCreateExternal(appointments, startEffects, allowedEffects)) {
				return null;
			}
			var result = new LegacyAppointmentDragController();
			result.ExternalInit(handler, appointments, allowedEffects);
			return result;
		}

		static bool CanCreateInternal(ISchedulerHitInfo layoutHitInfo, DragDropEffects startEffects, DragDropEffects allowedEffects) {
			return AreAllowedEffectsValid(allowedEffects) && AreEffectsValid(startEffects, allowedEffects) && HasCellHitInfo(layoutHitInfo);
		}

		static bool CanCreateExternal(IEnumerable<AppointmentItem> appointments, DragDropEffects startEffects, DragDropEffects allowedEffects) {
			// Count() enumerates the sequence, so an empty payload is rejected here, before
			// ExternalInit calls First().
			return appointments != null && appointments.Count() > 0 && AreAllowedEffectsValid(allowedEffects) && AreEffectsValid(startEffects, allowedEffects);
		}

		/// <summary>
		/// Reads the payload under the format keyed by the type IEnumerable&lt;AppointmentItem&gt;,
		/// the same key StartInternalDrag writes; a payload of any other type yields null through
		/// the as cast.
		/// </summary>
		static IEnumerable<AppointmentItem> TryGetAppointments(IDataObject data) {
			var modelType = typeof(IEnumerable<AppointmentItem>);
			if (data.GetDataPresent(modelType)) {
				return data.GetData(modelType) as IEnumerable<AppointmentItem>;
			}
			return null;
		}

		static bool HasCellHitInfo(ISchedulerHitInfo info) {
			if (info == null) {
				return false;
			}
			var type = info.HitTestType;
			// Only ordinary cells and the all-day area count as drop targets; headers or other hit
			// types make the drag invalid.
			return type == SchedulerHitTestType.Cell || type == SchedulerHitTestType.AllDayArea;
		}

		static bool AreAllowedEffectsValid(DragDropEffects allowedEffects) {
			// Link or Scroll alone fails this check; at least one of Move or Copy must be allowed.
			return allowedEffects.HasFlag(DragDropEffects.Move)
				|| allowedEffects.HasFlag(DragDropEffects.Copy);
		}

		static bool AreEffectsValid(DragDropEffects startEffects, DragDropEffects allowedEffects) {
			// All start flags must fit inside the allowed set. With Move|Copy allowed, Copy
			// passes, but Move|Link fails because the masked value is Move, not Move|Link.
			return startEffects != DragDropEffects.None
				&& (allowedEffects & startEffects) == startEffects;
		}

		/// <summary>
		/// UndoChanges starts true, so a finish reverts to the original appointments unless a
		/// successful Drop clears it.
		/// </summary>
		protected LegacyAppointmentDragController() {
			CanDrag = true;
			CanFinish = true;
			UndoChanges = true;
			HasDrop = false;
		}

		internal DragDropEffects AllowedEffects { get; private set; }
		internal ISchedulerHitInfo LayoutHitInfo { get; private set; }
		internal ResourceItem PressedResource { get; private set; }
		internal DragDropEffects CurrentEffects { get; private set; }

		internal bool CanDrag { get; private set; }
		internal bool CanFinish { get; private set; }
		internal bool UndoChanges { get; private set; }
		internal bool HasDrop { get; private set; }

		/// <summary>
		/// Time under the pointer, taken from the handler; positioning reads it when the view does
		/// not snap to cells.
		/// </summary>
		internal DateTime MouseHitTime { get; private set; }
		internal List<AppointmentDragResizeViewModel> ViewModels { get; set; }
		internal bool HasViewModels { get { return ViewModels != null && ViewModels.Any(); } }

		/// <summary>
		/// PrimaryOffset is the gap from the pressed cell start to the appointment start, and
		/// PrimaryDelta the gap from that start to the pointer time. With a 9:00 cell, a 9:15
		/// appointment and the pointer at 9:40, they are 15 and 25 minutes. Both stay zero on
		/// external drags.
		/// </summary>
		internal TimeSpan PrimaryOffset { get; private set; }
		internal TimeSpan PrimaryDelta { get; private set; }
		/// <summary>
		/// Reports None while every dragged appointment conflicts, so the cursor shows no drop even
		/// though the drag goes on.
		/// </summary>
		internal DragDropEffects ActualEffects { get { return HasAllConflicts ? DragDropEffects.None : CurrentEffects; } }
		/// <summary>
		/// Null ViewModels gives false, but an empty list gives true, because the loop never finds
		/// a free view model.
		/// </summary>
		internal bool HasAllConflicts {
			get {
				if (ViewModels == null) {
					return false;
				}
				foreach (var viewModel in ViewModels) {
					if (!viewModel.HasConflicts) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Index 0 is the pressed appointment on internal drags and the first payload item on
		/// external ones; the list must be non-empty.
		/// </summary>
		AppointmentDragResizeViewModel PrimaryViewModel { get { return ViewModels[0]; } }

		IEnumerable<AppointmentItem> SourceAppointments {
			// Deferred query over the original appointments; each enumeration reads ViewModels
			// again.
			get { return ViewModels.Select(vm => vm.Appointment); }
		}

		IEnumerable<AppointmentItem> ChangedAppointments {
			// Materialized into a list, so every GetChangedAppointment call runs once per read of
			// this property.
			get {
				if (ViewModels == null) return Enumerable.Empty<AppointmentItem>();
				var result = new List<AppointmentItem>();
				foreach (var viewModel in ViewModels) {
					result.Add(viewModel.GetChangedAppointment());
				}
				return result;
			}
		}

		#region InitController

		/// <summary>
		/// The order matters: LayoutHitInfo must be set before CreateInternalSecondaryViewModels
		/// reads its resource, and ViewModels must exist before the cache callback can call
		/// GetAppointments.
		/// </summary>
		internal void InternalInit(SchedulerMouseInputHandler handler, AppointmentItem pressedAppointment, DragDropEffects startEffects, DragDropEffects allowedEffects) {
			LayoutHitInfo = handler.CurrentLayoutHitInfo;
			if (LayoutHitInfo == null || LayoutHitInfo.ViewModel == null || !handler.ActiveViewType.HasValue) {
				return;
			}
			// Without a pointer time no offsets can be computed, so the controller stays without
			// view models.
			var mouseHitTime = handler.CreateDragMouseHitTime();
			if (!mouseHitTime.HasValue) {
				return;
			}
			CurrentEffects = startEffects;
			MouseHitTime = mouseHitTime.Value;
			AllowedEffects = allowedEffects;
			ViewModels = new List<AppointmentDragResizeViewModel>();
			ViewModels.Add(handler.CreateDragResizeViewModel(pressedAppointment));
			ISelectableInterval selectableInterval = LayoutHitInfo.ViewModel;
			PressedResource = selectableInterval.Resource;
			var otherViewModels = CreateInternalSecondaryViewModels(handler, pressedAppointment);
			if (otherViewModels != null) ViewModels.AddRange(otherViewModels);
			// The handler calls GetAppointments through this callback to get the preview
			// appointments for a visible interval.
			handler.InitDragResizeCache(x => GetAppointments(x));
			handler.InitActualDragMode();
			handler.LegacyDragController = this;
			DateTime pressedAptStart = pressedAppointment.Start;
			// The offsets are taken from the original position so that later moves can replay them
			// against a new cell or pointer time.
			PrimaryOffset = pressedAptStart - selectableInterval.Interval.Start;
			PrimaryDelta = MouseHitTime - pressedAptStart;
		}

		/// <summary>
		/// Recomputes every edited appointment first and only then the conflicts, because each view
		/// model checks itself against the full set of dragged edited appointments. The result
		/// holds only appointments meeting clientInterval, ordered by start.
		/// </summary>
		internal List<AppointmentItem> GetAppointments(DateTimeRange clientInterval) {
			if (ViewModels == null) {
				return new List<AppointmentItem>();
			}
			ViewModels.ForEach(vm => { vm.CalculateEditedAppointment(); });
			var dragAppointments = ViewModels.Select(x => x.EditedAppointment).ToList();
			ViewModels.ForEach(vm => { vm.CalculateConflicts(dragAppointments); });
			return ViewModels.Select(vm => vm.EditedAppointment).Where(apt => apt.Interval.IntersectsWith(clientInterval, false)).OrderBy(apt => apt.Start).ToList();
		}

		/// <summary>
		/// Sets no offsets or pointer time; StartExternalDrag and ContinueExternalDrag take the
		/// pointer time when the items first reach a cell.
		/// </summary>
		internal void ExternalInit(SchedulerMouseInputHandler handler, IEnumerable<AppointmentItem> appointments, DragDropEffects allowedEffects) {
			AllowedEffects = allowedEffects;
			ViewModels = new List<AppointmentDragResizeViewModel>();
			ViewModels.Add(handler.CreateDragResizeViewModel(appointments.First()));
			var otherViewModels = CreateExternalSecondaryViewModels(handler, appointments.Skip(1));
			if (otherViewModels != null) ViewModels.AddRange(otherViewModels);
			// Secondaries already carry the external mark from CreateExternalSecondaryViewModels;
			// the primary gets it here.
			ViewModels[0].IsExternalDragDrop = true;
			handler.InitDragResizeCache(x => GetAppointments(x));
			handler.InitActualDragMode();
			handler.LegacyDragController = this;
		}
		#endregion

		#region Main
		/// <summary>
		/// Blocks data edits, places the preview if the pointer is on a cell, then runs the
		/// platform drag loop; the effects it returns replace CurrentEffects before InternalFinish
		/// picks the outcome.
		/// </summary>
		internal void StartInternalDrag(SchedulerMouseInputHandler handler, DragDropEffects startEffects) {
			if (AreEffectsValid(startEffects)) {
				handler.DisallowDataManipulation();
				handler.UpdateAppointmentDragDropEffects(startEffects);
				CurrentEffects = startEffects;
				var currentHitInfo = handler.CurrentLayoutHitInfo;
				if (HasCellHitInfo(currentHitInfo)) {
					LayoutHitInfo = currentHitInfo;
					CanDrag = CanInternalDragCore(handler);
					if (!CanDrag) {
						// The drag loop still starts, but with no valid placement the controller
						// records no effect.
						CurrentEffects = DragDropEffects.None;
					}
				}
				// Packs the whole current selection under the type key that TryGetAppointments
				// reads.
				var dataObject = new global::System.Windows.DataObject(typeof(IEnumerable<AppointmentItem>), handler.AppointmentSelectionController.SelectedAppointments);
				CurrentEffects = handler.DoDragDrop(dataObject, AllowedEffects);
				InternalFinish(handler);
			} else {
				CanDrag = false;
				CurrentEffects = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Runs when external items first arrive. For appointments that are not new, the handler is
		/// shown Move so the existing items display as being moved.
		/// </summary>
		internal void StartExternalDrag(SchedulerMouseInputHandler handler, DragDropEffects startEffects) {
			UndoChanges = true;
			var currentHitInfo = handler.CurrentLayoutHitInfo;
			if (HasCellHitInfo(currentHitInfo) && AreEffectsValid(startEffects)) {
				if (!PrimaryViewModel.IsNewAppointment) {
					handler.UpdateAppointmentDragDropEffects(DragDropEffects.Move);
				}
				LayoutHitInfo = currentHitInfo;
				CurrentEffects = startEffects;
				// Snapping sets the pointer time to the hit cell start; otherwise it is read from
				// the handler, and a missing value fails the start.
				CanDrag = CanStartExternalDrag(handler);
				if (CanDrag) {
					handler.DisallowDataManipulation();
					handler.ShowDragResizeAppointments();
				} else {
					CurrentEffects = DragDropEffects.None;
				}
			} else {
				CanDrag = false;
				CurrentEffects = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Recomputes placement, resources and conflicts for the cell under the pointer. A failed
		/// check clears the preview and returns None.
		/// </summary>
		internal DragDropEffects InternalDragEnter(SchedulerMouseInputHandler handler, DragDropEffects currentEffects) {
			UndoChanges = true;
			HasDrop = false;
			LayoutHitInfo = handler.CurrentLayoutHitInfo;
			// Captured before CurrentEffects is overwritten, so the handler is told of a change
			// only when the effects actually changed.
			bool updateEffects = CurrentEffects != currentEffects;
			CurrentEffects = currentEffects;
			CanDrag = CanContinueInternalDrag(handler);
			CalculateConflicts(ViewModels);
			if (CanDrag) {
				if (updateEffects) {
					handler.UpdateAppointmentDragDropEffects(currentEffects);
				}
				handler.ShowDragResizeAppointments();
				return ActualEffects;
			} else {
				UndoChanges = true;
				AbortDragDrop(handler);
				return DragDropEffects.None;
			}
		}

		/// <summary>
		/// Skips all work when the pointer stays in an equal layout cell with the same effects,
		/// returning the last ActualEffects. CanDrag is then false only to mark that nothing was
		/// recomputed.
		/// </summary>
		internal DragDropEffects ContinueInternalDrag(SchedulerMouseInputHandler handler, DragDropEffects currentEffects) {
			UndoChanges = true;
			HasDrop = false;
			bool updateEffects = CurrentEffects != currentEffects;
			if (CheckEqualLayoutInfo(handler) == false || updateEffects) {
				CurrentEffects = currentEffects;
				LayoutHitInfo = handler.CurrentLayoutHitInfo;
				CanDrag = CanContinueInternalDrag(handler);
				CalculateConflicts(ViewModels);
				if (CanDrag) {
					if (updateEffects) {
						handler.UpdateAppointmentDragDropEffects(currentEffects);
					}
					handler.ShowDragResizeAppointments();
					return ActualEffects;
				} else {
					UndoChanges = true;
					AbortDragDrop(handler);
					return DragDropEffects.None;
				}
			} else {
				CanDrag = false;
				return ActualEffects;
			}
		}

		/// <summary>
		/// The external twin of ContinueInternalDrag. On a change it recomputes the pointer time,
		/// the resources and the event result; a failure clears the preview.
		/// </summary>
		internal DragDropEffects ContinueExternalDrag(SchedulerMouseInputHandler handler, DragDropEffects currentEffects) {
			UndoChanges = true;
			HasDrop = false;
			if (CurrentEffects == currentEffects && CheckEqualLayoutInfo(handler)) {
				CanDrag = false;
				return ActualEffects;
			}
			LayoutHitInfo = handler.CurrentLayoutHitInfo;
			CurrentEffects = currentEffects;
			// Short-circuit order counts: CalculateHitTime must set MouseHitTime before placement
			// reads it.
			CanDrag = AreEffectsValid(currentEffects)
				&& CalculateHitTime(handler)
				&& CanExternalDragCore(handler);
			if (CanDrag) {
				if (!PrimaryViewModel.IsNewAppointment) {
					handler.UpdateAppointmentDragDropEffects(currentEffects);
				}
				handler.ShowDragResizeAppointments();
				return ActualEffects;
			} else {
				AbortDragDrop(handler);
				return DragDropEffects.None;
			}
		}

		/// <summary>
		/// Marks that a drop happened. Invalid effects, a non-cell target or a fully conflicting
		/// drag leave UndoChanges true and remove the preview.
		/// </summary>
		internal void Drop(SchedulerMouseInputHandler handler, bool showContextMenu) {
			HasDrop = true;
			if (!AreEffectsValid(CurrentEffects) || !HasCellHitInfo(LayoutHitInfo) || HasAllConflicts) {
				UndoChanges = true;
				handler.ClearDragResizeAppointments();
				return;
			}
			if (showContextMenu) {
				// CanFinish false makes the InternalFinish that follows the drag loop return
				// early; together with UndoChanges false it is the only state in which
				// FinishForContextMenuClosed acts.
				UndoChanges = false;
				CanFinish = false;
				OpenContextMenu(handler);
			} else {
				CanFinish = true;
				// The AppointmentDrop event gets a last veto; a refusal clears the preview and
				// leaves the originals to be restored.
				if (!CanDropFromEvent(handler)) {
					UndoChanges = true;
					AbortDragDrop(handler);
					return;
				}
				UndoChanges = false;
			}
		}

		/// <summary>
		/// With UndoChanges set, a Move that ended outside this control with no Drop call deletes
		/// the source appointments if the handler permits, otherwise the original selection comes
		/// back. A completed drop selects the changed appointments and their cells.
		/// </summary>
		internal virtual void InternalFinish(SchedulerMouseInputHandler handler) {
			if (!CanFinish) {
				return;
			}
			if (UndoChanges) {
				var sourceAppointments = SourceAppointments;
				if (CurrentEffects == DragDropEffects.Move && !HasDrop && handler.CanDeleteAppointments(sourceAppointments.ToList())) {
					handler.RemoveAppointments(sourceAppointments);
				} else {
					handler.AppointmentSelectionController.SelectAppointments(sourceAppointments);
				}
			} else {
				if (CurrentEffects != DragDropEffects.None && HasDrop) {
					SelectChangedAppointmentsAndCells(handler);
				} else {
					handler.AppointmentSelectionController.SelectAppointments(SourceAppointments);
				}
			}
			handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			Clear(handler);
		}

		/// <summary>
		/// Selects the changed appointments only if a drop was accepted; otherwise it just resets.
		/// </summary>
		internal void ExternalFinish(SchedulerMouseInputHandler handler) {
			if (!CanFinish) return;
			if (!PrimaryViewModel.IsNewAppointment) {
				handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			}
			if (!UndoChanges) {
				handler.AppointmentSelectionController.SelectAppointments(ChangedAppointments);
			}
			Clear(handler);
		}

		/// <summary>
		/// Applies the effects chosen from a command, such as the drop context menu. Copy sets
		/// CopyAppointment on every view model before the edited appointments are forced. New
		/// external items get only their appointment selection; other drags also get their cells
		/// selected. Invalid effects just reset the handler's effects. Clear always runs.
		/// </summary>
		internal void FinishFromCommand(SchedulerMouseInputHandler handler, DragDropEffects dropEffects) {
			CanFinish = true;
			if (AreEffectsValid(dropEffects)) {
				CurrentEffects = dropEffects;
				if (dropEffects != DragDropEffects.None && CanDropFromEvent(handler)) {
					if (PrimaryViewModel.IsExternalDragDrop && PrimaryViewModel.IsNewAppointment) {
						ForceCalculateEditedAppointments(handler, dropEffects == DragDropEffects.Copy);
						handler.AppointmentSelectionController.SelectAppointments(ChangedAppointments);
					} else {
						handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
						ForceCalculateEditedAppointments(handler, dropEffects == DragDropEffects.Copy);
						SelectChangedAppointmentsAndCells(handler);
					}
				} else if (!PrimaryViewModel.IsExternalDragDrop) {
					// A rejected internal drop puts the original selection back; external items
					// have nothing to restore.
					handler.AppointmentSelectionController.SelectAppointments(SourceAppointments);
				}
			} else {
				handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			}
			Clear(handler);
		}

		/// <summary>
		/// Acts only in the state Drop leaves after opening the menu. After FinishFromCommand,
		/// Clear has set UndoChanges true again, so a later close returns here untouched.
		/// </summary>
		internal void FinishForContextMenuClosed(SchedulerMouseInputHandler handler) {
			if (CanFinish || UndoChanges || PrimaryViewModel.IsExternalDragDrop) {
				return;
			}
			handler.AppointmentSelectionController.SelectAppointments(SourceAppointments);
			handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
			Clear(handler);
		}

		/// <summary>
		/// Matches the view model whose edited appointment equals the given one: Move marks a
		/// conflicting one, None a free or unknown one.
		/// </summary>
		internal DragDropEffects GetDragDropEffects(AppointmentItem appointment) {
			var viewModel = ViewModels.Where(vm => vm.EditedAppointment == appointment).FirstOrDefault();
			if (viewModel == null || !viewModel.HasConflicts) {
				return DragDropEffects.None;
			}
			return DragDropEffects.Move;
		}

		/// <summary>
		/// Restores the original selection and clears the effects, but does not call Clear; the
		/// flags stay as they were.
		/// </summary>
		internal void QueryCancelDrag(SchedulerMouseInputHandler handler) {
			handler.AppointmentSelectionController.SelectAppointments(SourceAppointments);
			handler.UpdateAppointmentDragDropEffects(DragDropEffects.None);
		}

		internal virtual void OpenContextMenu(SchedulerMouseInputHandler handler) {
			handler.ClearDragResizeAppointments();
			handler.OpenAppointmentDragContextMenu();
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Fails when the pointer is not on a cell or the handler has no pointer time; on success
		/// MouseHitTime holds the new time.
		/// </summary>
		internal bool CalculateHitTime(SchedulerMouseInputHandler handler) {
			if (!HasCellHitInfo(handler.CurrentLayoutHitInfo)) {
				return false;
			}
			var mouseHitTime = handler.CreateDragMouseHitTime();
			if (!mouseHitTime.HasValue) {
				return false;
			}
			MouseHitTime = mouseHitTime.Value;
			return true;
		}

		/// <summary>
		/// Month view keeps the offset inside the day cell. Timeline either snaps to cell start
		/// plus offset or follows the pointer minus the delta. Day-style views with an all-day area
		/// switch between timed and all-day placement by hit type. The hit info must carry a view
		/// model.
		/// </summary>
		internal void ChangePrimaryViewModelTime(SchedulerMouseInputHandler handler) {
			var handlerHitInfo = handler.CurrentLayoutHitInfo;
			var viewType = handler.ActiveViewType;
			if (viewType == ViewType.MonthView) {
				// Month cells are whole days, so the offset keeps the time of day: a 14:30
				// appointment moved to the next day cell stays at 14:30.
				var start = handlerHitInfo.ViewModel.Interval.Start + PrimaryOffset;
				PrimaryViewModel.Start = start;
				PrimaryViewModel.End = start + PrimaryViewModel.Appointment.Duration;
				return;
			}
			var pressedAppointment = PrimaryViewModel.Appointment;
			if (viewType == ViewType.TimelineView) {
				var start = handler.SnapToCell
					? handlerHitInfo.ViewModel.Interval.Start + PrimaryOffset
					: MouseHitTime - PrimaryDelta;
				var end = start + pressedAppointment.Duration;
				PrimaryViewModel.Start = start;
				PrimaryViewModel.End = end;
				if (pressedAppointment.AllDay) {
					// All-day survives only if the new start falls at midnight and the length is
					// positive; an unsnapped move to 10:20 drops it.
					PrimaryViewModel.AllDay = end > start && start.TimeOfDay.Ticks == 0;
				}
				return;
			}
			var hitInterval = handlerHitInfo.ViewModel.Interval;
			// A timed appointment of 24 hours or more is treated like an all-day one for area
			// switching.
			bool pressedHasAllDayArea = pressedAppointment.AllDay
				|| pressedAppointment.Duration >= TimeSpan.FromDays(1);
			if (handler.ShowAllDayArea) {
				if (handlerHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
					if (pressedHasAllDayArea) {
						PrimaryViewModel.Start = hitInterval.Start + PrimaryOffset;
						PrimaryViewModel.End = PrimaryViewModel.Start + pressedAppointment.Duration;
					} else {
						// A timed appointment dropped on the all-day area starts at the day start
						// and keeps its length; a 30-minute item becomes a 30-minute all-day item.
						PrimaryViewModel.Start = hitInterval.Start;
						PrimaryViewModel.End = PrimaryViewModel.Start + pressedAppointment.Duration;
					}
					PrimaryViewModel.AllDay = true;
				} else {
					if (pressedHasAllDayArea) {
						if (handler.SnapToCell) {
							PrimaryViewModel.Start = hitInterval.Start;
							// An all-day-like appointment moved into the timed grid takes the
							// cell's length: onto a 30-minute 10:00 cell it becomes 10:00 to
							// 10:30.
							PrimaryViewModel.End = PrimaryViewModel.Start + hitInterval.Duration;
						} else {
							PrimaryViewModel.Start = MouseHitTime;
							PrimaryViewModel.End = PrimaryViewModel.Start + hitInterval.Duration;
						}
					} else {
						if (handler.SnapToCell) {
							PrimaryViewModel.Start = hitInterval.Start + PrimaryOffset;
							PrimaryViewModel.End = PrimaryViewModel.Start + pressedAppointment.Duration;
						} else {
							PrimaryViewModel.Start = MouseHitTime - PrimaryDelta;
							PrimaryViewModel.End = PrimaryViewModel.Start + pressedAppointment.Duration;
						}
					}
					PrimaryViewModel.AllDay = false;
				}
			} else {
				var start = handler.SnapToCell
					? hitInterval.Start + PrimaryOffset
					: MouseHitTime - PrimaryDelta;
				PrimaryViewModel.Start = start;
				PrimaryViewModel.End = start + pressedAppointment.Duration;
			}
		}

		/// <summary>
		/// Secondaries keep their original start distance from the pressed appointment. A pressed
		/// 9:00 and a secondary 11:30 give a 2:30 delta, so a primary moved to 14:00 puts the
		/// secondary at 16:30. The all-day area adds the special cases below.
		/// </summary>
		internal void ChangeSecondaryViewModelTime(SchedulerMouseInputHandler handler, AppointmentDragResizeViewModel secondaryViewModel) {
			var handlerHitInfo = handler.CurrentLayoutHitInfo;
			var viewType = handler.ActiveViewType;
			var pressedAppointment = PrimaryViewModel.Appointment;
			var secondaryAppointment = secondaryViewModel.Appointment;
			var delta = secondaryAppointment.Start - pressedAppointment.Start;
			if (viewType == ViewType.MonthView) {
				var start = PrimaryViewModel.Start + delta;
				secondaryViewModel.Start = start;
				secondaryViewModel.End = start + secondaryAppointment.Duration;
				return;
			}
			if (viewType == ViewType.TimelineView) {
				var start = PrimaryViewModel.Start + delta;
				var end = start + secondaryAppointment.Duration;
				secondaryViewModel.Start = start;
				secondaryViewModel.End = end;
				if (secondaryAppointment.AllDay) {
					secondaryViewModel.AllDay = end > start && start.TimeOfDay.Ticks == 0;
				}
				return;
			}
			var hitInterval = handlerHitInfo.ViewModel.Interval;
			bool pressedHasAllDayArea = pressedAppointment.AllDay
				|| pressedAppointment.Duration >= TimeSpan.FromDays(1);
			bool secondaryHasAllDayArea = secondaryAppointment.AllDay
				|| secondaryAppointment.Duration >= TimeSpan.FromDays(1);
			if (handler.ShowAllDayArea) {
				if (handlerHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
					if (pressedHasAllDayArea && !secondaryHasAllDayArea) {
						// Day compares only the day-of-month number; while it matches, the timed
						// secondary stays where it was instead of joining the all-day area.
						if (pressedAppointment.Start.Day == PrimaryViewModel.Start.Day) {
							secondaryViewModel.Start = secondaryAppointment.Start;
							secondaryViewModel.End = secondaryAppointment.End;
							secondaryViewModel.AllDay = false;
							return;
						}
					}
					secondaryViewModel.Start = PrimaryViewModel.Start + delta;
					secondaryViewModel.End = secondaryViewModel.Start + secondaryAppointment.Duration;
					secondaryViewModel.AllDay = true;
				} else {
					if (!pressedHasAllDayArea && secondaryHasAllDayArea) {
						// While the timed primary has not moved, the all-day secondary keeps its
						// original place; once it moves, the secondary takes the hit cell length.
						if (pressedAppointment.Start == PrimaryViewModel.Start) {
							secondaryViewModel.Start = secondaryAppointment.Start;
							secondaryViewModel.End = secondaryAppointment.End;
							secondaryViewModel.AllDay = true;
							return;
						}
						secondaryViewModel.Start = PrimaryViewModel.Start + delta;
						secondaryViewModel.End = secondaryViewModel.Start + hitInterval.Duration;
						secondaryViewModel.AllDay = false;
						return;
					}
					if (pressedHasAllDayArea && secondaryHasAllDayArea) {
						secondaryViewModel.Start = PrimaryViewModel.Start + delta;
						// Both all-day-like: the secondary copies the primary's new length, which
						// may be a cell length rather than its own.
						secondaryViewModel.End = secondaryViewModel.Start + (PrimaryViewModel.End - PrimaryViewModel.Start);
						secondaryViewModel.AllDay = false;
						return;
					}
					secondaryViewModel.Start = PrimaryViewModel.Start + delta;
					secondaryViewModel.End = secondaryViewModel.Start + secondaryAppointment.Duration;
					secondaryViewModel.AllDay = false;
				}
			} else {
				secondaryViewModel.Start = PrimaryViewModel.Start + delta;
				secondaryViewModel.End = secondaryViewModel.Start + secondaryAppointment.Duration;
			}
		}

		/// <summary>
		/// Builds the full list of edited appointments first, since each view model checks its
		/// conflicts against all of them.
		/// </summary>
		void CalculateConflicts(IEnumerable<AppointmentDragResizeViewModel> viewModels) {
			var dragAppointments = viewModels.Select(vm => vm.EditedAppointment).ToList();
			foreach (var viewModel in viewModels) {
				viewModel.CalculateConflicts(dragAppointments);
			}
		}

		/// <summary>
		/// Snapping fixes the pointer time to the cell start; with zero offsets an external item
		/// then starts exactly at the cell, and otherwise exactly at the pointer time.
		/// </summary>
		bool CanStartExternalDrag(SchedulerMouseInputHandler handler) {
			if (handler.SnapToCell) {
				MouseHitTime = handler.CurrentLayoutHitInfo.ViewModel.Interval.Start;
				return CanExternalDragCore(handler);
			}
			var mouseHitTime = handler.CreateDragMouseHitTime();
			if (mouseHitTime.HasValue) {
				MouseHitTime = mouseHitTime.Value;
				return CanExternalDragCore(handler);
			}
			return false;
		}

		void AbortDragDrop(SchedulerMouseInputHandler handler) {
			handler.ClearDragResizeAppointments();
			CurrentEffects = DragDropEffects.None;
		}

		/// <summary>
		/// Decides whether a move can be skipped. Timeline without snapping never counts as equal,
		/// since the pointer time changes within a cell; with snapping it compares interval and
		/// resource identity. Month compares the hit element; other views need snapping and the
		/// same element.
		/// </summary>
		bool CheckEqualLayoutInfo(SchedulerMouseInputHandler handler) {
			var hitInfo2 = handler.CurrentLayoutHitInfo;
			if (LayoutHitInfo == null || hitInfo2 == null) {
				return false;
			}
			var viewType = handler.ActiveViewType;
			if (viewType == ViewType.TimelineView) {
				if (!handler.SnapToCell) {
					return false;
				}
				var viewModel1 = LayoutHitInfo.ViewModel;
				var viewModel2 = hitInfo2.ViewModel;
				return viewModel1.Interval == viewModel2.Interval && ReferenceEquals(viewModel1.Resource, viewModel2.Resource);
			}
			if (viewType == ViewType.MonthView) {
				if (LayoutHitInfo.Element != hitInfo2.Element) return false;
				return true;
			}
			if (!handler.SnapToCell || LayoutHitInfo.Element != hitInfo2.Element) {
				return false;
			}
			return true;
		}

		bool AreEffectsValid(DragDropEffects effects) {
			return AreEffectsValid(effects, AllowedEffects);
		}

		/// <summary>
		/// Resource rules for the pressed appointment. Ungrouped views or resource-less items move
		/// in time only. Returning to the pressed resource restores the source resources. A
		/// single-resource item is reassigned if drag between resources is allowed. Multi-resource
		/// items either shift as a set when distance is kept, stay when they already hold the
		/// target, or are reassigned to the target alone.
		/// </summary>
		bool CalculateInternalPrimaryViewModel(SchedulerMouseInputHandler handler) {
			if (handler.GroupType == SchedulerGroupType.None || PrimaryViewModel.Appointment.HasEmptyResource()) {
				return CalculatePrimaryViewModel(handler);
			}
			var targetResource = LayoutHitInfo.ViewModel.Resource;
			if (PressedResource.Equals(targetResource)) {
				PrimaryViewModel.InitResources();
				return CalculatePrimaryViewModel(handler);
			}
			if (!PrimaryViewModel.HasSeveralSourceResources) {
				if (!PrimaryViewModel.AllowAppointmentDragBetweenResources) {
					return false;
				}
				PrimaryViewModel.ChangeResource(targetResource);
				return CalculatePrimaryViewModel(handler);
			}
			if (handler.KeepResourceDistanceOnAppointmentDrag) {
				if (!PrimaryViewModel.AllowAppointmentDragBetweenResources) {
					return false;
				}
				var distanceResources = handler.CreateDragHitResources(PrimaryViewModel.GetSourceResources(), PressedResource, targetResource);
				PrimaryViewModel.ChangeResources(distanceResources);
				return CalculatePrimaryViewModel(handler);
			}
			if (PrimaryViewModel.Appointment.ResourceIds.Contains(targetResource.Id)) {
				PrimaryViewModel.InitResources();
				return CalculatePrimaryViewModel(handler);
			}
			if (!PrimaryViewModel.AllowAppointmentDragBetweenResources) {
				return false;
			}
			PrimaryViewModel.ChangeResource(targetResource);
			return CalculatePrimaryViewModel(handler);
		}

		/// <summary>
		/// Stops at the first secondary that fails; those already computed keep their new values.
		/// </summary>
		bool CalculateInternalSecondaryViewModels(SchedulerMouseInputHandler handler) {
			if (ViewModels == null) {
				return true;
			}
			bool copyAppointment = CurrentEffects == DragDropEffects.Copy;
			if (handler.GroupType == SchedulerGroupType.None) {
				foreach (var vm in ViewModels.Skip(1)) {
					if (!CalculateSecondaryViewModel(handler, vm, copyAppointment)) {
						return false;
					}
				}
				return true;
			}
			var targetResource = LayoutHitInfo.ViewModel.Resource;
			if (handler.KeepResourceDistanceOnAppointmentDrag) {
				foreach (var vm in ViewModels.Skip(1)) {
					if (!CreateInternalSecondaryResourcesOnKeepDistance(handler, vm, targetResource) ||
						!CalculateSecondaryViewModel(handler, vm, copyAppointment)) {
						return false;
					}
				}
				return true;
			}
			foreach (var vm in ViewModels.Skip(1)) {
				if (!CreateInternalSecondaryResourcesFromLayout(vm, targetResource) ||
					!CalculateSecondaryViewModel(handler, vm, copyAppointment)) {
					return false;
				}
			}
			return true;
		}

		bool CalculateExternalPrimaryViewModel(SchedulerMouseInputHandler handler) {
			if (handler.GroupType == SchedulerGroupType.None) {
				return CalculatePrimaryViewModel(handler);
			}
			PrimaryViewModel.ChangeResource(LayoutHitInfo.ViewModel.Resource);
			return CalculatePrimaryViewModel(handler);
		}

		/// <summary>
		/// Ungrouped views give every secondary the empty resource; grouped views move them all to
		/// the hit resource with no further checks.
		/// </summary>
		bool CalculateExternalSecondaryViewModels(SchedulerMouseInputHandler handler) {
			if (ViewModels == null) {
				return true;
			}
			var targetResource = handler.GroupType == SchedulerGroupType.None
				? ResourceItemEmpty.Resource : LayoutHitInfo.ViewModel.Resource;
			bool copyAppointment = CurrentEffects == DragDropEffects.Copy;
			foreach (var vm in ViewModels.Skip(1)) {
				vm.ChangeResource(targetResource);
				if (!CalculateSecondaryViewModel(handler, vm, copyAppointment)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Forces a final calculation of every edited appointment with the chosen copy mode, then
		/// refreshes conflicts.
		/// </summary>
		void ForceCalculateEditedAppointments(SchedulerMouseInputHandler handler, bool copyAppointment) {
			foreach (var vm in ViewModels) {
				vm.CopyAppointment = copyAppointment;
				vm.ForceCalculateEditedAppointment();
			}
			CalculateConflicts(ViewModels);
		}

		void SelectChangedAppointmentsAndCells(SchedulerMouseInputHandler handler) {
			if (ShouldSelectCellsFromLayout(handler)) {
				SelectChangedAppointmentsAndCellsFromCellSelection(handler);
			} else {
				SelectChangedAppointmentsAndCellsCore(handler);
			}
		}

		#region CalculateHelpers
		/// <summary>
		/// Keeps the source resources when the target is the pressed resource or already one of the
		/// item's resources; otherwise it reassigns only if drag between resources is allowed.
		/// </summary>
		bool CreateInternalSecondaryResourcesFromLayout(AppointmentDragResizeViewModel viewModel, ResourceItem layoutResource) {
			if (viewModel.Appointment.HasEmptyResource()) {
				return true;
			}
			if (PressedResource.Equals(layoutResource) || viewModel.Appointment.ResourceIds.Contains(layoutResource.Id)) {
				viewModel.InitResources();
				return true;
			}
			if (!viewModel.AllowAppointmentDragBetweenResources) {
				return false;
			}
			viewModel.ChangeResource(layoutResource);
			return true;
		}

		/// <summary>
		/// Shifts each secondary's resources by the same distance as the pressed one moved, through
		/// the handler's resource mapping.
		/// </summary>
		bool CreateInternalSecondaryResourcesOnKeepDistance(SchedulerMouseInputHandler handler, AppointmentDragResizeViewModel viewModel, ResourceItem layoutResource) {
			if (viewModel.Appointment.HasEmptyResource()) {
				return true;
			}
			if (PressedResource.Equals(layoutResource)) {
				viewModel.InitResources();
				return true;
			}
			if (!viewModel.AllowAppointmentDragBetweenResources) {
				return false;
			}
			if (viewModel.HasSeveralSourceResources) {
				var distanceResources = handler.CreateDragHitResources(viewModel.GetSourceResources(), PressedResource, layoutResource);
				viewModel.ChangeResources(distanceResources);
			} else {
				var distanceResource = handler.CreateDragHitResource(viewModel.SourceResource, PressedResource, layoutResource);
				viewModel.ChangeResource(distanceResource);
			}
			return true;
		}

		bool CalculatePrimaryViewModel(SchedulerMouseInputHandler handler) {
			ChangePrimaryViewModelTime(handler);
			// Placement runs before the edited appointment is built, since
			// TryCalculateEditedAppointment works from the new Start and End.
			return CalculateEditedAppointment(PrimaryViewModel, CurrentEffects == DragDropEffects.Copy);
		}

		bool CalculateSecondaryViewModel(SchedulerMouseInputHandler handler, AppointmentDragResizeViewModel secondaryViewModel, bool copyAppointment) {
			ChangeSecondaryViewModelTime(handler, secondaryViewModel);
			return CalculateEditedAppointment(secondaryViewModel, copyAppointment);
		}

		bool CalculateEditedAppointment(AppointmentDragResizeViewModel viewModel, bool copyAppointment) {
			viewModel.CopyAppointment = copyAppointment;
			return viewModel.TryCalculateEditedAppointment();
		}
		#endregion

		#region CreateHelpers
		/// <summary>
		/// Secondaries come from the current selection minus the pressed item, compared by
		/// reference; a selection of one or none gives null.
		/// </summary>
		IEnumerable<AppointmentDragResizeViewModel> CreateInternalSecondaryViewModels(SchedulerMouseInputHandler handler, AppointmentItem pressedAppointment) {
			var appointments = handler.AppointmentSelectionController.SelectedAppointments;
			if (appointments == null || appointments.Count <= 1) {
				return null;
			}
			var appointmentsWithoutPressed = appointments.Where(a => !object.ReferenceEquals(pressedAppointment, a));
			if (handler.KeepResourceDistanceOnAppointmentDrag || handler.GroupType == SchedulerGroupType.None) {
				if (appointmentsWithoutPressed == null) {
					return null;
				}
				var secondaryViewModels = new List<AppointmentDragResizeViewModel>();
				foreach (var secondaryAppointment in appointmentsWithoutPressed) {
					secondaryViewModels.Add(handler.CreateDragResizeViewModel(secondaryAppointment));
				}
				return (secondaryViewModels.Count != 0) ? secondaryViewModels : null;
			} else {
				var layoutResource = LayoutHitInfo.ViewModel.Resource;
				var secondaryViewModels = new List<AppointmentDragResizeViewModel>();
				foreach (var secondaryAppointment in appointmentsWithoutPressed) {
					var viewModel = handler.CreateDragResizeViewModel(secondaryAppointment);
					// Grouped without kept distance: a secondary with a real resource outside the
					// hit resource is pointed at it up front.
					if (!viewModel.Resource.Id.Equals(ResourceItemEmpty.Id) && !viewModel.Resources.Contains(layoutResource)) {
						viewModel.Resource = layoutResource;
					}
					secondaryViewModels.Add(viewModel);
				}
				return secondaryViewModels;
			}
		}

		IEnumerable<AppointmentDragResizeViewModel> CreateExternalSecondaryViewModels(SchedulerMouseInputHandler handler, IEnumerable<AppointmentItem> appointments) {
			if (appointments == null) {
				return null;
			}
			var secondaryViewModels = new List<AppointmentDragResizeViewModel>();
			foreach (var secondaryAppointment in appointments) {
				var viewModel = handler.CreateDragResizeViewModel(secondaryAppointment);
				viewModel.IsExternalDragDrop = true;
				secondaryViewModels.Add(viewModel);
			}
			return (secondaryViewModels.Count != 0) ? secondaryViewModels : null;
		}
		#endregion

		#region SelectHelpers
		/// <summary>
		/// Does nothing while the primary conflicts. Otherwise it replaces the appointment
		/// selection with the non-conflicting changed appointments and builds a cell selection
		/// starting at the primary's interval and resource, extended by each secondary's interval.
		/// </summary>
		void SelectChangedAppointmentsAndCellsCore(SchedulerMouseInputHandler handler) {
			if (PrimaryViewModel.HasConflicts) {
				return;
			}
			var appointments = handler.AppointmentSelectionController.SelectedAppointments;
			appointments.Clear();
			var cellSelectionController = handler.CellSelectionController;
			var primaryAppointment = PrimaryViewModel.GetChangedAppointment();
			appointments.Add(primaryAppointment);
			var interval = primaryAppointment.Interval;
			if (interval != DateTimeRange.Empty) {
				cellSelectionController.SetSelection(interval, PrimaryViewModel.Resource);
			}
			foreach (var vm in ViewModels.Skip(1)) {
				if (!vm.HasConflicts) {
					var appointment = vm.GetChangedAppointment();
					appointments.Add(appointment);
					var appointmentInterval = appointment.Interval;
					if (appointmentInterval != DateTimeRange.Empty) {
						cellSelectionController.ContinueSelection(appointmentInterval, false);
					}
				}
			}
		}

		/// <summary>
		/// Used for month view and the all-day area: every added appointment extends the cell
		/// selection by the hit cell's own interval, not by its appointment interval.
		/// </summary>
		void SelectChangedAppointmentsAndCellsFromCellSelection(SchedulerMouseInputHandler handler) {
			var selectableInterval = LayoutHitInfo.ViewModel;
			if (selectableInterval == null || selectableInterval is EmptySelectableInterval) {
				return;
			}
			var selectedInterval = selectableInterval.Interval;
			if (selectedInterval.IsEmpty || !selectedInterval.IsValid) {
				return;
			}
			var appointments = handler.AppointmentSelectionController.SelectedAppointments;
			appointments.Clear();
			var selectedResource = selectableInterval.Resource;
			var cellSelectionController = handler.CellSelectionController;
			appointments.Add(PrimaryViewModel.GetChangedAppointment());
			cellSelectionController.SetSelection(selectedInterval, selectedResource);
			foreach (var vm in ViewModels.Skip(1)) {
				if (!vm.HasConflicts) {
					appointments.Add(vm.GetChangedAppointment());
					cellSelectionController.ContinueSelection(selectedInterval, false);
				}
			}
		}
		#endregion

		#region CanEventHelpers
		bool CanContinueInternalDrag(SchedulerMouseInputHandler handler) {
			return AreEffectsValid(CurrentEffects)
				&& CalculateHitTime(handler)
				&& CanInternalDragCore(handler);
		}

		/// <summary>
		/// Primary before secondaries, since secondary placement reads PrimaryViewModel.Start; the
		/// event comes last so handlers see the computed positions.
		/// </summary>
		bool CanInternalDragCore(SchedulerMouseInputHandler handler) {
			return CalculateInternalPrimaryViewModel(handler)
				&& CalculateInternalSecondaryViewModels(handler)
				&& CanDragFromEvent(handler);
		}

		bool CanExternalDragCore(SchedulerMouseInputHandler handler) {
			return CalculateExternalPrimaryViewModel(handler)
				&& CalculateExternalSecondaryViewModels(handler)
				&& CanDragFromEvent(handler);
		}

		/// <summary>
		/// Raises AppointmentDrag with the current positions; the handler's Allow value decides
		/// whether the drag may go on.
		/// </summary>
		bool CanDragFromEvent(SchedulerMouseInputHandler handler) {
			var args = CreateDragDropArgs();
			handler.Scheduler.RaiseAppointmentDrag(args);
			UpdateViewModelsAfterEvent(args);
			return args.Allow;
		}

		bool CanDropFromEvent(SchedulerMouseInputHandler handler) {
			var args = CreateDragDropArgs();
			handler.Scheduler.RaiseAppointmentDrop(args);
			UpdateViewModelsAfterEvent(args);
			return args.Allow;
		}

		void UpdateViewModelsAfterEvent(AppointmentItemDragDropEventArgs args) {
			foreach (var viewModel in args.ViewModels) {
				// Copies the compatibility setting onto each view model after the event, so
				// handler changes cannot alter it.
				viewModel.ConvertOccurrenceToNormalWhenResourceChanged = CompatibilitySettings.ConvertOccurrenceToNormalWhenDragBetweenResources;
			}
		}

		AppointmentItemDragDropEventArgs CreateDragDropArgs() {
			// The list is copied, so the event sees the set of view models as it was when raised.
			var nonReadOnlyViewModels = new ReadOnlyCollection<AppointmentDragResizeViewModel>(ViewModels.ToList());
			var viewModel = LayoutHitInfo.ViewModel;
			return new AppointmentItemDragDropEventArgs(
				nonReadOnlyViewModels, viewModel.Interval, viewModel.Resource,
				PrimaryViewModel.IsExternalDragDrop, PrimaryViewModel.CopyAppointment);
		}
		#endregion

		/// <summary>
		/// Resets the flags to their idle state, so any later finish call returns at once, detaches
		/// from the handler, stops scrolling, closes the in-place editor, re-enables data edits and
		/// drops the cache. ViewModels are kept.
		/// </summary>
		void Clear(SchedulerMouseInputHandler handler) {
			CanDrag = false;
			CanFinish = false;
			HasDrop = false;
			UndoChanges = true;
			handler.LegacyDragController = null;
			handler.StopScroll();
			handler.ClearDragResizeAppointments();
			handler.InplaceEditorController.Close();
			handler.AllowDataManipulation();
			handler.ClearDragResizeCache();
		}

		bool ShouldSelectCellsFromLayout(SchedulerMouseInputHandler handler) {
			// True for month view, and for the all-day area in other non-timeline views.
			var viewType = handler.ActiveViewType;
			return viewType != ViewType.TimelineView &&
				(viewType == ViewType.MonthView || LayoutHitInfo.HitTestType == SchedulerHitTestType.AllDayArea);
		}
		#endregion
	}
}
