/*
 * Timeline-style cell container used for the schedule layout. All behaviour and constructor
 * arguments pass straight through to TimelineCellContainerViewModelBase.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling.VisualData
{
    public class ScheduleCellContainerViewModel : TimelineCellContainerViewModelBase
    {
        public ScheduleCellContainerViewModel(TimelineView view, IList<DateTimeRange> intervals, DateTimeRange interval, ResourceItem resource, double cellWidth)
            : base(view, intervals, interval, resource, cellWidth)
        {
        }
    }
}
