/*
 * Holds one Mapping per scheduler item member, each kept in its own field and changed through
 * SetProperty with a fixed name constant. SchedulerItemBase.BindCore reads these mappings and
 * binds only the members whose mapping is non-null, so assigning a mapping here decides which item
 * properties follow the source object.
 */
using DevExpress.Utils;
using DevExpress.XtraScheduler.Xml;
using System.ComponentModel;
using System.Windows;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Field mappings common to all scheduler items; each name is the key passed to change
	/// notification.
	/// </summary>
	public abstract class SchedulerItemBaseMappings : MappingsBase {
		static readonly string IdName = "Id";
		static readonly string EndName = "End";
		static readonly string RecurrenceInfoName = "RecurrenceInfo";
		static readonly string ResourceIdName = "ResourceId";
		static readonly string QueryEndName = "QueryEnd";
		static readonly string QueryStartName = "QueryStart";
		static readonly string StartName = "Start";
		static readonly string TimeZoneIdName = "TimeZoneId";
		/// <summary>
		/// All mappings start as null, meaning the member stays unbound until a mapping is
		/// assigned.
		/// </summary>
		Mapping id;
		Mapping start;
		Mapping end;
		Mapping recurrenceInfo;
		Mapping resourceId;
		Mapping queryStart;
		Mapping queryEnd;
		Mapping timeZoneId;
		[Category("Data")]
		public Mapping Id {
			get { return id; }
			set { SetProperty(ref id, value, IdName); }
		}
		[Category("Data")]
		public Mapping End {
			get { return end; }
			set { SetProperty(ref end, value, EndName); }
		}
		[Category("Data")]
		public Mapping RecurrenceInfo {
			get { return recurrenceInfo; }
			set { SetProperty(ref recurrenceInfo, value, RecurrenceInfoName); }
		}
		[Category("Data")]
		public Mapping QueryEnd {
			get { return queryEnd; }
			set { SetProperty(ref queryEnd, value, QueryEndName); }
		}
		[Category("Data")]
		public Mapping QueryStart {
			get { return queryStart; }
			set { SetProperty(ref queryStart, value, QueryStartName); }
		}
		[Category("Data")]
		public Mapping ResourceId {
			get { return resourceId; }
			set { SetProperty(ref resourceId, value, ResourceIdName); }
		}
		[Category("Data")]
		public Mapping Start {
			get { return start; }
			set { SetProperty(ref start, value, StartName); }
		}
		[Category("Data")]
		public Mapping TimeZoneId {
			get { return timeZoneId; }
			set { SetProperty(ref timeZoneId, value, TimeZoneIdName); }
		}
		/// <summary>
		/// Only Start and End are required; every other mapping may stay null and is then not
		/// bound.
		/// </summary>
		internal override bool CheckRequiredMappings() {
			// For example, Start set and End null fails this check even if every optional mapping
			// is set.
			return Start != null && End != null;
		}
	}
}
