// Stand-in for the scheduler model's printing side (DevExpress.XtraScheduler and .Reporting, outside code that no
// registry serves), written from 014's callers: what a print adapter tells the report engine (interval, work time,
// first day of week, time zone, resource colours, time scales, per-report options). The report engine itself, a
// renderer, is not part of this stand-in.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.XtraScheduler.Native;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DevExpress.Xpf.Scheduling")]

namespace DevExpress.XtraScheduler {
	/// <summary>Converts between a scheduler's operation time and other zones, through its engine.</summary>
	public class TimeZoneHelper {
		public TimeZoneHelper(TimeZoneEngine engine) { Engine = engine; StorageTimeZoneEngine = engine; }
		public TimeZoneEngine Engine { get; }
		/// <summary>The engine of the zone the appointments are stored in.</summary>
		public TimeZoneEngine StorageTimeZoneEngine { get; set; }
	}

	/// <summary>A resource's colours in a report, made from one base colour (ARGB).</summary>
	public class SchedulerColorSchemaBase {
		public SchedulerColorSchemaBase(int baseColor) { BaseColor = baseColor; }
		public int BaseColor { get; }
	}
	public interface ISchedulerColorSchemaCollection<T> : IList<T> where T : SchedulerColorSchemaBase { }
	public class SchedulerColorSchemaCollectionBase<T> : Collection<T>, ISchedulerColorSchemaCollection<T> where T : SchedulerColorSchemaBase { }

	/// <summary>A time scale of a printed timeline.</summary>
	public abstract class TimeScale {
		public bool Visible { get; set; } = true;
		public bool Enabled { get; set; } = true;
	}
	public class TimeScaleYear : TimeScale { }
	public class TimeScaleQuarter : TimeScale { }
	public class TimeScaleMonth : TimeScale { }
	public class TimeScaleWeek : TimeScale { }
	public class TimeScaleDay : TimeScale { }
	public class TimeScaleHour : TimeScale { }
	public class TimeScaleFixedInterval : TimeScale {
		public TimeScaleFixedInterval(TimeSpan value) { Value = value; }
		public TimeSpan Value { get; }
	}
}

namespace DevExpress.XtraScheduler.Reporting {
	public interface ISchedulerPrintAdapterPropertiesBase : INotifyPropertyChanged, INotifyPropertyChanging {
		TimeInterval TimeInterval { get; set; }
		TimeOfDayInterval WorkTime { get; set; }
		FirstDayOfWeek FirstDayOfWeek { get; set; }
		TimeZoneHelper TimeZoneHelper { get; }
		string ClientTimeZoneId { get; set; }
		ISchedulerColorSchemaCollection<SchedulerColorSchemaBase> ResourceColorSchemas { get; }
		void UpdateTimeZoneEngine(string timeZoneId);
	}
	public interface ISchedulerPrintAdapterPropertiesEx : ISchedulerPrintAdapterPropertiesBase {
		TimeOfDayInterval VisibleTime { get; }
		TimeSpan TimeScale { get; }
		bool ShowAllDayArea { get; }
		IEnumerable<XtraScheduler.TimeScale> Scales { get; }
		SchedulerGroupType GroupType { get; }
		bool DailyReportShowCalendar { get; }
		bool DailyReportShowInterval { get; }
		int DailyReportDaysPerPage { get; }
		int DailyReportResourcesPerPage { get; }
		bool WeeklyReportShowCalendar { get; }
		bool WeeklyReportShowInterval { get; }
		int WeeklyReportResourcesPerPage { get; }
		bool MonthlyReportShowCalendar { get; }
		bool MonthlyReportShowInterval { get; }
		int MonthlyReportResourcesPerPage { get; }
		bool TimelineReportShowCalendar { get; }
		bool TimelineReportShowInterval { get; }
		int TimelineReportResourcesPerPage { get; }
		int TimelineReportIntervalsPerPage { get; }
		bool TrifoldReportShowCalendar { get; }
	}
}

