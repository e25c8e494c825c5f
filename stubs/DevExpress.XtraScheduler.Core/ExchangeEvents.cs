// Stand-in for the scheduler model's exchange events (DevExpress.XtraScheduler, outside code that no registry
// serves), written from 014's callers: what importers, exporters and synchronizers report per appointment.
using System;
using System.ComponentModel;

namespace DevExpress.XtraScheduler {
	public enum SynchronizeOperation { Create, Replace, Delete }

	public class ExchangeExceptionEventArgs : EventArgs {
		public ExchangeExceptionEventArgs(Exception originalException) { OriginalException = originalException; }
		public Exception OriginalException { get; }
		/// <summary>Set by a handler that dealt with the exception, so that it is not thrown.</summary>
		public bool Handled { get; set; }
	}
	public delegate void ExchangeExceptionEventHandler(object sender, ExchangeExceptionEventArgs e);

	public class AppointmentEventArgs : EventArgs {
		public AppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
		public Appointment Appointment { get; }
	}
	public class AppointmentCancelEventArgs : AppointmentEventArgs {
		public AppointmentCancelEventArgs(Appointment appointment) : base(appointment) { }
		public bool Cancel { get; set; }
	}
	/// <summary>The id an appointment has in the other calendar.</summary>
	public class ExchangeAppointmentEventArgs : AppointmentEventArgs {
		public ExchangeAppointmentEventArgs(Appointment appointment) : base(appointment) { }
		public object Id { get; set; }
	}
	public delegate void ExchangeAppointmentEventHandler(object sender, ExchangeAppointmentEventArgs e);
	public class AppointmentSynchronizingEventArgs : AppointmentCancelEventArgs {
		public AppointmentSynchronizingEventArgs(Appointment appointment, SynchronizeOperation operation) : base(appointment) { Operation = operation; }
		public SynchronizeOperation Operation { get; set; }
	}
	public delegate void AppointmentSynchronizingEventHandler(object sender, AppointmentSynchronizingEventArgs e);
	public class AppointmentSynchronizedEventArgs : AppointmentEventArgs {
		public AppointmentSynchronizedEventArgs(Appointment appointment) : base(appointment) { }
	}
	public delegate void AppointmentSynchronizedEventHandler(object sender, AppointmentSynchronizedEventArgs e);
	public class AppointmentImportingEventArgs : AppointmentCancelEventArgs {
		public AppointmentImportingEventArgs(Appointment appointment) : base(appointment) { }
	}
	public delegate void AppointmentImportingEventHandler(object sender, AppointmentImportingEventArgs e);
	public class AppointmentImportedEventArgs : AppointmentEventArgs {
		public AppointmentImportedEventArgs(Appointment appointment) : base(appointment) { }
	}
	public delegate void AppointmentImportedEventHandler(object sender, AppointmentImportedEventArgs e);
	public class AppointmentExportingEventArgs : AppointmentCancelEventArgs {
		public AppointmentExportingEventArgs(Appointment appointment) : base(appointment) { }
	}
	public delegate void AppointmentExportingEventHandler(object sender, AppointmentExportingEventArgs e);
	public class AppointmentExportedEventArgs : AppointmentEventArgs {
		public AppointmentExportedEventArgs(Appointment appointment) : base(appointment) { }
	}
	public delegate void AppointmentExportedEventHandler(object sender, AppointmentExportedEventArgs e);
}
