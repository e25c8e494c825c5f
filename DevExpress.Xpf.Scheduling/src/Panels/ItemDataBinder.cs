/*
 * Connects a panel child to its item data, keeping the child's content or data context equal to
 * the item's current Data as it changes, or keeping it empty when binding is turned off.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Panels {
	public class ItemDataBinder {
#pragma warning disable 1591
		protected readonly FrameworkElement child;
		protected readonly IItemData data;
		protected readonly bool childIsCP;
		protected readonly bool childIsCC;
		private readonly bool setDataContext;
#pragma warning restore
		public ItemDataBinder(FrameworkElement child, IItemData data, bool setDataContext) {
			this.child = child;
			this.data = data;
			this.childIsCP = this.child is ContentPresenter;
			this.childIsCC = this.child is ContentControl;
			this.setDataContext = setDataContext;
			// Subscribed for the binder's lifetime; every later Data change goes through
			// OnDataChanged.
			this.data.DataChanged += new ValueChangedEventHandler<object>(OnDataChanged);
			if (this.setDataContext)
				SetDataContext(this.data.Data);
			else
				child.DataContext = null;
		}
		protected virtual void OnDataChanged(object sender, ValueChangedEventArgs<object> e) {
			if (setDataContext)
				SetDataContext(e.NewValue);
		}
		private void SetDataContext(object dc) {
			// A ContentPresenter gets only Content, a ContentControl gets both DataContext and
			// Content, and any other element gets only DataContext.
			if (childIsCP) {
				((ContentPresenter)child).Content = dc;
			} else {
				if (childIsCC) {
					((ContentControl)child).DataContext = dc;
					((ContentControl)child).Content = dc;
				} else
					child.DataContext = dc;
			}
		}
#pragma warning disable 1591
		internal void Clear() {
			if (setDataContext)
				SetDataContext(null);
		}
#pragma warning restore
	}
}
