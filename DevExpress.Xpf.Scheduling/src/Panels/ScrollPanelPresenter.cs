/*
 * A decorator that implements IScrollInfo for a single child, which must implement IScrollPanel,
 * and turns ScrollViewer commands (line, page, wheel and direct offset changes) into clamped
 * offsets. Each axis has an AnimatedOffsetManager that keeps a target Offset and an
 * AnimatedOffset, which either jumps straight to the target or is driven toward it by a
 * Storyboard. Changes to the animated value flow through the read-only
 * HAnimatedOffset/VAnimatedOffset properties into the Offset of the active ScrollInfo. For each
 * axis the active ScrollInfo comes from a ManualScrollInfo when one is set, and otherwise from the
 * child panel. MeasureOverride re-applies the current offsets so that they fit new ranges.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Collections.Generic;
	using System.Windows.Controls.Primitives;
	using DevExpress.Xpf.Scheduling.Native;
	using DevExpress.Xpf.Scheduling.Visual;
	using System.Windows.Media.Animation;
	using DevExpress.Mvvm.UI.Native;
	using DevExpress.Mvvm.Native;
	using System.Collections;
	public class ScrollPanelPresenter : Decorator, IScrollInfo {
		public static readonly DependencyProperty HPixelScrollingProperty;
		public static readonly DependencyProperty VPixelScrollingProperty;
		public static readonly DependencyProperty AllowHScrollAnimationProperty;
		public static readonly DependencyProperty AllowVScrollAnimationProperty;
		public static readonly DependencyProperty HWheelScrollLinesProperty;
		public static readonly DependencyProperty VWheelScrollLinesProperty;
		public static readonly DependencyProperty HSmallScrollStepProperty;
		public static readonly DependencyProperty VSmallScrollStepProperty;
		public static readonly DependencyProperty HAnimatedOffsetProperty;
		public static readonly DependencyProperty VAnimatedOffsetProperty;
		static readonly DependencyPropertyKey HAnimatedOffsetPropertyKey;
		static readonly DependencyPropertyKey VAnimatedOffsetPropertyKey;
		public static readonly DependencyProperty ManualHScrollInfoProperty;
		public static readonly DependencyProperty ManualVScrollInfoProperty;
		public bool HPixelScrolling {
			get { return (bool)GetValue(HPixelScrollingProperty); }
			set { SetValue(HPixelScrollingProperty, value); }
		}
		public bool VPixelScrolling {
			get { return (bool)GetValue(VPixelScrollingProperty); }
			set { SetValue(VPixelScrollingProperty, value); }
		}
		public bool AllowHScrollAnimation {
			get { return (bool)GetValue(AllowHScrollAnimationProperty); }
			set { SetValue(AllowHScrollAnimationProperty, value); }
		}
		public bool AllowVScrollAnimation {
			get { return (bool)GetValue(AllowVScrollAnimationProperty); }
			set { SetValue(AllowVScrollAnimationProperty, value); }
		}
		public double HWheelScrollLines {
			get { return (double)GetValue(HWheelScrollLinesProperty); }
			set { SetValue(HWheelScrollLinesProperty, value); }
		}
		public double VWheelScrollLines {
			get { return (double)GetValue(VWheelScrollLinesProperty); }
			set { SetValue(VWheelScrollLinesProperty, value); }
		}
		public double HAnimatedOffset {
			get { return (double)GetValue(HAnimatedOffsetProperty); }
			private set { SetValue(HAnimatedOffsetPropertyKey, value); }
		}
		public double VAnimatedOffset {
			get { return (double)GetValue(VAnimatedOffsetProperty); }
			private set { SetValue(VAnimatedOffsetPropertyKey, value); }
		}
		public ManualScrollInfo ManualHScrollInfo {
			get { return (ManualScrollInfo)GetValue(ManualHScrollInfoProperty); }
			set { SetValue(ManualHScrollInfoProperty, value); }
		}
		public ManualScrollInfo ManualVScrollInfo {
			get { return (ManualScrollInfo)GetValue(ManualVScrollInfoProperty); }
			set { SetValue(ManualVScrollInfoProperty, value); }
		}
		public int HSmallScrollStep {
			get { return (int)GetValue(HSmallScrollStepProperty); }
			set { SetValue(HSmallScrollStepProperty, value); }
		}
		public int VSmallScrollStep {
			get { return (int)GetValue(VSmallScrollStepProperty); }
			set { SetValue(VSmallScrollStepProperty, value); }
		}
		static ScrollPanelPresenter() {
			// ClipToBounds is forced on so that scrolled content is not drawn outside the
			// presenter. By default pixel scrolling and animation are on, and the wheel and small
			// steps are 1. Toggling an Allow flag rebuilds both storyboards, and replacing a
			// ManualScrollInfo reattaches it and reselects the scroll infos.
			DependencyPropertyRegistrator<ScrollPanelPresenter>.New()
			   .OverrideMetadata(ClipToBoundsProperty, true)
			   .Register(x => x.HPixelScrolling, out HPixelScrollingProperty, true)
			   .Register(x => x.VPixelScrolling, out VPixelScrollingProperty, true)
			   .Register(x => x.AllowHScrollAnimation, out AllowHScrollAnimationProperty, true, (x, oldValue, newValue) => { x.UpdateAnimation(); })
			   .Register(x => x.AllowVScrollAnimation, out AllowVScrollAnimationProperty, true, (x, oldValue, newValue) => { x.UpdateAnimation(); })
			   .Register(x => x.HWheelScrollLines, out HWheelScrollLinesProperty, 1d)
			   .Register(x => x.VWheelScrollLines, out VWheelScrollLinesProperty, 1d)
			   .RegisterReadOnly(x => x.HAnimatedOffset, out HAnimatedOffsetPropertyKey, out HAnimatedOffsetProperty, 0d, (x, oldValue, newValue) => x.OnHAnimatedOffsetChanged(oldValue, newValue))
			   .RegisterReadOnly(x => x.VAnimatedOffset, out VAnimatedOffsetPropertyKey, out VAnimatedOffsetProperty, 0d, (x, oldValue, newValue) => x.OnVAnimatedOffsetChanged(oldValue, newValue))
			   .Register(x => x.ManualHScrollInfo, out ManualHScrollInfoProperty, (ManualScrollInfo)null, (x, oldValue, newValue) => x.OnManualScrollInfosChanged(oldValue, newValue, Orientation.Horizontal))
			   .Register(x => x.ManualVScrollInfo, out ManualVScrollInfoProperty, (ManualScrollInfo)null, (x, oldValue, newValue) => x.OnManualScrollInfosChanged(oldValue, newValue, Orientation.Vertical))
			   .Register(x => x.HSmallScrollStep, out HSmallScrollStepProperty, 1)
			   .Register(x => x.VSmallScrollStep, out VSmallScrollStepProperty, 1);
		}
		/// <summary>
		/// Holds the ManualScrollInfo objects added as logical children, so that LogicalChildren
		/// reports them together with the decorated child.
		/// </summary>
		List<DependencyObject> logicalChildren = new List<DependencyObject>();
		/// <summary>
		/// The managers forward each animated value into HAnimatedOffset/VAnimatedOffset, whose
		/// change callbacks push it into the scroll info. This chain is the only path by which an
		/// offset reaches the panel.
		/// </summary>
		public ScrollPanelPresenter() {
			this.hOffsetManager = new AnimatedOffsetManager();
			this.vOffsetManager = new AnimatedOffsetManager();
			this.hOffsetManager.AnimatedOffsetChanged += (s, e) => HAnimatedOffset = e.NewValue;
			this.vOffsetManager.AnimatedOffsetChanged += (s, e) => VAnimatedOffset = e.NewValue;
		}
		/// <summary>
		/// Assigning the same instance does nothing. A new animation rebuilds the storyboards of
		/// both axes through UpdateAnimation.
		/// </summary>
		public DoubleAnimation HScrollAnimation {
			get { return hScrollAnimation; }
			set {
				if(hScrollAnimation == value)
					return;
				hScrollAnimation = value;
				UpdateAnimation();
			}
		}
		public DoubleAnimation VScrollAnimation {
			get { return vScrollAnimation; }
			set {
				if(vScrollAnimation == value)
					return;
				vScrollAnimation = value;
				UpdateAnimation();
			}
		}
		/// <summary>
		/// Extent, viewport and the min/max values read the selected ScrollInfo. They need a child
		/// panel or a ManualScrollInfo to have supplied one, because with none the access throws.
		/// </summary>
		public double HExtent {
			get { return HScrollInfo.Extent; }
		}
		public double VExtent {
			get { return VScrollInfo.Extent; }
		}
		public double HViewport {
			get { return HScrollInfo.Viewport; }
		}
		public double VViewport {
			get { return VScrollInfo.Viewport; }
		}
		/// <summary>
		/// Returns the manager's target Offset, not the animated value. Line and page steps
		/// therefore build on where scrolling is heading, even while an animation is still running.
		/// </summary>
		public double HOffset {
			get { return hOffsetManager.Offset; }
		}
		public double VOffset {
			get { return vOffsetManager.Offset; }
		}
		public double MinHOffset {
			get { return HScrollInfo.MinOffset; }
		}
		public double MaxHOffset {
			get { return HScrollInfo.MaxOffset; }
		}
		public double MinVOffset {
			get { return VScrollInfo.MinOffset; }
		}
		public double MaxVOffset {
			get { return VScrollInfo.MaxOffset; }
		}
		/// <summary>
		/// Only null or an IScrollPanel is accepted; any other element throws
		/// InvalidOperationException. ScrollPanel must be set before OnScrollPanelChanged, because
		/// that method reselects the scroll infos from it.
		/// </summary>
		public override UIElement Child {
			get { return base.Child; }
			set {
				var newScrollPanel = value as IScrollPanel;
				if(value != null && newScrollPanel == null)
					throw new InvalidOperationException();
				if(base.Child == value) return;
				var oldScrollPanel = base.Child as IScrollPanel;
				base.Child = value;
				ScrollPanel = newScrollPanel;
				OnScrollPanelChanged(oldScrollPanel, newScrollPanel);
			}
		}
		/// <summary>
		/// True while BeginAnimation calls outnumber EndAnimation calls. Every BeginAnimation needs
		/// a matching EndAnimation, or horizontal pixel scrolling keeps being forced to animate.
		/// </summary>
		public bool IsAnimation {
			get { return animation > 0; }
		}
		protected override System.Collections.IEnumerator LogicalChildren {
			get { return new Core.Native.MergedEnumerator(new IEnumerator[] { base.LogicalChildren, logicalChildren.GetEnumerator() }); }
		}
		protected ScrollViewer ScrollOwner { get; private set; }
		protected IScrollPanel ScrollPanel { get; set; }
		ScrollViewer IScrollInfo.ScrollOwner {
			get { return ScrollOwner; }
			set { ScrollOwner = value; }
		}
		bool IScrollInfo.CanHorizontallyScroll { get; set; }
		bool IScrollInfo.CanVerticallyScroll { get; set; }
		double IScrollInfo.ExtentWidth { get { return HExtent; } }
		double IScrollInfo.ExtentHeight { get { return VExtent; } }
		double IScrollInfo.ViewportWidth { get { return HViewport; } }
		double IScrollInfo.ViewportHeight { get { return VViewport; } }
		double IScrollInfo.HorizontalOffset { get { return HOffset; } }
		double IScrollInfo.VerticalOffset { get { return VOffset; } }
		public void BeginAnimation() {
			animation++;
		}
		public void EndAnimation() {
			animation--;
		}
		/// <summary>
		/// After the child measures, its scroll ranges may have changed. Re-setting the current
		/// offsets clamps them into the new min/max and, when they move, pushes them to the panel.
		/// Animation is off here, except horizontally while IsAnimation is true. The ScrollViewer
		/// is then told to refresh its bars.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize) {
			var desiredSize = base.MeasureOverride(availableSize);
			if(HScrollInfo != null)
				SetHOffset(HOffset, false);
			if(VScrollInfo != null)
				SetVOffset(VOffset, false);
			InvalidateScrollInfo();
			return desiredSize;
		}
		/// <summary>
		/// The Updated subscriptions are always on the panel's own scroll infos, even for an axis
		/// whose active info comes from a ManualScrollInfo.
		/// </summary>
		void OnScrollPanelChanged(IScrollPanel oldValue, IScrollPanel newValue) {
			UpdateScrollInfos();
			if(oldValue != null) {
				oldValue.HScrollInfo.Updated -= OnScrollInfoUpdated;
				oldValue.VScrollInfo.Updated -= OnScrollInfoUpdated;
				oldValue.RequireInvalidateScrollViewer -= OnScrollPanelRequireInvalidateScrollViewer;
			}
			if(newValue != null) {
				newValue.HScrollInfo.Updated += OnScrollInfoUpdated;
				newValue.VScrollInfo.Updated += OnScrollInfoUpdated;
				newValue.RequireInvalidateScrollViewer += OnScrollPanelRequireInvalidateScrollViewer;
			}
		}
		/// <summary>
		/// Forcing a new measure makes MeasureOverride re-clamp the offsets and refresh the
		/// ScrollViewer.
		/// </summary>
		void OnScrollPanelRequireInvalidateScrollViewer(object sender, EventArgs e) {
			this.InvalidateMeasure();
			this.InvalidateArrange();
		}
		void OnScrollInfoUpdated(object sender, EventArgs e) {
			InvalidateScrollInfo();
		}
		/// <summary>
		/// Does nothing while the presenter is not hosted by a ScrollViewer, that is, while
		/// ScrollOwner is null.
		/// </summary>
		protected void InvalidateScrollInfo() {
			if(ScrollOwner != null)
				ScrollOwner.InvalidateScrollInfo();
		}
		/// <summary>
		/// Both axes are rebuilt whichever setting changed; UpdateAnimation on a manager always
		/// clears its old storyboard first.
		/// </summary>
		void UpdateAnimation() {
			hOffsetManager.UpdateAnimation(HScrollAnimation, AllowHScrollAnimation);
			vOffsetManager.UpdateAnimation(VScrollAnimation, AllowVScrollAnimation);
		}
		/// <summary>
		/// While a storyboard runs, this callback fires on each animated value change, so the panel
		/// follows the animation step by step.
		/// </summary>
		void OnHAnimatedOffsetChanged(double oldValue, double newValue) {
			HScrollInfo.Offset = newValue;
		}
		void OnVAnimatedOffsetChanged(double oldValue, double newValue) {
			VScrollInfo.Offset = newValue;
		}
		/// <summary>
		/// Rounds to a whole number, except that a value within 0.01 of the maximum is returned as
		/// the exact maximum, so a fractional end stays reachable. With max 120.5: 120.495 gives
		/// 120.5, 120.4 gives 120, and 37.6 gives 38.
		/// </summary>
		double RoundOffset(double offset, double maxOffset) {
			if(Math.Abs(offset - maxOffset) < 0.01)
				return maxOffset;
			return Math.Round(offset);
		}
		/// <summary>
		/// When pixel scrolling is off, the offset is rounded and animation is disabled. When it is
		/// on, the requested value is kept and animation is forced while IsAnimation is true. The
		/// manager then clamps the result to [MinHOffset, MaxHOffset].
		/// </summary>
		void SetHOffset(double value, bool useAnimation = true) {
			double result = value;
			bool animation = useAnimation;
			if(!HPixelScrolling) {
				result = RoundOffset(value, MaxHOffset);
				animation = false;
			}
			else if(IsAnimation) {
				animation = true;
			}
			hOffsetManager.SetOffset(result, MinHOffset, MaxHOffset, animation);
		}
		/// <summary>
		/// Unlike the horizontal path, IsAnimation never forces animation here. In pixel mode the
		/// value is still rounded when the owner is a SchedulerScrollViewer whose
		/// ShouldVScrollSnapping returns true, but animation then stays as requested.
		/// </summary>
		protected void SetVOffset(double value, bool useAnimation = true) {
			double result = value;
			if(!VPixelScrolling) {
				result = RoundOffset(value, MaxVOffset);
				useAnimation = false;
			}
			else {
				SchedulerScrollViewer owner = ScrollOwner as SchedulerScrollViewer;
				if(owner != null && owner.ShouldVScrollSnapping()) {
					result = RoundOffset(value, MaxVOffset);
				}
			}
			vOffsetManager.SetOffset(result, MinVOffset, MaxVOffset, useAnimation);
		}
		/// <summary>
		/// Per axis, the manual info's ScrollInfo takes precedence over the panel's; when neither
		/// supplies one, that axis's info stays null.
		/// </summary>
		void UpdateScrollInfos() {
			HScrollInfo = ManualHScrollInfo.With(x => x.ScrollInfo) ?? ScrollPanel.With(x => x.HScrollInfo);
			VScrollInfo = ManualVScrollInfo.With(x => x.ScrollInfo) ?? ScrollPanel.With(x => x.VScrollInfo);
		}
		/// <summary>
		/// Order matters here: the logical tree is updated, the old info is detached, the new one
		/// is attached for its axis, and only then are the active infos reselected.
		/// </summary>
		void OnManualScrollInfosChanged(ManualScrollInfo oldValue, ManualScrollInfo newValue, Orientation orientation) {
			OnLogicalElementChanged(oldValue, newValue);
			if(oldValue != null)
				oldValue.Detach();
			if(newValue != null)
				newValue.Attach(this, orientation);
			UpdateScrollInfos();
		}
		/// <summary>
		/// The list mirrors AddLogicalChild and RemoveLogicalChild, so LogicalChildren enumerates
		/// exactly the elements attached here.
		/// </summary>
		void OnLogicalElementChanged(DependencyObject oldValue, DependencyObject newValue) {
			if(oldValue != null) {
				logicalChildren.Remove(oldValue);
				RemoveLogicalChild(oldValue);
			}
			if(newValue != null) {
				logicalChildren.Add(newValue);
				AddLogicalChild(newValue);
			}
		}
		/// <summary>
		/// Line steps move by the small step and page steps move by one viewport, both animated by
		/// default. For example, with VOffset 40 and VViewport 300, PageDown requests 340 before
		/// clamping.
		/// </summary>
		void IScrollInfo.LineLeft() { SetHOffset(HOffset - HSmallScrollStep); }
		void IScrollInfo.LineRight() { SetHOffset(HOffset + HSmallScrollStep); }
		void IScrollInfo.LineUp() { SetVOffset(VOffset - VSmallScrollStep); }
		void IScrollInfo.LineDown() { SetVOffset(VOffset + VSmallScrollStep); }
		void IScrollInfo.PageLeft() { SetHOffset(HOffset - HViewport); }
		void IScrollInfo.PageRight() { SetHOffset(HOffset + HViewport); }
		void IScrollInfo.PageUp() { SetVOffset(VOffset - VViewport); }
		void IScrollInfo.PageDown() { SetVOffset(VOffset + VViewport); }
		/// <summary>
		/// Invalidating right away lets the ScrollViewer bars reflect the new target without
		/// waiting for layout.
		/// </summary>
		void IScrollInfo.MouseWheelLeft() { SetHOffset(HOffset - HWheelScrollLines); InvalidateScrollInfo(); }
		void IScrollInfo.MouseWheelRight() { SetHOffset(HOffset + HWheelScrollLines); InvalidateScrollInfo(); }
		void IScrollInfo.MouseWheelUp() { OnMouseWheelUp(); }
		void IScrollInfo.MouseWheelDown() { OnMouseWheelDown(); }
		/// <summary>
		/// Direct offset requests, such as dragging a scroll bar, skip animation, apart from the
		/// horizontal override while IsAnimation is true.
		/// </summary>
		void IScrollInfo.SetHorizontalOffset(double offset) { SetHOffset(offset, false); }
		void IScrollInfo.SetVerticalOffset(double offset) { SetVOffset(offset, false); }
		/// <summary>
		/// Does not scroll; the rectangle is returned as given.
		/// </summary>
		Rect IScrollInfo.MakeVisible(Visual visual, Rect rectangle) { return rectangle; }
		/// <summary>
		/// The vertical wheel calls from IScrollInfo route through these overridable methods.
		/// </summary>
		public virtual void OnMouseWheelUp() { SetVOffset(VOffset - VWheelScrollLines); InvalidateScrollInfo(); }
		public virtual void OnMouseWheelDown() { SetVOffset(VOffset + VWheelScrollLines); InvalidateScrollInfo(); }
		/// <summary>
		/// Keeps Offset as the clamped target and AnimatedOffset as the value that listeners
		/// observe. When a storyboard is set, it animates AnimatedOffset toward the target;
		/// otherwise the two are set together.
		/// </summary>
		class AnimatedOffsetManager : DependencyObject {
			static readonly DependencyProperty AnimatedOffsetProperty;
			static readonly DependencyProperty OffsetProperty;
			Storyboard storyboard;
			DoubleAnimation animation;
			static AnimatedOffsetManager() {
				DependencyPropertyRegistrator<AnimatedOffsetManager>.New()
				   .Register(x => x.Offset, out OffsetProperty, 0d)
				   .Register(x => x.AnimatedOffset, out AnimatedOffsetProperty, 0d,
					   (x, oldValue, newValue) => x.OnAnimatedOffsetChanged(oldValue, newValue));
			}
			public double Offset {
				get { return (double)GetValue(OffsetProperty); }
				private set { SetValue(OffsetProperty, value); }
			}
			public double AnimatedOffset {
				get { return (double)GetValue(AnimatedOffsetProperty); }
				private set { SetValue(AnimatedOffsetProperty, value); }
			}
			public event Core.ValueChangedEventHandler<double> AnimatedOffsetChanged;
			/// <summary>
			/// The fields are cleared first, so a null animation or a disabled flag reverts to
			/// immediate jumps. The animation is retargeted at this manager's AnimatedOffset
			/// property.
			/// </summary>
			public void UpdateAnimation(DoubleAnimation animation, bool allowAnimation) {
				this.animation = null;
				this.storyboard = null;
				if(animation == null || !allowAnimation)
					return;
				this.storyboard = new Storyboard();
				Storyboard.SetTarget(animation, this);
				Storyboard.SetTargetProperty(animation, new PropertyPath(AnimatedOffsetProperty));
				this.storyboard.Children.Add(animation);
				this.animation = animation;
			}
			/// <summary>
			/// Clamps first; for example, with min 0 and max 200, a request of 250 becomes 200.
			/// AreClose alone would treat 199.9999999 and 200 as equal, so the two extra checks
			/// ensure that landing exactly on a bound is still applied. The target is stored, then
			/// either copied straight to AnimatedOffset or used as the storyboard's To before the
			/// storyboard begins.
			/// </summary>
			public void SetOffset(double value, double minValue, double maxValue, bool useAnimation) {
				value = Math.Max(minValue, Math.Min(maxValue, value));
				bool isOffsetChanged = !Core.Native.DoubleExtensions.AreClose(Offset, value);
				isOffsetChanged |= value == minValue && Offset != minValue;
				isOffsetChanged |= value == maxValue && Offset != maxValue;
				if(!isOffsetChanged)
					return;
				Offset = value;
				if(!useAnimation || storyboard == null) {
					AnimatedOffset = value;
					return;
				}
				animation.To = value;
				storyboard.Begin();
			}
			/// <summary>
			/// Reports every AnimatedOffset change, whether it comes from a jump or a storyboard
			/// step, to the presenter, which subscribed in its constructor.
			/// </summary>
			void OnAnimatedOffsetChanged(double oldValue, double newValue) {
				if(AnimatedOffsetChanged != null)
					AnimatedOffsetChanged(this, new Core.ValueChangedEventArgs<double>(oldValue, newValue));
			}
		}
		private AnimatedOffsetManager hOffsetManager;
		private AnimatedOffsetManager vOffsetManager;
		private DoubleAnimation hScrollAnimation;
		private DoubleAnimation vScrollAnimation;
		/// <summary>
		/// The active scroll infos chosen by UpdateScrollInfos; each is null until a child or a
		/// ManualScrollInfo supplies one.
		/// </summary>
		ScrollInfo HScrollInfo { get; set; }
		ScrollInfo VScrollInfo { get; set; }
		/// <summary>
		/// The nesting count behind IsAnimation, raised by BeginAnimation and lowered by
		/// EndAnimation.
		/// </summary>
		int animation = 0;
	}
}
