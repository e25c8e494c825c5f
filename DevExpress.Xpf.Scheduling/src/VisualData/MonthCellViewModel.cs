/*
 * Represents one day cell of a month view. Its Date and first-of-month and first-of-year flags
 * come from the interval start, and IsToday is fixed when the cell is created. Exposes up and down
 * more buttons with commands that outside code sets and that raise change notifications. Month
 * cells allow the cell in-place editor.
 */
namespace DevExpress.Xpf.Scheduling.VisualData
{
    using System;
    using System.Windows.Input;
    using DevExpress.Mvvm;

    public class MonthCellViewModel : CellViewModel
    {
        private bool showUpMoreButton;
        private bool showDownMoreButton;
        private ICommand goUpCommand;
        private ICommand goDownCommand;

        /// <summary>
        /// IsToday is true when the scheduler's client-time date falls inside the interval; with a
        /// null scheduler it is false.
        /// </summary>
        public MonthCellViewModel(SchedulerControl scheduler, DateTimeRange interval, ResourceItem resource)
            : this(interval, resource, scheduler != null ? interval.Contains(scheduler.GetClientTime().Date, false) : false)
        {
        }
        MonthCellViewModel(DateTimeRange interval, ResourceItem resource, bool isToday)
            : base(interval, resource)
        {
            // The flags come only from the interval start. For example, an interval starting on
            // January 1 sets both IsFirstDayOfMonth and IsFirstDayOfYear, and one starting on
            // March 1 sets only the first.
            Date = Interval.Start;
            IsFirstDayOfMonth = Date.Day == 1;
            IsFirstDayOfYear = Date.Day == 1 && Date.Month == 1;
            IsToday = isToday;
        }

        public DateTime Date { get; private set; }
        public bool IsFirstDayOfMonth { get; private set; }
        public bool IsFirstDayOfYear { get; private set; }
        public bool IsToday { get; private set; }
        internal override bool CanShowCellInplaceEditor { get { return true; } }

        /// <summary>
        /// Public setters let the container set button state and commands directly; each change
        /// raises PropertyChanged only if the value differs.
        /// </summary>
        public bool ShowUpMoreButton
        {
            get { return showUpMoreButton; }
            set { SetProperty(ref showUpMoreButton, value, () => ShowUpMoreButton); }
        }
        public bool ShowDownMoreButton
        {
            get { return showDownMoreButton; }
            set { SetProperty(ref showDownMoreButton, value, () => ShowDownMoreButton); }
        }

        public ICommand GoUpCommand
        {
            get { return goUpCommand; }
            set { SetProperty(ref goUpCommand, value, () => GoUpCommand); }
        }
        public ICommand GoDownCommand
        {
            get { return goDownCommand; }
            set { SetProperty(ref goDownCommand, value, () => GoDownCommand); }
        }
    }
}
