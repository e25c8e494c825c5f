/*
 * Holds seven Type-valued dependency properties, one per scheduler dialog window, each registered
 * with a null default. The class adds no logic beyond registering them, and any use of the types
 * is up to the code that reads these options.
 */
using System;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling {
	public class OptionsWindows : SchedulerFreezableComponent {
		/// <summary>
		/// Assigned only through the out parameters of the static constructor, which registers them
		/// in a different order from these declarations. The order does not matter, because each
		/// field is bound to its property by the lambda passed with it.
		/// </summary>
		public static readonly DependencyProperty AppointmentWindowTypeProperty;
		public static readonly DependencyProperty DeleteOccurrenceWindowTypeProperty;
		public static readonly DependencyProperty EditOccurrenceWindowTypeProperty;
		public static readonly DependencyProperty GotoDateWindowTypeProperty;
		public static readonly DependencyProperty RecurrenceWindowTypeProperty;
		public static readonly DependencyProperty RemindersWindowTypeProperty;
		public static readonly DependencyProperty TimeRulerWindowTypeProperty;
		[System.ComponentModel.Description("Gets or sets the type for the Appointment Window. This is a dependency property.")]
		public Type AppointmentWindowType {
			get { return (Type)GetValue(AppointmentWindowTypeProperty); }
			set { SetValue(AppointmentWindowTypeProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the type of the Recurrence Window. This is a dependency property.")]
		public Type RecurrenceWindowType {
			get { return (Type)GetValue(RecurrenceWindowTypeProperty); }
			set { SetValue(RecurrenceWindowTypeProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the type of the TimeRuler Window. This is a dependency property.")]
		public Type TimeRulerWindowType {
			get { return (Type)GetValue(TimeRulerWindowTypeProperty); }
			set { SetValue(TimeRulerWindowTypeProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the object type inherited from the Window class which is instantiated and shown instead of the default Reminders window.")]
		public Type RemindersWindowType {
			get { return (Type)GetValue(RemindersWindowTypeProperty); }
			set { SetValue(RemindersWindowTypeProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the type of the Go to Date Window. This is a dependency property.")]
		public Type GotoDateWindowType {
			get { return (Type)GetValue(GotoDateWindowTypeProperty); }
			set { SetValue(GotoDateWindowTypeProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the type of Delete Occurence window. This is a dependency property.")]
		public Type DeleteOccurrenceWindowType {
			get { return (Type)GetValue(DeleteOccurrenceWindowTypeProperty); }
			set { SetValue(DeleteOccurrenceWindowTypeProperty, value); }
		}
		[System.ComponentModel.Description("Gets or sets the type of the Edit Occurrence Window. This is a dependency property.")]
		public Type EditOccurrenceWindowType {
			get { return (Type)GetValue(EditOccurrenceWindowTypeProperty); }
			set { SetValue(EditOccurrenceWindowTypeProperty, value); }
		}
		/// <summary>
		/// The (Type)null casts pin the generic value type of each Register call to Type, so each
		/// default is typed rather than an untyped null.
		/// </summary>
		static OptionsWindows() {
			DependencyPropertyRegistrator<OptionsWindows>
				.New()
				.Register(x => x.AppointmentWindowType, out AppointmentWindowTypeProperty, (Type)null)
				.Register(x => x.RecurrenceWindowType, out RecurrenceWindowTypeProperty, (Type)null)
				.Register(x => x.TimeRulerWindowType, out TimeRulerWindowTypeProperty, (Type)null)
				.Register(x => x.RemindersWindowType, out RemindersWindowTypeProperty, (Type)null)
				.Register(x => x.GotoDateWindowType, out GotoDateWindowTypeProperty, (Type)null)
				.Register(x => x.DeleteOccurrenceWindowType, out DeleteOccurrenceWindowTypeProperty, (Type)null)
				.Register(x => x.EditOccurrenceWindowType, out EditOccurrenceWindowTypeProperty, (Type)null);
		}
		/// <summary>
		/// Nothing to initialize per instance: no property here needs a fresh mutable default,
		/// unlike the resource lists in OptionsPrinting.
		/// </summary>
		public OptionsWindows() {
		}
	}
}
