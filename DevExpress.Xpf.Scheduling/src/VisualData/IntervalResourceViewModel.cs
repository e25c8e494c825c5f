/*
 * Base for view models tied to one interval and one resource that expose back and next navigation
 * commands. Interval and resource are fixed at construction. The commands start null and can only
 * be replaced together through UpdateCommands, which raises a change notification for each one
 * that changes.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using System.Windows.Input;
namespace DevExpress.Xpf.Scheduling.VisualData
{
    public abstract class IntervalResourceViewModel : NotifyPropertyChangedBase, IIntervalResource
    {
        private ResourceItem resource;
        private DateTimeRange interval;
        private ICommand goBackCommand;
        private ICommand goNextCommand;
        protected IntervalResourceViewModel(DateTimeRange interval, ResourceItem resource)
        {
            this.resource = resource;
            this.interval = interval;
        }

        public ICommand GoBackCommand
        {
            get { return goBackCommand; }
            private set { SetProperty(ref goBackCommand, value, () => GoBackCommand); }
        }

        public ICommand GoNextCommand
        {
            get { return goNextCommand; }
            private set { SetProperty(ref goNextCommand, value, () => GoNextCommand); }
        }
        public DateTimeRange Interval
        {
            get { return interval; }
        }

        public ResourceItem Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Sets back first and then next; each setter notifies only when its command instance
        /// differs from the current one.
        /// </summary>
        internal void UpdateCommands(ICommand back, ICommand next)
        {
            GoBackCommand = back;
            GoNextCommand = next;
        }
    }
}
