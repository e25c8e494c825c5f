/*
 * Settings counterpart of the time zone editor. It registers the editor and settings pair with the
 * editor settings provider and copies its TimeZoneInfos list onto a TimeZoneEdit in
 * AssignToEditCore.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Settings;
using Mvvm = DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Editors {
	public class TimeZoneEditSettings : ComboBoxEditSettings {
		#region TimeZoneInfos
		public static readonly DependencyProperty TimeZoneInfosProperty;
		private static readonly DependencyPropertyKey TimeZoneInfosPropertyKey;
		public ReadOnlyCollection<TimeZoneInfo> TimeZoneInfos {
			get { return (ReadOnlyCollection<TimeZoneInfo>)GetValue(TimeZoneInfosProperty); }
			internal set { SetValue(TimeZoneInfosPropertyKey, value); }
		}
		#endregion
		static TimeZoneEditSettings() {
			Mvvm.UI.Native.DependencyPropertyRegistrator<TimeZoneEditSettings>.New()
				.OverrideDefaultStyleKey()
				.RegisterReadOnly(edit => edit.TimeZoneInfos, out TimeZoneInfosPropertyKey, out TimeZoneInfosProperty, null);
			RegisterEditor();
		}
		/// <summary>
		/// This is also called from the editor's static constructor, so the pair is registered
		/// whichever type is initialized first.
		/// </summary>
		internal static void RegisterEditor() {
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(TimeZoneEdit), typeof(TimeZoneEditSettings), () => new TimeZoneEdit(), () => new TimeZoneEditSettings());
		}
		protected override void AssignToEditCore(IBaseEdit edit) {
			base.AssignToEditCore(edit);
			var editor = edit as TimeZoneEdit;
			// Other editor types receive only the base combo box settings.
			if (editor == null)
				return;
			SetValueFromSettings(TimeZoneInfosProperty, () => editor.TimeZoneInfos = TimeZoneInfos);
		}
	}
}
