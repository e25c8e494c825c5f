using System;
using System.Collections;
using System.Windows;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// Binds a container child to its container data: as ItemDataBinder for the data itself, and the data's item
	/// list is handed to the child through setItemsSource, now and whenever it changes.
	/// </summary>
	public class ItemContainerDataBinder : ItemDataBinder {
		readonly Action<FrameworkElement, IList> setItemsSource;
		public ItemContainerDataBinder(FrameworkElement child, IItemsContainerData data, Action<FrameworkElement, IList> setItemsSource, bool setDataContext)
			: base(child, data, setDataContext) {
			this.setItemsSource = setItemsSource;
			data.ItemsSourceChanged += OnItemsSourceChanged;
			setItemsSource(child, data.ItemsSource);
		}
		void OnItemsSourceChanged(object sender, ValueChangedEventArgs<IList> e) {
			setItemsSource(child, e.NewValue);
		}
	}
}
