// Stand-in for DevExpress.Mvvm's data binder (DevExpress WPF, outside code that no registry serves), written from
// 014's callers: binds members of a target object to property paths of a source object without WPF bindings.
// Source changes reach the target through INotifyPropertyChanged or INotifyDependencyPropertyChanged at every
// level of the path; target changes reach the source through UpdateSource, or through the target's own change
// notifications.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace DevExpress.Mvvm.Native {
	public interface IDataBinder<T> : IDisposable {
		/// <summary>
		/// Sets the target from the source member chain props whenever a member along it changes: through setter, or,
		/// without one, into the target member named path. A chain that can't be resolved gives fallbackValue.
		/// bindFirst sets the target at once; otherwise the first change (or RestoreTargetUpdates) does.
		/// </summary>
		IDataBinder<T> BindOneWay(string path, string[] props, Action<T, object> setter = null, object fallbackValue = null, bool bindFirst = false);
		/// <summary>As BindOneWay for the one source member prop, with its value as TValue; notifyInitial sets the target at once.</summary>
		IDataBinder<T> BindOneWay<TValue>(string prop, Action<T, TValue> setter, bool notifyInitial = false);
		/// <summary>As BindOneWay; UpdateSource(path) or a change of the target member path writes
		/// getter(target, type of the source member) back to the source chain.</summary>
		IDataBinder<T> BindTwoWay(string path, string[] props, Func<T, Type, object> getter, Action<T, object> setter, object fallbackValue = null, bool bindFirst = false);
		void SuppressTargetUpdates();
		void RestoreTargetUpdates();
		void UpdateSource(string path);
	}

	public static class DataBinder {
		/// <summary>weakTarget/weakSource hold that end by a weak reference, so a binder does not keep it alive; once
		/// it is collected the binder detaches itself.</summary>
		public static IDataBinder<T> New<T>(T target, object source, bool weakTarget = false, bool weakSource = false) where T : class {
			return new DataBinder<T>(target, source, weakTarget, weakSource);
		}
		public static string[] SplitPath(string path) {
			return string.IsNullOrEmpty(path) ? new string[0] : path.Split('.');
		}
		internal static object GetMember(object obj, string name, out Type type) {
			PropertyDescriptor property = obj == null ? null : TypeDescriptor.GetProperties(obj)[name];
			type = property?.PropertyType;
			return property == null ? DependencyProperty.UnsetValue : property.GetValue(obj);
		}
		internal static void SetMember(object obj, string name, object value) {
			PropertyDescriptor property = obj == null ? null : TypeDescriptor.GetProperties(obj)[name];
			if(property != null && !property.IsReadOnly)
				property.SetValue(obj, value);
		}
	}

	class DataBinder<T> : IDataBinder<T> where T : class {
		class Binding {
			public string TargetProperty;
			public string[] Path;
			public Action<T, object> SetTarget;
			public Func<T, Type, object> GetTarget;
			public object FallbackValue;
			public object LastValue = DependencyProperty.UnsetValue;
			public readonly List<object> Listened = new List<object>();
		}
		readonly object target;
		readonly object source;
		readonly List<Binding> bindings = new List<Binding>();
		int suppressCount;
		bool updatingSource, updatingTarget, disposed;

		public DataBinder(T target, object source, bool weakTarget, bool weakSource) {
			this.target = weakTarget ? new WeakReference(target) : (object)target;
			this.source = weakSource ? new WeakReference(source) : source;
			if(target is INotifyPropertyChanged npc)
				npc.PropertyChanged += OnTargetPropertyChanged;
			if(target is INotifyDependencyPropertyChanged ndpc)
				ndpc.DependencyPropertyChanged += OnTargetDependencyPropertyChanged;
		}
		T Target { get { return target is WeakReference w ? (T)w.Target : (T)target; } }
		object Source { get { return source is WeakReference w ? w.Target : source; } }

		public IDataBinder<T> BindOneWay(string path, string[] props, Action<T, object> setter = null, object fallbackValue = null, bool bindFirst = false) {
			if(setter == null && path != null)
				setter = (x, v) => DataBinder.SetMember(x, path, v);
			return Add(new Binding { TargetProperty = path, Path = props ?? new string[0], SetTarget = setter ?? ((x, v) => { }), FallbackValue = fallbackValue }, bindFirst);
		}
		public IDataBinder<T> BindOneWay<TValue>(string prop, Action<T, TValue> setter, bool notifyInitial = false) {
			return BindOneWay(null, new[] { prop }, (x, v) => setter(x, v is TValue value ? value : default(TValue)), null, notifyInitial);
		}
		public IDataBinder<T> BindTwoWay(string path, string[] props, Func<T, Type, object> getter, Action<T, object> setter, object fallbackValue = null, bool bindFirst = false) {
			return Add(new Binding { TargetProperty = path, Path = props ?? new string[0], GetTarget = getter, SetTarget = setter, FallbackValue = fallbackValue }, bindFirst);
		}
		IDataBinder<T> Add(Binding binding, bool bindFirst) {
			bindings.Add(binding);
			UpdateTarget(binding, bindFirst);
			return this;
		}
		public void SuppressTargetUpdates() { suppressCount++; }
		public void RestoreTargetUpdates() {
			if(suppressCount > 0 && --suppressCount == 0)
				foreach(Binding binding in bindings.ToArray()) {
					binding.LastValue = DependencyProperty.UnsetValue;
					UpdateTarget(binding);
				}
		}
		public void UpdateSource(string path) {
			T t = Target;
			if(t == null || disposed || updatingTarget) return;
			foreach(Binding binding in bindings.Where(x => x.GetTarget != null && x.TargetProperty == path).ToArray()) {
				object owner = Source;
				for(int i = 0; i < binding.Path.Length - 1 && owner != null; i++)
					owner = DataBinder.GetMember(owner, binding.Path[i], out _);
				if(owner == null || binding.Path.Length == 0 || owner == DependencyProperty.UnsetValue) continue;
				DataBinder.GetMember(owner, binding.Path[binding.Path.Length - 1], out Type type);
				object value = binding.GetTarget(t, type ?? typeof(object));
				updatingSource = true;
				try {
					DataBinder.SetMember(owner, binding.Path[binding.Path.Length - 1], value);
				} finally { updatingSource = false; }
				binding.LastValue = DependencyProperty.UnsetValue;
			}
		}
		void UpdateTarget(Binding binding, bool setTarget = true) {
			Unlisten(binding);
			object value = Source;
			if(value == null && source is WeakReference) {
				Detach();
				return;
			}
			foreach(string member in binding.Path) {
				if(value == null) {
					value = DependencyProperty.UnsetValue;
					break;
				}
				Listen(binding, value);
				value = DataBinder.GetMember(value, member, out _);
				if(value == DependencyProperty.UnsetValue) break;
			}
			if(value == DependencyProperty.UnsetValue || (value == null && binding.Path.Length > 0 && binding.FallbackValue != null))
				value = binding.FallbackValue;
			T t = Target;
			if(t == null) {
				Detach();
				return;
			}
			if(!setTarget) {
				binding.LastValue = value;
				return;
			}
			if(suppressCount > 0 || updatingSource) return;
			if(Equals(value, binding.LastValue)) return;
			binding.LastValue = value;
			updatingTarget = true;
			try {
				binding.SetTarget(t, value);
			} finally { updatingTarget = false; }
		}
		void Listen(Binding binding, object obj) {
			if(obj is INotifyPropertyChanged npc)
				npc.PropertyChanged += OnSourcePropertyChanged;
			if(obj is INotifyDependencyPropertyChanged ndpc)
				ndpc.DependencyPropertyChanged += OnSourceDependencyPropertyChanged;
			binding.Listened.Add(obj);
		}
		void Unlisten(Binding binding) {
			foreach(object obj in binding.Listened) {
				if(obj is INotifyPropertyChanged npc)
					npc.PropertyChanged -= OnSourcePropertyChanged;
				if(obj is INotifyDependencyPropertyChanged ndpc)
					ndpc.DependencyPropertyChanged -= OnSourceDependencyPropertyChanged;
			}
			binding.Listened.Clear();
		}
		void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e) { OnSourceChanged(sender, e.PropertyName); }
		void OnSourceDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) { OnSourceChanged(sender, e.Property.Name); }
		void OnSourceChanged(object sender, string member) {
			if(disposed) return;
			foreach(Binding binding in bindings.ToArray()) {
				int level = binding.Listened.IndexOf(sender);
				if(level >= 0 && (string.IsNullOrEmpty(member) || binding.Path[level] == member))
					UpdateTarget(binding);
			}
		}
		void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e) { UpdateSource(e.PropertyName); }
		void OnTargetDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) { UpdateSource(e.Property.Name); }
		void Detach() {
			if(disposed) return;
			disposed = true;
			foreach(Binding binding in bindings)
				Unlisten(binding);
			object t = target is WeakReference w ? w.Target : target;
			if(t is INotifyPropertyChanged npc)
				npc.PropertyChanged -= OnTargetPropertyChanged;
			if(t is INotifyDependencyPropertyChanged ndpc)
				ndpc.DependencyPropertyChanged -= OnTargetDependencyPropertyChanged;
		}
		public void Dispose() {
			Detach();
			bindings.Clear();
		}
	}
}
