/*
 * Holds TimeSpan steps, with a default set that runs from one hour down to five minutes, and finds
 * the entry nearest to a given span. The search treats the last item as the smallest and the first
 * item as the largest, so the list must be in descending order.
 */
using System;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Scheduling {
	public class TimeSpanCollection : ObservableCollection<TimeSpan> {
		/// <summary>
		/// Only InitializeDefault sets this flag, and nothing here clears it when the items change
		/// later.
		/// </summary>
		internal bool IsDefault { get; private set; }
		internal void InitializeDefault() {
			Add(TimeSpan.FromHours(1));
			Add(TimeSpan.FromMinutes(30));
			Add(TimeSpan.FromMinutes(15));
			Add(TimeSpan.FromMinutes(10));
			Add(TimeSpan.FromMinutes(6));
			Add(TimeSpan.FromMinutes(5));
			IsDefault = true;
		}
		TimeSpan GetTimeSpanMinValue() {
			return base[Count - 1];
		}
		TimeSpan GetTimeSpanMaxValue() {
			return base[0];
		}
		/// <summary>
		/// Returns -1 on an empty list and clamps values beyond either end. Otherwise it scans
		/// linearly, and because the test is a strict less-than, ties go to the lower index. For
		/// example, with the defaults, 8 minutes is 2 minutes from both 10 and 6, so the result is
		/// 3, the 10-minute entry.
		/// </summary>
		internal int FindNearestTimeSpanIndex(TimeSpan val) {
			int count = Count;
			if(count <= 0)
				return -1;
			TimeSpan minValue = GetTimeSpanMinValue();
			if(val <= minValue)
				return count - 1;
			TimeSpan maxValue = GetTimeSpanMaxValue();
			if(val >= maxValue)
				return 0;
			long minDif = Int64.MaxValue;
			int index = 0;
			for(int i = 0; i < count; i++) {
				long dif = Math.Abs(val.Ticks - base[i].Ticks);
				if(dif < minDif) {
					minDif = dif;
					index = i;
				}
			}
			return index;
		}
	}
}
