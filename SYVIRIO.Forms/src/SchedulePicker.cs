/*
 * A user control that lets the user choose when a task runs and converts between its editors and a
 * Schedule: right away, at the next reboot, once at a date and time, every N hours from a time of
 * day, weekly on checked weekdays, or monthly on a day number or an ordinal weekday. SetSchedule
 * reads a Schedule's IntervalType into the editors, and CreateSchedule turns the checked radio
 * buttons back into one ScheduleBuilder call. SetScheduleType is the shared step: it disables
 * every editor, checks one top-level radio button and enables only that option's editors.
 * RbRunTimeCheckedChanged wraps that step with handler unbinding so its own Checked changes do not
 * call it again, and then raises RunOptionChanged. SetSchedulerOptions and the Toggle methods
 * decide which options are visible, and the combo boxes must be filled by SetResources before any
 * schedule is loaded.
 */
namespace SYVIRIO.Forms
{
    using System;
    using DevExpress.XtraLayout;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.Scheduler;
    using SYVIRIO.UserControls;
    using SYVIRIO.UserControls.STControls;
    using EventArgs = System.EventArgs;
    using Enum = System.Enum;
    using static SYVIRIO.Controllers.ExtensionsGeneral;
    using static SYVIRIO.UserControls.DevExpressExtensions;
    using TimeSpan = System.TimeSpan;
    using DateTimeKind = System.DateTimeKind;
    using WeekDays = System.DayOfWeek;
    using DateTime = System.DateTime;

    public sealed partial class SchedulePicker : STUserControl
    {
        #region Constructor
        /// <summary>
        /// The order matters: SetResources fills the combo boxes that SetSchedule later selects
        /// from, and the radio group indexes are assigned before the default schedule checks any
        /// button.
        /// </summary>
        public SchedulePicker()
        {
            InitializeComponent();
            // Limits the run-once calendar to today or later, based on the clock when the control
            // is built.
            dtpRunOnceDay.MinDate = DateTime.Now.Date;
            SetResources();
            // Shows every option group before the default schedule is applied.
            SetSchedulerOptions(SchedulerPickerOptions.All);
            // The designer gives all nine radio buttons group index 1, which makes them one
            // exclusive group. Here each layout group's hash code becomes a separate index, so the
            // five top-level run choices exclude only each other.
            rbRunNow.Properties.RadioGroupIndex = layoutGroupRunSchedule.GetHashCode();
            rbRunAtReboot.Properties.RadioGroupIndex = layoutGroupRunSchedule.GetHashCode();
            rbRunOnce.Properties.RadioGroupIndex = layoutGroupRunSchedule.GetHashCode();
            rbRunHourly.Properties.RadioGroupIndex = layoutGroupRunSchedule.GetHashCode();
            rbRunRecurring.Properties.RadioGroupIndex = layoutGroupRunSchedule.GetHashCode();
            // Daily and monthly recurrence form a second, independent group, so choosing one does
            // not clear the top-level recurring choice.
            rbRecurringDaily.Properties.RadioGroupIndex = layoutGroupRecurring.GetHashCode();
            rbRecurringMonthly.Properties.RadioGroupIndex = layoutGroupRecurring.GetHashCode();
            // Day-number and ordinal-weekday monthly modes form a third group.
            rbMonthlyDay.Properties.RadioGroupIndex = layoutGroupRecurrenceDailyMonthly.GetHashCode();
            rbMonthlyOrdinal.Properties.RadioGroupIndex = layoutGroupRecurrenceDailyMonthly.GetHashCode();
            // The default is a weekly schedule at midnight on Sunday. It goes through the same
            // SetSchedule path as a caller's schedule, so the editors' enabled states match it.
            SetSchedule(ScheduleBuilder.CreateRunWeekly(TimeSpan.FromHours(0), DaysOfWeek.Sunday));
        }
        #endregion

        #region Fields
        /// <summary>
        /// Raised whenever rbRunNow's checked state changes in either direction. The designer wires
        /// that button's CheckedChanged to OnRunNowCheckedChanged.
        /// </summary>
        public event EventHandler RunNowChanged;
        /// <summary>
        /// Raised at the end of every RbRunTimeCheckedChanged call, including calls made by
        /// SetSchedule and calls from a button that was just unchecked.
        /// </summary>
        public event EventHandler RunOptionChanged;
        #endregion

