/*
 * Control holding a list of recurrence types to offer and the chosen type, as two dependency
 * properties for its template to bind. The list defaults to null and the choice to Daily. Nothing
 * here links the chosen type to the list.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class RecurrenceTypeControl : Control {
		#region Dependency Properties
		public static readonly DependencyProperty RecurrenceTypesProperty;

		public static readonly DependencyProperty RecurrenceTypeProperty;
		#endregion
		#region Properties
		public IEnumerable<RecurrenceType> RecurrenceTypes {
			get { return (IEnumerable<RecurrenceType>) GetValue(RecurrenceTypesProperty); }
			set { SetValue(RecurrenceTypesProperty, value); }
		}

		public RecurrenceType RecurrenceType {
			get { return (RecurrenceType) GetValue(RecurrenceTypeProperty); }
			set { SetValue(RecurrenceTypeProperty, value); }
		}
		#endregion
		static RecurrenceTypeControl() {
			var dProp = DependencyPropertyRegistrator<RecurrenceTypeControl>.New();

			dProp.OverrideDefaultStyleKey()
				.Register(owner => owner.RecurrenceTypes, out RecurrenceTypesProperty, null)
				.Register(owner => owner.RecurrenceType, out RecurrenceTypeProperty, RecurrenceType.Daily);

		}
	}
}
