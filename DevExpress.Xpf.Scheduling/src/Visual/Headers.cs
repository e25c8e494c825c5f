/*
 * Defines the base header control shared by date and resource headers, plus those two concrete
 * headers. HeaderControl carries inheritable attached border flags and an inheritable Orientation,
 * and derives a read-only ContentTransform from Orientation and ContentOrientation so content can
 * be rotated against the header's direction. It links its templated PART_Border to itself and
 * raises DependencyPropertyChanged for every property change. DateHeaderControl adds an IsToday
 * flag taken from its DateHeaderViewModel data context, and each concrete header sets its own
 * scheduler hit-test type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling.Visual {
	public abstract class HeaderControl : ContentControl, INotifyDependencyPropertyChanged {
		/// <summary>
		/// The four border flags default to true and inherit down the tree, so setting one on a
		/// container changes that border for headers below it unless they set their own value.
		/// </summary>
		public static readonly DependencyProperty ShowLeftBorderProperty;
		public static readonly DependencyProperty ShowTopBorderProperty;
		public static readonly DependencyProperty ShowRightBorderProperty;
		public static readonly DependencyProperty ShowBottomBorderProperty;
		public static readonly DependencyProperty OrientationProperty;
		public static readonly DependencyProperty ContentOrientationProperty;
		public static readonly DependencyProperty ContentTransformProperty;
		/// <summary>
		/// Private key, so ContentTransform can only be written from inside the class by
		/// UpdateContentTransform.
		/// </summary>
		private static readonly DependencyPropertyKey ContentTransformPropertyKey;
		public static readonly DependencyProperty VerticalBorderSizeProperty;
		public static bool GetShowLeftBorder(DependencyObject obj) {
			return (bool)obj.GetValue(ShowLeftBorderProperty);
		}
		public static void SetShowLeftBorder(DependencyObject obj, bool value) {
			obj.SetValue(ShowLeftBorderProperty, value);
		}
		public static bool GetShowTopBorder(DependencyObject obj) {
			return (bool)obj.GetValue(ShowTopBorderProperty);
		}
		public static void SetShowTopBorder(DependencyObject obj, bool value) {
			obj.SetValue(ShowTopBorderProperty, value);
		}
		public static bool GetShowRightBorder(DependencyObject obj) {
			return (bool)obj.GetValue(ShowRightBorderProperty);
		}
		public static void SetShowRightBorder(DependencyObject obj, bool value) {
			obj.SetValue(ShowRightBorderProperty, value);
		}
		public static bool GetShowBottomBorder(DependencyObject obj) {
			return (bool)obj.GetValue(ShowBottomBorderProperty);
		}
		public static void SetShowBottomBorder(DependencyObject obj, bool value) {
			obj.SetValue(ShowBottomBorderProperty, value);
		}
		public static Orientation GetOrientation(DependencyObject obj) {
			return (Orientation)obj.GetValue(OrientationProperty);
		}
		public static void SetOrientation(DependencyObject obj, Orientation value) {
			obj.SetValue(OrientationProperty, value);
		}
		public bool ShowLeftBorder { get { return (bool)GetValue(ShowLeftBorderProperty); } set { SetValue(ShowLeftBorderProperty, value); } }
		public bool ShowTopBorder { get { return (bool)GetValue(ShowTopBorderProperty); } set { SetValue(ShowTopBorderProperty, value); } }
		public bool ShowRightBorder { get { return (bool)GetValue(ShowRightBorderProperty); } set { SetValue(ShowRightBorderProperty, value); } }
		public bool ShowBottomBorder { get { return (bool)GetValue(ShowBottomBorderProperty); } set { SetValue(ShowBottomBorderProperty, value); } }
		public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
		public HeaderContentOrientation ContentOrientation { get { return (HeaderContentOrientation)GetValue(ContentOrientationProperty); } set { SetValue(ContentOrientationProperty, value); } }
		public Transform ContentTransform { get { return (Transform)GetValue(ContentTransformProperty); } private set { SetValue(ContentTransformPropertyKey, value); } }
		public GridLength VerticalBorderSize { get { return (GridLength)GetValue(VerticalBorderSizeProperty); } set { SetValue(VerticalBorderSizeProperty, value); } }
		/// <summary>
		/// Orientation is attached and inherited, so its change callback can fire on elements that
		/// are not headers. ContentTransform starts null and is only recomputed when Orientation or
		/// ContentOrientation changes.
		/// </summary>
		static HeaderControl() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<HeaderControl>
				.New()
				.Register(x => x.VerticalBorderSize, out VerticalBorderSizeProperty, GridLength.Auto)
				.RegisterAttached(x => HeaderControl.GetShowLeftBorder(x), out ShowLeftBorderProperty, true, FrameworkPropertyMetadataOptions.Inherits)
				.RegisterAttached(x => HeaderControl.GetShowTopBorder(x), out ShowTopBorderProperty, true, FrameworkPropertyMetadataOptions.Inherits)
				.RegisterAttached(x => HeaderControl.GetShowRightBorder(x), out ShowRightBorderProperty, true, FrameworkPropertyMetadataOptions.Inherits)
				.RegisterAttached(x => HeaderControl.GetShowBottomBorder(x), out ShowBottomBorderProperty, true, FrameworkPropertyMetadataOptions.Inherits)
				.RegisterAttached(x => HeaderControl.GetOrientation(x), out OrientationProperty, Orientation.Horizontal, (x, oldValue, newValue) => OnOrientationChanged(x, oldValue, newValue), FrameworkPropertyMetadataOptions.Inherits)
				.Register(x => x.ContentOrientation, out ContentOrientationProperty, HeaderContentOrientation.Default, (x, oldValue, newValue) => x.OnContentOrientationChanged(oldValue, newValue))
				.RegisterReadOnly(x => x.ContentTransform, out ContentTransformPropertyKey, out ContentTransformProperty, null);
		}
		static void OnOrientationChanged(DependencyObject obj, Orientation oldValue, Orientation newValue) {
			// Elements that are not HeaderControl instances but received the inherited value are
			// ignored.
			var element = obj as HeaderControl;
			if(element != null)
				element.OnOrientationChanged(oldValue, newValue);
		}
		protected HeaderControl() { }
		HeaderBorder PART_Border { get; set; }
		/// <summary>
		/// The old border part is released with SetOwner(null) before the template is applied
		/// again, so a border from a previous template does not keep pointing at this header.
		/// </summary>
		public override void OnApplyTemplate() {
			if(PART_Border != null)
				PART_Border.SetOwner(null);
			base.OnApplyTemplate();
			// A template without a HeaderBorder named PART_Border leaves PART_Border null, and
			// nothing is linked.
			PART_Border = GetTemplateChild("PART_Border") as HeaderBorder;
			if(PART_Border != null)
				PART_Border.SetOwner(this);
		}
		protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// Raised after base handling for every dependency property change, passing listeners
			// the same event arguments WPF supplied.
			if(DependencyPropertyChanged != null) DependencyPropertyChanged(this, e);
		}
		void OnOrientationChanged(Orientation oldValue, Orientation newValue) {
			UpdateContentTransform();
		}
		void OnContentOrientationChanged(HeaderContentOrientation oldValue, HeaderContentOrientation newValue) {
			UpdateContentTransform();
		}
		/// <summary>
		/// Rotation is applied only when content and header directions differ: Horizontal content
		/// in a vertical header turns 90 degrees, Vertical content in a horizontal header turns
		/// -90, and Default or matching directions give no transform. For example, Orientation
		/// Horizontal with ContentOrientation Vertical yields RotateTransform(-90).
		/// </summary>
		void UpdateContentTransform() {
			switch(ContentOrientation) {
				case HeaderContentOrientation.Horizontal:
					ContentTransform = Orientation == Orientation.Horizontal ? null : new RotateTransform(90);
					break;
				case HeaderContentOrientation.Vertical:
					ContentTransform = Orientation == Orientation.Horizontal ? new RotateTransform(-90) : null;
					break;
				case HeaderContentOrientation.Default:
					ContentTransform = null;
					break;
			}
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
	}
	/// <summary>
	/// Date header with the DayHeader hit-test type and an IsToday flag copied from its view model.
	/// </summary>
	public class DateHeaderControl : HeaderControl {
		static DateHeaderControl() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<DateHeaderControl>
				.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.DayHeader, (x) => { }, FrameworkPropertyMetadataOptions.None)
				.RegisterReadOnly(x => x.IsToday, out IsTodayPropertyKey, out IsTodayProperty, false);
		}
		public static readonly DependencyProperty IsTodayProperty;
		static readonly DependencyPropertyKey IsTodayPropertyKey;
		public bool IsToday { get { return (bool)GetValue(IsTodayProperty); } private set { SetValue(IsTodayPropertyKey, value); } }
		protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// IsToday is read once, when a DateHeaderViewModel becomes the DataContext; any other
			// new DataContext leaves the previous IsToday value in place.
			if(e.Property == DataContextProperty && e.NewValue is DateHeaderViewModel) {
				IsToday = ((DateHeaderViewModel)e.NewValue).IsToday;
			}
		}
	}
	/// <summary>
	/// Resource header that differs from HeaderControl only by its default style key and the
	/// ResourceHeader hit-test type.
	/// </summary>
	public class ResourceHeaderControl : HeaderControl {
		static ResourceHeaderControl() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ResourceHeaderControl>
				.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(HitTestBehavior.HitTestTypeProperty, SchedulerHitTestType.ResourceHeader, (x) => { }, FrameworkPropertyMetadataOptions.None);
		}
	}
}
