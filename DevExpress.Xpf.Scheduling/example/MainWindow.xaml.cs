using System;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Example {
	/// <summary>The scheduler with its day view on today, and two of today's appointments.</summary>
	public partial class MainWindow : Window {
		public MainWindow() {
			InitializeComponent();
			DateTime today = DateTime.Today;
			scheduler.Start = today;
			scheduler.AppointmentItems.Add(new AppointmentItem { Subject = "Team meeting", Location = "Room 1", Start = today.AddHours(10), End = today.AddHours(11) });
			scheduler.AppointmentItems.Add(new AppointmentItem { Subject = "Lunch", Start = today.AddHours(12.5), End = today.AddHours(13.5) });
		}
	}
}
