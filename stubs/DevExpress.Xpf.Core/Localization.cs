// Stand-in for the localizers and markup-extension base of the DevExpress WPF controls (DevExpress.Utils.Localization,
// DevExpress.Xpf.Core, DevExpress.Xpf.DXBinding; outside code that no registry serves), written from 014's callers:
// an active localizer per string-id type, a localizer over a string table, one over a resource set that falls back
// to another, and a markup extension that knows where it is used.
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Utils.Localization;
using DevExpress.Utils.Localization.Internal;

namespace DevExpress.Utils.Localization {
	public abstract class XtraLocalizer<T> where T : struct {
		static ActiveLocalizerProvider<T> provider;
		public static event EventHandler ActiveChanged;
		public static XtraLocalizer<T> Active {
			get { return provider == null ? null : provider.GetActiveLocalizer(); }
			set {
				if(provider == null) provider = new DefaultActiveLocalizerProvider<T>(value);
				else provider.SetActiveLocalizer(value);
				ActiveChanged?.Invoke(null, EventArgs.Empty);
			}
		}
		public static void SetActiveLocalizerProvider(ActiveLocalizerProvider<T> value) {
			provider = value;
			ActiveChanged?.Invoke(null, EventArgs.Empty);
		}
		public abstract string GetLocalizedString(T id);
		public abstract XtraLocalizer<T> CreateResXLocalizer();
	}
}

namespace DevExpress.Utils.Localization.Internal {
	public abstract class ActiveLocalizerProvider<T> where T : struct {
		public abstract XtraLocalizer<T> GetActiveLocalizer();
		public abstract void SetActiveLocalizer(XtraLocalizer<T> localizer);
	}
	/// <summary>Keeps one active localizer, the default until another is set.</summary>
	public class DefaultActiveLocalizerProvider<T> : ActiveLocalizerProvider<T> where T : struct {
		XtraLocalizer<T> active;
		public DefaultActiveLocalizerProvider(XtraLocalizer<T> defaultLocalizer) { active = defaultLocalizer; }
		public override XtraLocalizer<T> GetActiveLocalizer() { return active; }
		public override void SetActiveLocalizer(XtraLocalizer<T> localizer) { active = localizer; }
	}
}

namespace DevExpress.Xpf.Core {
	/// <summary>A localizer over the string table that the derived class fills.</summary>
	public abstract class DXLocalizer<T> : XtraLocalizer<T> where T : struct {
		readonly Dictionary<T, string> table = new Dictionary<T, string>();
		protected DXLocalizer() { PopulateStringTable(); }
		protected abstract void PopulateStringTable();
		protected void AddString(T id, string value) { table[id] = value; }
		public override string GetLocalizedString(T id) {
			string value;
			return table.TryGetValue(id, out value) ? value : id.ToString();
		}
	}

	/// <summary>A localizer over a resource set keyed by the id's name; ids the set lacks come from the embedded localizer.</summary>
	public abstract class DXResXLocalizer<T> : XtraLocalizer<T> where T : struct {
		readonly XtraLocalizer<T> embeddedLocalizer;
		ResourceManager manager;
		protected DXResXLocalizer(XtraLocalizer<T> embeddedLocalizer) { this.embeddedLocalizer = embeddedLocalizer; }
		protected abstract ResourceManager CreateResourceManagerCore();
		ResourceManager Manager { get { return manager ?? (manager = CreateResourceManagerCore()); } }
		public override string GetLocalizedString(T id) {
			string value = Manager.GetString(id.ToString());
			return value ?? embeddedLocalizer.GetLocalizedString(id);
		}
		public override XtraLocalizer<T> CreateResXLocalizer() { return this; }
	}
}

namespace DevExpress.Xpf.DXBinding {
	/// <summary>A markup extension that keeps its target and tells a template, a binding and a style setter apart.</summary>
	public abstract class DXMarkupExtensionBase : MarkupExtension {
		protected IProvideValueTarget TargetProvider { get; private set; }
		public sealed override object ProvideValue(IServiceProvider serviceProvider) {
			TargetProvider = serviceProvider == null ? null : serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			return ProvideValueCore();
		}
		protected abstract object ProvideValueCore();
		/// <summary>Inside a template WPF hands a shared placeholder as the target object, not the element.</summary>
		protected static bool IsInTemplate(IProvideValueTarget target) {
			return target != null && target.TargetObject != null && target.TargetObject.GetType().FullName == "System.Windows.SharedDp";
		}
		protected static bool IsInBinding(IProvideValueTarget target) {
			return target != null && target.TargetObject is BindingBase;
		}
		protected static bool IsInSetter(IProvideValueTarget target) {
			return target != null && target.TargetObject is Setter;
		}
	}
}
