/*
 * Markup extension base for resource keys that belong to no theme: the constructor marks the key
 * as theme independent and ties it to the SchedulerControl assembly, and ProvideValue hands back
 * the key object itself.
 */
using DevExpress.Xpf.Utils.Themes;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Themes;
using System.Diagnostics.CodeAnalysis;
using System;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class IndependentThemeKeyExtensionBase<T> : ThemeKeyExtensionBase<T> {
		public IndependentThemeKeyExtensionBase() {
			IsThemeIndependent = true;
			TypeInTargetAssembly = typeof(SchedulerControl);
		}
		public override object ProvideValue(IServiceProvider serviceProvider) {
			// A theme name or a cleared IsThemeIndependent flag contradicts what a
			// theme-independent key is, so either one makes ProvideValue throw instead of
			// returning the key.
			if(!string.IsNullOrEmpty(ThemeName))
				throw new InvalidOperationException("This is theme independent resource key.");
			if(!IsThemeIndependent)
				throw new InvalidOperationException("Cannot set the IsThemeIndependent property for the theme independent resource key.");
			return this;
		}
	}
}
