/*
 * Contract returning a WPF Brush for a given string name.
 */
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling {
	public interface IBrushSet {
		Brush GetBrush(string name);
	}
}
