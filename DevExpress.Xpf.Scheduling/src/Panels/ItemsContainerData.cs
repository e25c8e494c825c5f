using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// The data of one container: its item, and the item list read from it (getItemsSource), read again when the
	/// item changes or raises a change of the property that holds the list.
	/// </summary>
	public class ItemsContainerData : ItemData, IItemsContainerData {
		readonly Func<object, IList> getItemsSource;
		readonly string itemsSourcePropertyName;
		INotifyPropertyChanged listenedData;
		IList itemsSource;
		public ItemsContainerData(Func<object, IList> getItemsSource, string itemsSourcePropertyName) {
			this.getItemsSource = getItemsSource;
			this.itemsSourcePropertyName = itemsSourcePropertyName;
			DataChanged += (s, e) => {
				if(listenedData != null) listenedData.PropertyChanged -= OnDataPropertyChanged;
				listenedData = e.NewValue as INotifyPropertyChanged;
				if(listenedData != null) listenedData.PropertyChanged += OnDataPropertyChanged;
				UpdateItemsSource();
			};
		}
		public IList ItemsSource { get { return itemsSource; } }
		public event ValueChangedEventHandler<IList> ItemsSourceChanged;
		void OnDataPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == itemsSourcePropertyName)
				UpdateItemsSource();
		}
		void UpdateItemsSource() {
			IList oldValue = itemsSource;
			itemsSource = Data == null ? null : getItemsSource(Data);
			if(oldValue != itemsSource)
				ItemsSourceChanged?.Invoke(this, new ValueChangedEventArgs<IList>(oldValue, itemsSource));
		}
		protected override void Clear() {
			if(listenedData != null) listenedData.PropertyChanged -= OnDataPropertyChanged;
			listenedData = null;
			base.Clear();
			UpdateItemsSource();
		}
	}
}
