/*
 * Holds the data sources and field mappings for appointments, labels, statuses, resources and time
 * regions as dependency properties, and pushes them into the matching item collections of a
 * SchedulerControl assigned through Scheduler. Assigning a new scheduler clears the previous
 * control's collections, freezes the mappings and then hands each collection its mappings followed
 * by its source. While attached, source changes are forwarded at once. Changes to mappings or
 * ResourceSharing are rejected with an exception unless the element is in design mode, so those
 * must be set before a scheduler is assigned.
 */
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling {
	[DevExpress.Utils.Design.DataAccess.DataAccessMetadata("TypedDataSet,EntityFramework,EFCore,IEnumerable")]
	public class DataSource : DevExpress.Xpf.Core.DXFrameworkContentElement, IDataSourceBase {
		/// <summary>
		/// These fields are filled through the out parameters of the registration chain in the
		/// static constructor, so they are set before any instance exists.
		/// </summary>
		public static readonly System.Windows.DependencyProperty AppointmentMappingsProperty;
		public static readonly System.Windows.DependencyProperty AppointmentsSourceProperty;
		public static readonly System.Windows.DependencyProperty AppointmentLabelMappingsProperty;
		public static readonly System.Windows.DependencyProperty AppointmentLabelsSourceProperty;
		public static readonly System.Windows.DependencyProperty AppointmentStatusesSourceProperty;
		public static readonly System.Windows.DependencyProperty AppointmentStatusMappingsProperty;
		public static readonly System.Windows.DependencyProperty ResourceMappingsProperty;
		public static readonly System.Windows.DependencyProperty ResourcesSourceProperty;
		public static readonly System.Windows.DependencyProperty TimeRegionMappingsProperty;
		public static readonly System.Windows.DependencyProperty TimeRegionsSourceProperty;
		public static readonly System.Windows.DependencyProperty DateTimeSavingModeProperty;
		public static readonly System.Windows.DependencyProperty ResourceSharingProperty;
		/// <summary>
		/// Sources default to null and route changes to the On...Changed handlers; mappings and
		/// ResourceSharing route through CoercePropertyValue; DateTimeSavingMode defaults to
		/// Storage and ResourceSharing to false.
		/// </summary>
		static DataSource() {
			DependencyPropertyRegistrator<DataSource>.New()
				.OverrideDefaultStyleKey()
				.Register(ds => ds.AppointmentsSource, out AppointmentsSourceProperty, null, (ds, oldValue, newValue) => ds.OnAppointmentsSourceChanged(oldValue, newValue))
				.Register(ds => ds.AppointmentMappings, out AppointmentMappingsProperty, null, (ds, e) => ds.CoercePropertyValue(e))
				.Register(ds => ds.AppointmentLabelsSource, out AppointmentLabelsSourceProperty, null, (ds, oldValue, newValue) => ds.OnAppointmentLabelsSourceChanged(oldValue, newValue))
				.Register(ds => ds.AppointmentLabelMappings, out AppointmentLabelMappingsProperty, null, (ds, e) => ds.CoercePropertyValue(e))
				.Register(ds => ds.AppointmentStatusesSource, out AppointmentStatusesSourceProperty, null, (ds, oldValue, newValue) => ds.OnAppointmentStatusesSourceChanged(oldValue, newValue))
				.Register(ds => ds.AppointmentStatusMappings, out AppointmentStatusMappingsProperty, null, (ds, e) => ds.CoercePropertyValue(e))
				.Register(ds => ds.ResourcesSource, out ResourcesSourceProperty, null, (ds, oldValue, newValue) => ds.OnResourcesSourceChanged(oldValue, newValue))
				.Register(ds => ds.ResourceMappings, out ResourceMappingsProperty, null, (ds, e) => ds.CoercePropertyValue(e))
				.Register(ds => ds.TimeRegionsSource, out TimeRegionsSourceProperty, null, (ds, oldValue, newValue) => ds.OnTimeRegionsSourceChanged(oldValue, newValue))
				.Register(ds => ds.TimeRegionMappings, out TimeRegionMappingsProperty, null, (ds, e) => ds.CoercePropertyValue(e))
				.Register(ds => ds.DateTimeSavingMode, out DateTimeSavingModeProperty, DateTimeSavingMode.Storage, (ds, oldValue, newValue) => ds.OnDateTimeSavingModeChanged(oldValue, newValue))
				.Register(ds => ds.ResourceSharing, out ResourceSharingProperty, false, (ds, e) => ds.CoercePropertyValue(e));
		}
		[Description("Gets or sets a collection of objects containing appointment information. This is a dependency property."), Category("Data")]
		public object AppointmentsSource {
			get { return GetValue(AppointmentsSourceProperty); }
			set { SetValue(AppointmentsSourceProperty, value); }
		}
		[Description("Gets an object that specifies how appointment properties map to the data source fields."), Category("Data")]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		public AppointmentMappings AppointmentMappings {
			get { return (AppointmentMappings)GetValue(AppointmentMappingsProperty); }
			set { SetValue(AppointmentMappingsProperty, value); }
		}
		[Description("Gets or sets a collection of objects containing appointment label (category) information. This is a dependency property."), Category("Data")]
		public object AppointmentLabelsSource {
			get { return GetValue(AppointmentLabelsSourceProperty); }
			set { SetValue(AppointmentLabelsSourceProperty, value); }
		}
		[Description("Gets an object that specifies how appointment label properties map to the data source fields."), Category("Data")]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		public AppointmentLabelMappings AppointmentLabelMappings {
			get { return (AppointmentLabelMappings)GetValue(AppointmentLabelMappingsProperty); }
			set { SetValue(AppointmentLabelMappingsProperty, value); }
		}
		[Description("Gets or sets a collection of objects containing appointment status information. This is a dependency property."), Category("Data")]
		public object AppointmentStatusesSource {
			get { return GetValue(AppointmentStatusesSourceProperty); }
			set { SetValue(AppointmentStatusesSourceProperty, value); }
		}
		[Description("Gets an object that specifies how appointment status properties map to the data source fields."), Category("Data")]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		public AppointmentStatusMappings AppointmentStatusMappings {
			get { return (AppointmentStatusMappings)GetValue(AppointmentStatusMappingsProperty); }
			set { SetValue(AppointmentStatusMappingsProperty, value); }
		}
		[Description("Gets or sets a collection of objects containing resource information. This is a dependency property."), Category("Data")]
		public object ResourcesSource {
			get { return GetValue(ResourcesSourceProperty); }
			set { SetValue(ResourcesSourceProperty, value); }
		}
		[Description("Gets an object that specifies how resource properties map to the data source fields. This is a dependency property."), Category("Data")]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		public ResourceMappings ResourceMappings {
			get { return (ResourceMappings)GetValue(ResourceMappingsProperty); }
			set { SetValue(ResourceMappingsProperty, value); }
		}
		[Description("Gets or sets a collection of objects containing time region information. This is a dependency property."), Category("Data")]
		public object TimeRegionsSource {
			get { return GetValue(TimeRegionsSourceProperty); }
			set { SetValue(TimeRegionsSourceProperty, value); }
		}
		[Description("Gets an object that specifies how time region properties map to the data source fields. This is a dependency property."), Category("Data")]
		[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
		public TimeRegionMappings TimeRegionMappings {
			get { return (TimeRegionMappings)GetValue(TimeRegionMappingsProperty); }
			set { SetValue(TimeRegionMappingsProperty, value); }
		}
		[Description("Gets or sets the conversion type required before storing the appointment dates. This is a dependency property."), Category("Options")]
		public DateTimeSavingMode DateTimeSavingMode {
			get { return (DateTimeSavingMode)GetValue(DateTimeSavingModeProperty); }
			set { SetValue(DateTimeSavingModeProperty, value); }
		}
		[Category("Events")]
		public event CreateSourceObjectEventHandler CreateSourceObject;
		/// <summary>
		/// With no subscriber this is a no-op; handlers receive this DataSource as sender.
		/// </summary>
		internal void RaiseCreateSourceObject(CreateSourceObjectEventArgs args) {
			if(CreateSourceObject != null)
				CreateSourceObject(this, args);
		}
		[Description("Gets or sets a value indicating whether an appointment can be shared between multiple resources. This is a dependency property."), Category("Options")]
		public bool ResourceSharing {
			get { return (bool)GetValue(ResourceSharingProperty); }
			set { SetValue(ResourceSharingProperty, value); }
		}
		/// <summary>
		/// Null means no scheduler is attached, in which case source changes stay only on the
		/// dependency properties.
		/// </summary>
		SchedulerControl scheduler;
		internal SchedulerControl Scheduler {
			get { return scheduler; }
			set {
				// Reassigning the same control returns early, so its collections are not cleared
				// and reloaded.
				if(scheduler == value)
					return;
				// The field is updated before OnSchedulerChanged runs because that method reads
				// the Scheduler property as the new control and gets the old one only through its
				// argument.
				var prevScheduler = scheduler;
				scheduler = value;
				OnSchedulerChanged(prevScheduler);
			}
		}
		void OnSchedulerChanged(SchedulerControl oldValue) {
			// Detaching sets Mappings to null, then Source to null on each of the old control's
			// collections, and repeats the appointment and time region update call, so the old
			// control keeps nothing from this DataSource.
			if(oldValue != null) {
				oldValue.ResourceItems.Mappings = null;
				oldValue.ResourceItems.Source = null;
				oldValue.LabelItems.Mappings = null;
				oldValue.LabelItems.Source = null;
				oldValue.StatusItems.Mappings = null;
				oldValue.StatusItems.Source = null;
				oldValue.AppointmentItems.Mappings = null;
				oldValue.AppointmentItems.Source = null;
				oldValue.AppointmentItems.UpdateResourceSharingAndDateTimeSavingMode();
				oldValue.TimeRegionItems.Mappings = null;
				oldValue.TimeRegionItems.Source = null;
				oldValue.TimeRegionItems.UpdateResourceSharingAndDateTimeSavingMode();
			}
			// Here Scheduler already holds the new value; a null assignment only detaches.
			if(Scheduler == null)
				return;
			// Mappings are frozen against the new scheduler before any collection receives them.
			FreezeMappings();
			// Each collection gets Mappings before Source, and resources, labels and statuses are
			// loaded before appointments and time regions; keep this order when adding
			// collections.
			Scheduler.ResourceItems.Mappings = ResourceMappings;
			Scheduler.ResourceItems.Source = ResourcesSource;
			Scheduler.LabelItems.Mappings = AppointmentLabelMappings;
			Scheduler.LabelItems.Source = AppointmentLabelsSource;
			Scheduler.StatusItems.Mappings = AppointmentStatusMappings;
			Scheduler.StatusItems.Source = AppointmentStatusesSource;
			Scheduler.AppointmentItems.Mappings = AppointmentMappings;
			Scheduler.AppointmentItems.Source = AppointmentsSource;
			// ResourceSharing and DateTimeSavingMode have no forwarding of their own in this
			// class, and these two calls on attach and detach are the only places it touches that
			// update.
			Scheduler.AppointmentItems.UpdateResourceSharingAndDateTimeSavingMode();
			Scheduler.TimeRegionItems.Mappings = TimeRegionMappings;
			Scheduler.TimeRegionItems.Source = TimeRegionsSource;
			Scheduler.TimeRegionItems.UpdateResourceSharingAndDateTimeSavingMode();
		}
		void FreezeMappings() {
			// The Do extension runs the lambda only for a non-null value, so unset mappings are
			// skipped rather than throwing.
			ResourceMappings.Do(x => x.Freeze(Scheduler));
			AppointmentLabelMappings.Do(x => x.Freeze(Scheduler));
			AppointmentStatusMappings.Do(x => x.Freeze(Scheduler));
			AppointmentMappings.Do(x => x.Freeze(Scheduler));
			TimeRegionMappings.Do(x => x.Freeze(Scheduler));
		}
		/// <summary>
		/// When no scheduler is attached, the new value is left on the property and is applied
		/// later by OnSchedulerChanged on attach.
		/// </summary>
		void OnAppointmentsSourceChanged(object oldValue, object newValue) {
			if(Scheduler == null)
				return;
			Scheduler.AppointmentItems.Source = newValue;
			// Only the appointment source also refreshes the selection binding; the other source
			// handlers just replace the collection source.
			Scheduler.AppointmentSelectionController.UpdateSelectionBinding();
		}
		/// <summary>
		/// Same pattern as the appointment handler: forward the new source only while a scheduler
		/// is attached; the old value is unused.
		/// </summary>
		void OnResourcesSourceChanged(object oldValue, object newValue) {
			if(Scheduler == null)
				return;
			Scheduler.ResourceItems.Source = newValue;
		}
		void OnAppointmentLabelsSourceChanged(object oldValue, object newValue) {
			if(Scheduler == null)
				return;
			Scheduler.LabelItems.Source = newValue;
		}
		void OnAppointmentStatusesSourceChanged(object oldValue, object newValue) {
			if(Scheduler == null)
				return;
			Scheduler.StatusItems.Source = newValue;
		}
		void OnTimeRegionsSourceChanged(object oldValue, object newValue) {
			if(Scheduler == null)
				return;
			Scheduler.TimeRegionItems.Source = newValue;
		}
		/// <summary>
		/// Returns the value unchanged, but throws once a scheduler is attached outside the
		/// designer. For example, setting AppointmentMappings or ResourceSharing before Scheduler
		/// is assigned succeeds; setting either afterward raises the frozen-object exception.
		/// </summary>
		object CoercePropertyValue(object value) {
			if(Scheduler != null && !DesignerProperties.GetIsInDesignMode(this))
				FreezableBase.ThrowCannotModifyFrozenObject();
			return value;
		}
		/// <summary>
		/// Empty, so a mode change made while attached is not pushed to the scheduler here; the
		/// current value is not sent to the collections by this class.
		/// </summary>
		void OnDateTimeSavingModeChanged(DateTimeSavingMode oldValue, DateTimeSavingMode newValue) {
		}
	}
}
