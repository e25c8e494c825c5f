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
		public void Lock() { lockCount++; }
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
