/*
 * Wraps one appointment item with the display state the scheduler UI binds to: label, status,
 * resources, icon flags, border flags, selection, editing and drag effects. The constructor
 * replaces a null resource, resources list, label or status with defaults, and derives the
 * recurrence, exception and reminder icon flags from the appointment itself. Any change to
 * Resource or Resources rebuilds ResourcesString. The selectable interval starts as the full
 * appointment interval until InitSelectableInterval narrows it and recomputes both border flags.
 * Grid placement (row, column, spans) is held in plain internal properties for layout code to fill
 * in, and ToString builds a readable description through a nested formatter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.VisualData {
	/// <summary>
	/// The appointment passed in must not be null, because the constructor reads its Type,
	/// IsException, Reminder and Interval straight away.
	/// </summary>
	public class AppointmentViewModel : NotifyPropertyChangedBase, ISelectableInterval {
		#region Fields
		AppointmentItem appointment;
		AppointmentLabelItem label;
		AppointmentStatusItem status;
		IList<ResourceItem> resources;
		DateTimeRange visibleInterval;
		string resourcesString;
		bool hasStartBorder;
		bool hasEndBorder;
		bool showReminderImage;
		bool showRecurrenceImage;
		bool showChangedRecurrenceImage;
		double statusSize;
		double statusOffset;
		ResourceItem resource;
		bool isSelected;
		bool isEditing;
		DragDropEffects dragDropEffects;
		AppointmentInplaceEditorViewModel editorViewModel;
        /// <summary>
        /// Each instance gets its own formatter, which ToString uses to build the description text.
        /// </summary>
        IFormatProvider formatProvider = new DefaultAppointmentViewModelFormatProvider();
		#endregion
		public AppointmentViewModel(AppointmentItem appointment, ResourceItem resource, ObservableCollection<ResourceItem> resources,
			AppointmentLabelItem label, AppointmentStatusItem status, bool isSelected, DateTimeRange visibleInterval) {
			this.appointment = appointment;
			// Null resource and resources become an empty resource and an empty list, so later
			// code can read Resource.Id and Resources.Count without null checks.
			this.resource = resource ?? ResourceItemEmpty.Resource;
			this.resources = resources ?? new ObservableCollection<ResourceItem>();
			this.label = label ?? AppointmentLabelItem.Default;
			this.status = status ?? AppointmentStatusItem.Default;
			this.isSelected = isSelected;
			this.visibleInterval = visibleInterval;
			// Both the recurring pattern and each of its generated occurrences show the recurrence
			// icon; changed occurrences are flagged separately on the next line.
			showRecurrenceImage = appointment.Type == AppointmentType.Pattern || appointment.Type == AppointmentType.Occurrence;
			showChangedRecurrenceImage = appointment.IsException;
			showReminderImage = GetShowReminderImage(appointment.Reminder);
			// Status size starts as NaN rather than zero, while the offset starts at zero.
			statusSize = Double.NaN;
			statusOffset = 0;
			Row = 0;
			RowSpan = 1;
			Column = 0;
			LastColumnPosition = 0;
			ColumnsCount = 1;
			// Until InitSelectableInterval runs, both border flags stay false even though the
			// selectable interval covers the whole appointment.
			SelectableInterval = appointment.Interval;
			// Runs last, after resources has its non-null value, so ResourcesString is filled in
			// from construction on.
			UpdateResourcesString();
		}
		public AppointmentItem Appointment { get { return appointment; } }
		public ExpandoDictionaryObject CustomFields { get { return appointment.CustomFields; } }
		public ResourceItem Resource {
			get { return resource; }
			internal set { SetProperty(ref resource, value, () => Resource, UpdateResourcesString); }
		}
		public IList<ResourceItem> Resources {
			get { return resources; }
			internal set { SetProperty(ref resources, value, () => Resources, UpdateResourcesString); }
		}
		public string ResourcesString {
			get { return resourcesString; }
			set { SetProperty(ref resourcesString, value, () => ResourcesString); }
		}
		internal int FirstCellIndex { get; set; }
		internal int LastCellIndex { get; set; }
		public AppointmentLabelItem Label {
			get { return label; }
			internal set { SetProperty(ref label, value, () => Label); }
		}
		public AppointmentStatusItem Status {
			get { return status; }
			internal set { SetProperty(ref status, value, () => Status); }
		}
		public bool HasStartBorder {
			get { return hasStartBorder; }
			internal set { SetProperty(ref hasStartBorder, value, () => HasStartBorder); }
		}
		public bool HasEndBorder {
			get { return hasEndBorder; }
			internal set { SetProperty(ref hasEndBorder, value, () => HasEndBorder); }
		}
		public DateTimeRange VisibleInterval {
			get { return visibleInterval; }
			private set { SetProperty(ref visibleInterval, value, () => VisibleInterval); }
		}
		public AppointmentInplaceEditorViewModel EditorViewModel {
			get { return editorViewModel; }
			internal set { SetProperty(ref editorViewModel, value, () => EditorViewModel); }
		}
		public bool ShowReminderImage {
			get { return showReminderImage; }
			internal set { SetProperty(ref showReminderImage, value, () => ShowReminderImage); }
		}
		public bool ShowRecurrenceImage {
			get { return showRecurrenceImage; }
			internal set { SetProperty(ref showRecurrenceImage, value, () => ShowRecurrenceImage); }
		}
		public bool ShowChangedRecurrenceImage {
			get { return showChangedRecurrenceImage; }
			internal set { SetProperty(ref showChangedRecurrenceImage, value, () => ShowChangedRecurrenceImage); }
		}
		public double StatusSize {
			get { return statusSize; }
			internal set { SetProperty(ref statusSize, value, () => StatusSize); }
		}
		public double StatusOffset {
			get { return statusOffset; }
			internal set { SetProperty(ref statusOffset, value, () => StatusOffset); }
		}
		public bool IsSelected {
			get { return isSelected; }
			internal set { SetProperty(ref isSelected, value, () => IsSelected); }
		}
		public bool IsEditing {
			get { return isEditing; }
			internal set { SetProperty(ref isEditing, value, () => IsEditing); }
		}
		public DragDropEffects DragDropEffects {
			get { return dragDropEffects; }
			internal set { SetProperty(ref dragDropEffects, value, () => DragDropEffects); }
		}
		internal DateTimeRange SelectableInterval { get; private set; }
		internal double Row { get; set; }
		internal double RowSpan { get; set; }
		internal int Column { get; set; }
		internal int LastColumnPosition { get; set; }
		internal int ColumnsCount { get; set; }
		/// <summary>
		/// Inclusive count of columns: Column 2 with LastColumnPosition 4 gives 4 - 2 + 1 = 3.
		/// </summary>
		internal int ColumnSpan { get { return LastColumnPosition - Column + 1; } }
		bool GetShowReminderImage(ReminderItem reminder) {
			// A reminder whose TimeBeforeStart is TimeSpan.MinValue counts as no reminder, so the
			// icon shows only for a present reminder with any other lead time.
			return reminder != null && reminder.TimeBeforeStart != TimeSpan.MinValue;
		}
		void UpdateResourcesString() {
		    // Uses the Resources list, not the single Resource: captions "Room A" and "Room B"
		    // give "Room A, Room B", and a null or empty list gives an empty string.
		    ResourcesString = Resources == null || Resources.Count == 0 ?
		        string.Empty : string.Join(", ", Resources.Select(x => x.Caption));
		}
		internal void InitSelectableInterval(DateTimeRange selectableInterval) {
			SelectableInterval = selectableInterval;
			// Writes the fields directly rather than through the properties, so no change
			// notification is raised for HasStartBorder or HasEndBorder. For an appointment from
			// 9:00 to 11:00 and a selectable interval from 10:00 to 12:00, the start border is
			// false and the end border true.
			hasStartBorder = appointment.Start >= SelectableInterval.Start;
			hasEndBorder = appointment.End <= SelectableInterval.End;
		}
		#region ISelectableInterval implementation
		DateTimeRange ISelectableInterval.Interval { get { return SelectableInterval; } }
		#endregion
		/// <summary>
		/// GetFormat returns this object for any requested type, and Format returns an empty string
		/// for anything that is not an AppointmentViewModel.
		/// </summary>
		class DefaultAppointmentViewModelFormatProvider : IFormatProvider, ICustomFormatter {
			IFormatProvider dateTimeRangeFormatProvider = new DateTimeRangeFormatProviderWithTimeOfDay();
			string ICustomFormatter.Format(string format, object arg, IFormatProvider formatProvider) {
				if(arg == null || !(arg is AppointmentViewModel)) return string.Empty;
				AppointmentViewModel appointmentVM = (AppointmentViewModel)arg;
				AppointmentItem appointment = appointmentVM.Appointment;
				// Gives, for example, "Appointment <interval with times of day>, Subject Meeting",
				// then appends ", Time <label caption>" only when the label caption is non-empty,
				// and ", Reminder." when the appointment has a reminder.
				string result = "Appointment " + appointment.Interval.ToString(this.dateTimeRangeFormatProvider) + ", Subject " + appointment.Subject;
				string labelString = appointmentVM.Label.Caption;
				if(!string.IsNullOrEmpty(labelString)) {
					result = result + ", Time " + labelString;
				}
				if(appointment.HasReminder) result += ", Reminder.";
				return result;
			}
			object IFormatProvider.GetFormat(Type formatType) {
				return this;
			}
		}
		public override string ToString() {
			// Passes an empty format string; the formatter ignores it and builds the text from
			// this view model.
			return ((ICustomFormatter)this.formatProvider.GetFormat(typeof(ICustomFormatter))).Format(String.Empty, this, this.formatProvider);
		}
		[Obsolete("Use Label.Color.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush Background { get { return Mvvm.UI.Native.BrushesCache.GetBrush(Label.Color); } }
		[Obsolete("Use Status.Brush.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush StatusBrush { get { return status.Brush; } }
	}
}
