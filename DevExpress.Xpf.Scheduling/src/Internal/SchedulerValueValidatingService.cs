/*
 * Lets the date navigator validate a selection by the scheduler's rules. It keeps the style
 * settings it was given, which must be non-null, and hands each selected-dates list together with
 * them to DateNavigatorOperationsHelper.Validate, returning its result.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Editors.DateNavigator;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>Passes the navigator's selection through the scheduler's selection rules (DateNavigatorOperationsHelper.Validate).</summary>
	public class SchedulerValueValidatingService : IValueValidatingService {
		readonly SchedulerDateNavigatorStyleSettings styleSettings;
		public SchedulerValueValidatingService(SchedulerDateNavigatorStyleSettings styleSettings) {
			DevExpress.Utils.Guard.ArgumentNotNull(styleSettings, "styleSettings");
			this.styleSettings = styleSettings;
		}
		public IList<DateTime> Validate(IList<DateTime> selectedDates) {
			return DateNavigatorOperationsHelper.Validate(styleSettings, selectedDates);
		}
	}
}
