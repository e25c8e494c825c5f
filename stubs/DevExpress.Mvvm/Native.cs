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
		public DXObservableCollection() { }
		public DXObservableCollection(IEnumerable<T> collection) : base(collection) { }
	}

	public class DXReadOnlyObservableCollection<T> : ReadOnlyObservableCollection<T> {
		public DXReadOnlyObservableCollection(ObservableCollection<T> list) : base(list) { }
	}
}
