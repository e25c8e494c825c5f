/*
 * Base for states of the scheduler's mouse input handler. Each state overrides only the event
 * hooks it needs, and the handler is passed into every call. Every hook does nothing by default,
 * except Finish, which marks the state finished, and the two popup menu hooks, which return fixed
 * values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace DevExpress.Xpf.Scheduling.Input {
	abstract class SchedulerMouseInputState {
		public bool IsFinished { get; private set; }
		public virtual void OnCancelState(SchedulerMouseInputHandler handler) {}
		public virtual void OnMouseMove(SchedulerMouseInputHandler handler, MouseEventArgs e) { }
		public virtual void OnMouseDown(SchedulerMouseInputHandler handler, MouseEventArgs e) { }
		public virtual void OnMouseUp(SchedulerMouseInputHandler handler, MouseEventArgs e) { }
		public virtual void OnMouseDoubleClick(SchedulerMouseInputHandler handler, MouseEventArgs e) { }
		public virtual void OnMouseTripleClick(SchedulerMouseInputHandler handler, MouseEventArgs e) { }
		public virtual void OnMouseWheelScroll(SchedulerMouseInputHandler handler, MouseWheelEventArgs e) { }
		public virtual void OnLongMouseDown(SchedulerMouseInputHandler handler) { }
		public virtual void OnDragEnter(SchedulerMouseInputHandler handler, DragEventArgs e) { }
		public virtual void OnDragOver(SchedulerMouseInputHandler handler, DragEventArgs e) { }
		public virtual void OnDragDrop(SchedulerMouseInputHandler handler, DragEventArgs e) { }
		public virtual void OnDragLeave(SchedulerMouseInputHandler handler, DragEventArgs e) { }
		public virtual void OnGiveFeedback(SchedulerMouseInputHandler handler, GiveFeedbackEventArgs e) { }
		public virtual void OnMouseCaptureChanged(SchedulerMouseInputHandler handler) { }
		public virtual void Start(SchedulerMouseInputHandler handler) {}	
		/// <summary>
		/// IsFinished has a private setter, so an override must call this base method for the state
		/// to report itself finished.
		/// </summary>
		public virtual void Finish(SchedulerMouseInputHandler handler) {
			IsFinished = true;
		}
		public virtual void OnQueryContinueDrag(SchedulerMouseInputHandler handler, QueryContinueDragEventArgs e) { }
		/// <summary>
		/// Returns false unless a state overrides it; OnPopupMenuShowing below defaults to true
		/// instead.
		/// </summary>
		public virtual bool OnPopupMenu(SchedulerMouseInputHandler handler, MouseEventArgs e) {
			return false;
		}
		public virtual bool OnPopupMenuShowing(SchedulerMouseInputHandler handler) {
			return true;
		}
	}
}
