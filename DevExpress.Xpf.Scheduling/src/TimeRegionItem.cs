/*
 * A scheduler item for a time region, with a type (normal, pattern, occurrence, changed or deleted
 * occurrence), a brush and a brush name, bound to a source object through mappings. Bind creates a
 * data binder with target updates suspended, binds the type, common fields, brush and brush name
 * only where a mapping exists, then restores updates. UnBind disposes the binder, and UpdateSource
 * pushes one property back through it. Brush and BrushName writes pass through an ItemColorHelper
 * whose callbacks set the backing fields with change notification.
 */
namespace DevExpress.Xpf.Scheduling {
	using System;
	using System.Linq.Expressions;
	using System.Windows.Media;
	using DevExpress.Mvvm.Native;
	using DevExpress.XtraScheduler;
	using DevExpress.Xpf.Scheduling.Internal;
	#region TimeRegionItem
	public class TimeRegionItem : SchedulerItemBase {
		DevExpress.Mvvm.Native.IDataBinder<TimeRegionItem> binder;
		TimeRegionType type;
		Brush brush;
		string brushName;
		/// <summary>
		/// Brush, resource ids and custom fields are always copied; type, time and recurrence only
		/// when their flags are set. When the source's custom-field tracker is active only the
		/// changed names are copied, otherwise every property.
		/// </summary>
		internal static void CopyProperties(TimeRegionItem source, TimeRegionItem target, bool copyType, bool copyTime, bool copyRecurrenceInfo) {
			if (copyType)
				target.Type = source.Type;
			target.Brush = source.Brush;
			target.SetResourceIds(source.ResourceIds);
			if (copyTime) {
				target.Start = source.Start;
				target.End = source.End;
				target.TimeZoneId = source.TimeZoneId;
			}
			if (copyRecurrenceInfo)
				CopyRecurrenceInfo(source, target);
			foreach (string name in source.CustomFields.Tracker.IsActive ? source.CustomFields.Tracker.Changes : source.CustomFields.Properties)
				target.CustomFields[name] = source.CustomFields[name];
		}
		/// <summary>
		/// For changed and deleted occurrences the target's recurrence is left untouched. For other
		/// types the target gets a new RecurrenceInfo assigned from the source's, or null when the
		/// source has none.
		/// </summary>
		static void CopyRecurrenceInfo(TimeRegionItem source, TimeRegionItem target) {
			if (source.Type == TimeRegionType.ChangedOccurrence || source.Type == TimeRegionType.DeletedOccurrence)
				return;
			if (source.RecurrenceInfo == null)
				target.RecurrenceInfo = null;
			else {
				var recurrenceInfo = new RecurrenceInfo();
				recurrenceInfo.Assign(source.RecurrenceInfo, true);
				target.RecurrenceInfo = recurrenceInfo;
			}
		}
		protected override DateTimeSavingMode DateTimeSavingMode { get { return Scheduler.TimeRegionItems.DateTimeSavingMode; } }
		protected override bool ResourceSharing { get { return Scheduler.TimeRegionItems.ResourceSharing; } }
		internal TimeRegionMappings Mappings {
			get { return (TimeRegionMappings)base.Mappings; }
		}
		protected override void Bind() {
			// Bind requires timeZoneEngine to be set first and throws InvalidOperationException
			// otherwise.
			if (timeZoneEngine == null)
				throw new System.InvalidOperationException();
			binder = DataBinder.New<TimeRegionItem>(this, SourceObject, false, false);
			binder.SuppressTargetUpdates();
			if (Mappings.Type != null)
				MappingsHelper.BindTimeRegionType(this, binder);
			BindCore(binder);
			if (Mappings.Brush != null)
				MappingsHelper.BindBrush<TimeRegionItem>(this, binder, "Brush", Mappings.BrushSavingType, x => x.Mappings.Brush, x => x.Brush, (x, v) => x.Brush = v);
			if (Mappings.BrushName != null)
				MappingsHelper.BindString(this, binder, "BrushName", x => x.Mappings.BrushName, x => x.BrushName, (x, v) => x.BrushName = v);
			binder.RestoreTargetUpdates();
		}
		protected override void UnBind() {
			if (binder != null) {
				binder.Dispose();
				binder = null;
			}
		}
		protected override void UpdateSource(string boundProperty) {
			if (binder != null)
				binder.UpdateSource(boundProperty);
		}
		public TimeRegionItem()
			: this(TimeRegionType.Normal) {
		}
		public TimeRegionItem(TimeRegionType type) {
			Type = type;
			// The helper's setters write brush and brushName through SetProperty, which raises
			// change notification, and its last callback reads the current brush name.
			ColorHelper = new ItemColorHelper(null, x => {
				this.SetProperty(ref brush, x, () => Brush);
			}, x => {
				this.SetProperty(ref brushName, x, () => BrushName);
			}, null, () => brushName);
		}
		protected override bool IsItemBase { get { return Type == TimeRegionType.Pattern || Type == TimeRegionType.Normal; } }
		internal override bool IsPattern { get { return Type == TimeRegionType.Pattern; } }
		internal override bool IsNormal { get { return Type == TimeRegionType.Normal; } }
		internal override bool IsDeletedOccurrence { get { return Type == TimeRegionType.DeletedOccurrence; } }
		internal override bool IsChangedOccurrence { get { return Type == TimeRegionType.ChangedOccurrence; } }
		internal override bool IsRegularOccurrence { get { return Type == TimeRegionType.Occurrence; } }
		internal bool IsOccurrence { get { return IsRegularOccurrence || IsChangedOccurrence || IsDeletedOccurrence; } }
		public TimeRegionType Type {
			get { return type; }
			set { this.SetProperty(ref type, value, () => Type, OnTypeChanged); }
		}
		public Brush Brush {
			get { return brush; }
			set { ColorHelper.SetBrush(value); }
		}
		public string BrushName {
			get { return brushName; }
			set { ColorHelper.SetBrushName(value); }
		}
		internal ItemColorHelper ColorHelper { get; }
		protected override DateTime CoerceStart(DateTime value) {
			return value;
		}
		protected override DateTime CoerceEnd(DateTime value) {
			// End is clamped to Start: with Start at 10:00, an End of 9:00 becomes 10:00. Start
			// itself is never coerced.
			return Start <= value ? value : Start;
		}
		/// <summary>
		/// Only changed or deleted occurrences revert to a plain occurrence; every other type is
		/// left as it is.
		/// </summary>
		public void RestoreOccurrence() {
			if (Type == TimeRegionType.ChangedOccurrence || Type == TimeRegionType.DeletedOccurrence)
				Type = TimeRegionType.Occurrence;
		}
	}
	#endregion
}
