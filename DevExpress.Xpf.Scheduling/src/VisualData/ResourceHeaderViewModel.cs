/*
 * Header that carries an interval and resource with no extra state.
 */
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class ResourceHeaderViewModel : HeaderViewModel {
		public ResourceHeaderViewModel(DateTimeRange interval, ResourceItem resource)
			:base(interval, resource) {
		}
	}
}