namespace DevExpress.XtraScheduler.Reporting {
	/// <summary>A report of the report engine (not part of this stand-in): what it prints comes from its adapter.</summary>
	public interface ISchedulerReport {
		object SchedulerAdapter { get; set; }
	}
	/// <summary>How a report keeps its pages in step with the scheduler's data.</summary>
	public interface ISmartSyncOptions { }

	/// <summary>Lets handlers change the intervals a report prints.</summary>
	public class TimeIntervalsValidationEventArgs : EventArgs {
		public TimeIntervalsValidationEventArgs(TimeIntervalCollection intervals) { Intervals = intervals; }
		public TimeIntervalCollection Intervals { get; }
	}
	public delegate void TimeIntervalsValidationEventHandler(object sender, TimeIntervalsValidationEventArgs e);
	/// <summary>Lets handlers change the resources a report prints.</summary>
	public class ResourcesValidationEventArgs : EventArgs {
		public ResourcesValidationEventArgs(ResourceBaseCollection resources) { Resources = resources; }
		public ResourceBaseCollection Resources { get; }
	}
	public delegate void ResourcesValidationEventHandler(object sender, ResourcesValidationEventArgs e);
	/// <summary>Lets handlers change the work times of a resource in an interval.</summary>
	public class WorkTimeValidationEventArgs : EventArgs {
		public WorkTimeValidationEventArgs(TimeOfDayIntervalCollection workTimes, TimeInterval timeInterval, Resource resource) {
			WorkTimes = workTimes;
			TimeInterval = timeInterval;
			Resource = resource;
		}
		public TimeOfDayIntervalCollection WorkTimes { get; }
		public TimeInterval TimeInterval { get; }
		public Resource Resource { get; }
	}
	public delegate void WorkTimeValidationEventHandler(object sender, WorkTimeValidationEventArgs e);
	/// <summary>Lets handlers change the appointments a report prints for an interval and resources.</summary>
	public class AppointmentsValidationEventArgs : EventArgs {
		public AppointmentsValidationEventArgs(AppointmentBaseCollection appointments, TimeInterval interval, ResourceBaseCollection resources) {
			Appointments = appointments;
			Interval = interval;
			Resources = resources;
		}
		public AppointmentBaseCollection Appointments { get; }
		public TimeInterval Interval { get; }
		public ResourceBaseCollection Resources { get; }
	}
	public delegate void AppointmentsValidationEventHandler(object sender, AppointmentsValidationEventArgs e);
}

namespace DevExpress.XtraScheduler.Services.Internal {
	/// <summary>Formats of a report's header captions; null means the report's own.</summary>
	public class HeaderCaptionFormatProviderBase { }

