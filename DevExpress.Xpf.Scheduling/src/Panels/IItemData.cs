/*
 * Item data tied to a source by a settable index, with first and last flags. It raises
 * DataChanged, SourceIndexChanged and property-change notices. It takes an ItemDataBinder and can
 * be invalidated against a source, cleared, or told its source changed.
 */
using DevExpress.Xpf.Core;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemData : INotifyPropertyChanged {
		int SourceIndex { get; set; }
		bool IsFirstIndex { get; }
		bool IsLastIndex { get; }
		object Data { get; }
		event ValueChangedEventHandler<object> DataChanged;
		event ValueChangedEventHandler<int> SourceIndexChanged;
		void SetDataBinder(ItemDataBinder binder);
		void SourceChanged();
		void Invalidate(IEnumerable source);
		void Clear();
	}
}
