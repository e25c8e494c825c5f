/*
 * Code-behind for a themed window whose layout and content come from its XAML; the constructor
 * does nothing beyond InitializeComponent.
 */
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Scheduling.Editors;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Editors;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Visual {
	public partial class TimeRulerWindow : ThemedWindow {
		public TimeRulerWindow() {
			InitializeComponent();
		}
	}
}
