/*
 * Settings for the duration editor: each instance replaces its items with one entry per reminder
 * time span, labelled in readable form, and the static constructor registers the editor pair.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class DurationEditSettings : ComboBoxEditSettings {
		internal static void RegisterCustomEdit() {
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(DurationEdit), typeof(DurationEditSettings),
				() => new DurationEdit(), () => new DurationEditSettings());
		}
		static DurationEditSettings() {
			RegisterCustomEdit();
		}
		public DurationEditSettings() {
			Items.Clear();
			for (int i = 0; i < ReminderTimeSpans.ReminderTimeSpanValues.Length; i++) {
				TimeSpan duration = ReminderTimeSpans.ReminderTimeSpanValues[i];
				// The item value is the array index, not the TimeSpan, so a selected value of 2
				// maps back to ReminderTimeSpanValues[2].
				Items.Add(new NamedElement(i, HumanReadableTimeSpanHelperWpf.ToString(duration)));
			}
		}
	}
}
