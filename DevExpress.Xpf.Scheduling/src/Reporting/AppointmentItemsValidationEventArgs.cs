/*
 * Carries the appointments, resources and date range being checked to a validation event handler.
 * It holds the caller's list instances rather than copies, so the handler sees the caller's
 * collections.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public class AppointmentItemsValidationEventArgs : EventArgs {
		IList<AppointmentItem> appointments;
		DateTimeRange dateTimeRange;
		IList<ResourceItem> resources;
		public IList<AppointmentItem> Appointments { get { return appointments; } }
		public DateTimeRange DateTimeRange { get { return dateTimeRange; } }
		public IList<ResourceItem> Resources { get { return resources; } }
		public AppointmentItemsValidationEventArgs(IList<AppointmentItem> appointments, DateTimeRange interval, IList<ResourceItem> resources) {
			this.appointments = appointments;
			this.resources = resources;
			this.dateTimeRange = interval;
		}
	}
}
