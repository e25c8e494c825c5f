/*
 * Header for a date interval that carries its display texts and flags whether it falls on today.
 * The public constructor takes today as the scheduler's client-time date, or the local date when
 * no scheduler is given, and the protected one lets subclasses supply today themselves.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class DateHeaderViewModel : HeaderViewModel {
		public DateHeaderViewModel(SchedulerControl scheduler, DateTimeRange interval, ResourceItem resource, IEnumerable<string> displayTexts)
			: this(interval, resource, displayTexts, scheduler != null ? scheduler.GetClientTime().Date : DateTime.Today) {
		}
		protected DateHeaderViewModel(DateTimeRange interval,ResourceItem resource,IEnumerable<string> displayTexts, DateTime todayDate)
			: base(interval, resource) {
			this.DisplayTexts = displayTexts;
			// Runs a virtual method from the constructor, so a subclass override executes before
			// that subclass's own constructor body.
			this.IsToday = CalcIsToday(todayDate);
		}
		public IEnumerable<string> DisplayTexts { get; private set; }
		public bool IsToday { get; private set; }
		protected virtual bool CalcIsToday(DateTime today) {
			// True only when the header interval fits inside today's full day; a header spanning a
			// whole week is never flagged as today.
			return new DateTimeRange(today, TimeSpan.FromDays(1)).Contains(Interval);
		}
	}
}
