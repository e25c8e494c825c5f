/*
 * A scroll bar that can hide itself when its range is empty and that reports the start and end of
 * a thumb drag as separate events. AutoHide and range changes both go through UpdateVisibility.
 * The Scroll handler turns the stream of thumb-track events into one start event and one end
 * event.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class SchedulerScrollBar : ScrollBar {
		public static readonly DependencyProperty AutoHideProperty;		
		public event EventHandler StartScrollThumbTrack;
		public event EventHandler EndScrollThumbTrack;
		public RepeatButton LineUpButton { get; private set; }
		public RepeatButton LineDownButton { get; private set; }
		public RepeatButton LineLeftButton { get; private set; }
		public RepeatButton LineRightButton { get; private set; }
		public bool AutoHide {
			get { return (bool)GetValue(AutoHideProperty); }
			set { SetValue(AutoHideProperty, value); } 
		}
		#region DP
		static SchedulerScrollBar() {
			// Registers AutoHide with a default of false and a change callback, and overrides the
			// hit-test filter behavior metadata to Stop.
			DependencyPropertyRegistrator<SchedulerScrollBar>.New()
				.OverrideMetadata(HitTestBehavior.HitTestFilterBehaviorProperty, HitTestFilterBehavior.Stop)
				.Register(x => x.AutoHide, out AutoHideProperty, false, x => x.OnAutoHideChanged());
		}
		#endregion
		bool isScrollingThumbTrack;
		public SchedulerScrollBar() : base() { 
			Scroll += OnScroll;
		}
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// Any of these parts is null when the applied template lacks a matching named
			// RepeatButton.
			LineUpButton = GetTemplateChild("PART_LineUpButton") as RepeatButton;
			LineDownButton = GetTemplateChild("PART_LineDownButton") as RepeatButton;
			LineLeftButton = GetTemplateChild("PART_LineLeftButton") as RepeatButton;
			LineRightButton = GetTemplateChild("PART_LineRightButton") as RepeatButton;
		}
		protected virtual void RaiseStartScrollThumbTrack() {
			if(StartScrollThumbTrack != null)
				StartScrollThumbTrack(this, EventArgs.Empty);
		}
		protected virtual void RaiseEndScrollThumbTrack() {
			if(EndScrollThumbTrack != null)
				EndScrollThumbTrack(this, EventArgs.Empty);
		}
		void OnScroll(object sender, ScrollEventArgs e) {
			// The flag makes many ThumbTrack events during one drag raise the start event only
			// once. A later EndScroll raises the end event only if a drag was started, and clears
			// the flag.
			if(e.ScrollEventType == ScrollEventType.ThumbTrack && !isScrollingThumbTrack) {
				isScrollingThumbTrack = true;
				RaiseStartScrollThumbTrack();
			}
			if(e.ScrollEventType == ScrollEventType.EndScroll && isScrollingThumbTrack) {
				isScrollingThumbTrack = false;
				RaiseEndScrollThumbTrack();
			}
		}
		protected override void OnMinimumChanged(double oldMinimum, double newMinimum) {
			base.OnMinimumChanged(oldMinimum, newMinimum);			
			UpdateVisibility();
		}
		protected override void OnMaximumChanged(double oldMaximum, double newMaximum) {
			base.OnMaximumChanged(oldMaximum, newMaximum);
			UpdateVisibility();
		}
		void OnAutoHideChanged() {
			// Turning AutoHide off restores visibility here, because UpdateVisibility returns
			// early in that case and would leave a collapsed bar hidden.
			if(!AutoHide)
				Visibility = Visibility.Visible;
			UpdateVisibility();
		}
		void UpdateVisibility() {
			if(!AutoHide)
				return;
			// Equal Minimum and Maximum means there is no range to scroll, so the bar collapses.
			// For example, 0 to 0 collapses it and 0 to 10 shows it.
			Visibility = Minimum == Maximum ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
