// Stand-in for the scheduler model's time-zone engine (DevExpress.XtraScheduler.Native, outside code that no registry
// serves), written from 014's callers: converts between the scheduler's operation time zone, an appointment's
// zone (by id) and the default appointment zone, over .NET's TimeZoneInfo.
using System;

namespace DevExpress.XtraScheduler.Native {
	public abstract class TimeZoneEngineBase {
		public static DateTime ConvertTime(DateTime value, TimeZoneInfo source, TimeZoneInfo destination) {
			if(source == null || destination == null || source.Id == destination.Id) return value;
			return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), source, destination);
		}
		/// <summary>The system zone of the id, or null where the id is empty or unknown.</summary>
		public static TimeZoneInfo FindSystemTimeZoneById(string id) {
			if(string.IsNullOrEmpty(id)) return null;
			try { return TimeZoneInfo.FindSystemTimeZoneById(id); } catch(TimeZoneNotFoundException) { return null; } catch(InvalidTimeZoneException) { return null; }
		}
	}

	public class TimeZoneEngine : TimeZoneEngineBase {
		TimeZoneInfo operationTimeZone, defaultAppointmentTimeZone;
		public static TimeZoneInfo Local { get { return TimeZoneInfo.Local; } }
		public TimeZoneInfo OperationTimeZone {
			get { return operationTimeZone ?? Local; }
			set { operationTimeZone = value; }
		}
		public TimeZoneInfo DefaultAppointmentTimeZone {
			get { return defaultAppointmentTimeZone ?? OperationTimeZone; }
			set { defaultAppointmentTimeZone = value; }
		}
		/// <summary>True when appointment times are kept in DefaultAppointmentTimeZone rather than in each appointment's own zone.</summary>
		public bool UseDefaultAppointmentTimeZone { get { return defaultAppointmentTimeZone != null; } }
		TimeZoneInfo Zone(string timeZoneId) { return FindSystemTimeZoneById(timeZoneId) ?? DefaultAppointmentTimeZone; }
		public DateTime FromOperationTime(DateTime value, string timeZoneId) { return ConvertTime(value, OperationTimeZone, Zone(timeZoneId)); }
		public DateTime ToOperationTime(DateTime value, string timeZoneId) { return ConvertTime(value, Zone(timeZoneId), OperationTimeZone); }
		public DateTime FromOperationTimeToDefaultAppointmentTimeZone(DateTime value) { return ConvertTime(value, OperationTimeZone, DefaultAppointmentTimeZone); }
		public DateTime ToOperationTimeFromDefaultAppointmentTimeZone(DateTime value) { return ConvertTime(value, DefaultAppointmentTimeZone, OperationTimeZone); }
	}
}

namespace DevExpress.XtraScheduler.Native {
	/// <summary>Counts nested locks; an action run under it sees the locker locked.</summary>
	public class SchedulerLocker {
		int lockCount;
		public bool IsLocked { get { return lockCount > 0; } }
		public void Lock() { lockCount++; }
		public void Unlock() { if(lockCount > 0) lockCount--; }
		public void DoLockedAction(Action action) {
			Lock();
			try { action(); } finally { Unlock(); }
		}
		public void DoLockedActionIfNotLocked(Action action) {
			if(!IsLocked) DoLockedAction(action);
		}
	}
}
