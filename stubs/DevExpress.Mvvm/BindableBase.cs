// Stand-in for DevExpress.Mvvm's BindableBase and DelegateCommand (outside code that no registry serves), written
// from 014's callers: property change notification, a property store for expression-named properties, commands.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DevExpress.Mvvm {
	public abstract partial class BindableBase : INotifyPropertyChanged {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public event PropertyChangedEventHandler PropertyChanged;

		public static string GetPropertyName<T>(Expression<Func<T>> expression) {
			MemberExpression member = expression.Body as MemberExpression
				?? (expression.Body as UnaryExpression)?.Operand as MemberExpression;
			if(member == null) throw new ArgumentException("The expression does not name a property.", nameof(expression));
			return member.Member.Name;
		}
		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		protected void RaisePropertyChanged<T>(Expression<Func<T>> expression) {
			RaisePropertyChanged(GetPropertyName(expression));
		}
		protected T GetProperty<T>(Expression<Func<T>> expression) {
			object value;
			return values.TryGetValue(GetPropertyName(expression), out value) ? (T)value : default(T);
		}
		protected bool SetProperty<T>(Expression<Func<T>> expression, T value) {
			return SetProperty(expression, value, (Action)null);
		}
		protected bool SetProperty<T>(Expression<Func<T>> expression, T value, Action changedCallback) {
			string name = GetPropertyName(expression);
			object old;
			if(values.TryGetValue(name, out old) && EqualityComparer<T>.Default.Equals((T)old, value)) return false;
			values[name] = value;
			RaisePropertyChanged(name);
			changedCallback?.Invoke();
			return true;
		}
		protected bool SetProperty<T>(ref T storage, T value, string propertyName) {
			return SetProperty(ref storage, value, propertyName, null);
		}
		/// <summary>The stored value of the calling property.</summary>
		protected T GetValue<T>([CallerMemberName] string propertyName = null) {
			object value;
			return values.TryGetValue(propertyName, out value) ? (T)value : default(T);
		}
		/// <summary>Stores the calling property's value and raises PropertyChanged when it changed.</summary>
		protected bool SetValue<T>(T value, [CallerMemberName] string propertyName = null) {
			object old;
			if(values.TryGetValue(propertyName, out old) && EqualityComparer<T>.Default.Equals((T)old, value)) return false;
			values[propertyName] = value;
			RaisePropertyChanged(propertyName);
			return true;
		}
		protected bool SetProperty<T>(ref T storage, T value, string propertyName, Action changedCallback) {
			if(EqualityComparer<T>.Default.Equals(storage, value)) return false;
			storage = value;
			RaisePropertyChanged(propertyName);
			changedCallback?.Invoke();
			return true;
		}
		protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression) {
			return SetProperty(ref storage, value, GetPropertyName(expression), null);
		}
		protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression, Action changedCallback) {
			return SetProperty(ref storage, value, GetPropertyName(expression), changedCallback);
		}
	}

	public class DelegateCommand<T> : ICommand {
		readonly Action<T> execute;
		readonly Func<T, bool> canExecute;
		public DelegateCommand(Action<T> execute) : this(execute, null) { }
		readonly bool useCommandManager = true;
		EventHandler canExecuteChanged;
		public DelegateCommand(Action<T> execute, Func<T, bool> canExecute) {
			this.execute = execute;
			this.canExecute = canExecute;
		}
		/// <summary>useCommandManager false: CanExecuteChanged is raised only by RaiseCanExecuteChanged.</summary>
		public DelegateCommand(Action<T> execute, Func<T, bool> canExecute, bool? useCommandManager) : this(execute, canExecute) {
			this.useCommandManager = useCommandManager ?? true;
		}
		public event EventHandler CanExecuteChanged {
			add { if(useCommandManager) CommandManager.RequerySuggested += value; else canExecuteChanged += value; }
			remove { if(useCommandManager) CommandManager.RequerySuggested -= value; else canExecuteChanged -= value; }
		}
		public bool CanExecute(T parameter) { return canExecute == null || canExecute(parameter); }
		public void Execute(T parameter) { if(CanExecute(parameter)) execute(parameter); }
		/// <summary>
		/// A parameter not already of type T becomes default(T) here for both calls; DevExpress
		/// first tries to convert it to T, and its Execute throws when that fails.
		/// </summary>
		bool ICommand.CanExecute(object parameter) { return CanExecute(parameter is T ? (T)parameter : default(T)); }
		void ICommand.Execute(object parameter) { Execute(parameter is T ? (T)parameter : default(T)); }
		public void RaiseCanExecuteChanged() {
			if(useCommandManager) CommandManager.InvalidateRequerySuggested();
			else canExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	public class DelegateCommand : DelegateCommand<object> {
		public DelegateCommand(Action execute) : this(execute, null) { }
		public DelegateCommand(Action execute, Func<bool> canExecute)
			: base(x => execute(), canExecute == null ? (Func<object, bool>)null : x => canExecute()) { }
		public DelegateCommand(Action execute, bool useCommandManager) : this(execute, null, useCommandManager) { }
		public DelegateCommand(Action execute, Func<bool> canExecute, bool? useCommandManager)
			: base(x => execute(), canExecute == null ? (Func<object, bool>)null : x => canExecute(), useCommandManager) { }
		public bool CanExecute() { return CanExecute(null); }
		public void Execute() { Execute(null); }
	}
}
