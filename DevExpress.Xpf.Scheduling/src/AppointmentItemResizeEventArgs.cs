/*
 * Describes one step of resizing an appointment: the drag view model, which side moves, the time
 * range and resource under the pointer, and the resize state. Handlers veto the step by setting
 * Allow to false.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class AppointmentItemResizeEventArgs : EventArgs {
		ResizedSide resizedSide;
		AppointmentDragResizeViewModel viewModel;
		DateTimeRange hitInterval;
		ResourceItem hitResource;
		ResizeState state;
		/// <summary>
		/// Starts true, so resizing proceeds unless a handler vetoes it.
		/// </summary>
		bool allow = true;
		public AppointmentItemResizeEventArgs(AppointmentDragResizeViewModel viewModel, DateTimeRange hitInterval, ResourceItem hitResource, ResizedSide resizedSide, ResizeState state) {
			// Only viewModel and hitResource are checked for null. The side, interval and state
			// are stored as given.
			if(viewModel == null)
				Exceptions.ThrowArgumentException("viewModel", viewModel);
			if(hitResource == null)
				Exceptions.ThrowArgumentException("hitResource", hitResource);
			this.viewModel = viewModel;
			this.hitInterval = hitInterval;
			this.hitResource = hitResource;
			this.resizedSide = resizedSide;
			this.state = state;
		}
		public ResizedSide ResizedSide { get { return resizedSide; } }
		public bool Allow { get { return allow; } set { allow = value; } }
		public AppointmentDragResizeViewModel ViewModel { get { return viewModel; } }
		public DateTimeRange HitInterval { get { return hitInterval; } }
		public ResourceItem HitResource { get { return hitResource; } }
		public ResizeState State { get { return state; } }
	}
}