        #region Properties
        /// <summary>
        /// The run-at-reboot, hourly and run-now tests also require the button to be enabled, so a
        /// disabled but checked button does not select that option in CreateSchedule.
        /// </summary>
        private bool IsRunAtReboot => rbRunAtReboot.Enabled && rbRunAtReboot.Checked;
        private bool IsRunDaily => rbRunRecurring.Checked && rbRecurringDaily.Checked;
        private bool IsRunHourly => rbRunHourly.Enabled && rbRunHourly.Checked;
        private bool IsRunMonthlyOnDayOfMonth => rbRunRecurring.Checked && rbRecurringMonthly.Checked && rbMonthlyDay.Checked;
        private bool IsRunMonthlyOnDayOfWeek => rbRunRecurring.Checked && rbRecurringMonthly.Checked && rbMonthlyOrdinal.Checked;
        public bool IsRunNow => rbRunNow.Enabled && rbRunNow.Checked;
        /// <summary>
        /// Unlike run-now, run-once and recurring only test Checked.
        /// </summary>
        private bool IsRunOnce => rbRunOnce.Checked;
        /// <summary>
        /// The spinner is limited to 1 through 31 in the designer, so the cast yields a day number
        /// in that range.
        /// </summary>
        private int MonthlyDayValue => (int)numMonthlyDay.Value;

