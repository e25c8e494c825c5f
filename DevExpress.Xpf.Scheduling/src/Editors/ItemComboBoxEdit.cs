/*
 * Abstract combo box base for scheduler item editors. Each subclass supplies its item collection
 * through CreateItemCollection, which the constructor calls once and stores in the read-only
 * ItemsCollection property. Setting Scheduler then pushes the new control into that collection.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using ComponentModel = System.ComponentModel;
using Linq = System.Linq.Expressions;
namespace DevExpress.Xpf.Scheduling.Editors {
	public abstract class ItemComboBoxEdit : ComboBoxEdit {
		public static readonly DependencyProperty SchedulerProperty;
		public static readonly DependencyProperty ItemsCollectionProperty;
		static ItemComboBoxEdit() {
			Mvvm.UI.Native.DependencyPropertyRegistrator<ItemComboBoxEdit>.New()
				.OverrideDefaultStyleKey()
				.Register(v => v.Scheduler, out SchedulerProperty, (SchedulerControl)null, (x, oldValue, newValue) => x.OnSchedulerChanged(oldValue, newValue))
				.RegisterReadOnly(v => v.ItemsCollection, out ItemsCollectionPropertyKey, out ItemsCollectionProperty, null);
		}
		private static readonly DependencyPropertyKey ItemsCollectionPropertyKey;
		protected abstract ItemObservableCollection CreateItemCollection();
		public SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			set { SetValue(SchedulerProperty, value); }
		}
		public ItemObservableCollection ItemsCollection {
			get { return (ItemObservableCollection)GetValue(ItemsCollectionProperty); }
			internal set { SetValue(ItemsCollectionPropertyKey, value); }
		}
		protected ItemComboBoxEdit() {
			// SetCurrentValue turns off text entry while still letting a style or binding set
			// IsTextEditable.
			SetCurrentValue(IsTextEditableProperty, false);
			// This virtual call runs the subclass override before the subclass constructor body,
			// so the override must not depend on subclass fields.
			ItemsCollection = CreateItemCollection();
		}
		void OnSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
			ItemsCollection.Scheduler = Scheduler;
		}
	}
}
