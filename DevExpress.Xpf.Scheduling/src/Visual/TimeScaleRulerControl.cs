/*
 * Shows or collapses a time-scale ruler depending on whether its ScheduleViewTimeScaleController
 * reports the assigned TimeScale as visible. Setting TimeScale or View moves event handlers from
 * the old object to the new one. Changes to the time scale's IsEnabled or ShowHeaders flags, and
 * to the controller's VisibleTimeScales collection, all lead to UpdateVisibility. The controller
 * is looked up from the view's TimelineView and cached in scaleController.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeScaleRulerControl : Control<TimeScaleRulerControl> {
		public static readonly DependencyProperty ViewProperty;
		public static readonly DependencyProperty TimeScaleProperty;
		/// <summary>
		/// VisibleRange is registered without a change callback, so setting it does not affect
		/// visibility.
		/// </summary>
		public static readonly DependencyProperty VisibleRangeProperty;
		/// <summary>
		/// Controller whose VisibleTimeScales collection this control listens to; UpdateVisibility
		/// does nothing while it is null.
		/// </summary>
		ScheduleViewTimeScaleController scaleController;
		public DateTimeRange VisibleRange {
			get { return (DateTimeRange)GetValue(VisibleRangeProperty); }
			set { SetValue(VisibleRangeProperty, value); }
		}
		public ViewBase View {
			get { return (ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}
		public ITimeScale TimeScale {
			get { return (ITimeScale)GetValue(TimeScaleProperty); }
			set { SetValue(TimeScaleProperty, value); }
		}
		static TimeScaleRulerControl() {
			DependencyPropertyRegistrator<TimeScaleRulerControl>.New()
				.Register(x => x.TimeScale, out TimeScaleProperty, (ITimeScale)null,
					(d, o, n) => d.OnTimeScaleChanged(o, n))
				.Register(x => x.View, out ViewProperty, (ViewBase)null,
					(d, o, n) => d.OnViewChanged(o, n))
				.Register(x => x.VisibleRange, out VisibleRangeProperty, default(DateTimeRange));
		}
		void OnTimeScaleChanged(ITimeScale o, ITimeScale n) {
			if(o != null) {
				o.IsEnabledChanged -= IsEnabledOrShowHeadersChanged;
				o.ShowHeadersChanged -= IsEnabledOrShowHeadersChanged;
			}
			if(n != null) {
				n.IsEnabledChanged += IsEnabledOrShowHeadersChanged;
				n.ShowHeadersChanged += IsEnabledOrShowHeadersChanged;
			}
			UpdateVisibility();
		}
		void IsEnabledOrShowHeadersChanged(object sender, ValueChangedEventArgs<bool> e) {
			UpdateVisibility();
		}
		void OnViewChanged(ViewBase oldView, ViewBase newView) {
			if(oldView != null) {
				// The stored controller is the one the collection handler was attached to.
				if(scaleController != null) {
					scaleController.VisibleTimeScales.CollectionChanged -= OnVisibleTimeScalesCollectionChanged;
				}
				oldView.TimelineView.ViewModeChanged -= TimelineViewModeChanged;
			}
			if(newView != null) {
				scaleController = GetScaleController(newView);
				if(scaleController != null) {
					scaleController.VisibleTimeScales.CollectionChanged += OnVisibleTimeScalesCollectionChanged;
				}
				newView.TimelineView.ViewModeChanged += TimelineViewModeChanged;
			}
			UpdateVisibility();
		}
		void TimelineViewModeChanged(object sender, EventArgs e) {
			// In Day mode the collection handler is detached but the cached controller stays, so
			// UpdateVisibility keeps querying it. Any other mode fetches the current controller
			// and attaches to it. Neither branch recomputes visibility itself.
			if(View.TimelineView.ViewMode == Internal.TimelineViewMode.Day) {
				if(scaleController != null) {
					scaleController.VisibleTimeScales.CollectionChanged -= OnVisibleTimeScalesCollectionChanged;
				}
				return;
			}
			scaleController = GetScaleController(View);
			if(scaleController != null) {
				scaleController.VisibleTimeScales.CollectionChanged += OnVisibleTimeScalesCollectionChanged;
			}
		}
		void OnVisibleTimeScalesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateVisibility();
		}
		void UpdateVisibility() {
			// Without a controller, the current Visibility is left as it is.
			if(scaleController == null) {
				return;
			}
			Visibility = scaleController.GetIsTimeScaleVisible(TimeScale) ? Visibility.Visible : Visibility.Collapsed;
		}
		ScheduleViewTimeScaleController GetScaleController(ViewBase view) {
			// Returns null when the view or its TimelineView is missing, or when the scale
			// controller is not a ScheduleViewTimeScaleController.
			if(view == null || view.TimelineView == null) {
				return null;
			}
			return view.TimelineView.ScaleController as ScheduleViewTimeScaleController;
		}
	}
}
