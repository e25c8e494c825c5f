/*
 * Base control that holds the IRecurrenceInfo a recurrence editor works on. Each change of
 * RecurrenceInfo calls the virtual OnRecurrenceInfoChanged with the old and new values. Subclasses
 * override it to rebuild their view models or lists.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Editors {
	public abstract class RecurrenceInfoControlBase : Control {
		#region Dependency Properties

		public static readonly DependencyProperty RecurrenceInfoProperty;

		#endregion
		#region Properties

		public IRecurrenceInfo RecurrenceInfo {
			get { return (IRecurrenceInfo)GetValue(RecurrenceInfoProperty); }
			set { SetValue(RecurrenceInfoProperty, value); }
		}
				
		#endregion
		static RecurrenceInfoControlBase() {
			var dProp = DependencyPropertyRegistrator<RecurrenceInfoControlBase>.New();

			dProp.Register(owner => owner.RecurrenceInfo, out RecurrenceInfoProperty, null, (o, value, newValue) => o.OnRecurrenceInfoChanged((IRecurrenceInfo)value, (IRecurrenceInfo)newValue));
		}
		#region RecurrenceInfo
		/// <summary>
		/// Empty here, so an override loses nothing if it skips calling the base.
		/// </summary>
		protected virtual void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue, IRecurrenceInfo newValue) {
		}
		#endregion
	}
}
