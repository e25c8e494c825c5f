/*
 * An empty bindable view model for the scheduler's time indicator.
 */
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class TimeIndicatorViewModel : NotifyPropertyChangedBase {
	}
}
