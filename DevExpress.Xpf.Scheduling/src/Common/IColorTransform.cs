/*
 * Maps an input Color to another Color value.
 */
using System.Windows.Media;
namespace DevExpress.Xpf.Scheduling.Common {
	public interface IColorTransform {
		Color Transform(Color color);
	}
}
