/*
 * Gathers the SchedulerControl members that raise its events: clipboard, drag-and-drop, resize,
 * filtering, and appointment add, remove, restore and edit notifications. Most raisers hand their
 * args to RaiseEvent, while the two filter raisers call their CLR event delegates directly, so
 * those do nothing when no handler is attached. Each raiser is protected internal and virtual, so
 * code in the assembly can trigger it and subclasses can override it. Two static members also live
 * here: a settable AllowInfiniteSize flag and UseClassicStyle, which is read from the global
 * compatibility settings.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Markup;

using DevExpress.Xpf.Scheduling;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Xpf.Core.Native;
using DevExpress.XtraScheduler.Xml;

namespace DevExpress.Xpf.Scheduling {
	#region SchedulerControl
	public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, IAppointmentFlyoutProvider {
		#region static
		/// <summary>
		/// Static, so one value is shared by every SchedulerControl instead of being set per
		/// instance.
		/// </summary>
		public static bool AllowInfiniteSize {
			get;
			set;
		}

#pragma warning disable 618, 612
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool UseClassicStyle => DevExpress.Xpf.Core.CompatibilitySettings.SchedulerAppearanceStyle == Core.SchedulerAppearanceStyle.Classic;
#pragma warning restore 618, 612
		#endregion

		/// <summary>
		/// The caller keeps the same args object it passed in, so it can read back whatever
		/// handlers set on it once RaiseEvent returns.
		/// </summary>
		protected internal virtual void RaiseCopyingToClipboard(SchedulerCopyingToClipboardEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaisePastingFromClipboard(SchedulerPastingFromClipboardEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseCustomAllowPastingFromClipboard(CustomAllowPastingFromClipboardEventArgs e) {
			RaiseEvent(e);
		}
		#region Drag&Drop

		/// <summary>
		/// Each drag raiser only forwards its args to RaiseEvent, and whatever a handler sets is
		/// acted on by the caller, not here.
		/// </summary>
		protected internal virtual void RaiseStartAppointmentDrag(StartAppointmentDragEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseQueryContinueAppointmentDrag(QueryContinueAppointmentDragEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseDragAppointmentOver(DragAppointmentOverEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseGiveAppointmentDragFeedback(GiveAppointmentDragFeedbackEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseDropAppointment(DropAppointmentEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseCompleteAppointmentDragDrop(CompleteAppointmentDragDropEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseStartAppointmentDragFromOutside(StartAppointmentDragFromOutsideEventArgs e) {
			RaiseEvent(e);
		}
		#endregion

		#region Resize
		protected internal virtual void RaiseStartAppointmentResize(StartAppointmentResizeEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseQueryContinueAppointmentResize(QueryContinueAppointmentResizeEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseResizeAppointmentOver(ResizeAppointmentOverEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseCommitAppointmentResize(CommitAppointmentResizeEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseCompleteAppointmentResize(CompleteAppointmentResizeEventArgs e) {
			RaiseEvent(e);
		}
		#endregion

		#region Filtering

		/// <summary>
		/// Unlike the other raisers, this invokes the CLR event directly rather than calling
		/// RaiseEvent. With no subscriber, the null-conditional call is skipped and e keeps the
		/// state the caller gave it.
		/// </summary>
		protected internal virtual void RaiseFilterAppointment(FilterAppointmentEventArgs e) {
			FilterAppointment?.Invoke(this, e);
		}

		protected internal virtual void RaiseFilterTimeRegion(FilterTimeRegionEventArgs e) {
			FilterTimeRegion?.Invoke(this, e);
		}
		#endregion
		/// <summary>
		/// The raisers for adding, removing, restoring and editing only forward their args, and
		/// none of them checks handler results itself.
		/// </summary>
		protected internal virtual void RaiseAppointmentAdding(AppointmentAddingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseAppointmentAdded(AppointmentAddedEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseAppointmentRemoving(AppointmentRemovingEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseAppointmentRemoved(AppointmentRemovedEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseAppointmentRestoring(AppointmentRestoringEventArgs e) {
			RaiseEvent(e);
		}
		protected internal virtual void RaiseAppointmentRestored(AppointmentRestoredEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseAppointmentEditing(AppointmentEditingEventArgs e) {
			RaiseEvent(e);
		}

		protected internal virtual void RaiseAppointmentEdited(AppointmentEditedEventArgs e) {
			RaiseEvent(e);
		}
	}
    #endregion
}
