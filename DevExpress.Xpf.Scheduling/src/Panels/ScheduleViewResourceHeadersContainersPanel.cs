/*
 * Resource header panel for the schedule view that subtracts the group separator size from a
 * header's desired minimum size when a separator follows that header.
 */
using System.Windows;
using System.Linq.Expressions;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Panels {
	public class ScheduleViewResourceHeadersContainersPanel : TimelineAutoHeightResourceHeadersContainersPanel {
		protected internal override double GetDesiredItemMinSize(ResourceHeaderControl child) {
			double res = base.GetDesiredItemMinSize(child);
			if (NeedSeparatorAfterChild(ItemData.GetItemData(child).SourceIndex))
				res -= GroupSeparatorSize;
			return res;
		}
	}
}
