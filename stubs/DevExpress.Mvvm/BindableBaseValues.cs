// Stand-in for DevExpress.Mvvm's BindableBase property store by caller name (outside code that no registry serves),
// written from 041's callers: GetValue/SetValue keyed by the calling property's name.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm {
	public abstract partial class BindableBase {
		readonly Dictionary<string, object> namedValues = new Dictionary<string, object>();
		protected T GetValue<T>([CallerMemberName] string propertyName = null) {
			return namedValues.TryGetValue(propertyName, out object value) ? (T)value : default(T);
		}
		protected bool SetValue<T>(T value, [CallerMemberName] string propertyName = null) {
			if(namedValues.TryGetValue(propertyName, out object old) && EqualityComparer<T>.Default.Equals((T)old, value)) return false;
			namedValues[propertyName] = value;
			RaisePropertyChanged(propertyName);
			return true;
		}
	}
}
