/*
 * Lets a monthly recurrence editor choose between repeating on a day number, stored as WeekOfMonth
 * None, and repeating on a week of the month. The base class keeps a remembered week apart from
 * the stored one, and it writes under a lock that mutes its own change notifications. Outside
 * changes to the recurrence info's week refresh all bound properties.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System;
using System.ComponentModel;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class MonthlyRecurrenceViewModel : RecurrenceControlWithWeekOfMonthViewModel {
		public MonthlyRecurrenceViewModel(IRecurrenceInfo recurrenceInfo) : base(recurrenceInfo) {
		}
		public bool EveryNDayChecked {
			get { return RecurrenceInfo.WeekOfMonth == WeekOfMonth.None; }
			set {
				// Setting false writes nothing; the mode changes only when the other option is
				// checked.
				if (value) {
					DoLockedAction(() => RecurrenceInfo.WeekOfMonth = WeekOfMonth.None);
				}
			}
		}
		public bool EveryWeekOfMonthChecked {
			get { return RecurrenceInfo.WeekOfMonth != WeekOfMonth.None; }
			set {
				if (value) {
					// Writes back the remembered week, for example Third, so leaving day-number
					// mode restores the earlier choice.
					DoLockedAction(() => RecurrenceInfo.WeekOfMonth = ActualWeekOfMonth);
				}
			}
		}
		protected override void RaiseAllPropertiesChanged() {
			base.RaiseAllPropertiesChanged();
			RaisePropertyChanged(() => EveryNDayChecked);
			RaisePropertyChanged(() => EveryWeekOfMonthChecked);
		}
	}
	public class RecurrenceControlWithWeekOfMonthViewModel : BindableBase {
		private WeekOfMonth actualWeekOfMonth;
		/// <summary>
		/// True only while DoLockedAction runs, so the change handler ignores notifications this
		/// class causes.
		/// </summary>
		private bool locked;
		public RecurrenceControlWithWeekOfMonthViewModel(IRecurrenceInfo recurrenceInfo) {
			RecurrenceInfo = recurrenceInfo;
			// When a week of month is stored it is kept;
			// otherwise it is derived from the recurrence start date.
			if(recurrenceInfo.WeekOfMonth != WeekOfMonth.None) {
				actualWeekOfMonth = recurrenceInfo.WeekOfMonth;
			} else {
				actualWeekOfMonth = DateTimeHelper.GetWeekOfMonth(recurrenceInfo.Start);
			}
			((INotifyPropertyChanged)RecurrenceInfo).PropertyChanged += OnRecurrenceInfoPropertyChanged;
		}
		public IRecurrenceInfo RecurrenceInfo { get; set; }
		protected WeekOfMonth ActualWeekOfMonth {
			get { return actualWeekOfMonth; }
			set { actualWeekOfMonth = value; }
		}
		public WeekOfMonth WeekOfMonth {
			get { return ActualWeekOfMonth; }
			set {
				if(actualWeekOfMonth != value) {
					DoLockedAction(() => {
						ActualWeekOfMonth = value;
						RecurrenceInfo.WeekOfMonth = value;
					});
				}
			}
		}
		protected virtual void RaiseAllPropertiesChanged() {
			RaisePropertyChanged(() => WeekOfMonth);
		}
		protected void DoLockedAction(Action action) {
			locked = true;
			action();
			locked = false;
		}
		private void OnRecurrenceInfoPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(!locked && e.PropertyName == "WeekOfMonth") {
				// An outside change to Second is remembered here. A change to None keeps the old
				// week, and only the checked flags flip on refresh.
				ActualWeekOfMonth = RecurrenceInfo.WeekOfMonth == WeekOfMonth.None ? ActualWeekOfMonth : RecurrenceInfo.WeekOfMonth;
				RaiseAllPropertiesChanged();
			}
		}
	}
}
