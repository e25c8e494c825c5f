/*
 * A combo box editor that fills its read-only TimeZoneInfos property with the result of
 * TimeZoneInfo.GetSystemTimeZones when it is constructed. Its static constructor registers the
 * editor with TimeZoneEditSettings.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
namespace DevExpress.Xpf.Scheduling.Editors {
	[DXToolboxBrowsable, ToolboxTabName(AssemblyInfo.SRCategorySchedulingXpf)]
	public class TimeZoneEdit : ComboBoxEdit {
		#region TimeZoneInfos
		public static readonly DependencyProperty TimeZoneInfosProperty;
		private static readonly DependencyPropertyKey TimeZoneInfosPropertyKey;
		public ReadOnlyCollection<TimeZoneInfo> TimeZoneInfos {
			get { return (ReadOnlyCollection<TimeZoneInfo>)GetValue(TimeZoneInfosProperty); }
			internal set { SetValue(TimeZoneInfosPropertyKey, value); }
		}
		#endregion
		static TimeZoneEdit() {
			Mvvm.UI.Native.DependencyPropertyRegistrator<TimeZoneEdit>.New()
				.OverrideDefaultStyleKey()
				.RegisterReadOnly(edit => edit.TimeZoneInfos, out TimeZoneInfosPropertyKey, out TimeZoneInfosProperty, null);
			TimeZoneEditSettings.RegisterEditor();
		}
		public TimeZoneEdit() {
			// The setter is internal, so outside this assembly the list can only come from here or
			// from the settings class.
			TimeZoneInfos = TimeZoneInfo.GetSystemTimeZones();
		}
	}
}
