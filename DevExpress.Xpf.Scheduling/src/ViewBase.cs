/*
 * Base for scheduler views. It exposes the owning SchedulerControl and the visual data as
 * read-only dependency properties, plus abstract members for navigation, zooming, interval
 * rounding and layout that each concrete view supplies. Attaching records the owner as Scheduler
 * and subscribes to its property-change event, and detaching undoes both and empties the
 * scheduler's interval collections. A view becomes the scheduler's ActiveView when IsActive is
 * true while it is attached. At that point it first pushes its own visible intervals into the
 * scheduler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling {
	public abstract class ViewBase : SchedulerFrameworkComponent {
		/// <summary>
		/// Scheduler and VisualData are read-only from outside because their keys are private. Only
		/// this class writes Scheduler, and VisualData is written through its protected setter.
		/// </summary>
		public static readonly DependencyProperty SchedulerProperty;
		static readonly DependencyPropertyKey SchedulerPropertyKey;
		public static readonly DependencyProperty VisualDataProperty;
		static readonly DependencyPropertyKey VisualDataPropertyKey;
		public static readonly DependencyProperty IsActiveProperty;
		public static readonly DependencyProperty CaptionProperty;
		public static readonly DependencyProperty DescriptionProperty;
		public static readonly DependencyProperty GlyphProperty;
		public static readonly DependencyProperty LargeGlyphProperty;
		public abstract ViewType Type { get; }
		internal abstract HitInfoBuilderBase HitInfoBuilder { get; }
		internal abstract DateTimeRange VisibleInterval { get; }
		public SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			private set { SetValue(SchedulerPropertyKey, value); }
		}
		[System.ComponentModel.Description("Gets or sets a value indicating whether the current View is active in the SchedulerControl. This is a dependency property.")]
		public bool IsActive {
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets a caption for the current View's bar item. This is a dependency property.")]
		public string Caption {
			get { return (string) GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets a description for the current View's bar item. This is a dependency property.")]
		public string Description {
			get { return (string) GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the bar item's small icon for the current View. This is a dependency property.")]
		public ImageSource Glyph {
			get { return (ImageSource) GetValue(GlyphProperty); }
			set { SetValue(GlyphProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the bar item's large icon for the current View. This is a dependency property.")]
		public ImageSource LargeGlyph {
			get { return (ImageSource) GetValue(LargeGlyphProperty); }
			set { SetValue(LargeGlyphProperty, value); }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IViewVisualData VisualData {
			get { return (IViewVisualData)GetValue(VisualDataProperty); }
			protected set { SetValue(VisualDataPropertyKey, value); }
		}
		static ViewBase() {
			// IsActive is the only property registered here with a change callback, which forwards
			// the old and new values to OnIsActiveChanged.
			DependencyPropertyRegistrator<ViewBase>
				.New()
				.RegisterReadOnly(x => x.Scheduler, out SchedulerPropertyKey, out SchedulerProperty, (SchedulerControl)null)
				.RegisterReadOnly(x => x.VisualData, out VisualDataPropertyKey, out VisualDataProperty, (IViewVisualData)null)
				.Register(x => x.IsActive, out IsActiveProperty, false,
					(x, oldValue, newValue) => x.OnIsActiveChanged(oldValue, newValue))
				.Register(x => x.Caption, out CaptionProperty, (string)null)
				.Register(x => x.Description, out DescriptionProperty, (string)null)
				.Register(x => x.Glyph, out GlyphProperty, (ImageSource)null)
				.Register(x => x.LargeGlyph, out LargeGlyphProperty, (ImageSource)null);
		}
		public abstract void NavigateForward();
		public abstract void NavigateBackward();
		public abstract void ZoomIn();
		public abstract void ZoomOut();
		public abstract DateTimeRange RoundSelectedInterval(DateTimeRange interval);
		public abstract void EnsureResourceVisible(ResourceItem resource);
		internal abstract void MakeAppointmentVisible(AppointmentItem appointment);
		internal abstract void RecreateVisualData();
		internal abstract bool CanZoomIn();
		internal abstract bool CanZoomOut();
		internal abstract void Update(UpdateActions actions);
		internal abstract void SetContextMenuPlacementTarget();
		internal abstract void UpdateLayoutAppointments(SchedulerChangeActions actions);
		protected abstract TimeIntervalCollection CreateInnerVisibleIntervals();
		protected abstract ReadOnlyObservableCollection<DateTimeRange> CreateVisibleIntervals();
		/// <summary>
		/// Each of these accessors is a type test: it returns this view when it is of the named
		/// type and null otherwise. Callers can then reach subclass members without writing a cast.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SchedulerViewBase SchedulerViewBase {
			get { return this as SchedulerViewBase; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DayViewBase DayViewBase {
			get { return this as DayViewBase; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DayView DayView {
			get { return this as DayView; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public WorkWeekView WorkWeekView {
			get { return this as WorkWeekView; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public WeekView WeekView {
			get { return this as WeekView; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MonthView MonthView {
			get { return this as MonthView; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TimelineView TimelineView {
			get { return this as TimelineView; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ListViewBase ListViewBase {
			get { return this as ListViewBase; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AgendaView AgendaView {
			get { return this as AgendaView; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ListView ListView {
			get { return this as ListView; }
		}
		/// <summary>
		/// Does nothing while the view is detached, because Scheduler is null then.
		/// </summary>
		internal void QueueOrRunApplyChanges(SchedulerChangeActions actions) {
			if(Scheduler != null)
				Scheduler.QueueOrRunApplyChanges(actions);
		}
		/// <summary>
		/// Acts only when IsActive becomes true on an attached view. Setting it to false does
		/// nothing here, and activation set before attachment is handled by OnAttached.
		/// </summary>
		protected void OnIsActiveChanged(bool oldValue, bool newValue) {
			if(newValue && Scheduler != null)
				OnIsActiveChangedCore();
		}
		/// <summary>
		/// The cast throws InvalidCastException if the owner is not a SchedulerControl.
		/// </summary>
		protected override void OnAttached() {
			base.OnAttached();
			Scheduler = (SchedulerControl)Owner;
			Scheduler.DependencyPropertyChanged += OnSchedulerDependencyPropertyChanged;
			// Catches up on an IsActive value set before attachment, when OnIsActiveChanged
			// skipped the work because Scheduler was still null.
			if(IsActive)
				OnIsActiveChangedCore();
		}
		/// <summary>
		/// Unsubscribes and resets the scheduler while Scheduler still holds the owner, and only
		/// then clears it and calls the base, the reverse of OnAttached. The intervals are reset
		/// whether or not this view was the active one. VisibleIntervals gets an empty read-only
		/// collection rather than null.
		/// </summary>
		protected override void OnDetaching() {
			Scheduler.DependencyPropertyChanged -= OnSchedulerDependencyPropertyChanged;
			Scheduler.InnerVisibleIntervals = null;
			Scheduler.VisibleIntervals = new ReadOnlyObservableCollection<DateTimeRange>(new ObservableCollection<DateTimeRange>());
			Scheduler = null;
			base.OnDetaching();
		}
		/// <summary>
		/// Empty hook for subclasses, which stays subscribed for the whole time the view is
		/// attached.
		/// </summary>
		protected virtual void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {}
		/// <summary>
		/// Both interval sets are built fresh by the subclass factories on every activation. They
		/// are assigned before ActiveView, so the scheduler already holds this view's intervals
		/// when its active view changes.
		/// </summary>
		protected virtual void OnIsActiveChangedCore() {
			Scheduler.InnerVisibleIntervals = CreateInnerVisibleIntervals();
			Scheduler.VisibleIntervals = CreateVisibleIntervals();
			Scheduler.ActiveView = this;
		}
	}
}
