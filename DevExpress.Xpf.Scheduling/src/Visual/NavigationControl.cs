/*
 * Provides back and next navigation buttons whose commands come from an IntervalResourceViewModel.
 * Update copies the view model's two commands into dependency properties and shows a button only
 * when its command is non-null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class NavigationControl : Control {
		static NavigationControl() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<NavigationControl>
				.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.GoBackCommand, out GoBackCommandProperty, (ICommand)null)
				.Register(x => x.GoNextCommand, out GoNextCommandProperty, (ICommand)null)
				.Register(x => x.BackButtonVisibility, out BackButtonVisibilityProperty, Visibility.Visible)
				.Register(x => x.NextButtonVisibility, out NextButtonVisibilityProperty, Visibility.Visible);
		}
		public static readonly DependencyProperty GoBackCommandProperty;
		public static readonly DependencyProperty GoNextCommandProperty;
		public ICommand GoBackCommand { get { return (ICommand)GetValue(GoBackCommandProperty); } set { SetValue(GoBackCommandProperty, value); } }
		public ICommand GoNextCommand { get { return (ICommand)GetValue(GoNextCommandProperty); } set { SetValue(GoNextCommandProperty, value); } }
		public static readonly DependencyProperty BackButtonVisibilityProperty;
		public static readonly DependencyProperty NextButtonVisibilityProperty;
		public Visibility BackButtonVisibility { get { return (Visibility)GetValue(BackButtonVisibilityProperty); } set { SetValue(BackButtonVisibilityProperty, value); } }
		public Visibility NextButtonVisibility { get { return (Visibility)GetValue(NextButtonVisibilityProperty); } set { SetValue(NextButtonVisibilityProperty, value); } }
		IntervalResourceViewModel ViewModel { get; set; }
		/// <summary>
		/// A null view model is stored, but the method then returns early, so the previous commands
		/// and visibilities stay as they were.
		/// </summary>
		internal void Update(IntervalResourceViewModel viewModel) {
			ViewModel = viewModel;
			if(viewModel == null)
				return;
			GoBackCommand = ViewModel.GoBackCommand;
			GoNextCommand = ViewModel.GoNextCommand;
			// Visibility is computed from the command just assigned: a null back command collapses
			// the back button, and a non-null one shows it.
			BackButtonVisibility = CreateVisibility(GoBackCommand);
			NextButtonVisibility = CreateVisibility(GoNextCommand);
		}
		/// <summary>
		/// Collapsed rather than Hidden, so a missing button takes no layout space.
		/// </summary>
		Visibility CreateVisibility(ICommand command) {
			if(command == null)
				return Visibility.Collapsed;
			return Visibility.Visible;
		}
	}
}
