/*
 * Serves as the base for scheduler appointment visuals drawn through a render-template Chrome,
 * exposing display options, image sources and content layout as dependency properties. The
 * nullable Show* and format properties are copied into internal Actual* counterparts, but only
 * when they hold a non-null value. The content settings (view model, template or selector,
 * alignment, padding) are pushed into a named content presenter by Setup. Setup runs on load, on
 * template or selector changes, after render-context initialization and from the base BindToVM,
 * and it does nothing until the presenter exists and a template or selector is set.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
	/// <summary>
	/// Implements INotifyDependencyPropertyChanged by forwarding every change seen in
	/// OnPropertyChanged to the DependencyPropertyChanged event.
	/// </summary>
	public abstract class AppointmentControlBase : DevExpress.Xpf.Core.Native.Chrome, DevExpress.Mvvm.Native.INotifyDependencyPropertyChanged {
		public static readonly DependencyProperty AppointmentControlProperty;
		public static readonly DependencyProperty StaticRenderTemplateProperty;
		public static readonly DependencyProperty VerticalContentAlignmentProperty;
		public static readonly DependencyProperty HorizontalContentAlignmentProperty;
		public static readonly DependencyProperty PaddingProperty;
		public static readonly DependencyProperty ShowStatusProperty;
		public static readonly DependencyProperty ShowIntervalProperty;
		public static readonly DependencyProperty ShowLocationProperty;
		public static readonly DependencyProperty ShowDescriptionProperty;
		public static readonly DependencyProperty ShowArrowImagesProperty;
		public static readonly DependencyProperty ShowRecurrenceImageProperty;
		public static readonly DependencyProperty ShowReminderImageProperty;
		public static readonly DependencyProperty IntervalStringFormatProperty;
		public static readonly DependencyProperty FullIntervalStringFormatProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualShowStatusProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualShowIntervalProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualShowLocationProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualShowDescriptionProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualShowArrowImagesProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualShowRecurrenceImageProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualShowReminderImageProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualIntervalStringFormatProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualFullIntervalStringFormatProperty;
		public static readonly DependencyProperty LeftArrowImageSourceProperty;
		public static readonly DependencyProperty RightArrowImageSourceProperty;
		public static readonly DependencyProperty ReminderImageSourceProperty;
		public static readonly DependencyProperty RecurrenceImageSourceProperty;
		public static readonly DependencyProperty ChangedRecurrenceImageSourceProperty;
		/// <summary>
		/// Name of the element that InitializeContext looks up in the Namescope and stores as
		/// ContentPresenter.
		/// </summary>
		const string PART_ContentPresenter = "PART_ContentPresenter";
		/// <summary>
		/// Created in the constructor with BindToVM and Setup as callbacks. ViewModel reads its
		/// current appointment view model from here.
		/// </summary>
		AppointmentViewModelProvider<AppointmentControlBase> vmProvider;
		/// <summary>
		/// Created in the constructor with BindToScheduler as its callback.
		/// </summary>
		SchedulerProvider<AppointmentControlBase> schedulerProvider;
		/// <summary>
		/// Created in the constructor with BindToView as its callback.
		/// </summary>
		ViewProvider<AppointmentControlBase> viewProvider;
		/// <summary>
		/// Its change callback copies the new value into the base RenderTemplate, so setting this
		/// replaces what the control renders.
		/// </summary>
		public DevExpress.Xpf.Core.Native.RenderTemplate StaticRenderTemplate { get { return (DevExpress.Xpf.Core.Native.RenderTemplate)GetValue(StaticRenderTemplateProperty); } set { SetValue(StaticRenderTemplateProperty, value); } }
		public VerticalAlignment VerticalContentAlignment { get { return (VerticalAlignment)GetValue(VerticalContentAlignmentProperty); } set { SetValue(VerticalContentAlignmentProperty, value); } }
		public HorizontalAlignment HorizontalContentAlignment { get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); } set { SetValue(HorizontalContentAlignmentProperty, value); } }
		/// <summary>
		/// Applied as the Margin of the content presenter, both by its change callback and in
		/// Setup.
		/// </summary>
		public Thickness Padding { get { return (Thickness)GetValue(PaddingProperty); } set { SetValue(PaddingProperty, value); } }
		public System.Windows.Media.ImageSource LeftArrowImageSource { get { return (System.Windows.Media.ImageSource)GetValue(LeftArrowImageSourceProperty); } set { SetValue(LeftArrowImageSourceProperty, value); } }
		public System.Windows.Media.ImageSource RightArrowImageSource { get { return (System.Windows.Media.ImageSource)GetValue(RightArrowImageSourceProperty); } set { SetValue(RightArrowImageSourceProperty, value); } }
		public System.Windows.Media.ImageSource ReminderImageSource { get { return (System.Windows.Media.ImageSource)GetValue(ReminderImageSourceProperty); } set { SetValue(ReminderImageSourceProperty, value); } }
		public System.Windows.Media.ImageSource RecurrenceImageSource { get { return (System.Windows.Media.ImageSource)GetValue(RecurrenceImageSourceProperty); } set { SetValue(RecurrenceImageSourceProperty, value); } }
		public System.Windows.Media.ImageSource ChangedRecurrenceImageSource { get { return (System.Windows.Media.ImageSource)GetValue(ChangedRecurrenceImageSourceProperty); } set { SetValue(ChangedRecurrenceImageSourceProperty, value); } }
		/// <summary>
		/// Null means no explicit choice. Only a non-null value reaches ActualShowStatus; the same
		/// holds for the other Show* and format properties below.
		/// </summary>
		public bool? ShowStatus { get { return (bool?)GetValue(ShowStatusProperty); } set { SetValue(ShowStatusProperty, value); } }
		public bool? ShowInterval { get { return (bool?)GetValue(ShowIntervalProperty); } set { SetValue(ShowIntervalProperty, value); } }
		public bool? ShowLocation { get { return (bool?)GetValue(ShowLocationProperty); } set { SetValue(ShowLocationProperty, value); } }
		public bool? ShowDescription { get { return (bool?)GetValue(ShowDescriptionProperty); } set { SetValue(ShowDescriptionProperty, value); } }
		public bool? ShowArrowImages { get { return (bool?)GetValue(ShowArrowImagesProperty); } set { SetValue(ShowArrowImagesProperty, value); } }
		public bool? ShowRecurrenceImage { get { return (bool?)GetValue(ShowRecurrenceImageProperty); } set { SetValue(ShowRecurrenceImageProperty, value); } }
		public bool? ShowReminderImage { get { return (bool?)GetValue(ShowReminderImageProperty); } set { SetValue(ShowReminderImageProperty, value); } }
		public string IntervalStringFormat { get { return (string)GetValue(IntervalStringFormatProperty); } set { SetValue(IntervalStringFormatProperty, value); } }
		public string FullIntervalStringFormat { get { return (string)GetValue(FullIntervalStringFormatProperty); } set { SetValue(FullIntervalStringFormatProperty, value); } }
		/// <summary>
		/// Internal, always non-null counterparts of the public nullable options, kept in sync by
		/// UpdateActualProperty.
		/// </summary>
		internal bool ActualShowStatus { get { return (bool)GetValue(ActualShowStatusProperty); } set { SetValue(ActualShowStatusProperty, value); } }
		internal bool ActualShowInterval { get { return (bool)GetValue(ActualShowIntervalProperty); } set { SetValue(ActualShowIntervalProperty, value); } }
		internal bool ActualShowLocation { get { return (bool)GetValue(ActualShowLocationProperty); } set { SetValue(ActualShowLocationProperty, value); } }
		internal bool ActualShowDescription { get { return (bool)GetValue(ActualShowDescriptionProperty); } set { SetValue(ActualShowDescriptionProperty, value); } }
		internal bool ActualShowArrowImages { get { return (bool)GetValue(ActualShowArrowImagesProperty); } set { SetValue(ActualShowArrowImagesProperty, value); } }
		internal bool ActualShowRecurrenceImage { get { return (bool)GetValue(ActualShowRecurrenceImageProperty); } set { SetValue(ActualShowRecurrenceImageProperty, value); } }
		internal bool ActualShowReminderImage { get { return (bool)GetValue(ActualShowReminderImageProperty); } set { SetValue(ActualShowReminderImageProperty, value); } }
		internal string ActualIntervalStringFormat { get { return (string)GetValue(ActualIntervalStringFormatProperty); } set { SetValue(ActualIntervalStringFormatProperty, value); } }
		internal string ActualFullIntervalStringFormat { get { return (string)GetValue(ActualFullIntervalStringFormatProperty); } set { SetValue(ActualFullIntervalStringFormatProperty, value); } }
		/// <summary>
		/// The attached property is registered with Inherits. Any element inside an appointment
		/// control can therefore read its owning control here, because the constructor sets the
		/// value on the control itself.
		/// </summary>
		public static AppointmentControlBase GetAppointmentControl(DependencyObject obj) {
			return (AppointmentControlBase)obj.GetValue(AppointmentControlProperty);
		}
		public static void SetAppointmentControl(DependencyObject obj, AppointmentControlBase value) {
			obj.SetValue(AppointmentControlProperty, value);
		}
		/// <summary>
		/// Registers every property in one chain. It also overrides ClipToBounds to true and the
		/// hit-test type to Appointment for this class. The alignment and padding callbacks update
		/// the presenter directly, so changes after Setup are applied without rerunning it. Each
		/// public Show* or format callback calls UpdateActualProperty with its Actual* pair. The
		/// image properties default to images from SchedulerImageSelector.
		/// </summary>
		static AppointmentControlBase() {
			DependencyPropertyRegistrator<AppointmentControlBase>.New()
				.RegisterAttached((DependencyObject x) => GetAppointmentControl(x), out AppointmentControlProperty, null, FrameworkPropertyMetadataOptions.Inherits)
					.OverrideMetadata(UIElement.ClipToBoundsProperty, true)
					.OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.Appointment)
				.Register((AppointmentControlBase x) => x.VerticalContentAlignment, out VerticalContentAlignmentProperty, VerticalAlignment.Stretch,
					(x, oldValue, newValue) => x.ContentPresenter.Do((el) => el.VerticalAlignment = newValue))
				.Register((AppointmentControlBase x) => x.HorizontalContentAlignment, out HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch,
					(x, oldValue, newValue) => x.ContentPresenter.Do((el) => el.HorizontalAlignment = newValue))
				.Register((AppointmentControlBase x) => x.Padding, out PaddingProperty, default(Thickness),
					(x, oldValue, newValue) => x.ContentPresenter.Do((el) => el.Margin = (newValue)))
				.Register((AppointmentControlBase x) => x.StaticRenderTemplate, out StaticRenderTemplateProperty, null,
					(x, oldValue, newValue) => x.RenderTemplate = newValue, null)
				.Register((AppointmentControlBase x) => x.ShowStatus, out ShowStatusProperty, default(bool?), (x) => x.UpdateActualProperty(ShowStatusProperty, ActualShowStatusProperty))
				.Register((AppointmentControlBase x) => x.ShowInterval, out ShowIntervalProperty, default(bool?), (x) => x.UpdateActualProperty(ShowIntervalProperty, ActualShowIntervalProperty))
				.Register((AppointmentControlBase x) => x.ShowLocation, out ShowLocationProperty, default(bool?), (x) => x.UpdateActualProperty(ShowLocationProperty, ActualShowLocationProperty))
				.Register((AppointmentControlBase x) => x.ShowDescription, out ShowDescriptionProperty, default(bool?), (x) => x.UpdateActualProperty(ShowDescriptionProperty, ActualShowDescriptionProperty))
				.Register((AppointmentControlBase x) => x.ShowArrowImages, out ShowArrowImagesProperty, default(bool?), (x) => x.UpdateActualProperty(ShowArrowImagesProperty, ActualShowArrowImagesProperty))
				.Register((AppointmentControlBase x) => x.ShowRecurrenceImage, out ShowRecurrenceImageProperty, default(bool?), (x) => x.UpdateActualProperty(ShowRecurrenceImageProperty, ActualShowRecurrenceImageProperty))
				.Register((AppointmentControlBase x) => x.ShowReminderImage, out ShowReminderImageProperty, default(bool?), (x) => x.UpdateActualProperty(ShowReminderImageProperty, ActualShowReminderImageProperty))
				.Register((AppointmentControlBase x) => x.IntervalStringFormat, out IntervalStringFormatProperty, null, (x) => x.UpdateActualProperty(IntervalStringFormatProperty, ActualIntervalStringFormatProperty))
				.Register((AppointmentControlBase x) => x.FullIntervalStringFormat, out FullIntervalStringFormatProperty, null, (x) => x.UpdateActualProperty(FullIntervalStringFormatProperty, ActualFullIntervalStringFormatProperty))
				.Register((AppointmentControlBase x) => x.ActualShowStatus, out ActualShowStatusProperty, true)
				.Register((AppointmentControlBase x) => x.ActualShowInterval, out ActualShowIntervalProperty, true)
				.Register((AppointmentControlBase x) => x.ActualShowLocation, out ActualShowLocationProperty, true)
				.Register((AppointmentControlBase x) => x.ActualShowDescription, out ActualShowDescriptionProperty, true)
				.Register((AppointmentControlBase x) => x.ActualShowArrowImages, out ActualShowArrowImagesProperty, true)
				.Register((AppointmentControlBase x) => x.ActualShowRecurrenceImage, out ActualShowRecurrenceImageProperty, true)
				.Register((AppointmentControlBase x) => x.ActualShowReminderImage, out ActualShowReminderImageProperty, true)
				.Register((AppointmentControlBase x) => x.ActualIntervalStringFormat, out ActualIntervalStringFormatProperty, null)
				.Register((AppointmentControlBase x) => x.ActualFullIntervalStringFormat, out ActualFullIntervalStringFormatProperty, null)
				.Register((AppointmentControlBase x) => x.LeftArrowImageSource, out LeftArrowImageSourceProperty, SchedulerImageSelector.GetImageSource(SchedulerImageExtension.SchedulerImageType.AppointmentLeftArrow))
				.Register((AppointmentControlBase x) => x.RightArrowImageSource, out RightArrowImageSourceProperty, SchedulerImageSelector.GetImageSource(SchedulerImageExtension.SchedulerImageType.AppointmentRightArrow))
				.Register((AppointmentControlBase x) => x.ReminderImageSource, out ReminderImageSourceProperty, SchedulerImageSelector.GetImageSource(SchedulerImageExtension.SchedulerImageType.AppointmentReminder))
				.Register((AppointmentControlBase x) => x.RecurrenceImageSource, out RecurrenceImageSourceProperty, SchedulerImageSelector.GetImageSource(SchedulerImageExtension.SchedulerImageType.Occurrence))
				.Register((AppointmentControlBase x) => x.ChangedRecurrenceImageSource, out ChangedRecurrenceImageSourceProperty, SchedulerImageSelector.GetImageSource(SchedulerImageExtension.SchedulerImageType.ChangedOccurrence));
		}
		/// <summary>
		/// Wires the lifecycle handlers and creates the three providers. The handlers and providers
		/// are never detached here; they live as long as the control.
		/// </summary>
		protected AppointmentControlBase() {
			// Sets the inherited attached property on the control itself, so GetAppointmentControl
			// resolves to this control for descendants.
			SetAppointmentControl(this, this);
			// Turns off the base class's content presenter handling. Setup assigns the presenter's
			// content, template and layout instead.
			EnableContentPresenterLogic = false;
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
			this.IsVisibleChanged += OnIsVisibleChanged;
			// Both callbacks given here lead to Setup: BindToVM calls it in the base class, and
			// Setup is passed directly.
			vmProvider = new AppointmentViewModelProvider<AppointmentControlBase>(this, BindToVM, Setup);
			schedulerProvider = new SchedulerProvider<AppointmentControlBase>(this, BindToScheduler);
			viewProvider = new ViewProvider<AppointmentControlBase>(this, BindToView);
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		/// <summary>
		/// Setup places this view model as the presenter's Content, so templates bind against it.
		/// </summary>
		protected internal AppointmentViewModel ViewModel { get { return vmProvider.AppointmentViewModel; } }
		/// <summary>
		/// Resolved on each access through SchedulerControl's static lookups from this element
		/// rather than cached.
		/// </summary>
		protected SchedulerControl Scheduler { get { return SchedulerControl.GetScheduler(this); } }
		protected ViewBase View { get { return SchedulerControl.GetActiveView(this); } }
		/// <summary>
		/// Null until InitializeContext finds the named element, and set back to null in
		/// ReleaseContext. Setup returns early while it is null.
		/// </summary>
		protected RenderContentPresenterContext ContentPresenter { get; set; }
		/// <summary>
		/// Calls the base first, then raises DependencyPropertyChanged for every property change,
		/// including the Actual* properties.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if (DependencyPropertyChanged != null) {
				DependencyPropertyChanged(this, e);
			}
		}
		/// <summary>
		/// Reruns Setup so the presenter picks up the new template. Setup may still prefer an
		/// existing selector.
		/// </summary>
		protected override void OnContentTemplateChanged(DataTemplate oldContentTemplate, DataTemplate newContentTemplate) {
			base.OnContentTemplateChanged(oldContentTemplate, newContentTemplate);
			Setup();
		}
		/// <summary>
		/// Reruns Setup so that a newly set selector replaces the template on the presenter, or a
		/// cleared one restores the template.
		/// </summary>
		protected override void OnContentTemplateSelectorChanged(DataTemplateSelector oldContentTemplateSelector, DataTemplateSelector newContentTemplateSelector) {
			base.OnContentTemplateSelectorChanged(oldContentTemplateSelector, newContentTemplateSelector);
			Setup();
		}
		/// <summary>
		/// Drops the presenter reference with the released context, so Setup stops writing to a
		/// context that no longer renders.
		/// </summary>
		protected override void ReleaseContext(FrameworkRenderElementContext context) {
			base.ReleaseContext(context);
			ContentPresenter = null;
		}
		/// <summary>
		/// The base context must exist before the named element can be looked up. Setup then
		/// applies the current content settings to the new presenter.
		/// </summary>
		protected override FrameworkRenderElementContext InitializeContext() {
			var context = base.InitializeContext();
			// The cast assumes the named element is a RenderContentPresenterContext. A missing
			// name yields null, and Setup skips the work.
			ContentPresenter = (RenderContentPresenterContext)Namescope.GetElement(PART_ContentPresenter);
			Setup();
			return context;
		}
		/// <summary>
		/// Raises a focus-changed automation event on hover only when some client listens for it.
		/// FromElement returns a peer only if one was already created, hence the null check.
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e) {
			base.OnMouseEnter(e);
			if (System.Windows.Automation.Peers.AutomationPeer.ListenerExists(AutomationEvents.AutomationFocusChanged)) {
				var peer = UIElementAutomationPeer.FromElement(this);
				if (peer != null)
					peer.RaiseAutomationEvent(AutomationEvents.AutomationFocusChanged);
			}
		}
		/// <summary>
		/// Reapplies content settings on load, since the view model or template may have changed
		/// while unloaded.
		/// </summary>
		protected virtual void OnLoaded(object sender, RoutedEventArgs e) {
			Setup();
		}
		/// <summary>
		/// Empty hook for derived controls.
		/// </summary>
		protected virtual void OnUnloaded(object sender, RoutedEventArgs e) {
		}
		/// <summary>
		/// Empty hook for derived controls reacting to visibility changes.
		/// </summary>
		protected virtual void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
		}
		/// <summary>
		/// Called by the view model provider. The base implementation only refreshes the presenter;
		/// overrides that add bindings should call it to keep Content current.
		/// </summary>
		protected virtual void BindToVM(IDataBinder<AppointmentControlBase> binder) {
			Setup();
		}
		/// <summary>
		/// Empty hook called by the scheduler provider, for derived controls to bind scheduler
		/// settings.
		/// </summary>
		protected virtual void BindToScheduler(IDataBinder<AppointmentControlBase> binder) {
		}
		/// <summary>
		/// Empty hook called by the view provider with the view object, for derived controls to
		/// bind view settings.
		/// </summary>
		protected virtual void BindToView(object view, IDataBinder<AppointmentControlBase> binder) {
		}
		/// <summary>
		/// Copies a local option into its Actual* property, skipping null. With
		/// IntervalStringFormat set to a format string, ActualIntervalStringFormat takes that
		/// string. With it null, the Actual value keeps whatever it held before.
		/// </summary>
		protected void UpdateActualProperty(DependencyProperty localProperty, DependencyProperty actualProperty) {
			object value = this.GetValue(localProperty);
			if (value == null)
				return;
			this.SetValue(actualProperty, value);
		}
		/// <summary>
		/// Applies all content settings to the presenter in one pass, so every caller leaves it in
		/// the same state whatever order events arrive in.
		/// </summary>
		void Setup() {
			// Needs a presenter and at least one of ContentTemplate or ContentTemplateSelector;
			// otherwise the presenter is left untouched.
			if (ContentPresenter == null || (ContentTemplate == null && ContentTemplateSelector == null)) return;
			// Padding maps to the presenter's Margin, matching the Padding change callback.
			ContentPresenter.Margin = (Padding);
			ContentPresenter.Content = ViewModel;
			// The selector wins when both are set. With a template and a selector present, the
			// presenter gets the selector and a null template; only one of the two is ever passed
			// on.
			if (ContentTemplateSelector != null) {
				ContentPresenter.ContentTemplate = null;
				ContentPresenter.ContentTemplateSelector = ContentTemplateSelector;
			} else {
				ContentPresenter.ContentTemplate = ContentTemplate;
				ContentPresenter.ContentTemplateSelector = null;
			}
			// The alignments are copied again here because their change callbacks may have fired
			// before the presenter existed.
			ContentPresenter.VerticalAlignment = VerticalContentAlignment;
			ContentPresenter.HorizontalAlignment = HorizontalContentAlignment;
		}
	}
}
