/*
 * A dependency object holding the grouping mode for report smart synchronization. Changes are also
 * announced through INotifyPropertyChanged. The dependency-property change callback forwards to a
 * PropertyChanged event whose arguments carry both the old and the new value.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Reporting;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public class SchedulerSmartSyncOptions : DependencyObject, ISmartSyncOptions, INotifyPropertyChanged {
		const string GroupTypePropertyName = nameof(GroupType);
		public static readonly DependencyProperty GroupTypeProperty;
		static SchedulerSmartSyncOptions() {
			DependencyPropertyRegistrator<SchedulerSmartSyncOptions>.New()
				.Register(x => x.GroupType, out GroupTypeProperty, SchedulerGroupType.Resource, (x, oldValue, newValue) => x.OnGroupTypeChanged(oldValue, newValue));
		}
		/// <summary>
		/// The explicit backing field lets the raise method check for subscribers and invoke the
		/// delegate directly.
		/// </summary>
		event PropertyChangedEventHandler onPropertyChanged;
		public event PropertyChangedEventHandler PropertyChanged {
			add { onPropertyChanged += value; }
			remove { onPropertyChanged -= value; }
		}
		public SchedulerGroupType GroupType {
			get { return (SchedulerGroupType)GetValue(GroupTypeProperty); }
			set { SetValue(GroupTypeProperty, value); }
		}
		/// <summary>
		/// The equality check suppresses notification when the stored value does not actually
		/// differ.
		/// </summary>
		void OnGroupTypeChanged(SchedulerGroupType oldValue, SchedulerGroupType newValue) {
			if(oldValue == newValue)
				return;
			RaisePropertyChanged(GroupTypePropertyName, oldValue, newValue);
		}
		/// <summary>
		/// PropertyChangedEventArgsEx carries the old and new values as well as the name, so
		/// listeners can see what the previous grouping was.
		/// </summary>
		void RaisePropertyChanged<T>(string propertyName, T oldValue, T newValue) {
			if(onPropertyChanged != null) {
				var args = new PropertyChangedEventArgsEx(propertyName, oldValue, newValue);
				onPropertyChanged(this, args);
			}
		}
	}
}
