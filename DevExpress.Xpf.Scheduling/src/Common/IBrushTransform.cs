/*
 * Builds a Brush from an input Color.
 */
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling.Common {
	public interface IBrushTransform {
		Brush Transform(Color color);
	}
}
