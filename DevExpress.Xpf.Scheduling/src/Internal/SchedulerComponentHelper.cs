/*
 * Keeps each scheduler component value tied to one owner. Before a value is stored, a null is kept
 * or replaced by a new instance, and a value owned elsewhere is swapped for an unattached clone or
 * rejected. After the change, the old value is detached and the new one attached.
 */
using System;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Internal {
	public static class SchedulerComponentHelper {
		/// <summary>
		/// SetCurrentValue writes the replacement without changing the property's value source, so
		/// bindings or local values set by the caller stay in place.
		/// </summary>
		public static void InitProperty<T>(ISchedulerComponentOwner owner, DependencyProperty property, T value, bool acceptNull) where T : class, ISchedulerComponent, new() {
			InitProperty(owner, value, acceptNull, x => ((DependencyObject)owner).SetCurrentValue(property, x));
		}
		public static void InitProperty<T>(ISchedulerComponentOwner owner, T value, bool acceptNull, Action<T> setValue) where T : class, ISchedulerComponent, new() {
			if(value == null && acceptNull)
				return;
			if(value == null) {
				setValue(Activator.CreateInstance<T>());
				return;
			}
			DependencyObject dependencyObject = value as DependencyObject;
			if(dependencyObject != null)
				dependencyObject.VerifyAccess();
			if(!value.IsAttached)
				return;
			if(value.Owner == owner)
				return;
			Freezable freezable = value as Freezable;
			if(freezable != null) {
				setValue(freezable.Clone() as T);
				return;
			}
			throw new InvalidOperationException();
		}
		/// <summary>
		/// Unlike InitProperty, only a SchedulerFreezableComponent is cloned here; any other
		/// component attached to another owner throws.
		/// </summary>
		public static T CoerceProperty<T>(this ISchedulerComponentOwner owner, T value, bool acceptNull) where T : class, ISchedulerComponent, new() {
			if(value == null)
				return acceptNull ? default(T) : Activator.CreateInstance<T>();
			DependencyObject dependencyObject = value as DependencyObject;
			if(dependencyObject != null)
				dependencyObject.VerifyAccess();
			if(!value.IsAttached)
				return value;
			if(value.Owner == owner)
				return value;
			SchedulerFreezableComponent c = value as SchedulerFreezableComponent;
			if(c != null)
				return c.Clone() as T;
			throw new InvalidOperationException();
		}
		public static void OnPropertyChanged<T>(this ISchedulerComponentOwner owner, T oldValue, T newValue) where T : class, ISchedulerComponent, new() {
			if(ReferenceEquals(oldValue, newValue))
				return;
			if(oldValue != null)
				oldValue.Detach();
			if(newValue != null)
				newValue.Attach(owner);
		}
	}
}
