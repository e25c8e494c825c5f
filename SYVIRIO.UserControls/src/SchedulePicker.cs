/*
 * Lets the user pick when a task runs, as a Schedule: now, at next reboot, once, every few hours,
 * or recurring on chosen weekdays, on a day number of the month, or on an ordinal weekday of the
 * month. SetSchedule spreads an existing Schedule over the controls by its IntervalType and then
 * calls RbRunTimeCheckedChanged directly, so the other radio buttons, the enabled editors and
 * RunOptionChanged all follow the loaded choice. CreateSchedule reads the checked choice back and
 * calls the matching ScheduleBuilder method. Each top-level radio button sits in its own panel, so
 * the code keeps them mutually exclusive by hand. SetSchedulerOptions and the Toggle methods
 * decide which rows are shown.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.UserControls.Properties;
using Schedule = SYVIRIO.Controllers.Scheduler.Schedule;

namespace SYVIRIO.UserControls
{
	public partial class SchedulePicker : UserControl
	{
		/// <summary>
		/// The control's own view of the selected mode, used to drive SetScheduleType and
		/// SetRecurrenceType. Prompt has no case in either switch, so passing it only disables the
		/// editors.
		/// </summary>
		private enum ScheduleType
		{
			Prompt = 0,
			Immediately,
			AtReboot,
			Once,
			Hourly,
			Daily,
			MonthlyOnSpecifiedDay,
			MonthlyOnRelativeDay
		}

		/// <summary>
		/// Raised at the end of every RbRunTimeCheckedChanged call, including the calls made by
		/// SetSchedule and the constructor.
		/// </summary>
		public event EventHandler RunOptionChanged;

		/// <summary>
		/// Raised from the designer-wired handler each time rbRunNow changes, whether it becomes
		/// checked or unchecked.
		/// </summary>
		public event EventHandler RunNowChanged;

		public SchedulePicker()
		{
			InitializeComponent();
			// Stops the date picker from offering days before today; the time of day is taken from
			// the second picker.
			dtpRunOnceDay.MinDate = DateTime.Now.Date;
			SetResources();
			SetSchedulerOptions(SchedulerPickerOptions.All);
			// Loads a default recurring schedule: Sunday at midnight.
			SetSchedule(ScheduleBuilder.CreateRunWeekly(TimeSpan.FromHours(0), DaysOfWeek.Sunday));
		}

		private bool IsRunAtReboot => rbRunAtReboot.Enabled && rbRunAtReboot.Checked;

		private bool IsRunDaily => rbRunRecurring.Checked && rbRecurringDaily.Checked;

		private bool IsRunHourly => rbRunHourly.Enabled && rbRunHourly.Checked;

		private bool IsRunMonthlyOnDayOfMonth => rbRunRecurring.Checked && rbRecurringMonthly.Checked && rbMonthlyDay.Checked;

		private bool IsRunMonthlyOnDayOfWeek => rbRunRecurring.Checked && rbRecurringMonthly.Checked && rbMonthlyOrdinal.Checked;

		public bool IsRunNow => rbRunNow.Enabled && rbRunNow.Checked;

		private bool IsRunOnce => rbRunOnce.Checked;

		/// <summary>
		/// Bounded to 1–31 by the designer's Minimum and Maximum.
		/// </summary>
		private int MonthlyDayValue => (int) numMonthlyDay.Value;

		/// <summary>
		/// Combines the checked boxes into flags; with Monday and Friday checked the result is
		/// Monday | Friday, and with none checked it is 0.
		/// </summary>
		private DaysOfWeek RecurringWeeklyDaysOfTheWeek
		{
			get
			{
				DaysOfWeek days = 0;
				if (chkMonday.Checked)
					days |= DaysOfWeek.Monday;
				if (chkTuesday.Checked)
					days |= DaysOfWeek.Tuesday;
				if (chkWednesday.Checked)
					days |= DaysOfWeek.Wednesday;
				if (chkThursday.Checked)
					days |= DaysOfWeek.Thursday;
				if (chkFriday.Checked)
					days |= DaysOfWeek.Friday;
				if (chkSaturday.Checked)
					days |= DaysOfWeek.Saturday;
				if (chkSunday.Checked)
					days |= DaysOfWeek.Sunday;
				return days;
			}
		}

		/// <summary>
		/// Tests the modes in a fixed order and returns the first match, or null when no branch
		/// matches. The Build methods keep only hours and minutes, so the seconds shown in a picker
		/// are dropped.
		/// </summary>
		public Schedule CreateSchedule()
		{
			if (IsRunNow)
				return ScheduleBuilder.CreateRunNow();
			if (IsRunAtReboot)
				return ScheduleBuilder.CreateAtBoot();
			if (IsRunOnce)
				return ScheduleBuilder.CreateRunOnceLocalTime(BuildRunOnceDateTime());
			if (IsRunHourly)
				return ScheduleBuilder.CreateRunHourly(BuildRunHourlyDateTime().TimeOfDay, (int) cmbEveryHours.SelectedItem);
			if (IsRunDaily)
			{
				DaysOfWeek daysOfWeek = RecurringWeeklyDaysOfTheWeek;
				return ScheduleBuilder.CreateRunWeekly(BuildRecurringDateTime().TimeOfDay, daysOfWeek);
			}
			if (IsRunMonthlyOnDayOfMonth)
				return ScheduleBuilder.CreateRunDayOfMonth(BuildRecurringDateTime().TimeOfDay, MonthlyDayValue);
			if (IsRunMonthlyOnDayOfWeek)
			{
				return ScheduleBuilder.CreateRunWeekAndDayOfMonth(
					BuildRecurringDateTime().TimeOfDay,
					((ComboBoxItem<DaysOfWeek>) cmbMonthlyDays.SelectedItem).Value,
					((ComboBoxItem<WeeksOfMonth>) cmbMonthlyDayOrdinal.SelectedItem).Value);
			}
			return null;
		}

		/// <summary>
		/// A null schedule leaves the control unchanged. Each case loads its editors first and then
		/// calls RbRunTimeCheckedChanged with the radio button for that mode; the null EventArgs is
		/// not read there.
		/// </summary>
		public void SetSchedule(Schedule schedule)
		{
			if (schedule == null)
				return;
			switch (schedule.IntervalType)
			{
				case IntervalType.None:
					LoadNoRecurrence(schedule);
					// LoadNoRecurrence has just checked one of these two buttons, so the ternary
					// passes whichever it was.
					RbRunTimeCheckedChanged(
						rbRunNow.Checked
							? rbRunNow
							: rbRunOnce,
						null);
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
					throw new NotImplementedException($"{schedule.IntervalType} is not implemented.");
			}
		}

		/// <summary>
		/// Shows one row per flag in the options. When exactly one flag is set, that mode's radio
		/// button is checked and hidden, since the user has nothing to choose between.
		/// </summary>
		public void SetSchedulerOptions(SchedulerPickerOptions options)
		{
			pnlWhen.Visible = true;
			pnlWhen.SuspendLayout();
			pnlRunNow.Visible = options.HasFlag(SchedulerPickerOptions.RunNow);
			pnlRunOnce.Visible = options.HasFlag(SchedulerPickerOptions.RunOnce);
			pnlRunHourly.Visible = options.HasFlag(SchedulerPickerOptions.RunHourly);
			pnlRunAtReboot.Visible = options.HasFlag(SchedulerPickerOptions.RunAtNextReboot);
			bool showRecurring =  options.HasFlag(SchedulerPickerOptions.RunRecurring);
			pnlRunRecurring.Visible = showRecurring;
			pnlRecurringOuter.Visible = showRecurring;
			// Options with no flags, or with several, skip this block and leave the checked state
			// as it was.
			if (BitCount((int) options) == 1)
			{
				RadioButton option = null;
				switch (options)
				{
					case SchedulerPickerOptions.RunNow:
						option = rbRunNow;
						break;
					case SchedulerPickerOptions.RunOnce:
						option = rbRunOnce;
						break;
					case SchedulerPickerOptions.RunHourly:
						option = rbRunHourly;
						break;
					case SchedulerPickerOptions.RunAtNextReboot:
						option = rbRunAtReboot;
						break;
					case SchedulerPickerOptions.RunRecurring:
						option = rbRunRecurring;
						break;
				}
				if (option != null)
				{
					option.Checked = true;
					option.Hide();
				}
			}
			pnlWhen.ResumeLayout();
		}

		/// <summary>
		/// Each Toggle method shows or hides one row, with layout suspended so the panel arranges
		/// itself once.
		/// </summary>
		public void ToggleAtNextReboot(bool visible)
		{
			pnlWhen.SuspendLayout();
			pnlRunAtReboot.Visible = visible;
			pnlWhen.ResumeLayout();
		}

		public void ToggleHourly(bool visible)
		{
			pnlWhen.SuspendLayout();
			pnlRunHourly.Visible = visible;
			pnlWhen.ResumeLayout();
		}

		public void ToggleRunNow(bool visible)
		{
			pnlWhen.SuspendLayout();
			pnlRunNow.Visible = visible;
			pnlWhen.ResumeLayout();
		}

		public void ToggleRecurring(bool visible)
		{
			pnlWhen.SuspendLayout();
			pnlRunRecurring.Visible = visible;
			pnlRecurringOuter.Visible = visible;
			pnlWhen.ResumeLayout();
		}

		public void ToggleRunOnce(bool visible)
		{
			pnlWhen.SuspendLayout();
			pnlRunOnce.Visible = visible;
			pnlWhen.ResumeLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (DesignMode)
				return;
			// The recurrence handlers are attached here, so the changes made during construction
			// do not pass through them.
			rbMonthlyDay.CheckedChanged += OptMonthlyCheckedChanged;
			rbMonthlyOrdinal.CheckedChanged += OptMonthlyCheckedChanged;
			rbRecurringDaily.CheckedChanged += RbRecurringCheckedChanged;
			rbRecurringMonthly.CheckedChanged += RbRecurringCheckedChanged;
			BindScheduleTypeChanged();
		}

		/// <summary>
		/// Fills the three combo boxes and selects their first entries, so CreateSchedule finds a
		/// SelectedItem in each. BeginUpdate and EndUpdate keep the list from repainting after each
		/// Add.
		/// </summary>
		protected void SetResources()
		{
			if (DesignMode)
				return;
			cmbMonthlyDayOrdinal.BeginUpdate();
			cmbMonthlyDayOrdinal.Items.Clear();
			cmbMonthlyDayOrdinal.Items.Add(new ComboBoxItem<WeeksOfMonth>(Resources.First, WeeksOfMonth.First));
			cmbMonthlyDayOrdinal.Items.Add(new ComboBoxItem<WeeksOfMonth>(Resources.Second, WeeksOfMonth.Second));
			cmbMonthlyDayOrdinal.Items.Add(new ComboBoxItem<WeeksOfMonth>(Resources.Third, WeeksOfMonth.Third));
			cmbMonthlyDayOrdinal.Items.Add(new ComboBoxItem<WeeksOfMonth>(Resources.Fourth, WeeksOfMonth.Fourth));
			cmbMonthlyDayOrdinal.Items.Add(new ComboBoxItem<WeeksOfMonth>(Resources.Last, WeeksOfMonth.Last));
			cmbMonthlyDayOrdinal.SelectedIndex = 0;
			cmbMonthlyDayOrdinal.EndUpdate();
			cmbMonthlyDays.BeginUpdate();
			cmbMonthlyDays.Items.Clear();
			cmbMonthlyDays.Items.Add(new ComboBoxItem<DaysOfWeek>(Resources.Sunday, DaysOfWeek.Sunday));
			cmbMonthlyDays.Items.Add(new ComboBoxItem<DaysOfWeek>(Resources.Monday, DaysOfWeek.Monday));
			cmbMonthlyDays.Items.Add(new ComboBoxItem<DaysOfWeek>(Resources.Tuesday, DaysOfWeek.Tuesday));
			cmbMonthlyDays.Items.Add(new ComboBoxItem<DaysOfWeek>(Resources.Wednesday, DaysOfWeek.Wednesday));
			cmbMonthlyDays.Items.Add(new ComboBoxItem<DaysOfWeek>(Resources.Thursday, DaysOfWeek.Thursday));
			cmbMonthlyDays.Items.Add(new ComboBoxItem<DaysOfWeek>(Resources.Friday, DaysOfWeek.Friday));
			cmbMonthlyDays.Items.Add(new ComboBoxItem<DaysOfWeek>(Resources.Saturday, DaysOfWeek.Saturday));
			cmbMonthlyDays.SelectedIndex = 0;
			cmbMonthlyDays.EndUpdate();
			cmbEveryHours.BeginUpdate();
			cmbEveryHours.Items.Clear();
			// Hour intervals are stored as plain ints; LoadFromTimeOfDay finds them again with
			// IndexOf, which relies on a boxed int equaling another with the same value.
			cmbEveryHours.Items.Add((1));
			cmbEveryHours.Items.Add((2));
			cmbEveryHours.Items.Add((3));
			cmbEveryHours.Items.Add((4));
			cmbEveryHours.Items.Add((6));
			cmbEveryHours.Items.Add((8));
			cmbEveryHours.Items.Add((12));
			cmbEveryHours.SelectedIndex = 0;
			cmbEveryHours.EndUpdate();
		}

		/// <summary>
		/// Counts set bits by clearing the lowest one on each pass: 6 (110) becomes 4 (100), then
		/// 0, so the result is 2.
		/// </summary>
		private static int BitCount(int value)
		{
			int count = 0;
			while (value != 0)
			{
				value = (value & (value - 1));
				count++;
			}
			return count;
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
		/// Today's date with the picker's hour and minute, seconds zeroed; a picker showing
		/// 13:45:37 gives 13:45:00. Callers use only TimeOfDay.
		/// </summary>
		private DateTime BuildRecurringDateTime()
		{
			DateTime today = DateTime.Now;
			return new DateTime(today.Year, today.Month, today.Day, dtpRunRecurringTime.Time.Hour,
				dtpRunRecurringTime.Time.Minute, 0, DateTimeKind.Local);
		}

		private DateTime BuildRunHourlyDateTime()
		{
			DateTime today = DateTime.Now;
			return new DateTime(today.Year, today.Month, today.Day, dtpRunHourly.Time.Hour,
				dtpRunHourly.Time.Minute, 0, DateTimeKind.Local);
		}

		/// <summary>
		/// Date from the day picker, hour and minute from the time picker, marked Local before it
		/// is passed to CreateRunOnceLocalTime.
		/// </summary>
		private DateTime BuildRunOnceDateTime()
		{
			return new DateTime(dtpRunOnceDay.DateTime.Year,
				dtpRunOnceDay.DateTime.Month, dtpRunOnceDay.DateTime.Day,
				dtpRunOnceDayTime.Time.Hour, dtpRunOnceDayTime.Time.Minute, 0, DateTimeKind.Local);
		}

		/// <summary>
		/// Sets every checkbox, so days missing from the flags become unchecked.
		/// </summary>
		private void CheckDays(DaysOfWeek daysOfWeek)
		{
			chkSunday.Checked = daysOfWeek.Contains(DayOfWeek.Sunday);
			chkMonday.Checked = daysOfWeek.Contains(DayOfWeek.Monday);
			chkTuesday.Checked = daysOfWeek.Contains(DayOfWeek.Tuesday);
			chkWednesday.Checked = daysOfWeek.Contains(DayOfWeek.Wednesday);
			chkThursday.Checked = daysOfWeek.Contains(DayOfWeek.Thursday);
			chkFriday.Checked = daysOfWeek.Contains(DayOfWeek.Friday);
			chkSaturday.Checked = daysOfWeek.Contains(DayOfWeek.Saturday);
		}

		/// <summary>
		/// When the schedule has no TimeOfDay, the time picker and the hour list keep their current
		/// values.
		/// </summary>
		private void LoadFromTimeOfDay(Schedule schedule)
		{
			SetScheduleType(ScheduleType.Hourly);
			if (schedule.TimeOfDay.HasValue)
			{
				dtpRunHourly.Time = DateTime.Now.Date + schedule.TimeOfDay.Value;
				// A missing Interval counts as one hour; an Interval of 6 hours gives 6.0
				// TotalHours, then 6, which is at index 4 in the list.
				int hours =
					Convert.ToInt32(schedule.Interval.GetValueOrDefault(TimeSpan.FromHours(1)).TotalHours, CultureInfo.InvariantCulture);
				// An hour count not in the list, such as 5, gives index -1 and leaves the
				// current selection.
				int index = cmbEveryHours.Items.IndexOf(hours);
				if (index >= 0)
					cmbEveryHours.SelectedIndex = index;
			}
		}

		private void LoadMonthlyOnRelativeDaysOfMonth(Schedule schedule)
		{
			SetScheduleType(ScheduleType.MonthlyOnRelativeDay);
			SetRecurringTime(schedule.TimeOfDay.FromLocalTimeOfDay());
			rbRecurringMonthly.Checked = true;
			rbMonthlyOrdinal.Checked = true;
			SetMonthlyRelativeDay(schedule.WeeksOfMonth, schedule.DaysOfWeek);
			pnlMonthlyOptions.BringToFront();
		}

		private void LoadMonthlyOnSpecificDaysOfMonth(Schedule schedule)
		{
			SetScheduleType(ScheduleType.MonthlyOnSpecifiedDay);
			SetRecurringTime(schedule.TimeOfDay.FromLocalTimeOfDay());
			// Clamped to at least 1, because a NumericUpDown throws when given a Value below its
			// Minimum.
			numMonthlyDay.Value = Math.Max(1, schedule.DaysOfMonth.EarliestDayOfMonth());
		}

		private void LoadNextReboot()
		{
			ToggleAtNextReboot(true);
			SetScheduleType(ScheduleType.AtReboot);
		}

		private void LoadNoRecurrence(Schedule schedule)
		{
			// A StartBoundary means a single run at that moment; without one the schedule means
			// run immediately. Either way the row is made visible even if the options had hidden
			// it.
			if (schedule.StartBoundary.HasValue)
			{
				ToggleRunOnce(true);
				SetScheduleType(ScheduleType.Once);
				SetRunOnceTime(schedule.StartBoundary.Value.ToLocalTime());
			}
			else
			{
				ToggleRunNow(true);
				SetScheduleType(ScheduleType.Immediately);
			}
		}

		private void LoadRecurringDaily(Schedule schedule)
		{
			SetScheduleType(ScheduleType.Daily);
			SetRecurringTime(schedule.TimeOfDay.FromLocalTimeOfDay());
			CheckDays(schedule.DaysOfWeek);
		}
		private void OnRunOptionChanged()
		{
			RunOptionChanged.Raise(this, EventArgs.Empty);
		}

		/// <summary>
		/// The day-number box is enabled only in day-number mode and the two combos only in ordinal
		/// mode, and all three also require the recurring mode.
		/// </summary>
		private void OptMonthlyCheckedChanged(object sender, EventArgs e)
		{
			numMonthlyDay.Enabled = rbMonthlyDay.Checked && rbRunRecurring.Checked;
			cmbMonthlyDayOrdinal.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
			cmbMonthlyDays.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
		}

		private void RbRecurringCheckedChanged(object sender, EventArgs e)
		{
			var rb = sender as RadioButton;

			// The button being unchecked fires this event too; only the newly checked one switches
			// the recurrence type. Choosing Monthly starts in ordinal-weekday mode.
			if (rb != null && rb.Checked)
			{
				if (rb == rbRecurringDaily)
				{
					SetRecurrenceType(ScheduleType.Daily);
				}
				else if (rb == rbRecurringMonthly)
				{
					SetRecurrenceType(ScheduleType.MonthlyOnRelativeDay);
				}
			}

			numMonthlyDay.Enabled = rbMonthlyDay.Checked && rbRunRecurring.Checked;
			cmbMonthlyDayOrdinal.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
			cmbMonthlyDays.Enabled = rbMonthlyOrdinal.Checked && rbRunRecurring.Checked;
		}

		/// <summary>
		/// Auto-check radio buttons exclude each other only within one container, and each of these
		/// sits in its own panel, so the other buttons are unchecked here. The handler is unbound
		/// first because each Checked assignment below, and those made in SetScheduleType, would
		/// otherwise re-enter it.
		/// </summary>
		private void RbRunTimeCheckedChanged(object sender, EventArgs e)
		{
			UnbindScheduleTypeChanged();
			var rb = sender as RadioButton;
			// A null sender, or a button that was just unchecked, skips the mode change but still
			// refreshes enablement and raises the event.
			if (rb != null && rb.Checked)
			{
				if (rb == rbRunNow)
				{
					rbRunOnce.Checked = false;
					rbRunRecurring.Checked = false;
					rbRunAtReboot.Checked = false;
					rbRunHourly.Checked = false;
					SetScheduleType(ScheduleType.Immediately);
				}
				else if (rb == rbRunOnce)
				{
					rbRunNow.Checked = false;
					rbRunRecurring.Checked = false;
					rbRunAtReboot.Checked = false;
					rbRunHourly.Checked = false;
					SetScheduleType(ScheduleType.Once);
				}
				else if (rb == rbRunRecurring)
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
						// In recurring mode with Daily unchecked, the monthly sub-mode follows
						// whichever of the two monthly radio buttons is checked.
						SetScheduleType(rbMonthlyDay.Checked ? ScheduleType.MonthlyOnSpecifiedDay : ScheduleType.MonthlyOnRelativeDay);
					}
				}
				else if (rb == rbRunAtReboot)
				{
					rbRunNow.Checked = false;
					rbRunOnce.Checked = false;
					rbRunRecurring.Checked = false;
					rbRunHourly.Checked = false;
					SetScheduleType(ScheduleType.AtReboot);
				}
				else if (rb == rbRunHourly)
				{
					rbRunNow.Checked = false;
					rbRunOnce.Checked = false;
					rbRunRecurring.Checked = false;
					rbRunAtReboot.Checked = false;
					SetScheduleType(ScheduleType.Hourly);
				}
			}

			// The Daily and Monthly buttons, and the monthly table, are usable only while the
			// recurring mode is checked.
			rbRecurringDaily.Enabled = rbRunRecurring.Checked;
			rbRecurringMonthly.Enabled = rbRunRecurring.Checked;
			pnlMonthlyOptions.Enabled = rbRunRecurring.Checked;
			OnRunOptionChanged();
			BindScheduleTypeChanged();
		}

		private void SetMonthlyRelativeDay(WeeksOfMonth scheduleWeekOfMonth, DaysOfWeek day)
		{
			cmbMonthlyDayOrdinal.SelectIndexWithValue(scheduleWeekOfMonth);
			cmbMonthlyDays.SelectIndexWithValue(day);
		}

		/// <summary>
		/// Switches between the weekday checkboxes and the monthly table by showing one and hiding
		/// the other. Any value other than Daily or the two monthly types changes nothing.
		/// </summary>
		private void SetRecurrenceType(ScheduleType value)
		{
			switch (value)
			{
				case ScheduleType.Daily:
					rbRecurringDaily.Checked = true;
					pnlMonthlyOptions.Visible = false;
					pnlDailyOptions.Visible = true;
					pnlDailyOptions.BringToFront();
					break;
				case ScheduleType.MonthlyOnRelativeDay:
				case ScheduleType.MonthlyOnSpecifiedDay:
					rbMonthlyDay.Enabled = true;
					rbMonthlyOrdinal.Enabled = true;
					rbRecurringMonthly.Checked = true;
					pnlDailyOptions.Visible = false;
					pnlMonthlyOptions.Visible = true;
					pnlMonthlyOptions.BringToFront();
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
			}
		}

		/// <summary>
		/// Enables or disables both option panels and the recurring time picker together.
		/// </summary>
		private void SetRecurring(bool recurringEnabled)
		{
			pnlDailyOptions.Enabled = recurringEnabled;
			pnlMonthlyOptions.Enabled = recurringEnabled;
			dtpRunRecurringTime.Enabled = recurringEnabled;
		}

		private void SetRecurringTime(DateTime nextRun)
		{
			dtpRunRecurringTime.Time = nextRun;
		}

		private void SetRunOnceTime(DateTime nextRun)
		{
			// Both pickers receive the full value; one shows its date part and the other its time
			// part.
			dtpRunOnceDay.DateTime = dtpRunOnceDayTime.Time = nextRun;
		}

		/// <summary>
		/// Disables every editor first, then enables only those for the chosen mode; Hourly, for
		/// example, leaves just the hour picker and the interval list enabled. Checking one button
		/// here does not uncheck the others, since they sit in separate panels;
		/// RbRunTimeCheckedChanged does that.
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
			}
			// Runs after the switch, so the recurring editors follow whatever the switch left
			// checked.
			SetRecurring(rbRunRecurring.Checked);
		}

		/// <summary>
		/// Mirrors BindScheduleTypeChanged; RbRunTimeCheckedChanged calls it first and binds again
		/// at its end.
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
		/// Attached in the designer code rather than in OnLoad.
		/// </summary>
		private void OnRunNowCheckedChanged(object sender, EventArgs e)
		{
			RunNowChanged.Raise(this, EventArgs.Empty);
		}
	}
}