	/// <summary>The print adapter's values kept as they are set.</summary>
	public class SchedulerPrintAdapterPropertiesBase : Reporting.ISchedulerPrintAdapterPropertiesBase {
		TimeInterval timeInterval = new TimeInterval(DateTime.Today, TimeSpan.FromDays(1));
		TimeOfDayInterval workTime = new TimeOfDayInterval(TimeSpan.FromHours(8), TimeSpan.FromHours(17));
		FirstDayOfWeek firstDayOfWeek;
		string clientTimeZoneId = TimeZoneInfo.Local.Id;
		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;
		void Set<T>(ref T field, T value, string name) {
			if(Equals(field, value)) return;
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
			field = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		public TimeInterval TimeInterval { get { return timeInterval; } set { Set(ref timeInterval, value, nameof(TimeInterval)); } }
		public TimeOfDayInterval WorkTime { get { return workTime; } set { Set(ref workTime, value, nameof(WorkTime)); } }
		public FirstDayOfWeek FirstDayOfWeek { get { return firstDayOfWeek; } set { Set(ref firstDayOfWeek, value, nameof(FirstDayOfWeek)); } }
		public TimeZoneHelper TimeZoneHelper { get; private set; } = new TimeZoneHelper(new TimeZoneEngine());
		public string ClientTimeZoneId { get { return clientTimeZoneId; } set { Set(ref clientTimeZoneId, value, nameof(ClientTimeZoneId)); } }
		public ISchedulerColorSchemaCollection<SchedulerColorSchemaBase> ResourceColorSchemas { get; } = new SchedulerColorSchemaCollectionBase<SchedulerColorSchemaBase>();
		/// <summary>Works in the zone with the given id from now on.</summary>
		public void UpdateTimeZoneEngine(string timeZoneId) {
			TimeZoneEngine engine = new TimeZoneEngine { OperationTimeZone = TimeZoneEngineBase.FindSystemTimeZoneById(timeZoneId) };
			TimeZoneHelper = new TimeZoneHelper(engine);
			ClientTimeZoneId = timeZoneId;
		}
	}
}

namespace DevExpress.XtraScheduler.Reporting {
	/// <summary>
	/// What a report engine asks for: intervals, resources, appointments, statuses, label colours and work times,
	/// each from an overridable Core method. The report engine (not part of this stand-in) would raise the
	/// validation events around them.
	/// </summary>
	public abstract class SchedulerPrintAdapter : IDisposable {
		ISchedulerPrintAdapterPropertiesBase properties;
		protected SchedulerPrintAdapter(ISchedulerPrintAdapterPropertiesBase properties) { this.properties = properties; }
		public ISchedulerPrintAdapterPropertiesBase Properties { get { return properties ?? (properties = CreateProperties()); } }
		public event EventHandler Disposed;
		public event TimeIntervalsValidationEventHandler ValidateTimeIntervals { add { } remove { } }
		public event ResourcesValidationEventHandler ValidateResources { add { } remove { } }
		public event WorkTimeValidationEventHandler ValidateWorkTime { add { } remove { } }
		public event AppointmentsValidationEventHandler ValidateAppointments { add { } remove { } }
		public event EventHandler SchedulerSourceChanged { add { } remove { } }
		public abstract void SetSourceObject(object sourceObject);
		internal virtual Services.Internal.HeaderCaptionFormatProviderBase GetHeaderCaptionFormatProvider() { return null; }
		internal virtual void RunCreatingDocument(Action<bool> createDocumentMethod, bool methodParam) { createDocumentMethod(methodParam); }
		protected virtual ISchedulerColorSchemaCollection<SchedulerColorSchemaBase> GetResourceColorSchemasCore() { return Properties.ResourceColorSchemas; }
		protected virtual ResourceBaseCollection GetResourcesCore() { return new ResourceBaseCollection(); }
		protected virtual AppointmentBaseCollection GetAppointmentsCore(TimeInterval timeInterval, ResourceBaseCollection resources) { return new AppointmentBaseCollection(); }
		protected virtual IAppointmentStatus GetStatusCore(object statusId) { return null; }
		protected virtual System.Drawing.Color GetLabelColorCore(object labelId) { return System.Drawing.Color.White; }
		protected virtual TimeOfDayIntervalCollection GetWorkTimeCore(TimeInterval interval, Resource resource) {
			return new TimeOfDayIntervalCollection { Properties.WorkTime };
		}
		protected virtual IStatusBrushAdapter CreateBrushAdapterImplementation() { return null; }
		protected virtual ISchedulerPrintAdapterPropertiesBase CreateProperties() { return new Services.Internal.SchedulerPrintAdapterPropertiesBase(); }
		protected internal virtual TimeIntervalCollection GetTimeIntervalsCore() { return new TimeIntervalCollection { Properties.TimeInterval }; }
		protected internal virtual string GetClientTimeZoneIdCore() { return Properties.ClientTimeZoneId; }
		protected virtual void UpdateTimeZoneEngine(string clientTimeZoneId) { Properties.UpdateTimeZoneEngine(clientTimeZoneId); }
		public void Dispose() {
			Dispose(true);
			Disposed?.Invoke(this, EventArgs.Empty);
		}
		protected virtual void Dispose(bool disposing) { }
	}
}
