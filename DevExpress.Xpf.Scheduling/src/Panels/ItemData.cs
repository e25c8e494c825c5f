/*
 * Binds a reusable item container to one entry of a list source by index: a caller sets
 * SourceIndex through IItemData, then calls Invalidate with the list. Invalidate raises
 * SourceIndexChanged, refreshes Data when the index or source changed, and updates the first and
 * last flags. The container holds this object in the attached ItemData property, and Clear returns
 * it to the unbound state so it can be reused.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Panels {
	public class ItemData : IItemData, INotifyPropertyChanged {
		public static readonly DependencyProperty ItemDataProperty;
		public static IItemData GetItemData(FrameworkElement obj) {
			return (IItemData)obj.GetValue(ItemDataProperty);
		}
		public static void SetItemData(FrameworkElement obj, IItemData value) {
			obj.SetValue(ItemDataProperty, value);
		}
		static ItemData() {
			DependencyPropertyRegistrator<ItemData>.New()
				.RegisterAttached((FrameworkElement x) => GetItemData(x), out ItemDataProperty, default(IItemData));
		}
		public ItemData() {
			// An index of -1 means no item, and Invalidate then resolves Data to null.
			SourceIndex = -1;
		}
		public int SourceIndex { get; private set; }
		public bool IsFirstIndex {
			get { return isFirstIndex; }
			private set {
				SetPropertyHelper.Set(ref isFirstIndex, value, () => {
					RaisePropertyChanged("IsFirstIndex");
				});
			}
		}
		public bool IsLastIndex {
			get { return isLastIndex; }
			private set {
				SetPropertyHelper.Set(ref isLastIndex, value, () => {
					RaisePropertyChanged("IsLastIndex");
				});
			}
		}
		public object Data { get; private set; }
		public event PropertyChangedEventHandler PropertyChanged;
		public event ValueChangedEventHandler<object> DataChanged;
		public event ValueChangedEventHandler<int> SourceIndexChanged;
		/// <summary>
		/// Resets fields directly, so no change events fire; oldSourceIndex also goes to -1, so a
		/// later Invalidate at index -1 raises no index change.
		/// </summary>
		protected virtual void Clear() {
			Data = null;
			oldSourceIndex = SourceIndex = -1;
			isFirstIndex = false;
			isLastIndex = false;
			if(dataBinder != null)
				dataBinder.Clear();
			dataBinder = null;
		}
		protected void RaisePropertyChanged(string propName) {
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}
		private void RaiseDataChanged(object oldValue, object newValue) {
			// Only when the new item supports data virtualization is the old one hidden and the
			// new one shown and invalidated, all before listeners are notified.
			if(newValue is ISupportDataVirtualization) {
				MayBe.Do(oldValue as ISupportDataVirtualization, x => x.IsVisible = false);
				var supportDataVirtualization = newValue as ISupportDataVirtualization;
				supportDataVirtualization.IsVisible = true;
				supportDataVirtualization.Invalidate();
			}
			if(DataChanged != null)
				DataChanged(this, new ValueChangedEventArgs<object>(oldValue, newValue));
			RaisePropertyChanged("Data");
		}
		private void RaiseSourceIndexChanged(int oldValue, int newValue) {
			if(SourceIndexChanged != null)
				SourceIndexChanged(this, new ValueChangedEventArgs<int>(oldValue, newValue));
			RaisePropertyChanged("SourceIndex");
		}
		int IItemData.SourceIndex {
			get { return SourceIndex; }
			set { SourceIndex = value; }
		}
		object IItemData.Data {
			get { return Data; }
		}
		void IItemData.SourceChanged() {
			sourceChanged = true;
		}
		bool sourceChanged;
		bool isFirstIndex;
		bool isLastIndex;
		int oldSourceIndex = -1;
		/// <summary>
		/// The source must be an IList or null, and SourceIndex must be -1 or a valid index
		/// whenever it or the source has changed. If the resolved item equals Data, the method
		/// returns before the first and last flags are updated. Example: with count 5 and index 4,
		/// IsLastIndex is true; an empty or null list with index -1 also gives true, because -1
		/// equals 0 - 1.
		/// </summary>
		void IItemData.Invalidate(System.Collections.IEnumerable source) {
			var list = (IList)source;
			bool indexChanged = false;
			if(oldSourceIndex != SourceIndex) {
				RaiseSourceIndexChanged(oldSourceIndex, SourceIndex);
				oldSourceIndex = SourceIndex;
				indexChanged = true;
			}
			if(indexChanged || sourceChanged) {
				var oldData = Data;
				var newData = SourceIndex == -1 ? null : list[SourceIndex];
				if(Object.Equals(oldData, newData)) return;
				Data = newData;
				RaiseDataChanged(oldData, newData);
			}
			var sourceCount = list == null ? 0 : list.Count;
			IsFirstIndex = SourceIndex == 0;
			IsLastIndex = SourceIndex == sourceCount - 1;
		}
		void IItemData.Clear() {
			Clear();
		}
		ItemDataBinder dataBinder;
		void IItemData.SetDataBinder(ItemDataBinder binder) {
			dataBinder = binder;
		}
	}
}