        /// <summary>
        /// ORs together one flag for each checked weekday box. With no box checked the result is 0,
        /// and CreateSchedule passes that value on unchanged.
        /// </summary>
        private DaysOfWeek RecurringWeeklyDaysOfTheWeek
        {
            get
            {
                DaysOfWeek returnValue = 0;
                if (chkMonday.Checked) returnValue |= DaysOfWeek.Monday;
                if (chkTuesday.Checked) returnValue |= DaysOfWeek.Tuesday;
                if (chkWednesday.Checked) returnValue |= DaysOfWeek.Wednesday;
                if (chkThursday.Checked) returnValue |= DaysOfWeek.Thursday;
                if (chkFriday.Checked) returnValue |= DaysOfWeek.Friday;
                if (chkSaturday.Checked) returnValue |= DaysOfWeek.Saturday;
                if (chkSunday.Checked) returnValue |= DaysOfWeek.Sunday;
                return returnValue;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// The tests run in a fixed order and the first that holds decides the result. For example,
        /// if rbRunNow is checked and enabled, the other buttons are never examined.
        /// </summary>
        public Schedule CreateSchedule()
        {
            if (IsRunNow) return ScheduleBuilder.CreateRunNow();
            if (IsRunAtReboot) return ScheduleBuilder.CreateAtBoot();
            if (IsRunOnce) return ScheduleBuilder.CreateRunOnceLocalTime(BuildRunOnceDateTime());
            // cmbEveryHours holds boxed int items from SetResources, so SelectedItem unboxes
            // directly to the hour count. Only the time of day of the built date is used.
            if (IsRunHourly)
                return ScheduleBuilder.CreateRunHourly(BuildRunHourlyDateTime().TimeOfDay,
                    (int)cmbEveryHours.SelectedItem);
            // Daily recurrence is stored as a weekly schedule whose days are the checked weekday
            // boxes.
            if (IsRunDaily)
            {
                DaysOfWeek days = RecurringWeeklyDaysOfTheWeek;
                return ScheduleBuilder.CreateRunWeekly(
                    BuildRecurringDateTime().TimeOfDay,
                    days);
            }

            if (IsRunMonthlyOnDayOfMonth)
                return ScheduleBuilder.CreateRunDayOfMonth(
                    BuildRecurringDateTime().TimeOfDay,
                    MonthlyDayValue);
            // SetResources selects index 0 in both combo boxes and the designer disallows null
            // input, so SelectedItem is expected to be a ComboBoxItem of the matching type here.
            if (IsRunMonthlyOnDayOfWeek)
                return ScheduleBuilder.CreateRunWeekAndDayOfMonth(
                    BuildRecurringDateTime().TimeOfDay,
                    ((ComboBoxItem<DaysOfWeek>)cmbMonthlyDays.SelectedItem).Value,
                    ((ComboBoxItem<WeeksOfMonth>)cmbMonthlyDayOrdinal.SelectedItem).Value);

            // Reached when no top-level button passes its test, for example when the checked
            // button is a disabled run-now or run-at-reboot.
            return null;
        }

        /// <summary>
        /// A null schedule leaves the editors as they are. Each case first loads the values, then
        /// calls RbRunTimeCheckedChanged directly. That call re-enables the recurrence buttons that
        /// SetScheduleType always disables, and it raises RunOptionChanged.
        /// </summary>
        public void SetSchedule(Schedule schedule)
        {
            if (schedule == null)
                return;
            switch (schedule.IntervalType)
            {
                case IntervalType.None:
                    LoadNoRecurrence(schedule);
                    // A schedule with no interval is either run-now or run-once. LoadNoRecurrence has
                    // already checked one of the two buttons, and the matching one is passed on.
                    RbRunTimeCheckedChanged(rbRunNow.Checked ? rbRunNow : rbRunOnce, null);
                    break;
                case IntervalType.OnNextReboot:
                    LoadNextReboot();
                    RbRunTimeCheckedChanged(rbRunAtReboot, null);
                    break;
                case IntervalType.DailyOnSpecifiedDays:
                    LoadRecurringDaily(schedule);
                    RbRunTimeCheckedChanged(rbRunRecurring, null);
                    break;
                case IntervalType.MonthlyOnSpecificDaysOfMonth:
                    LoadMonthlyOnSpecificDaysOfMonth(schedule);
                    RbRunTimeCheckedChanged(rbRunRecurring, null);
                    break;
                case IntervalType.MonthlyOnRelativeDaysOfMonth:
                    LoadMonthlyOnRelativeDaysOfMonth(schedule);
                    RbRunTimeCheckedChanged(rbRunRecurring, null);
                    break;
                case IntervalType.FromTimeOfDay:
                    LoadFromTimeOfDay(schedule);
                    RbRunTimeCheckedChanged(rbRunHourly, null);
                    break;
                default:
                    // Any IntervalType without a branch here fails loudly instead of leaving the
                    // editors partly loaded.
                    throw new System.NotImplementedException(
                        $"{schedule.IntervalType} is not implemented.");
            }
        }

        /// <summary>
        /// Each option flag controls the visibility of that option's radio item and its editors.
        /// Run-once, hourly and recurring each govern three layout items.
        /// </summary>
        public void SetSchedulerOptions(SchedulerPickerOptions options)
        {
            // Makes the whole layout visible again, because ToggleAtNextReboot(false) may have
            // hidden it.
            lcSchedulePicker.Visible = true;
            lcSchedulePicker.SuspendLayout();
            lcRunNow.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunNow));
            lcRunOnce.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunOnce));
            lcRunOnceDay.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunOnce));
            lcRunOnceDayTime.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunOnce));
            lcRunHourly.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunHourly));
            lcRunHourly1.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunHourly));
            lcEveryHours.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunHourly));
            lcRunAtReboot.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunAtNextReboot));
            lcRunRecurring.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunRecurring));
            lcRunRecurringTime.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunRecurring));
            layoutGroupRecurring.SetVisibility(options.HasFlag(SchedulerPickerOptions.RunRecurring));
            // When exactly one option is allowed, its radio button is checked and then hidden,
            // leaving only that option's editors on screen. With two or more flags set, nothing is
            // checked here.
            if (BitCount((int)options) == 1)
            {
                #region One value in the enum
                LayoutControlItem option = null;
                switch (options)
                {
                    case SchedulerPickerOptions.RunNow:
                        option = lcRunNow;
                        break;
                    case SchedulerPickerOptions.RunOnce:
                        option = lcRunOnce;
                        break;
                    case SchedulerPickerOptions.RunHourly:
                        option = lcRunHourly;
                        break;
                    case SchedulerPickerOptions.RunAtNextReboot:
                        option = lcRunAtReboot;
                        break;
                    case SchedulerPickerOptions.RunRecurring:
                        option = lcRunRecurring;
                        break;
                    case SchedulerPickerOptions.RunNow | SchedulerPickerOptions.RunOnce:
                        break;
                    default:
                        break;
                }

                // Options without a matching case leave option null and skip this step.
                if (option != null)
                {
                    ((STRadioButton)option.Control).Checked = true;
                    option.SetVisibility(false);
                }
                #endregion
            }

            // Layout was suspended so the visibility changes above are applied in one pass.
            lcSchedulePicker.ResumeLayout();
        }

        /// <summary>
        /// Shows or hides the entire layout control, not just the reboot item.
        /// </summary>
        public void ToggleAtNextReboot(bool visible)
        {
            lcSchedulePicker.Visible = visible;
        }

        /// <summary>
        /// Affects only the hourly radio item. Its time editor and interval combo keep their
        /// visibility.
        /// </summary>
        public void ToggleHourly(bool visible)
        {
            lcRunHourly.SetVisibility(visible);
        }

        /// <summary>
        /// Hides or shows the recurring radio item, its time editor and the whole recurrence group
        /// together, in one layout pass.
        /// </summary>
        public void ToggleRecurring(bool visible)
        {
            lcSchedulePicker.SuspendLayout();
            lcRunRecurring.SetVisibility(visible);
            lcRunRecurringTime.SetVisibility(visible);
            layoutGroupRecurring.SetVisibility(visible);
            lcSchedulePicker.ResumeLayout();
        }

        public void ToggleRunNow(bool visible)
        {
            lcRunNow.SetVisibility(visible);
        }

        /// <summary>
        /// Affects only the run-once radio item, not the date and time editors next to it.
        /// </summary>
        public void ToggleRunOnce(bool visible)
        {
            lcRunOnce.SetVisibility(visible);
        }

        /// <summary>
        /// The recurrence and monthly handlers are attached only at run time, so the designer does
        /// not run schedule logic.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                rbMonthlyDay.CheckedChanged += OptMonthlyCheckedChanged;
                rbMonthlyOrdinal.CheckedChanged += OptMonthlyCheckedChanged;
                rbRecurringDaily.CheckedChanged += RbRecurringCheckedChanged;
                rbRecurringMonthly.CheckedChanged += RbRecurringCheckedChanged;
                BindScheduleTypeChanged();
            }
        }

        // The scheduler's day and week sets hold the task scheduler's bits, whose localized names ExtensionsGeneral holds.
        private static string Localized(Controllers.TaskSchedulerWrapper.WeeksOfMonth value) => value.Localized();

        /// <summary>
        /// The cast reuses the task scheduler's localized names for the scheduler's own day set.
        /// </summary>
        private static string Localized(DaysOfWeek value) => ((Controllers.TaskSchedulerWrapper.DaysOfWeek)value).Localized();

        /// <summary>
        /// Delegates to the ExtensionsGeneral extension that turns an optional time of day into a
        /// DateTime for the time editors.
        /// </summary>
        private static DateTime FromLocalTimeOfDay(TimeSpan? timeOfDay) => timeOfDay.FromLocalTimeOfDay();

        /// <summary>
        /// Its result is clamped to at least 1 by LoadMonthlyOnSpecificDaysOfMonth, so a 0 from it
        /// still gives a valid spinner value.
        /// </summary>
        private static int EarliestDayOfMonth(int daysOfMonth) => daysOfMonth.EarliestDayOfMonth();

        /// <summary>
        /// Skipped in design mode. Each combo box is cleared first, so calling this again rebuilds
        /// the lists instead of adding duplicate items.
        /// </summary>
        protected override void SetResources()
        {
            if (DesignMode)
                return;

            cmbMonthlyDayOrdinal.BeginUpdate();
            cmbMonthlyDayOrdinal.Items.Clear();
            // Each item shows the localized name and carries the scheduler's WeeksOfMonth value.
            // CreateSchedule and SetMonthlyRelativeDay depend on the ComboBoxItem<WeeksOfMonth>
            // type.
            cmbMonthlyDayOrdinal.Items.Add(
                new ComboBoxItem<WeeksOfMonth>(
                    Localized(Controllers.TaskSchedulerWrapper.WeeksOfMonth.First),
                    WeeksOfMonth.First));
            cmbMonthlyDayOrdinal.Items.Add(
                new ComboBoxItem<WeeksOfMonth>(
                    Localized(Controllers.TaskSchedulerWrapper.WeeksOfMonth.Second),
                    WeeksOfMonth.Second));
            cmbMonthlyDayOrdinal.Items.Add(
                new ComboBoxItem<WeeksOfMonth>(
                    Localized(Controllers.TaskSchedulerWrapper.WeeksOfMonth.Third),
                    WeeksOfMonth.Third));
            cmbMonthlyDayOrdinal.Items.Add(
                new ComboBoxItem<WeeksOfMonth>(
                    Localized(Controllers.TaskSchedulerWrapper.WeeksOfMonth.Fourth),
                    WeeksOfMonth.Fourth));
            cmbMonthlyDayOrdinal.Items.Add(
                new ComboBoxItem<WeeksOfMonth>(
                    Localized(Controllers.TaskSchedulerWrapper.WeeksOfMonth.Last),
                    WeeksOfMonth.Last));
            // Selecting the first item ensures SelectedItem is set before any schedule is read.
            cmbMonthlyDayOrdinal.SelectedIndex = 0;
            cmbMonthlyDayOrdinal.EndUpdate();
            cmbMonthlyDays.BeginUpdate();
            cmbMonthlyDays.Items.Clear();
            cmbMonthlyDays.Items.Add(
                new ComboBoxItem<DaysOfWeek>(
                    Localized(DaysOfWeek.Sunday),
                    DaysOfWeek.Sunday));
            cmbMonthlyDays.Items.Add(
                new ComboBoxItem<DaysOfWeek>(
                    Localized(DaysOfWeek.Monday),
                    DaysOfWeek.Monday));
            cmbMonthlyDays.Items.Add(
                new ComboBoxItem<DaysOfWeek>(
                    Localized(DaysOfWeek.Tuesday),
                    DaysOfWeek.Tuesday));
            cmbMonthlyDays.Items.Add(
                new ComboBoxItem<DaysOfWeek>(
                    Localized(DaysOfWeek.Wednesday),
                    DaysOfWeek.Wednesday));
            cmbMonthlyDays.Items.Add(
                new ComboBoxItem<DaysOfWeek>(
                    Localized(DaysOfWeek.Thursday),
                    DaysOfWeek.Thursday));
            cmbMonthlyDays.Items.Add(
                new ComboBoxItem<DaysOfWeek>(
                    Localized(DaysOfWeek.Friday),
                    DaysOfWeek.Friday));
            cmbMonthlyDays.Items.Add(
                new ComboBoxItem<DaysOfWeek>(
                    Localized(DaysOfWeek.Saturday),
                    DaysOfWeek.Saturday));
            cmbMonthlyDays.SelectedIndex = 0;
            cmbMonthlyDays.EndUpdate();
            cmbEveryHours.BeginUpdate();
            cmbEveryHours.Items.Clear();
            // The items are boxed ints. CreateSchedule unboxes SelectedItem as int and
            // LoadFromTimeOfDay searches with IndexOf on an int, so both depend on this element
            // type.
            cmbEveryHours.Items.Add(1);
            cmbEveryHours.Items.Add(2);
            cmbEveryHours.Items.Add(3);
            cmbEveryHours.Items.Add(4);
            cmbEveryHours.Items.Add(6);
            cmbEveryHours.Items.Add(8);
            cmbEveryHours.Items.Add(12);
            cmbEveryHours.SelectedIndex = 0;
            cmbEveryHours.EndUpdate();
        }

        private void BindScheduleTypeChanged()
        {
            rbRunNow.CheckedChanged += RbRunTimeCheckedChanged;
            rbRunOnce.CheckedChanged += RbRunTimeCheckedChanged;
            rbRunRecurring.CheckedChanged += RbRunTimeCheckedChanged;
            rbRunAtReboot.CheckedChanged += RbRunTimeCheckedChanged;
            rbRunHourly.CheckedChanged += RbRunTimeCheckedChanged;
        }

        /// <summary>
        /// Each pass clears the lowest set bit, so the loop runs once per set bit. For 6 (binary
        /// 110): 110 &amp; 101 gives 100, count 1; 100 &amp; 011 gives 0, count 2.
        /// </summary>
        private static int BitCount(int value)
        {
            int returnValue = 0;
            while (value != 0)
            {
                value &= value - 1;
                returnValue++;
            }

            return returnValue;
        }

        /// <summary>
        /// Combines today's date with the recurring editor's hour, minute and second, dropping
        /// milliseconds. Callers use only TimeOfDay, so an editor showing 14:30:15.5 yields
        /// 14:30:15.
        /// </summary>
        private DateTime BuildRecurringDateTime()
        {
            DateTime now = DateTime.Now;
            return new System.DateTime(now.Year, now.Month, now.Day,
                dtpRunRecurringTime.Time.Hour, dtpRunRecurringTime.Time.Minute, dtpRunRecurringTime.Time.Second,
                DateTimeKind.Local);
        }

        private DateTime BuildRunHourlyDateTime()
        {
            DateTime now = DateTime.Now;
            return new System.DateTime(now.Year, now.Month, now.Day,
                dtpRunHourly.Time.Hour, dtpRunHourly.Time.Minute, dtpRunHourly.Time.Second,
                DateTimeKind.Local);
        }

        /// <summary>
        /// Takes the date from the calendar editor and the time from the separate time editor. For
        /// example, day 10 March with time 08:05:00 gives 10 March 08:05:00, local kind.
        /// </summary>
        private DateTime BuildRunOnceDateTime()
        {
            return new System.DateTime(
                dtpRunOnceDay.DateTime.Year, dtpRunOnceDay.DateTime.Month, dtpRunOnceDay.DateTime.Day,
                dtpRunOnceDayTime.Time.Hour, dtpRunOnceDayTime.Time.Minute, dtpRunOnceDayTime.Time.Second,
                DateTimeKind.Local);
        }

        /// <summary>
        /// Every box is assigned, so a weekday missing from the set is unchecked rather than left
        /// in its previous state.
        /// </summary>
        private void CheckDays(DaysOfWeek daysOfWeek)
        {
            chkSunday.Checked = daysOfWeek.HasFlag(DaysOfWeek.Sunday);
            chkMonday.Checked = daysOfWeek.HasFlag(DaysOfWeek.Monday);
            chkTuesday.Checked = daysOfWeek.HasFlag(DaysOfWeek.Tuesday);
            chkWednesday.Checked = daysOfWeek.HasFlag(DaysOfWeek.Wednesday);
            chkThursday.Checked = daysOfWeek.HasFlag(DaysOfWeek.Thursday);
            chkFriday.Checked = daysOfWeek.HasFlag(DaysOfWeek.Friday);
            chkSaturday.Checked = daysOfWeek.HasFlag(DaysOfWeek.Saturday);
        }

        /// <summary>
        /// Selecting the hourly type first enables the hourly editors. Their values are then set
        /// from the schedule.
        /// </summary>
        private void LoadFromTimeOfDay(Schedule schedule)
        {
            SetScheduleType(ScheduleType.Hourly);
            // With no TimeOfDay, both the time editor and the interval selection keep their
            // previous values.
            if (schedule.TimeOfDay != null)
            {
                dtpRunHourly.Time = System.DateTime.Now.Date + schedule.TimeOfDay.Value;
                // The stored interval is rounded to whole hours. For example, 6 hours gives 6,
                // which selects index 4. A missing interval is treated as 1 hour. A value not in
                // the list gives IndexOf -1, which leaves the current selection.
                int interval = Convert.ToInt32(schedule.Interval.GetValueOrDefault(TimeSpan.FromHours(1)).TotalHours,
                    System.Globalization.CultureInfo.InvariantCulture);
                int index = cmbEveryHours.Items.IndexOf(interval);
                if (index >= 0)
                    cmbEveryHours.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Setting the type already checks the monthly and ordinal buttons via SetRecurrenceType.
        /// The combo boxes are then matched to the schedule's week and weekday.
        /// </summary>
        private void LoadMonthlyOnRelativeDaysOfMonth(Schedule schedule)
        {
            SetScheduleType(ScheduleType.MonthlyOnRelativeDay);
            SetRecurringTime(FromLocalTimeOfDay(schedule.TimeOfDay));
            rbRecurringMonthly.Checked = true;
            rbMonthlyOrdinal.Checked = true;
            SetMonthlyRelativeDay(schedule.WeeksOfMonth, schedule.DaysOfWeek);
        }

        private void LoadMonthlyOnSpecificDaysOfMonth(Schedule schedule)
        {
            SetScheduleType(ScheduleType.MonthlyOnSpecifiedDay);
            SetRecurringTime(FromLocalTimeOfDay(schedule.TimeOfDay));
            // The spinner's minimum is 1, so the day number is kept in its range.
            numMonthlyDay.Value = Math.Max(1, EarliestDayOfMonth(schedule.DaysOfMonth));
        }

        /// <summary>
        /// Makes the layout visible before checking the reboot button.
        /// </summary>
        private void LoadNextReboot()
        {
            ToggleAtNextReboot(true);
            SetScheduleType(ScheduleType.AtReboot);
        }

        /// <summary>
        /// A start boundary means run once at that moment. Without one, the schedule is treated as
        /// run now. The matching radio item is shown again in case SetSchedulerOptions or a Toggle
        /// call had hidden it.
        /// </summary>
        private void LoadNoRecurrence(Schedule schedule)
        {
            if (schedule.StartBoundary != null)
            {
                ToggleRunOnce(true);
                SetScheduleType(ScheduleType.Once);
                // The start boundary is converted to local time because the date and time editors
                // work in local time.
                SetRunOnceTime(schedule.StartBoundary.Value.ToLocalTime());
            }
            else
            {
                ToggleRunNow(true);
                SetScheduleType(ScheduleType.Immediately);
            }
        }

        /// <summary>
        /// The checked weekday boxes are replaced entirely by the schedule's day set.
        /// </summary>
        private void LoadRecurringDaily(Schedule schedule)
        {
            SetScheduleType(ScheduleType.Daily);
            SetRecurringTime(FromLocalTimeOfDay(schedule.TimeOfDay));
            CheckDays(schedule.DaysOfWeek);
        }

        /// <summary>
        /// Passes the run-now state change to subscribers with an empty argument, whatever the new
        /// state is.
        /// </summary>
        private void OnRunNowCheckedChanged(object sender, EventArgs e)
        {
            RunNowChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnRunOptionChanged()
        {
            RunOptionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The monthly editors are enabled only when their own mode is checked and recurring is the
        /// top-level choice. The ordinal mode enables both the week combo and the weekday combo.
        /// </summary>
        private void OptMonthlyCheckedChanged(object sender, EventArgs e)
        {
            numMonthlyDay.Enabled = rbMonthlyDay.Checked && rbRunRecurring.Checked;
            cmbMonthlyDayOrdinal.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
            cmbMonthlyDays.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
        }

        /// <summary>
        /// Only a button that has just become checked changes the recurrence type. The event from
        /// the button being unchecked only refreshes the enabled states below.
        /// </summary>
        private void RbRecurringCheckedChanged(object sender, EventArgs e)
        {
            if (sender is STRadioButton senderButton && senderButton.Checked)
            {
                if (senderButton == rbRecurringDaily)
                {
                    SetRecurrenceType(ScheduleType.Daily);
                }
                else if (senderButton == rbRecurringMonthly)
                {
                    // Choosing monthly always switches to the ordinal-weekday mode, because
                    // SetRecurrenceType checks rbMonthlyOrdinal for this type.
                    SetRecurrenceType(ScheduleType.MonthlyOnRelativeDay);
                }
            }

            numMonthlyDay.Enabled = rbMonthlyDay.Checked && rbRunRecurring.Checked;
            cmbMonthlyDayOrdinal.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
            cmbMonthlyDays.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
        }

        /// <summary>
        /// Handles a top-level run choice: it unchecks the other four buttons, then applies the
        /// matching schedule type. For recurring, the type depends on the current daily, day-number
        /// or ordinal sub-choice.
        /// </summary>
        private void RbRunTimeCheckedChanged(object sender, EventArgs e)
        {
            // The handlers are removed first because unchecking the other buttons and
            // SetScheduleType's own Checked assignments raise CheckedChanged, which would
            // otherwise call this method again. They are attached again at the end.
            UnbindScheduleTypeChanged();
            if (sender is STRadioButton senderButton && senderButton.Checked)
            {
                if (senderButton == rbRunNow)
                {
                    rbRunOnce.Checked = false;
                    rbRunRecurring.Checked = false;
                    rbRunAtReboot.Checked = false;
                    rbRunHourly.Checked = false;
                    SetScheduleType(ScheduleType.Immediately);
                }
                else if (senderButton == rbRunOnce)
                {
                    rbRunNow.Checked = false;
                    rbRunRecurring.Checked = false;
                    rbRunAtReboot.Checked = false;
                    rbRunHourly.Checked = false;
                    SetScheduleType(ScheduleType.Once);
                }
                else if (senderButton == rbRunRecurring)
                {
                    rbRunNow.Checked = false;
                    rbRunOnce.Checked = false;
                    rbRunAtReboot.Checked = false;
                    rbRunHourly.Checked = false;
                    if (rbRecurringDaily.Checked)
                    {
                        SetScheduleType(ScheduleType.Daily);
                    }
                    else
                    {
                        SetScheduleType(rbMonthlyDay.Checked ? ScheduleType.MonthlyOnSpecifiedDay : ScheduleType.MonthlyOnRelativeDay);
                    }
                }
                else if (senderButton == rbRunAtReboot)
                {
                    rbRunNow.Checked = false;
                    rbRunOnce.Checked = false;
                    rbRunRecurring.Checked = false;
                    rbRunHourly.Checked = false;
                    SetScheduleType(ScheduleType.AtReboot);
                }
                else if (senderButton == rbRunHourly)
                {
                    rbRunNow.Checked = false;
                    rbRunOnce.Checked = false;
                    rbRunRecurring.Checked = false;
                    rbRunAtReboot.Checked = false;
                    SetScheduleType(ScheduleType.Hourly);
                }
            }


            // The recurrence buttons and the monthly group can be used only while recurring is the
            // top-level choice. This runs after SetScheduleType, which always disables those
            // buttons.
            rbRecurringDaily.Enabled = rbRunRecurring.Checked;
            rbRecurringMonthly.Enabled = rbRunRecurring.Checked;
            layoutGroupRecurrenceDailyMonthly.Enabled = rbRunRecurring.Checked;
            OnRunOptionChanged();
            BindScheduleTypeChanged();
        }

        /// <summary>
        /// Selects the combo entries whose values match the schedule's week and weekday.
        /// </summary>
        private void SetMonthlyRelativeDay(WeeksOfMonth scheduleWeekOfMonth, DaysOfWeek day)
        {
            cmbMonthlyDayOrdinal.SelectIndexWithValue(scheduleWeekOfMonth);
            cmbMonthlyDays.SelectIndexWithValue(day);
        }

        /// <summary>
        /// Daily shows the weekday boxes and hides the monthly group, and the monthly types do the
        /// reverse. The spinner is enabled only for the day-number mode. Other types change
        /// nothing.
        /// </summary>
        private void SetRecurrenceType(ScheduleType value)
        {
            switch (value)
            {
                case ScheduleType.Daily:
                    rbRecurringDaily.Checked = true;
                    layoutGroupRecurrenceDailyMonthly.SetVisibility(false);
                    layoutGroupDaysOfWeek.SetVisibility(true);
                    break;
                case ScheduleType.MonthlyOnSpecifiedDay:
                case ScheduleType.MonthlyOnRelativeDay:
                    rbMonthlyDay.Enabled = true;
                    rbMonthlyOrdinal.Enabled = true;
                    rbRecurringMonthly.Checked = true;
                    layoutGroupRecurrenceDailyMonthly.SetVisibility(true);
                    layoutGroupDaysOfWeek.SetVisibility(false);
                    if (value == ScheduleType.MonthlyOnSpecifiedDay)
                    {
                        rbMonthlyDay.Checked = true;
                        numMonthlyDay.Enabled = true;
                    }
                    else
                    {
                        rbMonthlyOrdinal.Checked = true;
                        numMonthlyDay.Enabled = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The recurring time editor is enabled only while recurring is chosen.
        /// </summary>
        private void SetRecurring(bool recurringEnabled)
        {
            dtpRunRecurringTime.Enabled = recurringEnabled;
        }

        private void SetRecurringTime(DateTime nextRun)
        {
            dtpRunRecurringTime.Time = nextRun;
        }

        private void SetRunOnceTime(DateTime nextRun)
        {
            // The value of the inner assignment is nextRun itself, so both the calendar and the
            // time editor receive the same full date and time.
            dtpRunOnceDay.DateTime = dtpRunOnceDayTime.Time = nextRun;
        }

        /// <summary>
        /// Everything is disabled first, then only the chosen type's editors are enabled and its
        /// radio button is checked. A type switch therefore leaves no stale editor enabled.
        /// </summary>
        private void SetScheduleType(ScheduleType value)
        {
            dtpRunOnceDay.Enabled = false;
            dtpRunOnceDayTime.Enabled = false;
            dtpRunRecurringTime.Enabled = false;
            dtpRunHourly.Enabled = false;
            cmbEveryHours.Enabled = false;
            rbRecurringDaily.Enabled = false;
            rbRecurringMonthly.Enabled = false;
            switch (value)
            {
                case ScheduleType.Immediately:
                    rbRunNow.Checked = true;
                    break;
                case ScheduleType.Once:
                    rbRunOnce.Checked = true;
                    dtpRunOnceDay.Enabled = true;
                    dtpRunOnceDayTime.Enabled = true;
                    break;
                case ScheduleType.Daily:
                    rbRunRecurring.Checked = true;
                    SetRecurrenceType(value);
                    break;
                case ScheduleType.MonthlyOnRelativeDay:
                    rbRunRecurring.Checked = true;
                    SetRecurrenceType(value);
                    break;
                case ScheduleType.MonthlyOnSpecifiedDay:
                    rbRunRecurring.Checked = true;
                    SetRecurrenceType(value);
                    break;
                case ScheduleType.AtReboot:
                    ToggleAtNextReboot(true);
                    rbRunAtReboot.Checked = true;
                    break;
                case ScheduleType.Hourly:
                    ToggleHourly(true);
                    dtpRunHourly.Enabled = true;
                    cmbEveryHours.Enabled = true;
                    rbRunHourly.Checked = true;
                    break;
                default:
                    break;
            }

            // Runs after the switch, so the recurring time editor follows whatever top-level
            // button is checked now.
            SetRecurring(rbRunRecurring.Checked);
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect, so this is harmless when the
        /// handlers were never bound.
        /// </summary>
        private void UnbindScheduleTypeChanged()
        {
            rbRunNow.CheckedChanged -= RbRunTimeCheckedChanged;
            rbRunOnce.CheckedChanged -= RbRunTimeCheckedChanged;
            rbRunRecurring.CheckedChanged -= RbRunTimeCheckedChanged;
            rbRunAtReboot.CheckedChanged -= RbRunTimeCheckedChanged;
            rbRunHourly.CheckedChanged -= RbRunTimeCheckedChanged;
        }

        /// <summary>
        /// The editor-level choice that SetScheduleType maps to radio buttons and enabled editors.
        /// It is separate from the schedule's IntervalType, and SetSchedule translates one into the
        /// other.
        /// </summary>
        private enum ScheduleType
        {
            Immediately,
            AtReboot,
            Once,
            Hourly,
            Daily,
            MonthlyOnSpecifiedDay,
            MonthlyOnRelativeDay
        }
        #endregion
    }
}
