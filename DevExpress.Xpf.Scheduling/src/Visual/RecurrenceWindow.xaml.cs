using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
	/// <summary>
	/// The built-in recurrence window: the rule of a RecurrenceWindowViewModel (its DataContext). OK applies the rule
	/// through the view model's SaveCommand and closes unless the view model cancels; Remove Recurrence runs its
	/// DeleteCommand.
	/// </summary>
	public partial class RecurrenceWindow : ThemedWindow {
		public RecurrenceWindow() {
			InitializeComponent();
		}
		RecurrenceWindowViewModel ViewModel { get { return DataContext as RecurrenceWindowViewModel; } }
		void OnOkClick(object sender, RoutedEventArgs e) {
			CancelEventArgs args = new CancelEventArgs();
			ViewModel?.SaveCommand?.Execute(args);
			if(!args.Cancel)
				Close();
		}
		void OnRemoveClick(object sender, RoutedEventArgs e) {
			ViewModel?.DeleteCommand?.Execute();
			Close();
		}
	}
}
