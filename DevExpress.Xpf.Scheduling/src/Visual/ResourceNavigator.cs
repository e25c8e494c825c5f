/*
 * Holds the commands and orientation for a resource navigation template: first, previous page,
 * previous, next, next page, last, plus and minus. All eight commands default to null and
 * Orientation defaults to Horizontal. The control adds no logic, so whatever assigns these
 * properties decides what each button does.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class ResourceNavigator : Control {
		/// <summary>
		/// The scheduler's hit-test filter behavior is set to Stop for this control, with an empty
		/// change callback, so only the default value changes.
		/// </summary>
		static ResourceNavigator() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<ResourceNavigator>
				.New()
				.OverrideDefaultStyleKey()
				.OverrideMetadata(HitTestBehavior.HitTestFilterBehaviorProperty, System.Windows.Media.HitTestFilterBehavior.Stop, (x) => { }, FrameworkPropertyMetadataOptions.None)
				.Register(x => x.FirstCommand, out FirstCommandProperty, (ICommand)null)
				.Register(x => x.PrevPageCommand, out PrevPageCommandProperty, (ICommand)null)
				.Register(x => x.PrevCommand, out PrevCommandProperty, (ICommand)null)
				.Register(x => x.NextCommand, out NextCommandProperty, (ICommand)null)
				.Register(x => x.NextPageCommand, out NextPageCommandProperty, (ICommand)null)
				.Register(x => x.LastCommand, out LastCommandProperty, (ICommand)null)
				.Register(x => x.PlusCommand, out PlusCommandProperty, (ICommand)null)
				.Register(x => x.MinusCommand, out MinusCommandProperty, (ICommand)null)
				.Register(x => x.Orientation, out OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
		}
		public static readonly DependencyProperty FirstCommandProperty;
		public static readonly DependencyProperty PrevPageCommandProperty;
		public static readonly DependencyProperty PrevCommandProperty;
		public static readonly DependencyProperty NextCommandProperty;
		public static readonly DependencyProperty NextPageCommandProperty;
		public static readonly DependencyProperty LastCommandProperty;
		public static readonly DependencyProperty PlusCommandProperty;
		public static readonly DependencyProperty MinusCommandProperty;
		public ICommand FirstCommand { get { return (ICommand)GetValue(FirstCommandProperty); } set { SetValue(FirstCommandProperty, value); } }
		public ICommand PrevPageCommand { get { return (ICommand)GetValue(PrevPageCommandProperty); } set { SetValue(PrevPageCommandProperty, value); } }
		public ICommand PrevCommand { get { return (ICommand)GetValue(PrevCommandProperty); } set { SetValue(PrevCommandProperty, value); } }
		public ICommand NextCommand { get { return (ICommand)GetValue(NextCommandProperty); } set { SetValue(NextCommandProperty, value); } }
		public ICommand NextPageCommand { get { return (ICommand)GetValue(NextPageCommandProperty); } set { SetValue(NextPageCommandProperty, value); } }
		public ICommand LastCommand { get { return (ICommand)GetValue(LastCommandProperty); } set { SetValue(LastCommandProperty, value); } }
		public ICommand PlusCommand { get { return (ICommand)GetValue(PlusCommandProperty); } set { SetValue(PlusCommandProperty, value); } }
		public ICommand MinusCommand { get { return (ICommand)GetValue(MinusCommandProperty); } set { SetValue(MinusCommandProperty, value); } }
		/// <summary>
		/// A property of this control alone, not HeaderControl's inherited attached Orientation, so
		/// each navigator's direction is set on the navigator itself.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty;
		public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
	}
}
