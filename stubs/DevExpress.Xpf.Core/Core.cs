// Stand-in for DevExpress.Xpf.Core (DevExpress WPF, outside code that no registry serves): only the types and
// members that 014's lines call. The window is a plain WPF Window; the locker counts nested locks.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/core", "dx")]

namespace DevExpress.Xpf.Core {
	public class ThemedWindow : Window { }

	public class Locker {
		int lockCount;
		public bool IsLocked { get { return lockCount > 0; } }
		public static implicit operator bool(Locker locker) { return locker.IsLocked; }
		/// <summary>Locks until Unlock, or until the returned handle is disposed.</summary>
		public IDisposable Lock() { lockCount++; return new Unlocker(this); }
		sealed class Unlocker : IDisposable {
			Locker locker;
			public Unlocker(Locker locker) { this.locker = locker; }
			public void Dispose() { locker?.Unlock(); locker = null; }
		}
		public void Unlock() { if(lockCount > 0) lockCount--; }
		public void DoLockedAction(Action action) {
			Lock();
			try { action(); } finally { Unlock(); }
		}
		public void DoLockedActionIfNotLocked(Action action) {
			if(!IsLocked) DoLockedAction(action);
		}
	}

	public class ValueChangedEventArgs<T> : EventArgs {
		public ValueChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
		public T OldValue { get; }
		public T NewValue { get; }
	}
	public delegate void ValueChangedEventHandler<T>(object sender, ValueChangedEventArgs<T> e);

	public class CancelRoutedEventArgs : RoutedEventArgs {
		public CancelRoutedEventArgs() { }
		public CancelRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
		public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
		public bool Cancel { get; set; }
	}

	/// <summary>Licence provider of the WPF controls: no licence is held here, so it grants none.</summary>
	public class DX_WPF_LicenseProvider : LicenseProvider {
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			if(allowExceptions) throw new LicenseException(type, instance);
			return null;
		}
	}
}

namespace DevExpress.Xpf.Core {
	/// <summary>Marks a control as shown in the designer toolbox.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DXToolboxBrowsableAttribute : Attribute { }

	/// <summary>Names the designer toolbox tab a control is shown on.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ToolboxTabNameAttribute : Attribute {
		public ToolboxTabNameAttribute(string tabName) { TabName = tabName; }
		public string TabName { get; }
	}
}

namespace DevExpress.Xpf.Core.Native {
	/// <summary>Exempts a class or property from the dependency-property consistency check of the design tools.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class IgnoreDependencyPropertiesConsistencyCheckerAttribute : Attribute { }
}

/// <summary>Assembly-wide constants of the WPF controls that 014 names (its designer toolbox category).</summary>
public static class AssemblyInfo {
	public const string SRCategorySchedulingXpf = "DX.20.1: Scheduling";
}

namespace DevExpress.Data.Utils {
	/// <summary>
	/// An event handler that holds its owner weakly: while the owner lives, events reach it; once it is collected,
	/// the next event unsubscribes the handler through the detach action.
	/// </summary>
	public class WeakEventHandler<TOwner, TEventArgs, THandler> where TOwner : class {
		readonly WeakReference ownerReference;
		readonly Action<TOwner, object, TEventArgs> onEvent;
		readonly Action<WeakEventHandler<TOwner, TEventArgs, THandler>, object> onDetach;
		public WeakEventHandler(TOwner owner, Action<TOwner, object, TEventArgs> onEvent,
			Action<WeakEventHandler<TOwner, TEventArgs, THandler>, object> onDetach,
			Func<WeakEventHandler<TOwner, TEventArgs, THandler>, THandler> createHandler) {
			ownerReference = new WeakReference(owner);
			this.onEvent = onEvent;
			this.onDetach = onDetach;
			Handler = createHandler(this);
		}
		/// <summary>As above, with the detach action made from the handler (wh => source => unsubscribe).</summary>
		public WeakEventHandler(TOwner owner, Action<TOwner, object, TEventArgs> onEvent,
			Func<WeakEventHandler<TOwner, TEventArgs, THandler>, Action<object>> onDetach,
			Func<WeakEventHandler<TOwner, TEventArgs, THandler>, THandler> createHandler)
			: this(owner, onEvent, (wh, source) => onDetach(wh)(source), createHandler) { }
		public THandler Handler { get; }
		public void OnEvent(object sender, TEventArgs e) {
			TOwner owner = (TOwner)ownerReference.Target;
			if(owner != null) onEvent(owner, sender, e);
			else onDetach(this, sender);
		}
	}
}

namespace DevExpress.Xpf.Utils.Themes {
	/// <summary>A theme resource key named by a member of the key enumeration T; keys of one type and value are equal.</summary>
	public abstract class ThemeKeyExtensionBase<T> : ResourceKey {
		public T ResourceKey { get; set; }
		/// <summary>True for a key whose resource is the same in every theme.</summary>
		public bool IsThemeIndependent { get; set; }
		/// <summary>The theme the resource belongs to; empty for the default one.</summary>
		public string ThemeName { get; set; }
		/// <summary>A type of the assembly that holds the resource; the key type's own assembly when not set.</summary>
		public Type TypeInTargetAssembly { get; set; }
		public override System.Reflection.Assembly Assembly { get { return (TypeInTargetAssembly ?? typeof(T)).Assembly; } }
		public override object ProvideValue(IServiceProvider serviceProvider) { return this; }
		public override bool Equals(object obj) {
			ThemeKeyExtensionBase<T> other = obj as ThemeKeyExtensionBase<T>;
			return other != null && other.GetType() == GetType() && Equals(other.ResourceKey, ResourceKey) && other.ThemeName == ThemeName;
		}
		public override int GetHashCode() { return GetType().GetHashCode() ^ (ResourceKey == null ? 0 : ResourceKey.GetHashCode()); }
		public override string ToString() { return GetType().Name + "." + ResourceKey; }
	}
}

namespace DevExpress.Xpf.Core {
	/// <summary>A FrameworkContentElement that the controls' non-visual parts derive from.</summary>
	public class DXFrameworkContentElement : FrameworkContentElement { }
}

namespace DevExpress.Xpf.Core {
	/// <summary>A templated control that names its own type (its default style key is that type).</summary>
	public class Control<T> : System.Windows.Controls.Control where T : Control<T> {
		static Control() { DefaultStyleKeyProperty.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(typeof(T))); }
	}
}
