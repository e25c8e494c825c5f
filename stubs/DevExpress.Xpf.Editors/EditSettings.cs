// Stand-in for the editors' settings model of DevExpress.Xpf.Editors (DevExpress WPF, outside code that no registry
// serves), written from 014's callers: a combo box editor on WPF's ComboBox with display and value members, an edit
// value, and settings objects that are registered per editor type and assign their locally set values to an editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors {
	/// <summary>An editor that settings can be assigned to.</summary>
	public interface IBaseEdit {
		BaseEditSettings Settings { get; }
	}
	/// <summary>How an editor looks (a plain drop-down, a checked list...).</summary>
	public class BaseEditStyleSettings : DependencyObject { }
	public class CheckedComboBoxStyleSettings : BaseEditStyleSettings { }

	public class ComboBoxEdit : ComboBox, IBaseEdit {
		public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable", typeof(bool), typeof(ComboBoxEdit),
			new PropertyMetadata(true, (d, e) => ((ComboBox)d).IsEditable = (bool)e.NewValue));
		public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(ComboBoxEdit),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register("StyleSettings", typeof(BaseEditStyleSettings), typeof(ComboBoxEdit));
		BaseEditSettings settings;
		public ComboBoxEdit() {
			StyleSettings = CreateStyleSettings();
			SelectionChanged += (s, e) => {
				EditValue = string.IsNullOrEmpty(SelectedValuePath) ? SelectedItem : SelectedValue;
				OnSelectedItemChanged(e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null, e.AddedItems.Count > 0 ? e.AddedItems[0] : null);
			};
		}
		public bool IsTextEditable { get { return (bool)GetValue(IsTextEditableProperty); } set { SetValue(IsTextEditableProperty, value); } }
		public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
		public BaseEditStyleSettings StyleSettings { get { return (BaseEditStyleSettings)GetValue(StyleSettingsProperty); } set { SetValue(StyleSettingsProperty, value); } }
		public string DisplayMember { get { return DisplayMemberPath; } set { DisplayMemberPath = value; } }
		public string ValueMember { get { return SelectedValuePath; } set { SelectedValuePath = value; } }
		/// <summary>The settings registered for this editor's type, assigned to it on first use.</summary>
		public BaseEditSettings Settings {
			get {
				if(settings == null) {
					settings = EditorSettingsProvider.Default.CreateEditorSettings(GetType());
					settings?.AssignToEdit(this);
				}
				return settings;
			}
		}
		protected virtual BaseEditStyleSettings CreateStyleSettings() { return new BaseEditStyleSettings(); }
		protected virtual void OnSelectedItemChanged(object oldValue, object newValue) { }
	}
}

namespace DevExpress.Xpf.Editors.Settings {
	public abstract class BaseEditSettings : DependencyObject {
		public void AssignToEdit(IBaseEdit edit) { AssignToEditCore(edit); }
		protected virtual void AssignToEditCore(IBaseEdit edit) { }
		/// <summary>Runs setValue when property was given a value on these settings.</summary>
		protected void SetValueFromSettings(DependencyProperty property, Action setValue) {
			if(ReadLocalValue(property) != DependencyProperty.UnsetValue) setValue();
		}
	}
	public abstract class LookUpEditSettingsBase : BaseEditSettings {
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LookUpEditSettingsBase));
		public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register("StyleSettings", typeof(BaseEditStyleSettings), typeof(LookUpEditSettingsBase));
		public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
		public BaseEditStyleSettings StyleSettings { get { return (BaseEditStyleSettings)GetValue(StyleSettingsProperty); } set { SetValue(StyleSettingsProperty, value); } }
		/// <summary>The settings' own items, listed when no ItemsSource is given.</summary>
		public IList Items { get; } = new List<object>();
		public string ValueMember { get; set; }
		/// <summary>The item whose value (its ValueMember, else the item itself) equals value.</summary>
		public object GetItemFromValue(object value) {
			foreach(object item in (ItemsSource ?? Items).Cast<object>()) {
				object itemValue = string.IsNullOrEmpty(ValueMember) || item == null ? item : TypeDescriptor.GetProperties(item)[ValueMember]?.GetValue(item);
				if(Equals(itemValue, value)) return item;
			}
			return null;
		}
		protected override void AssignToEditCore(IBaseEdit edit) {
			base.AssignToEditCore(edit);
			if(edit is ItemsControl control && control.ItemsSource == null && ItemsSource == null && Items.Count > 0)
				control.ItemsSource = Items;
		}
	}
	public class ComboBoxEditSettings : LookUpEditSettingsBase { }
}

namespace DevExpress.Xpf.Editors.Helpers {
	/// <summary>Which settings type (and how to make it and its editor) belongs to each editor type.</summary>
	public class EditorSettingsProvider {
		public static EditorSettingsProvider Default { get; } = new EditorSettingsProvider();
		readonly Dictionary<Type, Tuple<Type, Func<IBaseEdit>, Func<BaseEditSettings>>> editors = new Dictionary<Type, Tuple<Type, Func<IBaseEdit>, Func<BaseEditSettings>>>();
		public void RegisterUserEditor(Type editType, Type settingsType, Func<IBaseEdit> createEdit, Func<BaseEditSettings> createSettings) {
			lock(editors) editors[editType] = Tuple.Create(settingsType, createEdit, createSettings);
		}
		public BaseEditSettings CreateEditorSettings(Type editType) {
			Tuple<Type, Func<IBaseEdit>, Func<BaseEditSettings>> entry;
			lock(editors)
				if(!editors.TryGetValue(editType, out entry)) return null;
			return entry.Item3();
		}
	}
}
