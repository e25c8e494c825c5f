/*
 * A scheduler combo box editor whose items come from an
 * AppointmentResourceItemObservableCollection, with a ShowEmptyResource flag, true by default,
 * that is pushed into that collection each time it changes. The static constructor also registers
 * this editor with its settings class, so the editor settings provider knows the pair.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using System.Linq.Expressions;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
namespace DevExpress.Xpf.Scheduling.Editors {
	[DXToolboxBrowsable, ToolboxTabName(AssemblyInfo.SRCategorySchedulingXpf)]
	public class AppointmentResourceEdit : ItemComboBoxEdit {
		public static readonly DependencyProperty ShowEmptyResourceProperty;
		static AppointmentResourceEdit() {
			Mvvm.UI.Native.DependencyPropertyRegistrator<AppointmentResourceEdit>.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.ShowEmptyResource, out ShowEmptyResourceProperty, true,
				(x, oldValue, newValue) => x.OnShowEmptyResourceChanged(oldValue, newValue));
			AppointmentResourceEditSettings.RegisterEditor();
	}
		public bool ShowEmptyResource {
			get { return (bool)GetValue(ShowEmptyResourceProperty); }
			set { SetValue(ShowEmptyResourceProperty, value); }
		}
		/// <summary>
		/// Only the resource-specific collection has this flag; if ItemsCollection holds any other
		/// type, or null, the change is ignored.
		/// </summary>
		private void OnShowEmptyResourceChanged(bool oldValue, bool newValue) {
			var collection = ItemsCollection as AppointmentResourceItemObservableCollection;
			if (collection != null)
				collection.ShowEmptyResource = ShowEmptyResource;
		}
		protected override ItemObservableCollection CreateItemCollection() {
			return new AppointmentResourceItemObservableCollection();
		}
	}
}
