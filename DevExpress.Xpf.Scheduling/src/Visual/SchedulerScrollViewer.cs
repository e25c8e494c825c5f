/*
 * Extends the WPF ScrollViewer for scheduler views. It wires the template's scroll bars to
 * thumb-track events, scroll snapping, deferred vertical scrolling and a delayed scroll tip, and
 * it raises ReportExtendBoundary when a mouse or hot-zone scroll stops at the first or last offset
 * of an axis. Touch input goes through the state object held in manipulationState. Each
 * manipulation starts in a default panning state, which either locks panning to one axis or hands
 * over to a scale state that turns a two-finger pinch into a ZoomGesture event. The nested
 * ScrollCommands object exposes twelve bindable scroll commands whose CanExecute state is
 * refreshed on every ScrollChanged, and control-box content joins the logical tree through a
 * private list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core.ScrollBar.Native;
using DevExpress.Xpf.Core.Internal;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class SchedulerScrollViewer : ScrollViewer {
		/// <summary>
		/// Holds the control-box objects added by the change callbacks; LogicalChildren merges this
		/// list with the base children so the logical tree enumerates both.
		/// </summary>
		private List<DependencyObject> logicalChildren = new List<DependencyObject>();
		public static readonly DependencyProperty CornerBoxStyleProperty;
		public static readonly DependencyProperty HorizontalScrollBarControlBoxVisibilityProperty;
		public static readonly DependencyProperty VerticalScrollBarControlBoxVisibilityProperty;
		public static readonly DependencyProperty HorizontalScrollBarControlBoxProperty;
		public static readonly DependencyProperty HorizontalScrollBarControlBoxTemplateProperty;
		public static readonly DependencyProperty VerticalScrollBarControlBoxProperty;
		public static readonly DependencyProperty VerticalScrollBarControlBoxTemplateProperty;
		/// <summary>
		/// SetHorizontalOffset and SetVerticalOffset act as scroll inputs: their coerce callbacks
		/// scroll to the assigned number and then coerce the property back to NaN, its default, so
		/// the property never keeps a real offset.
		/// </summary>
		public static readonly DependencyProperty SetHorizontalOffsetProperty;
		public static readonly DependencyProperty SetVerticalOffsetProperty;
		public static readonly DependencyProperty IsDeferredVerticalScrollingEnabledProperty;
		public static readonly DependencyProperty ShowScrollTipProperty;
		public static readonly DependencyProperty HScrollSnappingProperty;
		public static readonly DependencyProperty VScrollSnappingProperty;
		/// <summary>
		/// Published by UpdateScrollBarActualWidth and writable only through the private keys, so
		/// outside code can read how much room the visible scroll bar areas take but cannot set it.
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarActualWidthProperty;
		static readonly DependencyPropertyKey VerticalScrollBarActualWidthPropertyKey;
		public static readonly DependencyProperty HorizontalScrollBarActualHeightProperty;
		static readonly DependencyPropertyKey HorizontalScrollBarActualHeightPropertyKey;
		public static readonly DependencyProperty CommandsProperty;
		static readonly DependencyPropertyKey CommandsPropertyKey;
		public Style CornerBoxStyle {
			get { return (Style)GetValue(CornerBoxStyleProperty); }
			set { SetValue(CornerBoxStyleProperty, value); }
		}
		public Visibility HorizontalScrollBarControlBoxVisibility {
			get { return (Visibility)GetValue(HorizontalScrollBarControlBoxVisibilityProperty); }
			set { SetValue(HorizontalScrollBarControlBoxVisibilityProperty, value); }
		}
		public Visibility VerticalScrollBarControlBoxVisibility {
			get { return (Visibility)GetValue(VerticalScrollBarControlBoxVisibilityProperty); }
			set { SetValue(VerticalScrollBarControlBoxVisibilityProperty, value); }
		}
		public object HorizontalScrollBarControlBox {
			get { return GetValue(HorizontalScrollBarControlBoxProperty); }
			set { SetValue(HorizontalScrollBarControlBoxProperty, value); }
		}
		public DataTemplate HorizontalScrollBarControlBoxTemplate {
			get { return (DataTemplate)GetValue(HorizontalScrollBarControlBoxTemplateProperty); }
			set { SetValue(HorizontalScrollBarControlBoxTemplateProperty, value); }
		}
		public object VerticalScrollBarControlBox {
			get { return GetValue(VerticalScrollBarControlBoxProperty); }
			set { SetValue(VerticalScrollBarControlBoxProperty, value); }
		}
		public DataTemplate VerticalScrollBarControlBoxTemplate {
			get { return (DataTemplate)GetValue(VerticalScrollBarControlBoxTemplateProperty); }
			set { SetValue(VerticalScrollBarControlBoxTemplateProperty, value); }
		}
		public bool HScrollSnapping {
			get { return (bool)GetValue(HScrollSnappingProperty); }
			set { SetValue(HScrollSnappingProperty, value); }
		}
		public bool VScrollSnapping {
			get { return (bool)GetValue(VScrollSnappingProperty); }
			set { SetValue(VScrollSnappingProperty, value); }
		}
		public double SetVerticalOffset {
			get { return (double)GetValue(SetVerticalOffsetProperty); }
			set { SetValue(SetVerticalOffsetProperty, value); }
		}
		public double SetHorizontalOffset {
			get { return (double)GetValue(SetHorizontalOffsetProperty); }
			set { SetValue(SetHorizontalOffsetProperty, value); }
		}
		public double VerticalScrollBarActualWidth {
			get { return (double)GetValue(VerticalScrollBarActualWidthProperty); }
			private set { SetValue(VerticalScrollBarActualWidthPropertyKey, value); }
		}
		public double HorizontalScrollBarActualHeight {
			get { return (double)GetValue(HorizontalScrollBarActualHeightProperty); }
			private set { SetValue(HorizontalScrollBarActualHeightPropertyKey, value); }
		}
		public bool ShowScrollTip {
			get { return (bool)GetValue(ShowScrollTipProperty); }
			set { SetValue(ShowScrollTipProperty, value); }
		}
		public bool IsDeferredVerticalScrollingEnabled {
			get { return (bool)GetValue(IsDeferredVerticalScrollingEnabledProperty); }
			set { SetValue(IsDeferredVerticalScrollingEnabledProperty, value); }
		}
		public ScrollCommands Commands {
			get { return (ScrollCommands)GetValue(CommandsProperty); }
			private set { SetValue(CommandsPropertyKey, value); }
		}
		/// <summary>
		/// Registers every property of the viewer and turns off Focusable so the scroll viewer
		/// itself does not take focus. Change callbacks send control-box changes to the
		/// logical-tree bookkeeping and ShowScrollTip changes to the timer setup, while the two
		/// Set*Offset properties get the scrolling coerce callbacks.
		/// </summary>
		static SchedulerScrollViewer() {
			DependencyPropertyRegistrator<SchedulerScrollViewer>.New()
			.OverrideDefaultStyleKey()
			.OverrideMetadata(FocusableProperty, false)
			.Register(x => x.CornerBoxStyle, out CornerBoxStyleProperty, null)
			.Register(x => x.HorizontalScrollBarControlBoxVisibility, out HorizontalScrollBarControlBoxVisibilityProperty, Visibility.Collapsed)
			.Register(x => x.VerticalScrollBarControlBoxVisibility, out VerticalScrollBarControlBoxVisibilityProperty, Visibility.Collapsed)
			.Register(x => x.HorizontalScrollBarControlBox, out HorizontalScrollBarControlBoxProperty, null, (x, oldValue, newValue) => x.OnHorizontalScrollBarControlBoxChanged(oldValue, newValue))
			.Register(x => x.HorizontalScrollBarControlBoxTemplate, out HorizontalScrollBarControlBoxTemplateProperty, null)
			.Register(x => x.VerticalScrollBarControlBox, out VerticalScrollBarControlBoxProperty, null, (x, oldValue, newValue) => x.OnVerticalScrollBarControlBoxChanged(oldValue, newValue))
			.Register(x => x.VerticalScrollBarControlBoxTemplate, out VerticalScrollBarControlBoxTemplateProperty, null)
			.Register(x => x.VScrollSnapping, out VScrollSnappingProperty, false)
			.Register(x => x.HScrollSnapping, out HScrollSnappingProperty, false)
			.Register(x => x.SetVerticalOffset, out SetVerticalOffsetProperty, double.NaN, (x, value) => x.CoerceSetVerticalOffset(value))
			.Register(x => x.SetHorizontalOffset, out SetHorizontalOffsetProperty, double.NaN, (x, value) => x.CoerceSetHorizontalOffset(value))
			.RegisterReadOnly(x => x.VerticalScrollBarActualWidth, out VerticalScrollBarActualWidthPropertyKey, out VerticalScrollBarActualWidthProperty, 0.0)
			.RegisterReadOnly(x => x.HorizontalScrollBarActualHeight, out HorizontalScrollBarActualHeightPropertyKey, out HorizontalScrollBarActualHeightProperty, 0.0)
			.Register(x => x.ShowScrollTip, out ShowScrollTipProperty, false, (x, oldValue, newValue) => x.OnShowScrollTipChanged(oldValue, newValue))
			.Register(x => x.IsDeferredVerticalScrollingEnabled, out IsDeferredVerticalScrollingEnabledProperty, false)
			.RegisterReadOnly(x => x.Commands, out CommandsPropertyKey, out CommandsProperty, null)
			;
		}
		/// <summary>
		/// Relayed from the matching template scroll bar when a thumb drag starts or ends, through
		/// the protected virtual Raise methods.
		/// </summary>
		public event EventHandler StartHorizontalScrollThumbTrack;
		public event EventHandler StartVerticalScrollThumbTrack;
		public event EventHandler EndHorizontalScrollThumbTrack;
		public event EventHandler EndVerticalScrollThumbTrack;
		/// <summary>
		/// ReportExtendBoundary follows mouse and hot-zone scrolling that ends at an edge;
		/// ReportManipulationExtendBoundary follows a touch pan that ends at an edge. Both carry
		/// the side that was reached.
		/// </summary>
		public event EventHandler<ReportExtendBoundaryEventArgs> ReportExtendBoundary;
		public event EventHandler<ReportExtendBoundaryEventArgs> ReportManipulationExtendBoundary;
		public event EventHandler<ZoomGestureEventArgs> ZoomGesture;
		/// <summary>
		/// Template parts fetched in OnApplyTemplate; each one is null when the template does not
		/// contain that part.
		/// </summary>
		protected SchedulerScrollBar HorizontalScrollBar { get; private set; }
		protected SchedulerScrollBar VerticalScrollBar { get; private set; }
		protected FrameworkElement HorizontalScrollBarArea { get; private set; }
		protected FrameworkElement VerticalScrollBarArea { get; private set; }
		protected override IEnumerator LogicalChildren {
			get { return new Core.Native.MergedEnumerator(base.LogicalChildren, logicalChildren.GetEnumerator()); }
		}
		/// <summary>
		/// Created when ShowScrollTip becomes true and dropped when it becomes false, so it is null
		/// while scroll tips are off.
		/// </summary>
		DispatcherTimer ScrollDelayTimer { get; set; }
		/// <summary>
		/// The base IsDeferredScrollingEnabled value saved on a vertical mouse down and restored on
		/// the matching mouse up.
		/// </summary>
		bool oldIsDeferredScrollingEnabled;
		/// <summary>
		/// Current touch state: null until the first ManipulationStarting, and replaced by a new
		/// default state at the start of each later manipulation.
		/// </summary>
		EmptyManipulationState manipulationState;
		/// <summary>
		/// In classic style the standard scroll bar mode is forced. Commands are built here, before
		/// any template exists, which is why their CanExecute checks guard against a null
		/// ScrollInfo. Every bring-into-view request that reaches this viewer is swallowed.
		/// </summary>
		public SchedulerScrollViewer() {
			if(SchedulerControl.UseClassicStyle) {
				Core.ScrollBarExtensions.SetScrollBarMode(this, ScrollBarMode.Standard);
			}
			this.Commands = new ScrollCommands(this);
			this.RequestBringIntoView += OnRequestBringIntoViewChanged;
		}
		/// <summary>
		/// Largest horizontal offset is the extent minus the viewport, clamped at zero. For
		/// example, extent 1000 and viewport 300 give 700, while extent 200 and viewport 300 give
		/// 0. It is also 0 while ScrollInfo is missing.
		/// </summary>
		double HMaxOffset {
			get {
				if(ScrollInfo == null) return 0;
				return Math.Max(0, ScrollInfo.ExtentWidth - ScrollInfo.ViewportWidth);
			}
		}
		double VMaxOffset {
			get {
				if(ScrollInfo == null) return 0;
				return Math.Max(0, ScrollInfo.ExtentHeight - ScrollInfo.ViewportHeight);
			}
		}
		/// <summary>
		/// Handlers are removed from the previous template parts before the base applies the new
		/// template, and the new parts are subscribed afterwards, so a re-templated viewer stops
		/// listening to the old scroll bars. UpdateCommands is queued on the dispatcher rather than
		/// run inline, so it runs after this call has finished.
		/// </summary>
		public override void OnApplyTemplate() {
			UnsubscribeElements();
			base.OnApplyTemplate();
			VerticalScrollBar = (SchedulerScrollBar)GetTemplateChild("PART_VerticalScrollBar");
			HorizontalScrollBar = (SchedulerScrollBar)GetTemplateChild("PART_HorizontalScrollBar");
			VerticalScrollBarArea = (FrameworkElement)GetTemplateChild("PART_VerticalScrollBarArea");
			HorizontalScrollBarArea = (FrameworkElement)GetTemplateChild("PART_HorizontalScrollBarArea");
			SubscribeElements();
			UpdateScrollBarActualWidth();
			Dispatcher.BeginInvoke(new Action(() => {
				Commands.UpdateCommands();
			}));
		}
		#region scroll 
		/// <summary>
		/// Snapping applies only while manipulationState is null, that is, before any touch
		/// manipulation has started on this viewer.
		/// </summary>
		internal bool ShouldVScrollSnapping() {
			bool isZoomStart = manipulationState != null;
			return VScrollSnapping && !isZoomStart;
		}
		internal bool ShouldHScrollSnapping() {
			return HScrollSnapping && manipulationState == null;
		}
		/// <summary>
		/// Runs the vertical mouse-down handling and then the mouse-up handling, so an endless
		/// vertical hot-zone step saves and restores deferred scrolling and queues the edge check
		/// the same way a scroll bar click does.
		/// </summary>
		internal void OnVerticalScrollBarChanged() {
			OnVerticalScrollBarPreviewMouseDown();
			OnVerticalScrollBarPreviewMouseUp();
		}
		/// <summary>
		/// Agenda and list views, and ScrollOnDragMode.None, get null. Month and timeline views get
		/// their own layouts, and every other view uses the day layout. All zones share the default
		/// delay and the default hot-zone size.
		/// </summary>
		internal List<ScrollForDragController.HotZoneInfo> CreateHotZoneInfos(ViewType viewType, SchedulerGroupType groupType, ScrollOnDragMode mode) {
			if(viewType == ViewType.AgendaView || viewType == ViewType.ListView || mode == ScrollOnDragMode.None) {
				return null;
			}
			TimeSpan delay = ScrollForDragController.HotZoneInfo.DefaultDelay;
			double hotZoneSize = ScrollForDragController.HotZoneInfo.DefaultHotZoneSize;
			switch(viewType) {
				case ViewType.MonthView:
					return CreateMonthInfos(groupType, hotZoneSize, delay, mode);
				case ViewType.TimelineView:
					return CreateTimelineInfos(groupType, hotZoneSize, delay, mode);
				default:
					return CreateDayInfos(groupType, hotZoneSize, delay, mode);
			}
		}
		/// <summary>
		/// Performs one hot-zone step in the zone's direction; a direction outside the four cases
		/// does nothing.
		/// </summary>
		internal void ChangeScroll(ScrollForDragController.HotZoneInfo info) {
			switch(info.Direction) {
				case Direction.Left:
					ScrollToLeft(info);
					break;
				case Direction.Right:
					ScrollToRight(info);
					break;
				case Direction.Up:
					ScrollToUp(info);
					break;
				case Direction.Down:
					ScrollToDown(info);
					break;
			}
		}
		/// <summary>
		/// In month view the time area scrolls vertically with endless set, in HandleOffCenter mode
		/// when VScrollSnapping is on and in Endless mode otherwise. Resources scroll horizontally
		/// one line at a time, but only when grouped. A capacity of 4 covers the most that can be
		/// added: two pairs.
		/// </summary>
		List<ScrollForDragController.HotZoneInfo> CreateMonthInfos(SchedulerGroupType groupType, double hotZoneSize, TimeSpan delay, ScrollOnDragMode mode) {
			List<ScrollForDragController.HotZoneInfo> result = new List<ScrollForDragController.HotZoneInfo>(4);
			if(mode.HasFlag(ScrollOnDragMode.ScrollTimeArea)) {
				InitVerticalScrolling(result, VScrollSnapping ? OfficeScrollChangeMode.HandleOffCenter : OfficeScrollChangeMode.Endless, hotZoneSize, delay, true);
			}
			if(groupType != SchedulerGroupType.None && mode.HasFlag(ScrollOnDragMode.ScrollResourceArea)) {
				InitHorizontalScrolling(result, OfficeScrollChangeMode.Line, hotZoneSize, delay, false);
			}
			return result;
		}
		/// <summary>
		/// Mirrors the month layout with the axes swapped: time scrolls horizontally with endless
		/// set, and grouped resources scroll vertically by line.
		/// </summary>
		List<ScrollForDragController.HotZoneInfo> CreateTimelineInfos(SchedulerGroupType groupType, double hotZoneSize, TimeSpan delay, ScrollOnDragMode mode) {
			List<ScrollForDragController.HotZoneInfo> result = new List<ScrollForDragController.HotZoneInfo>(4);
			if(mode.HasFlag(ScrollOnDragMode.ScrollTimeArea)) {
				InitHorizontalScrolling(result, HScrollSnapping ? OfficeScrollChangeMode.HandleOffCenter : OfficeScrollChangeMode.Endless, hotZoneSize, delay, true);
			}
			if(groupType != SchedulerGroupType.None && mode.HasFlag(ScrollOnDragMode.ScrollResourceArea)) {
				InitVerticalScrolling(result, OfficeScrollChangeMode.Line, hotZoneSize, delay, false);
			}
			return result;
		}
		/// <summary>
		/// Day-style views scroll time vertically like month view but with endless false, so no
		/// edge handling runs after each step; grouped resources scroll horizontally by line.
		/// </summary>
		List<ScrollForDragController.HotZoneInfo> CreateDayInfos(SchedulerGroupType groupType, double hotZoneSize, TimeSpan delay, ScrollOnDragMode mode) {
			List<ScrollForDragController.HotZoneInfo> result = new List<ScrollForDragController.HotZoneInfo>(4);
			if(mode.HasFlag(ScrollOnDragMode.ScrollTimeArea)) {
				InitVerticalScrolling(result, VScrollSnapping ? OfficeScrollChangeMode.HandleOffCenter : OfficeScrollChangeMode.Endless, hotZoneSize, delay, false);
			}
			if(groupType != SchedulerGroupType.None && mode.HasFlag(ScrollOnDragMode.ScrollResourceArea)) {
				InitHorizontalScrolling(result, OfficeScrollChangeMode.Line, hotZoneSize, delay, false);
			}
			return result;
		}
		/// <summary>
		/// Adds an Up zone and a Down zone that share the same mode, size, delay and endless flag.
		/// </summary>
		void InitVerticalScrolling(List<ScrollForDragController.HotZoneInfo> infos, OfficeScrollChangeMode type,
			double hotZoneSize, TimeSpan delay, bool endless) {
			infos.Add(new ScrollForDragController.HotZoneInfo(type, Direction.Up, hotZoneSize, delay, endless));
			infos.Add(new ScrollForDragController.HotZoneInfo(type, Direction.Down, hotZoneSize, delay, endless));
		}
		/// <summary>
		/// Adds a Left zone and a Right zone with the shared settings.
		/// </summary>
		void InitHorizontalScrolling(List<ScrollForDragController.HotZoneInfo> infos, OfficeScrollChangeMode type,
			double hotZoneSize, TimeSpan delay, bool endless) {
			infos.Add(new ScrollForDragController.HotZoneInfo(type, Direction.Left, hotZoneSize, delay, endless));
			infos.Add(new ScrollForDragController.HotZoneInfo(type, Direction.Right, hotZoneSize, delay, endless));
		}
		/// <summary>
		/// Line zones call LineLeft, and every other mode moves left by info.Offset. Endless zones
		/// then run the horizontal edge check. The zone is suspended once HorizontalOffset is at or
		/// below 0.
		/// </summary>
		void ScrollToLeft(ScrollForDragController.HotZoneInfo info) {
			if(info.Type == OfficeScrollChangeMode.Line) {
				LineLeft();
			} else {
				ScrollToHorizontalOffset(HorizontalOffset - info.Offset);
			}
			if(info.Endless) {
				OnHorizontalScrollBarPreviewExtendBoundary();
			}
			info.IsSuspended = HorizontalOffset <= 0;
		}
		/// <summary>
		/// Mirror of ScrollToLeft; the zone is suspended once HorizontalOffset reaches
		/// ScrollableWidth.
		/// </summary>
		void ScrollToRight(ScrollForDragController.HotZoneInfo info) {
			if(info.Type == OfficeScrollChangeMode.Line) {
				LineRight();
			} else {
				ScrollToHorizontalOffset(HorizontalOffset + info.Offset);
			}
			if(info.Endless) {
				OnHorizontalScrollBarPreviewExtendBoundary();
			}
			info.IsSuspended = HorizontalOffset >= ScrollableWidth;
		}
		/// <summary>
		/// Endless vertical zones reuse OnVerticalScrollBarChanged, which goes through the mouse
		/// down/up path, including the deferred-scrolling save and the edge report. The zone is
		/// suspended at offset 0.
		/// </summary>
		void ScrollToUp(ScrollForDragController.HotZoneInfo info) {
			if(info.Type == OfficeScrollChangeMode.Line) {
				LineUp();
			} else {
				ScrollToVerticalOffset(VerticalOffset - info.Offset);
			}
			if(info.Endless) {
				OnVerticalScrollBarChanged();
			}
			info.IsSuspended = VerticalOffset <= 0;
		}
		/// <summary>
		/// Mirror of ScrollToUp; the zone is suspended once VerticalOffset reaches
		/// ScrollableHeight.
		/// </summary>
		void ScrollToDown(ScrollForDragController.HotZoneInfo info) {
			if(info.Type == OfficeScrollChangeMode.Line) {
				LineDown();
			} else {
				ScrollToVerticalOffset(VerticalOffset + info.Offset);
			}
			if(info.Endless) {
				OnVerticalScrollBarChanged();
			}
			info.IsSuspended = VerticalOffset >= ScrollableHeight;
		}
		/// <summary>
		/// The four Raise methods are protected virtual so subclasses can act around the event;
		/// each one does nothing when there are no subscribers.
		/// </summary>
		protected virtual void RaiseStartHorizontalScrollThumbTrack() {
			if(StartHorizontalScrollThumbTrack != null) {
				StartHorizontalScrollThumbTrack(this, EventArgs.Empty);
			}
		}
		protected virtual void RaiseStartVerticalScrollThumbTrack() {
			if(StartVerticalScrollThumbTrack != null) {
				StartVerticalScrollThumbTrack(this, EventArgs.Empty);
			}
		}
		protected virtual void RaiseEndHorizontalScrollThumbTrack() {
			if(EndHorizontalScrollThumbTrack != null) {
				EndHorizontalScrollThumbTrack(this, EventArgs.Empty);
			}
		}
		protected virtual void RaiseEndVerticalScrollThumbTrack() {
			if(EndVerticalScrollThumbTrack != null) {
				EndVerticalScrollThumbTrack(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// A fresh default state is created for every manipulation. Scale is added to the mode
		/// after the base has set it, so pinch deltas reach the state. The state then builds its
		/// panning controller, which captures the base panning info at this point.
		/// </summary>
		protected override void OnManipulationStarting(ManipulationStartingEventArgs e) {
			manipulationState = new ManipulationDefaultState(this);
			base.OnManipulationStarting(e);
			e.Mode |= ManipulationModes.Scale;
			manipulationState.OnManipulationStarting(e);
		}
		/// <summary>
		/// The current state decides whether base handling runs: the default state calls it and
		/// then sets the offsets itself, while the scale state skips it.
		/// </summary>
		protected override void OnManipulationDelta(ManipulationDeltaEventArgs e) {
			manipulationState.OnManipulationDelta(e, base.OnManipulationDelta);
		}
		protected override void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e) {
			manipulationState.OnManipulationInertiaStarting(e, base.OnManipulationInertiaStarting);
		}
		protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e) {
			manipulationState.OnManipulationCompleted(e, base.OnManipulationCompleted);
		}
		/// <summary>
		/// These four handlers relay the scroll bars' thumb-track start and end to this viewer's
		/// own events.
		/// </summary>
		void OnVerticalScrollBarStartScrollThumbTrack(object sender, EventArgs e) {
			RaiseStartVerticalScrollThumbTrack();
		}
		void OnVerticalScrollBarEndScrollThumbTrack(object sender, EventArgs e) {
			RaiseEndVerticalScrollThumbTrack();
		}
		void OnHorizontalScrollBarStartScrollThumbTrack(object sender, EventArgs e) {
			RaiseStartHorizontalScrollThumbTrack();
		}
		void OnHorizontalScrollBarEndScrollThumbTrack(object sender, EventArgs e) {
			RaiseEndHorizontalScrollThumbTrack();
		}
		/// <summary>
		/// Null values, including control-box content that is not a DependencyObject, are ignored.
		/// Anything else is recorded in the local list and registered with AddLogicalChild.
		/// </summary>
		void AddLocalLogicalChild(DependencyObject child) {
			if(child == null) return;
			logicalChildren.Add(child);
			AddLogicalChild(child);
		}
		/// <summary>
		/// Undoes AddLocalLogicalChild in the reverse order, removing the logical link before the
		/// list entry.
		/// </summary>
		void RemoveLocalLogicalChild(DependencyObject child) {
			if(child == null) return;
			RemoveLogicalChild(child);
			logicalChildren.Remove(child);
		}
		/// <summary>
		/// The old box leaves the logical tree before the new one joins; values that are not
		/// DependencyObjects become null through the as cast and are skipped.
		/// </summary>
		void OnVerticalScrollBarControlBoxChanged(object oldValue, object newValue) {
			RemoveLocalLogicalChild(oldValue as DependencyObject);
			AddLocalLogicalChild(newValue as DependencyObject);
		}
		void OnHorizontalScrollBarControlBoxChanged(object oldValue, object newValue) {
			RemoveLocalLogicalChild(oldValue as DependencyObject);
			AddLocalLogicalChild(newValue as DependencyObject);
		}
		/// <summary>
		/// Only the vertical bar gets ValueChanged and mouse-down hooks, because scroll tips and
		/// deferred scrolling are vertical-only here. Size and visibility changes of both areas
		/// feed UpdateScrollBarActualWidth.
		/// </summary>
		void SubscribeElements() {
			if(VerticalScrollBar != null) {
				VerticalScrollBar.StartScrollThumbTrack += OnVerticalScrollBarStartScrollThumbTrack;
				VerticalScrollBar.EndScrollThumbTrack += OnVerticalScrollBarEndScrollThumbTrack;
				VerticalScrollBar.ValueChanged += OnVerticalScrollBarValueChanged;
				VerticalScrollBar.PreviewMouseLeftButtonDown += OnVerticalScrollBarPreviewMouseDown;
				VerticalScrollBar.PreviewMouseLeftButtonUp += OnVerticalScrollBarPreviewMouseUp;
			}
			if(HorizontalScrollBar != null) {
				HorizontalScrollBar.StartScrollThumbTrack += OnHorizontalScrollBarStartScrollThumbTrack;
				HorizontalScrollBar.EndScrollThumbTrack += OnHorizontalScrollBarEndScrollThumbTrack;
				HorizontalScrollBar.PreviewMouseLeftButtonUp += OnHorizontalScrollBarPreviewMouseUp;
			}
			if(VerticalScrollBarArea != null) {
				VerticalScrollBarArea.SizeChanged += OnScrollBarSizeChanged;
				VerticalScrollBarArea.IsVisibleChanged += OnScrollBarIsVisibleChanged;
			}
			if(HorizontalScrollBarArea != null) {
				HorizontalScrollBarArea.SizeChanged += OnScrollBarSizeChanged;
				HorizontalScrollBarArea.IsVisibleChanged += OnScrollBarIsVisibleChanged;
			}
		}
		/// <summary>
		/// Must mirror SubscribeElements exactly; a handler added there but not removed here would
		/// keep firing from a replaced template part.
		/// </summary>
		void UnsubscribeElements() {
			if(VerticalScrollBar != null) {
				VerticalScrollBar.StartScrollThumbTrack -= OnVerticalScrollBarStartScrollThumbTrack;
				VerticalScrollBar.EndScrollThumbTrack -= OnVerticalScrollBarEndScrollThumbTrack;
				VerticalScrollBar.ValueChanged -= OnVerticalScrollBarValueChanged;
				VerticalScrollBar.PreviewMouseLeftButtonDown -= OnVerticalScrollBarPreviewMouseDown;
				VerticalScrollBar.PreviewMouseLeftButtonUp -= OnVerticalScrollBarPreviewMouseUp;
			}
			if(HorizontalScrollBar != null) {
				HorizontalScrollBar.StartScrollThumbTrack -= OnHorizontalScrollBarStartScrollThumbTrack;
				HorizontalScrollBar.EndScrollThumbTrack -= OnHorizontalScrollBarEndScrollThumbTrack;
				HorizontalScrollBar.PreviewMouseLeftButtonUp -= OnHorizontalScrollBarPreviewMouseUp;
			}
			if(VerticalScrollBarArea != null) {
				VerticalScrollBarArea.SizeChanged -= OnScrollBarSizeChanged;
				VerticalScrollBarArea.IsVisibleChanged -= OnScrollBarIsVisibleChanged;
			}
			if(HorizontalScrollBarArea != null) {
				HorizontalScrollBarArea.SizeChanged -= OnScrollBarSizeChanged;
				HorizontalScrollBarArea.IsVisibleChanged -= OnScrollBarIsVisibleChanged;
			}
		}
		/// <summary>
		/// Acts only for a MonthView data context with ShowScrollTip on, passing the new scroll
		/// value to the month visual data (cast to MonthViewVisualDataBase) so it can update its
		/// scroll intervals.
		/// </summary>
		void OnVerticalScrollBarValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e) {
			MonthView monthView = this.DataContext as MonthView;
			if(monthView == null) return;
			if(ShowScrollTip) {
				((MonthViewVisualDataBase)monthView.VisualData).UpdateScrollIntervals(e.NewValue);
			}
		}
		void OnVerticalScrollBarPreviewMouseDown(object sender, MouseButtonEventArgs e) {
			OnVerticalScrollBarPreviewMouseDown();
		}
		void OnVerticalScrollBarPreviewMouseUp(object sender, MouseButtonEventArgs e) {
			OnVerticalScrollBarPreviewMouseUp();
		}
		/// <summary>
		/// Stops the timer before showing the tip, so the tip opens once per mouse press.
		/// </summary>
		void OnScrollDelayTimerTick(object sender, EventArgs e) {
			ScrollDelayTimer.Stop();
			DisplayScrollTip();
		}
		/// <summary>
		/// Enables the tooltip service on the vertical bar and opens its ToolTip to the left of the
		/// bar. The bar's ToolTip must be a ToolTip instance, or the cast throws.
		/// </summary>
		void DisplayScrollTip() {
			ToolTipService.SetIsEnabled(VerticalScrollBar, true);
			ToolTip toolTip = (ToolTip)VerticalScrollBar.ToolTip;
			toolTip.PlacementTarget = VerticalScrollBar;
			toolTip.Placement = PlacementMode.Left;
			toolTip.IsOpen = true;
		}
		/// <summary>
		/// Closes the tip and then disables the service, so resting the pointer on the bar
		/// afterwards does not bring it back.
		/// </summary>
		void HideScrollTip() {
			((ToolTip)VerticalScrollBar.ToolTip).IsOpen = false;
			ToolTipService.SetIsEnabled(VerticalScrollBar, false);
		}
		/// <summary>
		/// Turning the tip on builds a new timer whose interval is this element's ToolTipService
		/// initial show delay in milliseconds. Turning it off unhooks the tick handler and drops
		/// the timer.
		/// </summary>
		void OnShowScrollTipChanged(bool oldValue, bool newValue) {
			if(newValue) {
				ScrollDelayTimer = new DispatcherTimer();
				ScrollDelayTimer.Interval = TimeSpan.FromMilliseconds(ToolTipService.GetInitialShowDelay(this));
				ScrollDelayTimer.Tick += OnScrollDelayTimerTick;
			} else {
				if(ScrollDelayTimer != null) {
					ScrollDelayTimer.Tick -= OnScrollDelayTimerTick;
					ScrollDelayTimer = null;
				}
			}
		}
		/// <summary>
		/// On horizontal bar release the offset is snapped first, and then the edge check runs.
		/// </summary>
		void OnHorizontalScrollBarPreviewMouseUp(object sender, MouseButtonEventArgs e) {
			OnHorizontalScrollBarPreviewScrollSnapping();
			OnHorizontalScrollBarPreviewExtendBoundary();
		}
		/// <summary>
		/// Applies only when HScrollSnapping is on and the content is a ScrollPanelPresenter. The
		/// offset is rounded to a whole number, so 3.4 goes to 3 and 3.6 goes to 4, while 5.0 is
		/// already close and nothing happens. The presenter animation starts before the scroll and
		/// ends at Render priority, so the jump is animated.
		/// </summary>
		void OnHorizontalScrollBarPreviewScrollSnapping() {
			ScrollPanelPresenter scrollPanelPresenter = Content as ScrollPanelPresenter;
			if(scrollPanelPresenter != null && HScrollSnapping) {
				double hOffset = Math.Round(HorizontalOffset);
				if(!DoubleExtensions.AreClose(HorizontalOffset, hOffset)) {
					scrollPanelPresenter.BeginAnimation();
					ScrollToHorizontalOffset(hOffset);
					Dispatcher.BeginInvoke(new Action<ScrollPanelPresenter>(presenter => { presenter.EndAnimation(); }), DispatcherPriority.Render, scrollPanelPresenter);
				}
			}
		}
		/// <summary>
		/// Queues the report at Render priority: Left when the offset is near 0 and Right
		/// otherwise. When HMaxOffset is 0, both tests hold and Left wins.
		/// </summary>
		void OnHorizontalScrollBarPreviewExtendBoundary() {
			if(DoubleExtensions.AreClose(HorizontalOffset, HMaxOffset) || DoubleExtensions.AreClose(HorizontalOffset, 0)) {
				Dispatcher.BeginInvoke(new Action<Direction>((x) => RaiseReportExtendBoundaryEvent(x)),
					DispatcherPriority.Render,
					DoubleExtensions.AreClose(HorizontalOffset, 0) ? Direction.Left : Direction.Right);
			}
		}
		/// <summary>
		/// Saves the base deferred flag and, when IsDeferredVerticalScrollingEnabled is on, turns
		/// deferred scrolling on so a thumb drag moves the content only on release. With
		/// ShowScrollTip on, a press on the thumb shows the tip at once, and a press elsewhere on
		/// the bar starts the delay timer.
		/// </summary>
		void OnVerticalScrollBarPreviewMouseDown() {
			oldIsDeferredScrollingEnabled = IsDeferredScrollingEnabled;
			if(IsDeferredVerticalScrollingEnabled) {
				IsDeferredScrollingEnabled = true;
			}
			if(ShowScrollTip) {
				if(VerticalScrollBar.Track != null &&
				   VerticalScrollBar.Track.Thumb != null &&
				   VerticalScrollBar.Track.Thumb.IsMouseOver) {
					DisplayScrollTip();
				} else {
					ScrollDelayTimer.Start();
				}
			}
		}
		/// <summary>
		/// Work is queued at Render priority. It restores deferred scrolling only if it was off
		/// before the press, reads the bar value and rounds it when VScrollSnapping is on. For
		/// example, 99.6 rounds to 100, which with VMaxOffset 100 reports Down, and 0.3 rounds to
		/// 0, which reports Up. The report itself is queued again, and the tip is stopped and
		/// hidden right away.
		/// </summary>
		void OnVerticalScrollBarPreviewMouseUp() {
			Dispatcher.BeginInvoke(new Action(() => {
				if(!oldIsDeferredScrollingEnabled) {
					IsDeferredScrollingEnabled = false;
				}
				double value = VerticalScrollBar.Value;
				if(VScrollSnapping) value = Math.Round(value);
				if(DoubleExtensions.AreClose(value, VMaxOffset) || DoubleExtensions.AreClose(value, 0)) {
					Dispatcher.BeginInvoke(new Action<Direction>((x) => RaiseReportExtendBoundaryEvent(x)),
					DispatcherPriority.Render,
					DoubleExtensions.AreClose(value, 0) ? Direction.Up : Direction.Down);
				}
			}), DispatcherPriority.Render);
			if(ShowScrollTip) {
				ScrollDelayTimer.Stop();
				HideScrollTip();
			}
		}
		/// <summary>
		/// Marks every bring-into-view request that reaches this viewer as handled, so the request
		/// stops routing to ancestors.
		/// </summary>
		void OnRequestBringIntoViewChanged(object sender, RequestBringIntoViewEventArgs e) {
			e.Handled = true;
		}
		/// <summary>
		/// NaN passes through without scrolling, so the default value is inert. Any number scrolls
		/// and then coerces back to NaN: assigning 120 scrolls to 120, yet the property still reads
		/// NaN.
		/// </summary>
		double CoerceSetVerticalOffset(double newValue) {
			if(double.IsNaN(newValue)) return newValue;
			ScrollToVerticalOffset(newValue);
			return double.NaN;
		}
		double CoerceSetHorizontalOffset(double newValue) {
			if(double.IsNaN(newValue)) return newValue;
			ScrollToHorizontalOffset(newValue);
			return double.NaN;
		}
		void OnScrollBarIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
			UpdateScrollBarActualWidth();
		}
		void OnScrollBarSizeChanged(object sender, SizeChangedEventArgs e) {
			UpdateScrollBarActualWidth();
		}
		/// <summary>
		/// In TouchOverlap mode both values are forced to 0. Otherwise each value is the actual
		/// size of its area when that area exists and is visible, and 0 when it does not. Values
		/// are written only when they differ beyond rounding noise.
		/// </summary>
		void UpdateScrollBarActualWidth() {
			if(Core.ScrollBarExtensions.GetScrollBarMode(this) == ScrollBarMode.TouchOverlap) {
				VerticalScrollBarActualWidth = 0;
				HorizontalScrollBarActualHeight = 0;
			} else {
				double verticalScrollBarActualWidth = VerticalScrollBarArea != null && VerticalScrollBarArea.IsVisible ? VerticalScrollBarArea.ActualWidth : 0.0;
				double horizontalScrollBarActualHeight = HorizontalScrollBarArea != null && HorizontalScrollBarArea.IsVisible ? HorizontalScrollBarArea.ActualHeight : 0.0;
				if(!DoubleExtensions.AreClose(VerticalScrollBarActualWidth, verticalScrollBarActualWidth))
					VerticalScrollBarActualWidth = verticalScrollBarActualWidth;
				if(!DoubleExtensions.AreClose(HorizontalScrollBarActualHeight, horizontalScrollBarActualHeight))
					HorizontalScrollBarActualHeight = horizontalScrollBarActualHeight;
			}
		}
		#endregion
		/// <summary>
		/// The three raise helpers do nothing without subscribers; the edge checks and manipulation
		/// states call them through the dispatcher at Render priority.
		/// </summary>
		void RaiseReportManipulationExtendBoundaryEvent(Direction direction) {
			if(ReportManipulationExtendBoundary == null) return;
			ReportManipulationExtendBoundary(this, new ReportExtendBoundaryEventArgs(direction));
		}
		void RaiseReportExtendBoundaryEvent(Direction direction) {
			if(ReportExtendBoundary == null) return;
			ReportExtendBoundary(this, new ReportExtendBoundaryEventArgs(direction));
		}
		void RaiseZoomGesture(double scale) {
			if(ZoomGesture == null) return;
			ZoomGesture(this, new ZoomGestureEventArgs(scale));
		}
		/// <summary>
		/// Twelve read-only command properties for one viewer, each set once in InitCommands.
		/// Minimum offsets are always 0, and maximum offsets are the extent minus the viewport,
		/// clamped at 0. The CanScroll checks use strict comparisons, so VerticalOffset 700 with a
		/// maximum of 700 disables the downward commands, and a null ScrollInfo disables all of
		/// them.
		/// </summary>
		public class ScrollCommands : DependencyObject {
			static readonly DependencyPropertyKey LeftmostCommandPropertyKey;
			public static readonly DependencyProperty LeftmostCommandProperty;
			static readonly DependencyPropertyKey PageLeftCommandPropertyKey;
			public static readonly DependencyProperty PageLeftCommandProperty;
			static readonly DependencyPropertyKey LeftCommandPropertyKey;
			public static readonly DependencyProperty LeftCommandProperty;
			static readonly DependencyPropertyKey RightCommandPropertyKey;
			public static readonly DependencyProperty RightCommandProperty;
			static readonly DependencyPropertyKey PageRightCommandPropertyKey;
			public static readonly DependencyProperty PageRightCommandProperty;
			static readonly DependencyPropertyKey RightmostCommandPropertyKey;
			public static readonly DependencyProperty RightmostCommandProperty;
			static readonly DependencyPropertyKey UpmostCommandPropertyKey;
			public static readonly DependencyProperty UpmostCommandProperty;
			static readonly DependencyPropertyKey PageUpCommandPropertyKey;
			public static readonly DependencyProperty PageUpCommandProperty;
			static readonly DependencyPropertyKey UpCommandPropertyKey;
			public static readonly DependencyProperty UpCommandProperty;
			static readonly DependencyPropertyKey DownCommandPropertyKey;
			public static readonly DependencyProperty DownCommandProperty;
			static readonly DependencyPropertyKey PageDownCommandPropertyKey;
			public static readonly DependencyProperty PageDownCommandProperty;
			static readonly DependencyPropertyKey DownmostCommandPropertyKey;
			public static readonly DependencyProperty DownmostCommandProperty;
			public ICommand LeftmostCommand {
				get { return (ICommand)GetValue(LeftmostCommandProperty); }
				private set { SetValue(LeftmostCommandPropertyKey, value); }
			}
			public ICommand PageLeftCommand {
				get { return (ICommand)GetValue(PageLeftCommandProperty); }
				private set { SetValue(PageLeftCommandPropertyKey, value); }
			}
			public ICommand LeftCommand {
				get { return (ICommand)GetValue(LeftCommandProperty); }
				private set { SetValue(LeftCommandPropertyKey, value); }
			}
			public ICommand RightCommand {
				get { return (ICommand)GetValue(RightCommandProperty); }
				private set { SetValue(RightCommandPropertyKey, value); }
			}
			public ICommand PageRightCommand {
				get { return (ICommand)GetValue(PageRightCommandProperty); }
				private set { SetValue(PageRightCommandPropertyKey, value); }
			}
			public ICommand RightmostCommand {
				get { return (ICommand)GetValue(RightmostCommandProperty); }
				private set { SetValue(RightmostCommandPropertyKey, value); }
			}
			public ICommand UpmostCommand {
				get { return (ICommand)GetValue(UpmostCommandProperty); }
				private set { SetValue(UpmostCommandPropertyKey, value); }
			}
			public ICommand PageUpCommand {
				get { return (ICommand)GetValue(PageUpCommandProperty); }
				private set { SetValue(PageUpCommandPropertyKey, value); }
			}
			public ICommand UpCommand {
				get { return (ICommand)GetValue(UpCommandProperty); }
				private set { SetValue(UpCommandPropertyKey, value); }
			}
			public ICommand DownCommand {
				get { return (ICommand)GetValue(DownCommandProperty); }
				private set { SetValue(DownCommandPropertyKey, value); }
			}
			public ICommand PageDownCommand {
				get { return (ICommand)GetValue(PageDownCommandProperty); }
				private set { SetValue(PageDownCommandPropertyKey, value); }
			}
			public ICommand DownmostCommand {
				get { return (ICommand)GetValue(DownmostCommandProperty); }
				private set { SetValue(DownmostCommandPropertyKey, value); }
			}
			static ScrollCommands() {
				DependencyPropertyRegistrator<ScrollCommands>.New()
				.RegisterReadOnly(x => x.LeftmostCommand, out LeftmostCommandPropertyKey, out LeftmostCommandProperty, null)
				.RegisterReadOnly(x => x.PageLeftCommand, out PageLeftCommandPropertyKey, out PageLeftCommandProperty, null)
				.RegisterReadOnly(x => x.LeftCommand, out LeftCommandPropertyKey, out LeftCommandProperty, null)
				.RegisterReadOnly(x => x.RightCommand, out RightCommandPropertyKey, out RightCommandProperty, null)
				.RegisterReadOnly(x => x.PageRightCommand, out PageRightCommandPropertyKey, out PageRightCommandProperty, null)
				.RegisterReadOnly(x => x.RightmostCommand, out RightmostCommandPropertyKey, out RightmostCommandProperty, null)
				.RegisterReadOnly(x => x.UpmostCommand, out UpmostCommandPropertyKey, out UpmostCommandProperty, null)
				.RegisterReadOnly(x => x.PageUpCommand, out PageUpCommandPropertyKey, out PageUpCommandProperty, null)
				.RegisterReadOnly(x => x.UpCommand, out UpCommandPropertyKey, out UpCommandProperty, null)
				.RegisterReadOnly(x => x.DownCommand, out DownCommandPropertyKey, out DownCommandProperty, null)
				.RegisterReadOnly(x => x.PageDownCommand, out PageDownCommandPropertyKey, out PageDownCommandProperty, null)
				.RegisterReadOnly(x => x.DownmostCommand, out DownmostCommandPropertyKey, out DownmostCommandProperty, null)
				;
			}
			readonly SchedulerScrollViewer owner;
			System.Windows.Controls.Primitives.IScrollInfo ScrollInfo { get { return owner.ScrollInfo; } }
			double HMinOffset { get { return 0; } }
			double HMaxOffset { get { return Math.Max(0, ScrollInfo.ExtentWidth - ScrollInfo.ViewportWidth); } }
			double VMinOffset { get { return 0; } }
			double VMaxOffset { get { return Math.Max(0, ScrollInfo.ExtentHeight - ScrollInfo.ViewportHeight); } }
			bool CanScrollToLeft {
				get {
					if(ScrollInfo == null) return false;
					return ScrollInfo.HorizontalOffset > HMinOffset;
				}
			}
			bool CanScrollToRight {
				get {
					if(ScrollInfo == null) return false;
					return ScrollInfo.HorizontalOffset < HMaxOffset;
				}
			}
			bool CanScrollToUp {
				get {
					if(ScrollInfo == null) return false;
					return ScrollInfo.VerticalOffset > VMinOffset;
				}
			}
			bool CanScrollToDown {
				get {
					if(ScrollInfo == null) return false;
					return ScrollInfo.VerticalOffset < VMaxOffset;
				}
			}
			/// <summary>
			/// Subscribes to the owner's ScrollChanged so every scroll refreshes CanExecute.
			/// </summary>
			public ScrollCommands(SchedulerScrollViewer owner) {
				this.owner = owner;
				InitCommands();
				this.owner.ScrollChanged += new ScrollChangedEventHandler(OnScrollChanged);
			}
			/// <summary>
			/// The Leftmost, Rightmost, Upmost and Downmost commands jump to the minimum or maximum
			/// offset through ScrollInfo; the others use ScrollInfo's line and page calls. Each
			/// command uses the CanScroll predicate of its direction.
			/// </summary>
			void InitCommands() {
				LeftmostCommand = new DelegateCommand(() => { ScrollInfo.SetHorizontalOffset(HMinOffset); }, () => CanScrollToLeft, false);
				PageLeftCommand = new DelegateCommand(() => { ScrollInfo.PageLeft(); }, () => CanScrollToLeft, false);
				LeftCommand = new DelegateCommand(() => { ScrollInfo.LineLeft(); }, () => CanScrollToLeft, false);
				RightCommand = new DelegateCommand(() => { ScrollInfo.LineRight(); }, () => CanScrollToRight, false);
				PageRightCommand = new DelegateCommand(() => { ScrollInfo.PageRight(); }, () => CanScrollToRight, false);
				RightmostCommand = new DelegateCommand(() => { ScrollInfo.SetHorizontalOffset(HMaxOffset); }, () => CanScrollToRight, false);
				UpmostCommand = new DelegateCommand(() => { ScrollInfo.SetVerticalOffset(VMinOffset); }, () => CanScrollToUp, false);
				PageUpCommand = new DelegateCommand(() => { ScrollInfo.PageUp(); }, () => CanScrollToUp, false);
				UpCommand = new DelegateCommand(() => { ScrollInfo.LineUp(); }, () => CanScrollToUp, false);
				DownCommand = new DelegateCommand(() => { ScrollInfo.LineDown(); }, () => CanScrollToDown, false);
				PageDownCommand = new DelegateCommand(() => { ScrollInfo.PageDown(); }, () => CanScrollToDown, false);
				DownmostCommand = new DelegateCommand(() => { ScrollInfo.SetVerticalOffset(VMaxOffset); }, () => CanScrollToDown, false);
			}
			/// <summary>
			/// Raises CanExecuteChanged on all twelve commands. The casts hold because InitCommands
			/// creates only DelegateCommand instances.
			/// </summary>
			public void UpdateCommands() {
				((DelegateCommand)LeftmostCommand).RaiseCanExecuteChanged();
				((DelegateCommand)PageLeftCommand).RaiseCanExecuteChanged();
				((DelegateCommand)LeftCommand).RaiseCanExecuteChanged();
				((DelegateCommand)RightCommand).RaiseCanExecuteChanged();
				((DelegateCommand)PageRightCommand).RaiseCanExecuteChanged();
				((DelegateCommand)RightmostCommand).RaiseCanExecuteChanged();
				((DelegateCommand)UpmostCommand).RaiseCanExecuteChanged();
				((DelegateCommand)PageUpCommand).RaiseCanExecuteChanged();
				((DelegateCommand)UpCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DownCommand).RaiseCanExecuteChanged();
				((DelegateCommand)PageDownCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DownmostCommand).RaiseCanExecuteChanged();
			}
			void OnScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e) {
				UpdateCommands();
			}
		}
		/// <summary>
		/// Reads the base ScrollViewer's non-public _panningInfo object through reflection and
		/// builds delegates for its public OriginalHorizontalOffset, OriginalVerticalOffset and
		/// PanningMode accessors. When no panning info exists at construction, it returns early and
		/// leaves the delegates unset. The DeltaPer values are presenter pixels per offset unit: a
		/// presenter width of 800 with a viewport width of 8 gives 100, and a viewport of 0 gives
		/// 0.
		/// </summary>
		class PanningInfoController {
			/// <summary>
			/// Built once and shared by every controller instance.
			/// </summary>
			static readonly Func<ScrollViewer, object> get_panningInfo = ReflectionHelper.CreateFieldGetter<ScrollViewer, object>(typeof(ScrollViewer), "_panningInfo", 
				BindingFlags.Instance | BindingFlags.NonPublic);
			object panningInfo;
			SchedulerScrollViewer viewer;
			Func<object, double> get_PanningInfo_OriginalHorizontalOffset;
			Func<object, double> get_PanningInfo_OriginalVerticalOffset;
			Func<object, PanningMode> get_PanningInfo_PanningMode;
			Action<object, PanningMode> set_PanningInfo_PanningMode;
			public PanningInfoController(SchedulerScrollViewer viewer) {
				this.viewer = viewer;
				panningInfo = get_panningInfo(viewer);
				if(panningInfo == null) return;
				get_PanningInfo_OriginalHorizontalOffset = GetPublicPropertyGetter<double>("get_OriginalHorizontalOffset");
				get_PanningInfo_OriginalVerticalOffset = GetPublicPropertyGetter<double>("get_OriginalVerticalOffset");
				get_PanningInfo_PanningMode = GetPublicPropertyGetter<PanningMode>("get_PanningMode");
				set_PanningInfo_PanningMode = SetPublicPropertySetter<PanningMode>("set_PanningMode");
				ScrollContentPresenter presenter = viewer.GetTemplateChild("PART_ScrollContentPresenter") as ScrollContentPresenter;
				double viewportWidth = viewer.ViewportWidth;
				double viewportHeight = viewer.ViewportHeight;
				if(presenter != null) {
					DeltaPerHorizontalOffset = DoubleExtensions.AreClose(viewportWidth, 0) ? 0 : presenter.ActualWidth / viewportWidth;
					DeltaPerVerticalOffset = DoubleExtensions.AreClose(viewportHeight, 0) ? 0 : presenter.ActualHeight / viewportHeight;
				}
			}
			public bool IsStarted { get; set; }
			/// <summary>
			/// Reads the field each time, unlike the accessors below, which use the object captured
			/// in the constructor.
			/// </summary>
			public object PanningInfo { get { return get_panningInfo(viewer); } }
			public double OriginalHorizontalOffset { get { return get_PanningInfo_OriginalHorizontalOffset(panningInfo); } }
			public double OriginalVerticalOffset { get { return get_PanningInfo_OriginalVerticalOffset(panningInfo); } }
			public double DeltaPerHorizontalOffset { get; set; }
			public double DeltaPerVerticalOffset { get; set; }
			public PanningMode PanningMode {
				get {
					return get_PanningInfo_PanningMode(panningInfo);
				}
				set {
					set_PanningInfo_PanningMode(panningInfo, value);
				}
			}
			/// <summary>
			/// Both counts as vertical and as horizontal.
			/// </summary>
			public bool IsVerticalScroll {
				get { return PanningMode == PanningMode.Both || PanningMode == PanningMode.VerticalOnly; }
			}
			public bool IsHorizontalScroll {
				get { return PanningMode == PanningMode.Both || PanningMode == PanningMode.HorizontalOnly; }
			}
			/// <summary>
			/// Binds the named public accessor method on the runtime type of the captured panning
			/// info.
			/// </summary>
			Func<object, T> GetPublicPropertyGetter<T>(string methodName) {
				return ReflectionHelper.CreateInstanceMethodHandler<Func<object, T>>(panningInfo, methodName, BindingFlags.Instance | BindingFlags.Public,
					panningInfo.GetType());
			}
			Action<object, T> SetPublicPropertySetter<T>(string methodName) {
				return ReflectionHelper.CreateInstanceMethodHandler<Action<object, T>>(panningInfo, methodName, BindingFlags.Instance | BindingFlags.Public,
					panningInfo.GetType());
			}
		}
		/// <summary>
		/// The base state passes every manipulation event to the ScrollViewer's default handler.
		/// SwitchState replaces the viewer's current state, so the next event goes to the new
		/// state.
		/// </summary>
		class EmptyManipulationState {
			public EmptyManipulationState(SchedulerScrollViewer viewer) {
				this.Viewer = viewer;
			}
			protected SchedulerScrollViewer Viewer { get; private set; }
			public virtual void OnManipulationStarting(ManipulationStartingEventArgs e) {
			}
			public virtual void OnManipulationDelta(ManipulationDeltaEventArgs e, Action<ManipulationDeltaEventArgs> defaultHandler) {
				defaultHandler(e);
			}
			public virtual void OnManipulationCompleted(ManipulationCompletedEventArgs e, Action<ManipulationCompletedEventArgs> defaultHandler) {
				defaultHandler(e);
			}
			public virtual void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e, Action<ManipulationInertiaStartingEventArgs> defaultHandler) {
				defaultHandler(e);
			}	
			protected void SwitchState(EmptyManipulationState newState) {
				Viewer.manipulationState = newState;
			}
		}
		/// <summary>
		/// Entered on the first delta of a two-finger pinch. Deltas and inertia are marked handled
		/// without calling the default handler, so the content neither pans nor coasts during the
		/// pinch. On completion the default handler runs, and ZoomGesture is queued with the total
		/// X scale, for example 2 when the fingers end twice as far apart.
		/// </summary>
		class ScaleManipulationState : EmptyManipulationState {
			public ScaleManipulationState(SchedulerScrollViewer viewer) : base(viewer) { }
			public override void OnManipulationStarting(ManipulationStartingEventArgs e) {
				base.OnManipulationStarting(e);
			}
			public override void OnManipulationDelta(ManipulationDeltaEventArgs e, Action<ManipulationDeltaEventArgs> defaultHandler) {
				e.Handled = true;
			}
			public override void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e, Action<ManipulationInertiaStartingEventArgs> defaultHandler) {
				e.Handled = true;
			}
			public override void OnManipulationCompleted(ManipulationCompletedEventArgs e, Action<ManipulationCompletedEventArgs> defaultHandler) {
				defaultHandler(e);
				Viewer.Dispatcher.BeginInvoke(new Action<double>(Viewer.RaiseZoomGesture), DispatcherPriority.Render, e.TotalManipulation.Scale.X);
			}
		}
		class ManipulationDefaultState : EmptyManipulationState {
			public ManipulationDefaultState(SchedulerScrollViewer viewer) : base(viewer) { }
			/// <summary>
			/// Uses the viewer's PanningRatio to scale finger travel into scroll travel.
			/// </summary>
			double PanningRatio { get { return Viewer.PanningRatio; } }
			double HMaxOffset {
				get {
					if(Viewer.ScrollInfo == null) return 0;
					return Math.Max(0, Viewer.ScrollInfo.ExtentWidth - Viewer.ScrollInfo.ViewportWidth);
				}
			}
			double VMaxOffset {
				get {
					if(Viewer.ScrollInfo == null) return 0;
					return Math.Max(0, Viewer.ScrollInfo.ExtentHeight - Viewer.ScrollInfo.ViewportHeight);
				}
			}
			PanningInfoController panningInfoController;
			/// <summary>
			/// Captures the base panning info at the start of each manipulation; the first delta
			/// decides what to do with it.
			/// </summary>
			public override void OnManipulationStarting(ManipulationStartingEventArgs e) {
				panningInfoController = new PanningInfoController(Viewer);
			}
			/// <summary>
			/// On the first delta, a nonzero scale change with exactly two manipulators switches to
			/// the scale state and passes it this delta. Otherwise panning is locked to the
			/// dominant axis, and ties go vertical: a translation of X 5 and Y -8 locks to
			/// vertical.
			/// </summary>
			public override void OnManipulationDelta(ManipulationDeltaEventArgs e, Action<ManipulationDeltaEventArgs> defaultHandler) {
				if(panningInfoController != null && !panningInfoController.IsStarted) {
					panningInfoController.IsStarted = true;
					if((e.DeltaManipulation.Scale.LengthSquared > 0) && e.Manipulators.Count() == 2) {
						ScaleManipulationState scaleState = new ScaleManipulationState(Viewer);
						SwitchState(scaleState);
						scaleState.OnManipulationDelta(e, defaultHandler);
						return;
					} else {
						if(Math.Abs(e.DeltaManipulation.Translation.X) > Math.Abs(e.DeltaManipulation.Translation.Y)) {
							panningInfoController.PanningMode = PanningMode.HorizontalOnly;
						} else {
							panningInfoController.PanningMode = PanningMode.VerticalOnly;
						}
					}
				}
				// After base panning runs, the offset is set to the original offset minus
				// PanningRatio times the cumulative translation, divided by pixels per unit. For
				// example, an original offset of 10, ratio 1, cumulative Y of 40 and
				// DeltaPerVerticalOffset of 20 give 8. This is skipped when there is no panning
				// info.
				defaultHandler(e);
				if(panningInfoController == null || panningInfoController.PanningInfo == null) return;
				PanningMode panningMode = panningInfoController.PanningMode;
				if(panningMode == PanningMode.Both || panningMode == PanningMode.VerticalOnly) {
					Viewer.ScrollToVerticalOffset(panningInfoController.OriginalVerticalOffset - PanningRatio * e.CumulativeManipulation.Translation.Y / panningInfoController.DeltaPerVerticalOffset);
				}
				if(panningMode == PanningMode.Both || panningMode == PanningMode.HorizontalOnly) {
					Viewer.ScrollToHorizontalOffset(panningInfoController.OriginalHorizontalOffset - PanningRatio * e.CumulativeManipulation.Translation.X / panningInfoController.DeltaPerHorizontalOffset);
				}
			}
			/// <summary>
			/// Edge detection uses the floored offsets when snapping is on, before the snap itself,
			/// so 699.7 floors to 699, which is not close to a maximum of 700. Horizontal panning
			/// decides the direction first: a positive X translation (finger moved right) reports
			/// Left. The controller is cleared before the report is queued.
			/// </summary>
			public override void OnManipulationCompleted(ManipulationCompletedEventArgs e, Action<ManipulationCompletedEventArgs> defaultHandler) {
				defaultHandler(e);
				PanningMode panningMode = panningInfoController.PanningMode;
				bool isExtendBoundary = false;
				double hOffset = Viewer.HScrollSnapping ? Math.Floor(Viewer.HorizontalOffset) : Viewer.HorizontalOffset;
				double vOffset = Viewer.VScrollSnapping ? Math.Floor(Viewer.VerticalOffset) : Viewer.VerticalOffset;
				StartAnimationForManipulationCompletedIfNeed();
				bool isHorizontalScroll = panningInfoController.IsHorizontalScroll;
				if(isHorizontalScroll) {
					if(DoubleExtensions.AreClose(hOffset, HMaxOffset) || DoubleExtensions.AreClose(hOffset, 0)) {
						isExtendBoundary = true;
					}
				}
				bool isVerticalScroll = panningInfoController.IsVerticalScroll;
				if(isVerticalScroll) {
					if(DoubleExtensions.AreClose(vOffset, VMaxOffset) || DoubleExtensions.AreClose(vOffset, 0)) {
						isExtendBoundary = true;
					}
				}
				if(isHorizontalScroll && Viewer.HScrollSnapping) {
					Viewer.ScrollToHorizontalOffset(Math.Floor(Viewer.HorizontalOffset));
				}
				if(isVerticalScroll && Viewer.VScrollSnapping) {
					Viewer.ScrollToVerticalOffset(Math.Floor(Viewer.VerticalOffset));
				}
				this.panningInfoController = null;
				if(isExtendBoundary) {
					Direction direction = Direction.Left;
					if(isHorizontalScroll) {
						direction = e.TotalManipulation.Translation.X > 0 ? Direction.Left : Direction.Right;
					} else if(isVerticalScroll) {
						direction = e.TotalManipulation.Translation.Y > 0 ? Direction.Up : Direction.Down;
					}
					Viewer.Dispatcher.BeginInvoke(
						new Action<Direction>((x) => Viewer.RaiseReportManipulationExtendBoundaryEvent(x)), 
						DispatcherPriority.Render,
						direction);
				}
			}
			/// <summary>
			/// Starts the presenter animation only when a snapping axis matches the locked pan
			/// axis, and ends it at Render priority, so the Floor snap that follows is animated.
			/// </summary>
			void StartAnimationForManipulationCompletedIfNeed() {
				ScrollPanelPresenter scrollPanelPresenter = Viewer.Content as ScrollPanelPresenter;
				if(scrollPanelPresenter != null) {
					if((Viewer.HScrollSnapping && panningInfoController.IsHorizontalScroll) || (Viewer.VScrollSnapping && panningInfoController.IsVerticalScroll)) {
						scrollPanelPresenter.BeginAnimation();
						Viewer.Dispatcher.BeginInvoke(new Action<ScrollPanelPresenter>(presenter => { presenter.EndAnimation(); }), DispatcherPriority.Render, scrollPanelPresenter);
					}
				}
			}
		}
	}
}
