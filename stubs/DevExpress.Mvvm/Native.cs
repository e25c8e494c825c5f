// Stand-in for DevExpress.Mvvm.Native (outside code that no registry serves), written from 014's callers:
// observable collections and the dependency-property change notification contract.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Mvvm.Native {
	public interface INotifyDependencyPropertyChanged {
		event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
	}

	public class DXObservableCollection<T> : ObservableCollection<T> {
		/// <summary>capacity is a size hint only.</summary>
		public DXObservableCollection(int capacity) { }
		/// <summary>Raised before the collection is cleared, while it still holds its items.</summary>
		public event System.EventHandler BeforeClear;
		protected void RaiseBeforeClear() { BeforeClear?.Invoke(this, System.EventArgs.Empty); }
		protected override void ClearItems() {
			RaiseBeforeClear();
			base.ClearItems();
		}
		/// <summary>Runs action on every item; parallel lets the items be visited on several threads.</summary>
		public void ForEach(System.Action<T> action, bool parallel) {
			List<T> items = new List<T>(Items);
			if(parallel) System.Linq.ParallelEnumerable.ForAll(System.Linq.ParallelEnumerable.AsParallel(items), action);
			else items.ForEach(action);
		}
		public void InsertRange(int index, IEnumerable<T> items) {
			foreach(T item in new List<T>(items)) InsertItem(index++, item);
		}
		public void RemoveRange(int index, int count) {
			for(int i = 0; i < count; i++) RemoveItem(index);
		}
		public DXObservableCollection() { }
		public DXObservableCollection(IEnumerable<T> collection) : base(collection) { }
	}

	public class DXReadOnlyObservableCollection<T> : ReadOnlyObservableCollection<T> {
		public DXReadOnlyObservableCollection(ObservableCollection<T> list) : base(list) { }
		/// <summary>The change notification, public (the base class keeps it protected).</summary>
		public new event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged {
			add { base.CollectionChanged += value; }
			remove { base.CollectionChanged -= value; }
		}
	}
}

namespace DevExpress.Mvvm.Native {
	/// <summary>A freezable that makes copies of its own type and tells derived classes when it freezes.</summary>
	public abstract class FreezableBase : Freezable, System.ComponentModel.INotifyPropertyChanged {
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected void RaisePropertyChanged(string propertyName) {
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		/// <summary>Stores value and raises PropertyChanged when it differs from the stored one.</summary>
		protected bool SetProperty<T>(ref T storage, T value, string propertyName) {
			if(System.Collections.Generic.EqualityComparer<T>.Default.Equals(storage, value)) return false;
			WritePreamble();
			storage = value;
			WritePostscript();
			RaisePropertyChanged(propertyName);
			return true;
		}
		protected override Freezable CreateInstanceCore() { return (Freezable)System.Activator.CreateInstance(GetType()); }
		protected sealed override bool FreezeCore(bool isChecking) {
			if(!isChecking) FreezeCore();
			return base.FreezeCore(isChecking);
		}
		protected virtual void FreezeCore() { }
		public static void ThrowCannotModifyFrozenObject() {
			throw new System.InvalidOperationException("The object is frozen and cannot be changed.");
		}
	}

	public class FreezableCollectionBase<T> : FreezableCollection<T> where T : DependencyObject {
		protected override Freezable CreateInstanceCore() { return new FreezableCollectionBase<T>(); }
	}
}
