/*
 * Base for localization markup extensions. ProvideValue returns something different depending on
 * where the extension is used: inside a template it returns the extension itself, inside a setter
 * a one-time binding to the string, and elsewhere the plain string.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Markup.Primitives;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.DXBinding;
using DevExpress.Xpf.Utils;
namespace DevExpress.Xpf.Scheduling.Common {
	public abstract class SchedulerLocalizerExtensionBase : DXMarkupExtensionBase {
		protected abstract string GetString();
		protected sealed override object ProvideValueCore() {
			if(IsInTemplate(this.TargetProvider)) return this;
			if(IsInBinding(this.TargetProvider)) return GetString();
			if(IsInSetter(this.TargetProvider)) return CreateBinding();
			return GetString();
		}
		BindingBase CreateBinding() {
			return new Binding() { Mode = BindingMode.OneTime, Source = GetString() };
		}
	}
}
