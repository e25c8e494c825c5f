/*
 * Themed window code-behind that only loads its content defined in XAML.
 */
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Visual {
	public partial class GotoDateWindow : ThemedWindow {
		public GotoDateWindow() {
			InitializeComponent();
		}
	}
}
