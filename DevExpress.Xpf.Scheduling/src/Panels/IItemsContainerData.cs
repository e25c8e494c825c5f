/*
 * Item data that also carries its own item list and signals its replacement.
 */
using System.Collections;
using System.Collections.Generic;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainerData : IItemData {
		IList ItemsSource { get; }
		event Core.ValueChangedEventHandler<IList> ItemsSourceChanged;
	}
}
