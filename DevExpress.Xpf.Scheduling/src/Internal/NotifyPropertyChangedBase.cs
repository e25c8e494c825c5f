/*
 * Sets a property value only when it differs from the stored one by object.Equals, and returns
 * whether the value changed; setting 5 over 5, or null over null, returns false and runs nothing.
 * The static helper only stores the value and runs optional callbacks. The base class also raises
 * PropertyChanging before the store and PropertyChanged after it. Its event args carry the
 * incoming value on PropertyChanging and the previous value on PropertyChanged. When both
 * callbacks and events are used, the order is onChanging, PropertyChanging, store, onChanged,
 * PropertyChanged.
 */
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Internal {
	public static class NotifyPropertyChangedHelper {
		public static bool SetProperty<T>(System.Func<T> getStorageValue, System.Action<T> setStorageValue, T value, System.Action onChanged = null) {
			// A null getter skips the equality check, so the setter always runs and the call
			// returns true; setStorageValue is invoked unconditionally, so it must not be null.
			if (getStorageValue != null && object.Equals(getStorageValue(), value))
				return false;
			setStorageValue(value);
			if (onChanged != null)
				onChanged();
			return true;
		}
		public static bool SetProperty<T>(ref T storage, T value, System.Action onChanged = null) {
			if (object.Equals(storage, value))
				return false;
			storage = value;
			if (onChanged != null)
				onChanged();
			return true;
		}
		/// <summary>
		/// oldValue is captured before the store, so onChanging sees the incoming value and
		/// onChanged sees the value being replaced.
		/// </summary>
		public static bool SetProperty<T>(ref T storage, T value, System.Action<T> onChanging, System.Action<T> onChanged) {
			if (object.Equals(storage, value))
				return false;
			T oldValue = storage;
			if (onChanging != null)
				onChanging(value);
			storage = value;
			if (onChanged != null)
				onChanged(oldValue);
			return true;
		}
	}
	public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged, INotifyPropertyChanging {
		/// <summary>
		/// Handlers can cast the PropertyChanged args to this type to read the replaced value; the
		/// PropertyChanging counterpart below carries the incoming value instead.
		/// </summary>
		internal class PropertyChangedEventArgsEx : PropertyChangedEventArgs {
			public PropertyChangedEventArgsEx(string propName, object oldValue)
			: base(propName) {
				OldValue = oldValue;
			}
			public object OldValue { get; private set; }
		}
		internal class PropertyChangingEventArgsEx : PropertyChangingEventArgs {
			public PropertyChangingEventArgsEx(string propName, object newValue)
			: base(propName) {
				NewValue = newValue;
			}
			public object NewValue { get; private set; }
		}
		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;
		protected bool SetProperty<T>(ref T storage, T value, string propName, System.Action onChanged = null) {
			if (object.Equals(storage, value))
				return false;
			// While PropertyChanging is raised, storage still holds the old value, so handlers can
			// read both the current and the incoming value.
			T oldValue = storage;
			RaisePropertyChanging(propName, value);
			storage = value;
			if (onChanged != null)
				onChanged();
			RaisePropertyChanged(propName, oldValue);
			return true;
		}
		protected bool SetProperty<T>(ref T storage, T value, System.Linq.Expressions.Expression<System.Func<T>> property, System.Action onChanged = null) {
			// The name comes from the lambda's member, so () => Caption yields "Caption"; a body
			// that is not a member access makes the cast throw InvalidCastException.
			return SetProperty(ref storage, value, ((System.Linq.Expressions.MemberExpression)property.Body).Member.Name, onChanged);
		}
		protected bool SetProperty<T>(ref T storage, T value, System.Linq.Expressions.Expression<System.Func<T>> property, System.Action<T> onChanging, System.Action<T> onChanged) {
			return SetProperty(ref storage, value, ((System.Linq.Expressions.MemberExpression)property.Body).Member.Name, onChanging, onChanged);
		}
		protected bool SetProperty<T>(ref T storage, T value, string propName, System.Action<T> onChanging, System.Action<T> onChanged) {
			if (object.Equals(storage, value))
				return false;
			T oldValue = storage;
			if (onChanging != null)
				onChanging(value);
			RaisePropertyChanging(propName, value);
			storage = value;
			if (onChanged != null)
				onChanged(oldValue);
			RaisePropertyChanged(propName, oldValue);
			return true;
		}
		protected void RaisePropertyChanged(string propertyName, object oldValue) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgsEx(propertyName, oldValue));
		}
		protected void RaisePropertyChanging(string propertyName, object newValue) {
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgsEx(propertyName, newValue));
		}
	}
}
