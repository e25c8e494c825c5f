/*
 * Settings objects that describe the resource and item combo box editors and copy their values
 * onto an editor instance. ItemComboBoxEditSettings holds a Scheduler and a read-only
 * ItemsCollection and passes both to an ItemComboBoxEdit in AssignToEditCore.
 * AppointmentResourceEditSettings adds ShowEmptyResource on top of that. Each override calls the
 * base first, so the shared values are copied before the derived ones, and returns early when the
 * editor is not of the matching type.
 */
using System.Windows;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Core.Native;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Editors;
using ComponentModel = System.ComponentModel;
using Linq = System.Linq.Expressions;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Editors {
	public class AppointmentResourceEditSettings : ItemComboBoxEditSettings {
		public static readonly DependencyProperty ShowEmptyResourceProperty =
			DependencyPropertyHelper.RegisterProperty<AppointmentResourceEditSettings, bool>("ShowEmptyResource", true);
		public bool ShowEmptyResource {
			get { return (bool)GetValue(ShowEmptyResourceProperty); }
			set { SetValue(ShowEmptyResourceProperty, value); }
		}
		/// <summary>
		/// Maps the editor type to this settings type, with a factory for each. It is called from
		/// this static constructor and from the editor's static constructor, so whichever type is
		/// initialized first does the registration.
		/// </summary>
		internal static void RegisterEditor() {
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(AppointmentResourceEdit), typeof(AppointmentResourceEditSettings), () => new AppointmentResourceEdit(), () => new AppointmentResourceEditSettings());
		}
		static AppointmentResourceEditSettings() {
			RegisterEditor();
		}
		protected override void AssignToEditCore(IBaseEdit edit) {
			base.AssignToEditCore(edit);
			var editor = edit as AppointmentResourceEdit;
			// Other editor types receive only the base item combo box settings.
			if (editor == null)
				return;
			SetValueFromSettings(ShowEmptyResourceProperty, () => editor.ShowEmptyResource = ShowEmptyResource);
		}
	}
	public abstract class ItemComboBoxEditSettings : ComboBoxEditSettings {
		public static readonly DependencyProperty SchedulerProperty;
		public static readonly DependencyProperty ItemsCollectionProperty;
		private static readonly DependencyPropertyKey ItemsCollectionPropertyKey;
		static ItemComboBoxEditSettings() {
			Mvvm.UI.Native.DependencyPropertyRegistrator<ItemComboBoxEditSettings>.New()
				.OverrideDefaultStyleKey()
				.Register(edit => edit.Scheduler, out SchedulerProperty, (SchedulerControl)null)
				.RegisterReadOnly(edit => edit.ItemsCollection, out ItemsCollectionPropertyKey, out ItemsCollectionProperty, null);
		}
		public SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			set { SetValue(SchedulerProperty, value); }
		}
		public ItemObservableCollection ItemsCollection {
			get { return (ItemObservableCollection)GetValue(ItemsCollectionProperty); }
			private set { SetValue(ItemsCollectionPropertyKey, value); }
		}
		protected ItemComboBoxEditSettings() {
			ComponentModel.DesignerProperties.GetIsInDesignMode(this);
		}
		protected override void AssignToEditCore(IBaseEdit edit) {
			base.AssignToEditCore(edit);
			var editor = edit as ItemComboBoxEdit;
			if(editor == null) return;
			SetValueFromSettings(SchedulerProperty, () => editor.Scheduler = Scheduler);
			// When this copy runs, it replaces the collection that the editor created for itself
			// in its constructor.
			SetValueFromSettings(ItemsCollectionProperty, () => editor.ItemsCollection = ItemsCollection);
		}
	}
}
