/*
 * Keeps three scroll values (extent, viewport and offset) as dependency properties and mirrors
 * them into an inner ScrollInfo and an attached IScrollInfo owner. A change to Extent or Viewport
 * copies both into ScrollInfo, then asks the owner's ScrollOwner to refresh its scroll state. A
 * change to Offset goes to the owner's horizontal or vertical offset, chosen by the orientation
 * given to Attach. Offset changes raised by the inner ScrollInfo are written back into Offset, so
 * they take the same path. Before Attach or after Detach, the owner is skipped and only the inner
 * ScrollInfo is kept in step.
 */
using DevExpress.Xpf.Core;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using System.Windows.Controls.Primitives;
namespace DevExpress.Xpf.Scheduling.Panels {
	public class ManualScrollInfo : DXFrameworkContentElement {
		public static readonly DependencyProperty ExtentProperty;
		public static readonly DependencyProperty ViewportProperty;
		public static readonly DependencyProperty OffsetProperty;
		static ManualScrollInfo() {
			// Extent and Viewport share one callback, so a change to either one copies both values
			// again; all three default to 0.
			DependencyPropertyRegistrator<ManualScrollInfo>.New()
				.Register(x => x.Extent, out ExtentProperty, 0.0, x => { x.UpdateScrollInfo(); })
				.Register(x => x.Viewport, out ViewportProperty, 0.0, x => { x.UpdateScrollInfo(); })
				.Register(x => x.Offset, out OffsetProperty, 0.0, (x, oldValue, newValue) => x.OnOffsetChanged(oldValue, newValue));
		}
		public double Extent {
			get { return (double)GetValue(ExtentProperty); }
			set { SetValue(ExtentProperty, value); }
		}
		public double Viewport {
			get { return (double)GetValue(ViewportProperty); }
			set { SetValue(ViewportProperty, value); }
		}
		public double Offset {
			get { return (double)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}
		public ManualScrollInfo() {
			// Subscribing here routes offset changes made on the inner ScrollInfo into the Offset
			// property and on to the owner.
			ScrollInfo = new ScrollInfo();
			ScrollInfo.OffsetChanged += OnScrollInfoOffsetChanged;
		}
		public ScrollInfo ScrollInfo { get; private set; }
		IScrollInfo Owner { get; set; }
		Orientation Orientation { get; set; }
		/// <summary>
		/// Attach only stores the owner and orientation; the current Offset is not pushed until
		/// Offset next changes.
		/// </summary>
		public void Attach(IScrollInfo owner, Orientation orientation) {
			Owner = owner;
			Orientation = orientation;
		}
		/// <summary>
		/// Orientation is left as it was, and every owner call below is skipped while Owner is
		/// null.
		/// </summary>
		public void Detach() {
			Owner = null;
		}
		void UpdateScrollInfo() {
			ScrollInfo.Extent = Extent;
			ScrollInfo.Viewport = Viewport;
			InvalidateScrollInfo();
		}
		void OnOffsetChanged(double oldValue, double newValue) {
			// Only one of the two branches can match the stored orientation, so each change
			// reaches at most one owner axis.
			if(Owner != null && Orientation == Orientation.Horizontal) Owner.SetHorizontalOffset(newValue);
			if(Owner != null && Orientation == Orientation.Vertical) Owner.SetVerticalOffset(newValue);
			InvalidateScrollInfo();
		}
		void OnScrollInfoOffsetChanged(object sender, ValueChangedEventArgs<double> e) {
			Offset = e.NewValue;
		}
		void InvalidateScrollInfo() {
			// Both the owner and its ScrollOwner may be absent, for example before attaching, and
			// then nothing is refreshed.
			if(Owner != null && Owner.ScrollOwner != null) {
				Owner.ScrollOwner.InvalidateScrollInfo();
			}
		}
	}
}
