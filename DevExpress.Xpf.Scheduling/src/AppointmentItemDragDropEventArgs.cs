/*
 * Describes a pending drop of dragged appointments: their drag view models, the time range and
 * resource under the pointer, and the external and copy flags. A handler rejects the drop by
 * clearing Allow.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
	public class AppointmentItemDragDropEventArgs : EventArgs {
		IList<AppointmentDragResizeViewModel> viewModels;
		DateTimeRange hitInterval;
		ResourceItem hitResource;
		bool isExternalDragDrop;
		bool copyEffect;
		/// <summary>
		/// Starts true, so the drop goes ahead unless a handler sets Allow to false.
		/// </summary>
		bool allow = true;
		public AppointmentItemDragDropEventArgs(IList<AppointmentDragResizeViewModel> viewModels, DateTimeRange hitInterval, ResourceItem hitResource, bool isExternalDragDrop, bool copyEffect) {
			// A null view model list or a null hit resource is rejected here. The interval and
			// both flags are stored as given.
			if(viewModels == null)
				Exceptions.ThrowArgumentException("viewModels", viewModels);
			if(hitResource == null)
				Exceptions.ThrowArgumentException("hitResource", hitResource);
			this.viewModels = viewModels;
			this.hitInterval = hitInterval;
			this.hitResource = hitResource;
			this.isExternalDragDrop = isExternalDragDrop;
			this.copyEffect = copyEffect;
		}
		public bool Allow { get { return allow; } set { allow = value; } }
		public IList<AppointmentDragResizeViewModel> ViewModels { get { return viewModels; } }
		public DateTimeRange HitInterval { get { return hitInterval; } }
		public ResourceItem HitResource { get { return hitResource; } }
		public bool IsExternalDragDrop { get { return isExternalDragDrop; } }
		public bool CopyEffect { get { return copyEffect; } }
	}
}
