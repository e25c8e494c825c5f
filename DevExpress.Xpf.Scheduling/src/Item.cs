/*
 * Defines scheduler data items that mirror objects from a data source: appointment statuses and
 * resources wrap a source object through mappings, reminders hold alert timing for an appointment,
 * and triggered reminders build display text for how far an appointment's start is from now.
 * SourceObjectContainer.Bind(object, MappingsBase) first calls the derived UnBind, stores the
 * source object and mappings, and calls the derived Bind only when both are non-null. That Bind
 * creates data binders and wires each mapped property. Colour-related setters on statuses and
 * resources go through an ItemColorHelper whose callbacks write the backing fields and raise
 * change notifications. A reminder must be attached through Init before Dismiss or
 * Snooze(TimeSpan) can reach the scheduler.
 */
#region usings

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

#endregion usings

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentStatusItem : SourceObjectContainer {
		/// <summary>
		/// Shared instance built with the parameterless constructor, so its Type is Custom and its
		/// CustomFields dictionary exists.
		/// </summary>
		readonly static AppointmentStatusItem @default = new AppointmentStatusItem();

		internal static AppointmentStatusItem Default => @default;

		/// <summary>
		/// Binder for the item's own properties; the second binder targets the CustomFields
		/// dictionary. Bind creates both, and UnBind disposes and nulls both.
		/// </summary>
		IDataBinder<AppointmentStatusItem> binder;
		IDataBinder<ExpandoDictionaryObject> customFieldsBinder;

		string caption;
		Brush brush;
		string brushName;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public AppointmentStatusType Type { get; internal set; }

		public string Caption { get => caption; set => SetProperty(ref caption, value, nameof(Caption)); }

		/// <summary>
		/// The setter never writes the field directly: ColorHelper calls the brush callback given
		/// in the constructor, which runs SetProperty and raises the change notification.
		/// </summary>
		public Brush Brush { get => brush; set => ColorHelper.SetBrush(value, true); }

		public string BrushName { get => brushName; set => ColorHelper.SetBrushName(value); }

		/// <summary>
		/// Casts the base mappings, so binding this item with a mappings object of another type
		/// fails here with InvalidCastException.
		/// </summary>
		internal AppointmentStatusMappings Mappings => (AppointmentStatusMappings)base.Mappings;

		internal ItemColorHelper ColorHelper { get; }

		public AppointmentStatusItem() : base(true) {
			Type = AppointmentStatusType.Custom;
			// The colour setter and colour getter are null because a status item has no Color
			// property; only the brush and brush-name callbacks write fields.
			ColorHelper = new ItemColorHelper(null, x => SetProperty(ref brush, x, nameof(Brush)), x => SetProperty(ref brushName, x, nameof(BrushName)), null, () => brushName);
		}

		/// <summary>
		/// Each binder is null-checked, so calling this twice, or before any Bind, does nothing
		/// beyond clearing CustomFields.
		/// </summary>
		protected override void UnBind() {
			if (customFieldsBinder != null) {
				customFieldsBinder.Dispose();
				customFieldsBinder = null;
			}
			if (binder != null) {
				binder.Dispose();
				binder = null;
			}
			CustomFields.Clear();
		}

		/// <summary>
		/// The main binder's target updates stay suppressed while every mapped property and the
		/// custom fields are wired, and are restored only at the end. A property is bound only when
		/// its mapping member is non-null; for example, a mapping with only Caption set binds
		/// Caption and the custom fields and nothing else.
		/// </summary>
		protected override void Bind() {
			binder = DataBinder.New(this, SourceObject, false, false);
			binder.SuppressTargetUpdates();
			customFieldsBinder = DataBinder.New(CustomFields, SourceObject, false, false);
			if (Mappings.Id != null)
				MappingsHelper.BindObject(this, binder, nameof(Id), x => x.Mappings.Id, x => x.Id, (x, v) => x.Id = v);
			if (Mappings.Caption != null)
				MappingsHelper.BindString(this, binder, nameof(Caption), x => x.Mappings.Caption, x => x.Caption, (x, v) => x.Caption = v);
			if (Mappings.Brush != null)
				MappingsHelper.BindBrush(this, binder, nameof(Brush), Mappings.BrushSavingType, x => x.Mappings.Brush, x => x.Brush, (x, v) => x.Brush = v);
			if (Mappings.BrushName != null)
				MappingsHelper.BindString(this, binder, nameof(BrushName), x => x.Mappings.BrushName, x => x.BrushName, (x, v) => x.BrushName = v);
			MappingsHelper.BindCustomFields(this, customFieldsBinder, Mappings);
			binder.RestoreTargetUpdates();
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BusyAppointmentStatusItem : AppointmentStatusItem {
		/// <summary>
		/// The predefined statuses use fixed Ids: Free 0, Tentative 1, Busy 2, OutOfOffice 3,
		/// WorkingElsewhere 4. Each takes a localized caption and refers to its brush by name.
		/// </summary>
		public BusyAppointmentStatusItem() {
			Id = 2;
			Type = AppointmentStatusType.Busy;
			Caption = SchedulerLocalizer.GetString(SchedulerStringId.Caption_Busy);
			BrushName = "StatusBusy";
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FreeAppointmentStatusItem : AppointmentStatusItem {
		public FreeAppointmentStatusItem() {
			Id = 0;
			Type = AppointmentStatusType.Free;
			Caption = SchedulerLocalizer.GetString(SchedulerStringId.Caption_Free);
			BrushName = "StatusFree";
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OutOfOfficeAppointmentStatusItem : AppointmentStatusItem {
		public OutOfOfficeAppointmentStatusItem() {
			Id = 3;
			Type = AppointmentStatusType.OutOfOffice;
			Caption = SchedulerLocalizer.GetString(SchedulerStringId.Caption_OutOfOffice);
			BrushName = "StatusOutOfOffice";
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TentativeAppointmentStatusItem : AppointmentStatusItem {
		public TentativeAppointmentStatusItem() {
			Id = 1;
			Type = AppointmentStatusType.Tentative;
			Caption = SchedulerLocalizer.GetString(SchedulerStringId.Caption_Tentative);
			BrushName = "StatusTentative";
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class WorkingElsewhereAppointmentStatusItem : AppointmentStatusItem {
		public WorkingElsewhereAppointmentStatusItem() {
			Id = 4;
			Type = AppointmentStatusType.WorkingElsewhere;
			Caption = SchedulerLocalizer.GetString(SchedulerStringId.Caption_WorkingElsewhere);
			BrushName = "StatusWorkingElsewhere";
		}
	}

	public static class ResourceItemEmpty {
		public static EmptyResourceId Id => EmptyResourceId.Id;

		static ResourceItem empty;
		/// <summary>
		/// Created on first access and cached in the static field, so later reads return the same
		/// instance.
		/// </summary>
		public static ResourceItem Resource => empty ?? (empty = new ResourceItemEmptyImpl());

		class ResourceItemEmptyImpl : ResourceItem {
			/// <summary>
			/// Passing false leaves CustomFields null. All properties are assigned before the
			/// handler is attached, so these assignments succeed, and any later property change
			/// throws.
			/// </summary>
			public ResourceItemEmptyImpl() : base(false) {
				// Matches the -1 starting value set by SourceObjectContainer.
				index = -1;
				Id = EmptyResourceId.Id;
				Caption = SchedulerLocalizer.GetString(SchedulerStringId.Caption_EmptyResource);
				Color = Colors.White;
				Brush = Brushes.White;
				PropertyChanged += OnPropertyChanged;
			}

			void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
				throw new InvalidOperationException("Cannot change properties of EmptyResourceItem");
			}
		}
	}

	public class ResourceItem : SourceObjectContainer {

		internal ResourceMappings Mappings => (ResourceMappings)base.Mappings;

		IDataBinder<ResourceItem> binder;
		IDataBinder<ExpandoDictionaryObject> customFieldsBinder;

		string caption;
		Color color;
		Brush brush;
		string brushName;
		object group;
		bool visible = true;

		public ResourceItem() : this(true) {
		}

		/// <summary>
		/// The public constructor passes true here. Unlike the status item, the colour helper gets
		/// all five callbacks, so Color, Brush and BrushName can each be kept in step by the
		/// helper.
		/// </summary>
		protected ResourceItem(bool initCustomFields) : base(initCustomFields) {
			ColorHelper = new ItemColorHelper(x => SetProperty(ref color, x, nameof(Color)), x => SetProperty(ref brush, x, nameof(Brush)), x => SetProperty(ref brushName, x, nameof(BrushName)), () => color, () => brushName);
		}

		public string Caption { get => caption; set => SetProperty(ref caption, value, nameof(Caption)); }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Color Color { get => color; set => ColorHelper.SetColor(value, true); }

		public Brush Brush { get => brush; set => ColorHelper.SetBrush(value, true); }

		public string BrushName { get => brushName; set => ColorHelper.SetBrushName(value); }

		public bool Visible {  get => visible; set => SetProperty(ref visible, value, nameof(Visible)); }

		public object Group { get => group; set => SetProperty(ref group, value, nameof(Group)); }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ResourceBrushSchema BrushSchema => ColorHelper.BrushSchema;
		internal ItemColorHelper ColorHelper { get; }

		protected override void UnBind() {
			if (customFieldsBinder != null) {
				customFieldsBinder.Dispose();
				customFieldsBinder = null;
			}
			if (binder != null) {
				binder.Dispose();
				binder = null;
			}
			CustomFields.Clear();
		}

		/// <summary>
		/// Follows the same order as the status item's Bind, and also binds Color, Visible and
		/// Group when their mapping members are set.
		/// </summary>
		protected override void Bind() {
			binder = DataBinder.New(this, SourceObject, false, false);
			binder.SuppressTargetUpdates();
			customFieldsBinder = DataBinder.New(CustomFields, SourceObject, false, false);
			if (Mappings.Id != null)
				MappingsHelper.BindObject(this, binder, nameof(Id), x => x.Mappings.Id, x => x.Id, (x, v) => x.Id = v);
			if (Mappings.Caption != null)
				MappingsHelper.BindString(this, binder, nameof(Caption), x => x.Mappings.Caption, x => x.Caption, (x, v) => x.Caption = v);
			if (Mappings.Color != null)
				MappingsHelper.BindColor(this, binder, nameof(Color), Mappings.ColorSavingType, x => x.Mappings.Color, x => x.Color, (x, v) => x.Color = v);
			if (Mappings.Brush != null)
				MappingsHelper.BindBrush(this, binder, nameof(Brush), Mappings.BrushSavingType, x => x.Mappings.Brush, x => x.Brush, (x, v) => x.Brush = v);
			if (Mappings.BrushName != null)
				MappingsHelper.BindString(this, binder, nameof(BrushName), x => x.Mappings.BrushName, x => x.BrushName, (x, v) => x.BrushName = v);
			if (Mappings.Visible != null)
				MappingsHelper.BindBoolean(this, binder, nameof(Visible), x => x.Mappings.Visible, x => x.Visible, (x, v) => x.Visible = v);
			if (Mappings.Group != null)
				MappingsHelper.BindObject(this, binder, nameof(Group), x => x.Mappings.Group, x => x.Group, (x, v) => x.Group = v);
			MappingsHelper.BindCustomFields(this, customFieldsBinder, Mappings);
			binder.RestoreTargetUpdates();
		}
	}

	public class ReminderItem : NotifyPropertyChangedBase {
		public DateTime AlertTime {
			get { return alertTime; }
			set { SetProperty(ref alertTime, value, nameof(AlertTime)); }
		}
		public TimeSpan TimeBeforeStart {
			get { return timeBeforeStart; }
			// Passes OnTimeBeforeStartChanged to SetProperty, which resets AlertTime to
			// DateTime.MinValue.
			set { SetProperty(ref timeBeforeStart, value, nameof(TimeBeforeStart), OnTimeBeforeStartChanged); }
		}

		DateTime alertTime;
		TimeSpan timeBeforeStart;
		SchedulerControl scheduler;
		AppointmentItem appointment;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public AppointmentItem Appointment { get { return appointment; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Subject { get { return appointment?.Subject; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Dismissed { get { return appointment == null; } }

		public ReminderItem() {
		}
		public ReminderItem(TimeSpan timeBeforeStart) {
			this.TimeBeforeStart = timeBeforeStart;
		}

		/// <summary>
		/// Throws only when the reminder is already attached to a different appointment. Calling it
		/// again with the same appointment just replaces the scheduler.
		/// </summary>
		internal void Init(SchedulerControl scheduler, AppointmentItem appointment) {
			if (this.appointment != null && this.appointment != appointment)
				throw new InvalidOperationException("This reminder is already assigned to an appointment.");
			this.scheduler = scheduler;
			this.appointment = appointment;
		}
		internal void UnInit() {
			this.scheduler = null;
			this.appointment = null;
		}
		/// <summary>
		/// Copies the backing fields directly, so no notifications fire and AlertTime is not reset
		/// the way the TimeBeforeStart setter would reset it.
		/// </summary>
		internal ReminderItem Clone(AppointmentItem onwer) {
			ReminderItem reminder = new ReminderItem();
			reminder.alertTime = this.alertTime;
			reminder.timeBeforeStart = this.timeBeforeStart;
			reminder.scheduler = this.scheduler;
			reminder.appointment = onwer;
			return reminder;
		}
		void OnTimeBeforeStartChanged() {
			AlertTime = DateTime.MinValue;
		}

		/// <summary>
		/// Inclusive: an alert time equal to the current time counts as expired.
		/// </summary>
		public bool AlertTimeExpired(DateTime currentTime) {
			return AlertTime <= currentTime;
		}
		/// <summary>
		/// Throws unless Init has supplied a scheduler; the dismissal itself is done by the
		/// scheduler.
		/// </summary>
		public void Dismiss() {
			if (scheduler == null)
				throw new InvalidOperationException("Reminder is not attached. Assign the reminder to the Appointment before performing  this action.");
			scheduler.DismissReminder(this);
		}
		public bool Snooze(TimeSpan remindAfter) {
			if (scheduler == null)
				throw new InvalidOperationException("Reminder is not attached. Assign the reminder to the Appointment before performing  this action.");
			scheduler.SnoozeReminder(this, remindAfter);
			return true;
		}
		public bool Snooze(DateTime now, TimeSpan remindAfter) {
			scheduler.SnoozeReminder(this, remindAfter);
			return true;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool CanAlert(DateTime after, int checkInterval) {
			if (after < AlertTime)
				throw new ArgumentException("after");
			if (appointment == null)
				return false;
			if (appointment.Type == AppointmentType.Normal)
				return true;
			if (appointment.Type == AppointmentType.DeletedOccurrence)
				return false;
			if (appointment.Type == AppointmentType.ChangedOccurrence)
				return true;
			DateTime triggerTime = DateTimeHelper.AddTimeSpanWithoutOverfull(AlertTime, TimeBeforeStart);
			DateTime triggerTimePlusDelta = triggerTime + TimeSpan.FromMilliseconds(checkInterval);
			DateTime periodEnd = DateTimeHelper.Max(triggerTimePlusDelta, triggerTimePlusDelta);
			return after < periodEnd;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDisposed { get { return appointment == null; } }
		[EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use AppointmentItem's Custom Fields instead.")]
		public ExpandoDictionaryObject CustomFields { get { return customFields; } }
		/// <summary>
		/// Stored on the reminder itself and independent of the appointment's own custom fields.
		/// </summary>
		ExpandoDictionaryObject customFields = new ExpandoDictionaryObject();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DeferChangingToEndUpdate { get { return true; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsUpdateLocked { get { return false; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OnAppointmentChanged() {
		}
	}

	public class TriggeredReminder : NotifyPropertyChangedBase {
		string timeBeforeAppointmentStartDisplayText;

		internal TriggeredReminder(AppointmentItem item, ReminderItem reminder) {
			// Both the appointment and the reminder are required. A single parameterless
			// ArgumentNullException covers either one being null.
			if (item == null || reminder == null)
				throw new ArgumentNullException();
			Appointment = item;
			Reminder = reminder;
		}

		public AppointmentItem Appointment { get; private set; }
		public ReminderItem Reminder { get; private set; }
		public DateTime AlertTime { get { return Reminder.AlertTime; } }
		public string TimeBeforeAppointmentStartDisplayText { get => timeBeforeAppointmentStartDisplayText; private set => SetProperty(ref timeBeforeAppointmentStartDisplayText, value, nameof(TimeBeforeAppointmentStartDisplayText)); }

		internal TimeSpan TimeBeforeAppointmentStart { get; set; }
		internal TimeSpan TimeBeforeAppointmentStartUnit { get; set; }

		/// <summary>
		/// Drops the seconds and fractions from the current time, then sets
		/// TimeBeforeAppointmentStart. If the appointment starts exactly at that minute the text is
		/// the localized "now" string. Otherwise the span is turned into readable text, wrapped in
		/// the overdue format when the start is already past, or shown plain through "{0}" when it
		/// is still ahead.
		/// </summary>
		internal void UpdateTimeBeforeAppointmentStart(DateTime currentTime) {
			currentTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, currentTime.Minute, 0);
			TimeBeforeAppointmentStart = CalculateTimeSpan(currentTime);
			if (Appointment.Start == currentTime) {
				TimeBeforeAppointmentStartDisplayText = SchedulerLocalizer.GetString(SchedulerStringId.RemindersWindow_Now);;
				return;
			}

			string timeString = HumanReadableTimeSpanHelperWpf.ToString(TimeBeforeAppointmentStart);
			string format = Appointment.Start < currentTime ? SchedulerLocalizer.GetString(SchedulerStringId.RemindersWindow_OverdueTimeBeforeAppointmentStart) : "{0}";
			TimeBeforeAppointmentStartDisplayText = string.Format(format, timeString);;
		}
		/// <summary>
		/// Takes the absolute difference, so past and future starts give the same span, and a zero
		/// difference is replaced by MinuteSpan. It then picks the largest unit that fits: weeks
		/// only from two weeks up, then days, hours and minutes, each rounded with decimal.Round to
		/// even. For example, 20 days is about 2.86 weeks, rounded to 3 and returned as 21 days,
		/// and 2.5 hours rounds to 2 hours. A span under one minute is returned unchanged and
		/// leaves TimeBeforeAppointmentStartUnit at its previous value.
		/// </summary>
		TimeSpan CalculateTimeSpan(DateTime currentTime) {
			long ticks = Math.Abs((Appointment.Start - currentTime).Ticks);
			TimeSpan ts =  ticks == 0 ? DateTimeHelper.MinuteSpan : TimeSpan.FromTicks(ticks);
			decimal value = (decimal)ts.Ticks / DateTimeHelper.WeekSpan.Ticks;
			if (value >= 2) {
				TimeBeforeAppointmentStartUnit = DateTimeHelper.WeekSpan;
				return TimeSpan.FromDays((int)decimal.Round(value) * 7);
			}
			value = (decimal)ts.Ticks / DateTimeHelper.DaySpan.Ticks;
			if (value >= decimal.One) {
				TimeBeforeAppointmentStartUnit = DateTimeHelper.DaySpan;
				return TimeSpan.FromDays((int)decimal.Round(value));
			}
			value = (decimal)ts.Ticks / DateTimeHelper.HourSpan.Ticks;
			if (value >= decimal.One) {
				TimeBeforeAppointmentStartUnit = DateTimeHelper.HourSpan;
				return TimeSpan.FromHours((int)decimal.Round(value));
			}
			value = (decimal)ts.Ticks / DateTimeHelper.MinuteSpan.Ticks;
			if (value >= decimal.One) {
				TimeBeforeAppointmentStartUnit = DateTimeHelper.MinuteSpan;
				return TimeSpan.FromMinutes((int)decimal.Round(value));
			}
			return ts;
		}
	}

	public abstract class SourceObjectContainer : NotifyPropertyChangedBase {
		/// <summary>
		/// Starts at -1; derived classes and other internal code may change it.
		/// </summary>
		internal int index;
		object id;
		object sourceObject;

		protected abstract void UnBind();
		protected abstract void Bind();

		/// <summary>
		/// When initCustomFields is false, CustomFields stays null, so derived code that touches it
		/// must only run for instances created with true.
		/// </summary>
		protected SourceObjectContainer(bool initCustomFields = true) {
			index = -1;
			if (initCustomFields)
				CustomFields = new ExpandoDictionaryObject(this);
		}
		public object Id { get => id; set => SetProperty(ref id, value, nameof(Id)); }
		public object SourceObject { get => sourceObject; private set => SetProperty(ref sourceObject, value, nameof(SourceObject)); }
		public ExpandoDictionaryObject CustomFields { get; private set; }

		internal MappingsBase Mappings { get; private set; }

		/// <summary>
		/// Clears any earlier binding first, so rebinding to a new source never leaves the old
		/// binders alive. When either argument is null the item ends up unbound, but the new values
		/// are still stored.
		/// </summary>
		internal void Bind(object sourceObject, MappingsBase mappings) {
			UnBind();
			this.SourceObject = sourceObject;
			this.Mappings = mappings;
			if (this.SourceObject != null && this.Mappings != null)
				Bind();
		}
	}
}
