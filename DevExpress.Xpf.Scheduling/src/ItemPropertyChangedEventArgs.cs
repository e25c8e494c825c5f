/*
 * Reports that one property of a source object container of the given item type changed, and names
 * that property. The constructor stores all three values without checks.
 */
using System;
namespace DevExpress.Xpf.Scheduling {
	public class ItemPropertyChangedEventArgs : EventArgs {
		SourceObjectContainer item;
		string propertyName;
		ItemType itemType;
		public ItemPropertyChangedEventArgs(ItemType itemType, SourceObjectContainer item, string propertyName) {
			this.itemType = itemType;
			this.item = item;
			this.propertyName = propertyName;
		}
		public ItemType ItemType { get { return itemType; } }
		public SourceObjectContainer Item { get { return item; } }
		public string PropertyName { get { return propertyName; } }
	}
}
