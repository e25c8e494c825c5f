/*
 * Provides a templated control that exposes up and down commands and a visibility for each button,
 * for its template to bind to. Both commands default to null and both buttons default to Visible.
 * The visibilities are set independently and are not derived from whether a command is present.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class MoreButtonsControl : Control {
		/// <summary>
		/// Only registers the default style key and the four properties; beyond holding these
		/// values the control has no behavior of its own.
		/// </summary>
		static MoreButtonsControl() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<MoreButtonsControl>
				.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.GoUpCommand, out GoUpCommandProperty, null)
				.Register(x => x.GoDownCommand, out GoDownCommandProperty, null)
				.Register(x => x.UpButtonVisibility, out UpButtonVisibilityProperty, Visibility.Visible)
				.Register(x => x.DownButtonVisibility, out DownButtonVisibilityProperty, Visibility.Visible);
		}
		public static readonly DependencyProperty GoUpCommandProperty;
		public static readonly DependencyProperty GoDownCommandProperty;
		public ICommand GoUpCommand { get { return (ICommand)GetValue(GoUpCommandProperty); } set { SetValue(GoUpCommandProperty, value); } }
		public ICommand GoDownCommand { get { return (ICommand)GetValue(GoDownCommandProperty); } set { SetValue(GoDownCommandProperty, value); } }
		public static readonly DependencyProperty UpButtonVisibilityProperty;
		public static readonly DependencyProperty DownButtonVisibilityProperty;
		public Visibility UpButtonVisibility { get { return (Visibility)GetValue(UpButtonVisibilityProperty); } set { SetValue(UpButtonVisibilityProperty, value); } }
		public Visibility DownButtonVisibility { get { return (Visibility)GetValue(DownButtonVisibilityProperty); } set { SetValue(DownButtonVisibilityProperty, value); } }
	}
}
