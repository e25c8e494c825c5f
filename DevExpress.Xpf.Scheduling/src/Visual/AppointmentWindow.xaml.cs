using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Visual {
	/// <summary>
	/// The built-in appointment window: the editors of an AppointmentWindowViewModel (its DataContext) and its
	/// commands. The view model closes the window through the window service registered here, and decides on a close
	/// through its WindowClosingCommand.
	/// </summary>
	public partial class AppointmentWindow : ThemedWindow {
		public AppointmentWindow() {
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
			Closing += OnClosing;
		}
		void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			(e.NewValue as ViewModelBase)?.ServiceContainer.RegisterService(new CurrentWindowService(this));
		}
		void OnClosing(object sender, CancelEventArgs e) {
			(DataContext as AppointmentWindowViewModel)?.WindowClosingCommand?.Execute(e);
		}
	}
}
