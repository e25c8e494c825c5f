/*
 * Scrolls the scheduler's scroll viewers while a drag pointer sits in a hot zone near their edges.
 * CreateScrollViewersAndHotZones picks a primary and optional secondary viewer and builds the
 * hot-zone list from the primary. CreateActualHotZoneAndActualScrollViewer then finds the zone
 * under the pointer and stores it with the primary viewer. StartScroll needs a stored zone: after
 * a fixed delay stage, an action timer ticks at the zone's Delay and calls ChangeScroll on each
 * tick until the zone becomes suspended. StopScroll halts the timer and clears the stored zone.
 */
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Xpf.Scheduling.Internal {
	class ScrollForDragController {
		readonly DragTimer timer;
		SchedulerScrollViewer actualViewer;
		HotZoneInfo actualInfo;
		#region Properties
		public bool IsEmpty { get { return actualViewer == null || actualInfo == null; } }
		/// <summary>
		/// False while the timer is still in its initial delay stage, or when the zone is suspended
		/// because the viewer already reached that edge.
		/// </summary>
		public bool IsActive { get { return actualInfo != null && !actualInfo.IsSuspended && !timer.IsDelayModeEnabled; } }
		public SchedulerScrollViewer PrimaryScrollViewer { get; private set; }
		public SchedulerScrollViewer SecondaryScrollViewer { get; private set; }
		public List<HotZoneInfo> ScrollViewerHotZoneInfos { get; private set; }
		#endregion
		public ScrollForDragController() {
			timer = new DragTimer();
			timer.Tick += OnActionTick;
		}
		/// <summary>
		/// A viewer is stored only when a zone is found, which keeps IsEmpty true otherwise.
		/// </summary>
		public void CreateActualHotZoneAndActualScrollViewer(SchedulerMouseInputHandler handler, Point mousePosition, bool fromAllDayAreae) {
			actualInfo = GetActualHotZoneInfo(handler, mousePosition, fromAllDayAreae);
			actualViewer = actualInfo != null ? PrimaryScrollViewer : null;
		}
		public void StopScroll(SchedulerMouseInputHandler handler) {
			timer.Stop();
			if (PrimaryScrollViewer != null)
				handler.UnSubscribeOfficeScrollChanged(PrimaryScrollViewer);
			ClearScroll();
		}
		/// <summary>
		/// actualInfo must already be set, because its Delay is read here. The timer's Start does
		/// nothing if either stage is already running.
		/// </summary>
		public void StartScroll(SchedulerMouseInputHandler handler) {
			if (PrimaryScrollViewer != null)
				handler.SubscribeOfficeScrollChanged(PrimaryScrollViewer);
			timer.Interval = actualInfo.Delay;
			timer.Start();
		}
		/// <summary>
		/// Nothing is set up when scroll-on-drag is None or no view type is active. The hot zones
		/// come only from the primary viewer and are shared with the secondary one.
		/// </summary>
		public void CreateScrollViewersAndHotZones(SchedulerMouseInputHandler handler) {
			ClearScroll();
			var scrollMode = handler.ScrollOnDrag;
			if (scrollMode == ScrollOnDragMode.None || !handler.ActiveViewType.HasValue)
				return;
			var viewers = GetOrderedScrollViewers(handler.GetVisibleScrollViewers(), new[] { "scrollViewer", "allDayScrollViewer" });
			if (viewers == null || viewers.Count == 0)
				return;
			PrimaryScrollViewer = viewers[0];
			if (viewers.Count == 2)
				SecondaryScrollViewer = viewers[1];
			ScrollViewerHotZoneInfos = PrimaryScrollViewer?.CreateHotZoneInfos(handler.ActiveViewType.Value, handler.GroupType, scrollMode);
		}
		/// <summary>
		/// A drag from the all-day area uses only the left and right zones on the all-day viewer.
		/// Otherwise the primary viewer is tried first, and the secondary one is used only for
		/// horizontal zones.
		/// </summary>
		public HotZoneInfo GetActualHotZoneInfo(SchedulerMouseInputHandler handler, Point mousePosition, bool fromAllDayArea) {
			if (PrimaryScrollViewer == null)
				return null;
			if (fromAllDayArea) {
				if (PrimaryScrollViewer.Name == "allDayScrollViewer") {
					return CreateActualHotZoneInfoCore(handler, PrimaryScrollViewer, GetAllDayScrollViewerHotZoneInfos(), mousePosition);
				}
				if (SecondaryScrollViewer != null && SecondaryScrollViewer.Name == "allDayScrollViewer") {
					return CreateActualHotZoneInfoCore(handler, SecondaryScrollViewer, GetAllDayScrollViewerHotZoneInfos(), mousePosition);
				}
			}
			else {
				var info = CreateActualHotZoneInfoCore(handler, PrimaryScrollViewer, ScrollViewerHotZoneInfos, mousePosition);
				if (info != null)
					return info;
				if (SecondaryScrollViewer != null) {
					info = CreateActualHotZoneInfoCore(handler, SecondaryScrollViewer, ScrollViewerHotZoneInfos, mousePosition);
					if (info != null && info.Direction != Direction.Up && info.Direction != Direction.Down) {
						return info;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Visits zones in order, clearing each one's suspension and skipping any zone the pointer
		/// is not inside. It returns the first zone in Line mode or with a nonzero offset. Update
		/// suspends a zone when the viewer is already scrolled fully toward that zone's direction.
		/// </summary>
		HotZoneInfo CreateActualHotZoneInfoCore(SchedulerMouseInputHandler handler, SchedulerScrollViewer viewer, IEnumerable<HotZoneInfo> scrollViewerHotZoneInfos, Point mousePosition) {
			if (scrollViewerHotZoneInfos == null || !(viewer.Content is FrameworkElement))
				return null;
			var content = (FrameworkElement)viewer.Content;
			if (content == null)
				return null;
			Point relativeMousePosition;
			if (!handler.TryGetRelativeMousePosition(content, mousePosition, out relativeMousePosition))
				return null;
			foreach (var scrollViewerHotZoneInfo in scrollViewerHotZoneInfos) {
				scrollViewerHotZoneInfo.IsSuspended = false;
				var hotZoneSize = scrollViewerHotZoneInfo.HotZoneSize;
				switch (scrollViewerHotZoneInfo.Direction) {
					case Direction.Left:
						var beginPosition = relativeMousePosition.X;
						if (!CheckValidPosition(beginPosition, hotZoneSize))
							continue;
						scrollViewerHotZoneInfo.Update(CreateBeginSpeedFactor(beginPosition, hotZoneSize), viewer.HorizontalOffset == 0);
						break;
					case Direction.Right:
						// Shifts X so that the right zone maps onto (0, size). With width W and
						// size 25, the pointer at W-5 gives 20, the same factor the left zone
						// gives at X=5.
						var endPosition = relativeMousePosition.X - content.ActualWidth + hotZoneSize;
						if (!CheckValidPosition(endPosition, hotZoneSize))
							continue;
						scrollViewerHotZoneInfo.Update(CreateEndSpeedFactor(endPosition, hotZoneSize), viewer.ScrollableWidth == viewer.HorizontalOffset);
						break;
					case Direction.Up:
						var topPosition = relativeMousePosition.Y;
						if (!CheckValidPosition(topPosition, hotZoneSize))
							continue;
						scrollViewerHotZoneInfo.Update(CreateBeginSpeedFactor(topPosition, hotZoneSize), viewer.VerticalOffset == 0);
						break;
					case Direction.Down:
						var bottomPosition = relativeMousePosition.Y - content.ActualHeight + hotZoneSize;
						if (!CheckValidPosition(bottomPosition, hotZoneSize))
							continue;
						scrollViewerHotZoneInfo.Update(CreateEndSpeedFactor(bottomPosition, hotZoneSize), viewer.ScrollableHeight == viewer.VerticalOffset);
						break;
				}
				// Line mode zones are returned whatever their offset.
				if (scrollViewerHotZoneInfo.Type == OfficeScrollChangeMode.Line || scrollViewerHotZoneInfo.Offset != 0)
					return scrollViewerHotZoneInfo;
			}
			return null;
		}
		IEnumerable<HotZoneInfo> GetAllDayScrollViewerHotZoneInfos() {
			return ScrollViewerHotZoneInfos.Where(h => h.Direction == Direction.Left || h.Direction == Direction.Right);
		}
		/// <summary>
		/// Each tick scrolls the stored viewer by the zone. The timer stops once the zone is
		/// suspended, for example at the scroll end.
		/// </summary>
		void OnActionTick(object sender, EventArgs e) {
			if (actualInfo == null)
				return;
			actualViewer.ChangeScroll(actualInfo);
			if (actualInfo.IsSuspended)
				timer.Stop();
		}
		double CreateBeginSpeedFactor(double position, double hotZoneSize) {
			return Math.Max(0, hotZoneSize - position);
		}
		double CreateEndSpeedFactor(double position, double hotZoneSize) {
			return Math.Min(position, hotZoneSize);
		}
		/// <summary>
		/// Both bounds are exclusive, so a position of exactly 0 or hotZoneSize lies outside the
		/// zone.
		/// </summary>
		bool CheckValidPosition(double position, double hotZoneSize) {
			return position > 0 && position < hotZoneSize;
		}
		/// <summary>
		/// Returns null for an empty input. Names are taken in order, and the search stops at the
		/// first name with no valid viewer, so a missing first name gives an empty list.
		/// </summary>
		IList<SchedulerScrollViewer> GetOrderedScrollViewers(IEnumerable<SchedulerScrollViewer> viewers, string[] scrollViewerNames) {
			if (viewers == null || viewers.Count() == 0)
				return null;
			IList<SchedulerScrollViewer> ordered = new List<SchedulerScrollViewer>();
			foreach (var name in scrollViewerNames) {
				var scrollViewer = viewers.Where(v => v.Name == name).FirstOrDefault();
				if (!CheckValidScrollViewer(scrollViewer))
					break;
				ordered.Add(scrollViewer);
			}
			return ordered;
		}
		void ClearScroll() {
			actualInfo = null;
			actualViewer = null;
		}
		/// <summary>
		/// Only a viewer whose content is a ScrollPanelPresenter is accepted.
		/// </summary>
		bool CheckValidScrollViewer(SchedulerScrollViewer scrollViewer) {
			if (scrollViewer == null)
				return false;
			var content = scrollViewer.Content;
			return content != null && content is ScrollPanelPresenter;
		}
		#region HotZoneInfo
		public class HotZoneInfo {
			#region Static
			internal static TimeSpan DefaultDelay = TimeSpan.FromMilliseconds(150);
			internal static double DefaultHotZoneSize = 25;
			#endregion
			double offset;
			TimeSpan delay;
			#region Properties
			internal Direction Direction { get; set; }
			internal double HotZoneSize { get; set; }
			internal bool Endless { get; set; }
			internal OfficeScrollChangeMode Type { get; set; }
			internal bool IsSuspended { get; set; }
			internal TimeSpan Delay { get { return delay; } }
			internal double Offset { get { return offset; } }
			#endregion
			public HotZoneInfo(OfficeScrollChangeMode type, Direction direction, double hotZoneSize, TimeSpan delay, bool endless) {
				Type = type;
				Direction = direction;
				HotZoneSize = hotZoneSize;
				Endless = endless;
				this.delay = delay;
			}
			/// <summary>
			/// The offset grows toward the edge, from 0 up to 2. For example, speed factor 20 with
			/// size 25 gives 1.6. A zero offset, or a viewer already at its limit, suspends the
			/// zone.
			/// </summary>
			internal void Update(double speedFactor, bool isSuspendedViewer) {
				this.offset = CalculateOffset(speedFactor);
				this.IsSuspended = isSuspendedViewer || offset == 0;
			}
			double CalculateOffset(double speedFactor) {
				return speedFactor / HotZoneSize * 2;
			}
		}
		#endregion
		#region DragTimer
		/// <summary>
		/// A two-stage timer. Start runs a fixed 150 ms delay timer once, and that then hands off
		/// to a repeating action timer that raises Tick.
		/// </summary>
		class DragTimer {
			static TimeSpan DefaultTimerDelay = TimeSpan.FromMilliseconds(150);
			readonly DispatcherTimer delayTimer;
			readonly DispatcherTimer actionTimer;
			/// <summary>
			/// Changing the interval while the action stage runs stops it without restarting it.
			/// Setting the same value does nothing.
			/// </summary>
			internal TimeSpan Interval {
				get { return actionTimer.Interval; }
				set {
					if (value != actionTimer.Interval) {
						if (IsActionModeEnabled)
							StopActionTimer();
						actionTimer.Interval = value;
					}
				}
			}
			internal bool IsDelayModeEnabled { get { return delayTimer.IsEnabled; } }
			bool IsActionModeEnabled { get { return actionTimer.IsEnabled; } }
			bool IsEnabled { get { return IsDelayModeEnabled || IsActionModeEnabled; } }
			internal event EventHandler Tick;
			public DragTimer() {
				delayTimer = new DispatcherTimer();
				delayTimer.Interval = DefaultTimerDelay;
				delayTimer.Tick += OnDelayTimerTick;
				actionTimer = new DispatcherTimer();
				actionTimer.Tick += OnActionTimerTick;
			}
			/// <summary>
			/// Always enters the delay stage, and only when neither stage is running.
			/// </summary>
			internal void Start() {
				if (!IsEnabled)
					StartDelayTimer();
			}
			/// <summary>
			/// Stops whichever stage is running.
			/// </summary>
			internal void Stop() {
				if (IsDelayModeEnabled)
					StopDelayTimer();
				else if (IsActionModeEnabled)
					StopActionTimer();
			}
			void StartActionTimer() {
				actionTimer.Start();
			}
			void StartDelayTimer() {
				delayTimer.Start();
			}
			void StopActionTimer() {
				actionTimer.Stop();
			}
			void StopDelayTimer() {
				delayTimer.Stop();
			}
			void OnDelayTimerTick(object sender, EventArgs e) {
				StopDelayTimer();
				StartActionTimer();
			}
			void OnActionTimerTick(object sender, EventArgs e) {
				if (Tick != null)
					Tick(this, e);
			}
		}
		#endregion
	}
}
