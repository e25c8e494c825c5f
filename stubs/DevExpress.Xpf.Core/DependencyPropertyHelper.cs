// Stand-in for DevExpress.Xpf's dependency property helper (DevExpress WPF, outside code that no registry serves),
// written from 014's callers: registration by name and type, and WPF's value-source query passed through.
using System.Windows;

namespace DevExpress.Xpf {
	public static class DependencyPropertyHelper {
		public static DependencyProperty RegisterProperty<TOwner, TProperty>(string name, TProperty defaultValue) {
			return DependencyProperty.Register(name, typeof(TProperty), typeof(TOwner), new PropertyMetadata(defaultValue));
		}
		public static ValueSource GetValueSource(DependencyObject d, DependencyProperty property) {
			return System.Windows.DependencyPropertyHelper.GetValueSource(d, property);
		}
	}
}
