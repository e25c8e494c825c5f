/*
 * Declares the WPF dependency-property surface for the scheduler's group panels: a shared abstract
 * base for day-style panels, plus concrete day, all-day, time-ruler and month panels. Each class
 * registers its properties once, in a static constructor, through DependencyPropertyRegistrator,
 * and its CLR properties are thin GetValue/SetValue wrappers over those fields. The concrete
 * panels expose named template parts, looked up afresh through GetTemplateChild on every access.
 * Only TimeRulerGroupPanel has behaviour of its own: it derives a read-only
 * ActualTimeMarkerVisibility from TimeMarkerVisibility and from whether TimeRulers has any items,
 * and recomputes it whenever either of these changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// Holds the properties shared by DayGroupPanel and AllDayGroupPanel, with defaults taken from
	/// DefaultValues.DayGroupPanel. Because the owner type is this base class, both subclasses
	/// share the same DependencyProperty instances, so a subclass can override their metadata but
	/// does not get a separate property.
	/// </summary>
	public abstract class DayGroupPanelBase : GroupPanelBase {
		/// <summary>
		/// The static constructor runs before the type is first used and assigns every static
		/// readonly field below through the out parameters. Until it has run, those fields are
		/// null, so they must not be read from another type's static initialiser that could run
		/// earlier.
		/// </summary>
		static DayGroupPanelBase() {
			DependencyPropertyRegistrator<DayGroupPanelBase>.New()
				.Register(x => x.CellContainersPerPage, out CellContainersPerPageProperty, DefaultValues.DayGroupPanel.CellContainersPerPage)
				.Register(x => x.CellContainersPerGroup, out CellContainersPerGroupProperty, DefaultValues.DayGroupPanel.CellContainersPerGroup)
				.Register(x => x.CellsCount, out CellsCountProperty, DefaultValues.DayGroupPanel.CellsCount)
				.Register(x => x.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty, null)
				.Register(x => x.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty, null)
				.Register(x => x.AppointmentsDeferredRendering, out AppointmentsDeferredRenderingProperty, DefaultValues.DayGroupPanel.AppointmentsDeferredRendering)
				.Register(x => x.AppointmentsDeferredRenderingRange, out AppointmentsDeferredRenderingRangeProperty, DefaultValues.DayGroupPanel.AppointmentsDeferredRenderingRange)
				.Register(x => x.ShowSeparators, out ShowSeparatorsProperty, DefaultValues.DayGroupPanel.ShowSeparators)
				.Register(x => x.SeparatorTemplate, out SeparatorTemplateProperty, null)
				.Register(x => x.IsAppointmentsOpacityAnimationEnabled, out IsAppointmentsOpacityAnimationEnabledProperty, DefaultValues.DayGroupPanel.IsAppointmentsOpacityAnimationEnabled)
				.Register(x => x.AppointmentsOpacityAnimation, out AppointmentsOpacityAnimationProperty, null)
				.Register(x => x.ShowTimeIndicator, out ShowTimeIndicatorProperty, DefaultValues.DayGroupPanel.ShowTimeIndicator)
				.Register(x => x.ShowTimeIndicatorOverAppointment, out ShowTimeIndicatorOverAppointmentProperty, DefaultValues.DayGroupPanel.ShowTimeIndicatorOverAppointment)
				.Register(x => x.TimeIndicatorPosition, out TimeIndicatorPositionProperty, DefaultValues.DayGroupPanel.TimeIndicatorPosition);
		}

		/// <summary>
		/// These fields have no initialisers because the registrator's out parameters assign them;
		/// static readonly fields may only be assigned in the static constructor, which is why the
		/// chained Register calls sit there.
		/// </summary>
		public static readonly DependencyProperty CellContainersPerPageProperty;
		public static readonly DependencyProperty CellContainersPerGroupProperty;
		public static readonly DependencyProperty CellsCountProperty;
		public static readonly DependencyProperty AppointmentsContainerStyleProperty;
		public static readonly DependencyProperty DragAppointmentsContainerStyleProperty;
		public static readonly DependencyProperty AppointmentsDeferredRenderingProperty;
		public static readonly DependencyProperty AppointmentsDeferredRenderingRangeProperty;
		public static readonly DependencyProperty ShowSeparatorsProperty;
		public static readonly DependencyProperty SeparatorTemplateProperty;
		public static readonly DependencyProperty IsAppointmentsOpacityAnimationEnabledProperty;
		public static readonly DependencyProperty AppointmentsOpacityAnimationProperty;
		public static readonly DependencyProperty ShowTimeIndicatorProperty;
		public static readonly DependencyProperty ShowTimeIndicatorOverAppointmentProperty;
		public static readonly DependencyProperty TimeIndicatorPositionProperty;

		/// <summary>
		/// The getter unboxes GetValue straight to double, so the registered default and every
		/// value set must be doubles. A boxed int stored here would make the cast throw
		/// InvalidCastException.
		/// </summary>
		public double CellContainersPerPage {
			get { return (double)GetValue(CellContainersPerPageProperty); }
			set { SetValue(CellContainersPerPageProperty, value); }
		}
		/// <summary>
		/// Unlike CellContainersPerPage, this is an int, so the two cannot be assigned to each
		/// other without a conversion.
		/// </summary>
		public int CellContainersPerGroup {
			get { return (int)GetValue(CellContainersPerGroupProperty); }
			set { SetValue(CellContainersPerGroupProperty, value); }
		}
		/// <summary>
		/// CellsCount is a double here, as it is in TimeRulerGroupPanel and MonthGroupPanel. Each
		/// of those classes registers its own separate property under the same name.
		/// </summary>
		public double CellsCount {
			get { return (double)GetValue(CellsCountProperty); }
			set { SetValue(CellsCountProperty, value); }
		}
		/// <summary>
		/// The default is null, so the panel has no container style until one is set or comes from
		/// a template or style.
		/// </summary>
		public Style AppointmentsContainerStyle {
			get { return (Style)GetValue(AppointmentsContainerStyleProperty); }
			set { SetValue(AppointmentsContainerStyleProperty, value); }
		}
		public Style DragAppointmentsContainerStyle {
			get { return (Style)GetValue(DragAppointmentsContainerStyleProperty); }
			set { SetValue(DragAppointmentsContainerStyleProperty, value); }
		}
		public bool AppointmentsDeferredRendering {
			get { return (bool)GetValue(AppointmentsDeferredRenderingProperty); }
			set { SetValue(AppointmentsDeferredRenderingProperty, value); }
		}
		/// <summary>
		/// The getter unboxes to int, while the paired flag AppointmentsDeferredRendering is a
		/// separate bool property. Setting one does not change the other.
		/// </summary>
		public int AppointmentsDeferredRenderingRange {
			get { return (int)GetValue(AppointmentsDeferredRenderingRangeProperty); }
			set { SetValue(AppointmentsDeferredRenderingRangeProperty, value); }
		}
		public bool ShowSeparators {
			get { return (bool)GetValue(ShowSeparatorsProperty); }
			set { SetValue(ShowSeparatorsProperty, value); }
		}
		public DataTemplate SeparatorTemplate {
			get { return (DataTemplate)GetValue(SeparatorTemplateProperty); }
			set { SetValue(SeparatorTemplateProperty, value); }
		}
		public bool IsAppointmentsOpacityAnimationEnabled {
			get { return (bool)GetValue(IsAppointmentsOpacityAnimationEnabledProperty); }
			set { SetValue(IsAppointmentsOpacityAnimationEnabledProperty, value); }
		}
		/// <summary>
		/// Has a null default, so it must be assigned before IsAppointmentsOpacityAnimationEnabled
		/// can have any animation to refer to.
		/// </summary>
		public DoubleAnimation AppointmentsOpacityAnimation {
			get { return (DoubleAnimation)GetValue(AppointmentsOpacityAnimationProperty); }
			set { SetValue(AppointmentsOpacityAnimationProperty, value); }
		}
		public bool ShowTimeIndicator {
			get { return (bool)GetValue(ShowTimeIndicatorProperty); }
			set { SetValue(ShowTimeIndicatorProperty, value); }
		}
		public bool ShowTimeIndicatorOverAppointment {
			get { return (bool)GetValue(ShowTimeIndicatorOverAppointmentProperty); }
			set { SetValue(ShowTimeIndicatorOverAppointmentProperty, value); }
		}
		/// <summary>
		/// A plain double with a default from DefaultValues; nothing in this class clamps or
		/// validates it.
		/// </summary>
		public double TimeIndicatorPosition {
			get { return (double)GetValue(TimeIndicatorPositionProperty); }
			set { SetValue(TimeIndicatorPositionProperty, value); }
		}
	}

	/// <summary>
	/// Applies its own default style key and overrides ShowTimeIndicator's default to false for
	/// this type only. An AllDayGroupPanel still uses the
	/// DefaultValues.DayGroupPanel.ShowTimeIndicator default from the base registration.
	/// </summary>
	public class DayGroupPanel : DayGroupPanelBase {
		static DayGroupPanel() {
			DependencyPropertyRegistrator<DayGroupPanel>.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(ShowTimeIndicatorProperty, false)
				.Register(x => x.CellContainers, out CellContainersProperty, null);
		}

		/// <summary>
		/// Registered on DayGroupPanel itself, as AllDayGroupPanel and MonthGroupPanel each do, so
		/// there are three distinct CellContainers properties with the same name. A binding or
		/// style setter aimed at one type's field does not reach the others.
		/// </summary>
		public static readonly DependencyProperty CellContainersProperty;

		/// <summary>
		/// Typed as IEnumerable of ICellContainerViewModel with a null default. No change callback
		/// is registered, so this panel does not watch the collection for changes.
		/// </summary>
		public IEnumerable<ICellContainerViewModel> CellContainers {
			get { return (IEnumerable<ICellContainerViewModel>)GetValue(CellContainersProperty); }
			set { SetValue(CellContainersProperty, value); }
		}

		/// <summary>
		/// GetTemplateChild returns null before the template is applied or when it has no element
		/// with this name, and the cast then yields null. An element with this name but of another
		/// type makes the cast throw InvalidCastException. The result is not cached.
		/// </summary>
		internal DayCellsContainersPanel CellsPanel { get { return (DayCellsContainersPanel)GetTemplateChild("PART_CellsPanel"); } }
		internal TimeIndicatorContainersPanel TimeIndicatorsPanel { get { return (TimeIndicatorContainersPanel)GetTemplateChild("PART_TimeIndicatorsPanel"); } }
		internal DayAppointmentsContainersPanel AppointmentsPanel { get { return (DayAppointmentsContainersPanel)GetTemplateChild("PART_AppointmentsPanel"); } }
		internal DateNavigationPanel NavigationPanel { get { return (DateNavigationPanel)GetTemplateChild("PART_NavigationPanel"); } }
		internal DayDragAppointmentsContainersPanel DragAppointmentsPanel { get { return (DayDragAppointmentsContainersPanel)GetTemplateChild("PART_DragAppointmentsPanel"); } }
	}

	/// <summary>
	/// Mirrors DayGroupPanel with its own default style key and its own CellContainers property. It
	/// keeps the base ShowTimeIndicator default and exposes no time-indicator or navigation parts.
	/// </summary>
	public class AllDayGroupPanel : DayGroupPanelBase {
		static AllDayGroupPanel() {
			DependencyPropertyRegistrator<AllDayGroupPanel>.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.CellContainers, out CellContainersProperty, null);
		}

		public static readonly DependencyProperty CellContainersProperty;

		public IEnumerable<ICellContainerViewModel> CellContainers {
			get { return (IEnumerable<ICellContainerViewModel>)GetValue(CellContainersProperty); }
			set { SetValue(CellContainersProperty, value); }
		}

		/// <summary>
		/// Same lookup rules as in DayGroupPanel: null until the template supplies an element with
		/// this name, and InvalidCastException if that element has another type.
		/// </summary>
		internal AllDayCellsContainersPanel CellsPanel { get { return (AllDayCellsContainersPanel)GetTemplateChild("PART_CellsPanel"); } }
		internal AllDayAppointmentsContainersPanel AppointmentsPanel { get { return (AllDayAppointmentsContainersPanel)GetTemplateChild("PART_AppointmentsPanel"); } }
		internal AllDayDragAppointmentsContainersPanel DragAppointmentsPanel { get { return (AllDayDragAppointmentsContainersPanel)GetTemplateChild("PART_DragAppointmentsPanel"); } }
	}

	/// <summary>
	/// Derives from GroupPanelBase directly, not from DayGroupPanelBase, so it registers its own
	/// CellsCount instead of sharing the day panels' property.
	/// </summary>
	public class TimeRulerGroupPanel : GroupPanelBase {
		static TimeRulerGroupPanel() {
			// TimeRulers registers a callback that receives both the old and the new value, which
			// OnTimeRulersChanged needs to move its collection subscription.
			// TimeMarkerVisibility's callback recomputes the derived visibility. The read-only
			// ActualTimeMarkerVisibility starts as Visible even though TimeRulers starts as null,
			// and it stays Visible until one of the callbacks runs.
			DependencyPropertyRegistrator<TimeRulerGroupPanel>.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.TimeRulers, out TimeRulersProperty, null, (x, oldValue, newValue) => x.OnTimeRulersChanged(oldValue, newValue))
				.Register(x => x.TimeRulerSize, out TimeRulerSizeProperty, 0.0)
				.Register(x => x.TimeRulerHeadersSize, out TimeRulerHeadersSizeProperty, 100.0)
				.Register(x => x.CellsCount, out CellsCountProperty, DefaultValues.DayGroupPanel.CellsCount)
				.Register(x => x.TimeMarkerPosition, out TimeMarkerPositionProperty, 0.0)
				.Register(x => x.ScrollOffset, out ScrollOffsetProperty, 0.0)
				.Register(x => x.TimeMarkerStyle, out TimeMarkerStyleProperty, null)
				.Register(x => x.TimeMarkerVisibility, out TimeMarkerVisibilityProperty, Visibility.Visible, x => x.UpdateActualTimeMarkerVisibility())
				.RegisterReadOnly(x => x.ActualTimeMarkerVisibility, out ActualTimeMarkerVisibilityPropertyKey, out ActualTimeMarkerVisibilityProperty, Visibility.Visible);
		}

		public static readonly DependencyProperty TimeRulersProperty;
		public static readonly DependencyProperty TimeRulerSizeProperty;
		public static readonly DependencyProperty TimeRulerHeadersSizeProperty;
		public static readonly DependencyProperty CellsCountProperty;
		public static readonly DependencyProperty TimeMarkerPositionProperty;
		public static readonly DependencyProperty ScrollOffsetProperty;
		public static readonly DependencyProperty TimeMarkerStyleProperty;
		public static readonly DependencyProperty TimeMarkerVisibilityProperty;
		/// <summary>
		/// The public field lets callers read and bind to ActualTimeMarkerVisibility. Writing it
		/// needs the private key on the next line, so only this class can change it.
		/// </summary>
		public static readonly DependencyProperty ActualTimeMarkerVisibilityProperty;
		static readonly DependencyPropertyKey ActualTimeMarkerVisibilityPropertyKey;

		public IEnumerable<TimeRulerViewModel> TimeRulers {
			get { return (IEnumerable<TimeRulerViewModel>)GetValue(TimeRulersProperty); }
			set { SetValue(TimeRulersProperty, value); }
		}
		public double TimeRulerSize {
			get { return (double)GetValue(TimeRulerSizeProperty); }
			set { SetValue(TimeRulerSizeProperty, value); }
		}
		public double TimeRulerHeadersSize {
			get { return (double)GetValue(TimeRulerHeadersSizeProperty); }
			set { SetValue(TimeRulerHeadersSizeProperty, value); }
		}
		public double CellsCount {
			get { return (double)GetValue(CellsCountProperty); }
			set { SetValue(CellsCountProperty, value); }
		}
		public double TimeMarkerPosition {
			get { return (double)GetValue(TimeMarkerPositionProperty); }
			set { SetValue(TimeMarkerPositionProperty, value); }
		}
		public double ScrollOffset {
			get { return (double)GetValue(ScrollOffsetProperty); }
			set { SetValue(ScrollOffsetProperty, value); }
		}
		public Style TimeMarkerStyle {
			get { return (Style)GetValue(TimeMarkerStyleProperty); }
			set { SetValue(TimeMarkerStyleProperty, value); }
		}
		public Visibility TimeMarkerVisibility {
			get { return (Visibility)GetValue(TimeMarkerVisibilityProperty); }
			set { SetValue(TimeMarkerVisibilityProperty, value); }
		}
		/// <summary>
		/// The private setter writes through the property key, because SetValue with the public
		/// read-only field would throw.
		/// </summary>
		public Visibility ActualTimeMarkerVisibility {
			get { return (Visibility)GetValue(ActualTimeMarkerVisibilityProperty); }
			private set { SetValue(ActualTimeMarkerVisibilityPropertyKey, value); }
		}

		/// <summary>
		/// Same lookup rules as the other template parts: null before the template is applied, and
		/// InvalidCastException if the named element has another type.
		/// </summary>
		internal TimeRulersContainersPanel TimeRulersPanel { get { return (TimeRulersContainersPanel)GetTemplateChild("PART_TimeRulersPanel"); } }
		internal TimeMarkerContainerPanel TimeMarkerPanel { get { return (TimeMarkerContainerPanel)GetTemplateChild("PART_TimeMarkerPanel"); } }

		/// <summary>
		/// Unhooks the old collection before hooking the new one, so changes to a replaced
		/// collection no longer affect this panel and the handler is never attached twice.
		/// Collections that do not implement INotifyCollectionChanged, such as arrays or List, are
		/// not watched. Items added to them later leave the visibility stale until TimeRulers is
		/// assigned again.
		/// </summary>
		void OnTimeRulersChanged(IEnumerable<TimeRulerViewModel> oldValue, IEnumerable<TimeRulerViewModel> newValue) {
			var oldCollection = oldValue as INotifyCollectionChanged;
			if(oldCollection != null)
				oldCollection.CollectionChanged -= OnTimeRulersCollectionChanged;
			var newCollection = newValue as INotifyCollectionChanged;
			if(newCollection != null)
				newCollection.CollectionChanged += OnTimeRulersCollectionChanged;
			// Recomputes at once, because the new collection's item count may differ from the old
			// one's even if no collection event ever fires.
			UpdateActualTimeMarkerVisibility();
		}
		/// <summary>
		/// Every kind of change, including Add, Remove, Replace, Move and Reset, triggers a
		/// recompute. The event args are not inspected, because only the resulting item count
		/// matters.
		/// </summary>
		void OnTimeRulersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateActualTimeMarkerVisibility();
		}
		/// <summary>
		/// With no rulers the marker is forced to Collapsed whatever TimeMarkerVisibility says;
		/// otherwise it follows TimeMarkerVisibility. For example, an empty collection with Visible
		/// gives Collapsed, and one ruler with Hidden gives Hidden.
		/// </summary>
		void UpdateActualTimeMarkerVisibility() {
			// Count() enumerates the whole sequence unless it implements ICollection of T, in
			// which case LINQ reads its Count property. The null check must come first, because
			// Count() on null throws ArgumentNullException.
			if(TimeRulers == null || TimeRulers.Count() == 0) {
				ActualTimeMarkerVisibility = Visibility.Collapsed;
				return;
			}
			ActualTimeMarkerVisibility = TimeMarkerVisibility;
		}
	}

	/// <summary>
	/// Stands alone on GroupPanelBase and registers its own copies of the appointment,
	/// deferred-rendering and animation properties, with defaults from
	/// DefaultValues.MonthGroupPanel. It has no CellContainersPerGroup, separator or time-indicator
	/// properties.
	/// </summary>
	public class MonthGroupPanel : GroupPanelBase {
		static MonthGroupPanel() {
			DependencyPropertyRegistrator<MonthGroupPanel>.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.CellContainers, out CellContainersProperty, null)
				.Register(x => x.CellContainersPerPage, out CellContainersPerPageProperty, DefaultValues.MonthGroupPanel.CellContainersPerPage)
				.Register(x => x.CellsCount, out CellsCountProperty, DefaultValues.MonthGroupPanel.CellsCount)
				.Register(x => x.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty, null)
				.Register(x => x.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty, null)
				.Register(x => x.AppointmentsDeferredRendering, out AppointmentsDeferredRenderingProperty, DefaultValues.MonthGroupPanel.AppointmentsDeferredRendering)
				.Register(x => x.AppointmentsDeferredRenderingRange, out AppointmentsDeferredRenderingRangeProperty, DefaultValues.MonthGroupPanel.AppointmentsDeferredRenderingRange)
				.Register(x => x.IsAppointmentsOpacityAnimationEnabled, out IsAppointmentsOpacityAnimationEnabledProperty, DefaultValues.MonthGroupPanel.IsAppointmentsOpacityAnimationEnabled)
				.Register(x => x.AppointmentsOpacityAnimation, out AppointmentsOpacityAnimationProperty, null);
		}

		public static readonly DependencyProperty CellContainersProperty;
		public static readonly DependencyProperty CellContainersPerPageProperty;
		public static readonly DependencyProperty CellsCountProperty;
		public static readonly DependencyProperty AppointmentsContainerStyleProperty;
		public static readonly DependencyProperty DragAppointmentsContainerStyleProperty;
		public static readonly DependencyProperty AppointmentsDeferredRenderingProperty;
		public static readonly DependencyProperty AppointmentsDeferredRenderingRangeProperty;
		public static readonly DependencyProperty IsAppointmentsOpacityAnimationEnabledProperty;
		public static readonly DependencyProperty AppointmentsOpacityAnimationProperty;

		/// <summary>
		/// A separate registration from the day and all-day panels' CellContainers. It has no
		/// change callback, so changes inside the collection are not observed here.
		/// </summary>
		public IEnumerable<ICellContainerViewModel> CellContainers {
			get { return (IEnumerable<ICellContainerViewModel>)GetValue(CellContainersProperty); }
			set { SetValue(CellContainersProperty, value); }
		}
		public double CellContainersPerPage {
			get { return (double)GetValue(CellContainersPerPageProperty); }
			set { SetValue(CellContainersPerPageProperty, value); }
		}
		public double CellsCount {
			get { return (double)GetValue(CellsCountProperty); }
			set { SetValue(CellsCountProperty, value); }
		}
		public Style AppointmentsContainerStyle {
			get { return (Style)GetValue(AppointmentsContainerStyleProperty); }
			set { SetValue(AppointmentsContainerStyleProperty, value); }
		}
		public Style DragAppointmentsContainerStyle {
			get { return (Style)GetValue(DragAppointmentsContainerStyleProperty); }
			set { SetValue(DragAppointmentsContainerStyleProperty, value); }
		}
		public bool AppointmentsDeferredRendering {
			get { return (bool)GetValue(AppointmentsDeferredRenderingProperty); }
			set { SetValue(AppointmentsDeferredRenderingProperty, value); }
		}
		/// <summary>
		/// Unboxed to int, like the day panels' property of the same name, but its default comes
		/// from DefaultValues.MonthGroupPanel.
		/// </summary>
		public int AppointmentsDeferredRenderingRange {
			get { return (int)GetValue(AppointmentsDeferredRenderingRangeProperty); }
			set { SetValue(AppointmentsDeferredRenderingRangeProperty, value); }
		}
		public bool IsAppointmentsOpacityAnimationEnabled {
			get { return (bool)GetValue(IsAppointmentsOpacityAnimationEnabledProperty); }
			set { SetValue(IsAppointmentsOpacityAnimationEnabledProperty, value); }
		}
		public DoubleAnimation AppointmentsOpacityAnimation {
			get { return (DoubleAnimation)GetValue(AppointmentsOpacityAnimationProperty); }
			set { SetValue(AppointmentsOpacityAnimationProperty, value); }
		}

		/// <summary>
		/// Same lookup rules as the other panels' parts: null before the template is applied or
		/// when no element has this name, and InvalidCastException if the named element has another
		/// type.
		/// </summary>
		internal MonthCellsContainersPanel CellsPanel { get { return (MonthCellsContainersPanel)GetTemplateChild("PART_CellsPanel"); } }
		internal MonthAppointmentsContainersPanel AppointmentsPanel { get { return (MonthAppointmentsContainersPanel)GetTemplateChild("PART_AppointmentsPanel"); } }
		internal MonthDragAppointmentsContainersPanel DragAppointmentsPanel { get { return (MonthDragAppointmentsContainersPanel)GetTemplateChild("PART_DragAppointmentsPanel"); } }
	}
}
