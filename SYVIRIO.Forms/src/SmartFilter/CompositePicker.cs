/*
 * Shows one row of a combined filter: an action combo, a combo of saved filter groups and a delete
 * button. The constructor that takes filter groups fills both combos, selects the first group and
 * sets the action to filter again. CompositeType maps between the action combo's index and the
 * enum. FilterName and SelectFilterByName read and set the chosen group by name. Delete asks the
 * CompositePickerGroup two levels up to remove this row, and changing the action relabels the
 * filter combo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;

using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms.SmartFilter
{
	using Properties = SYVIRIO.Forms.Properties.Resources;

	/// <summary>
	/// One step of a combined update selection: an action (add, remove or filter again) applied to
	/// the updates a chosen saved filter selects.
	/// </summary>
	public sealed class CompositePicker : STUserControl
	{
		private System.ComponentModel.IContainer components;
		private STLayoutControl lcCompositePicker;
		private STLayoutControlGroup layoutGroupCompositePicker;
		private STComboBox comboIncludeExclude;
		private DevExpress.XtraLayout.LayoutControlItem lcComboIncludeExclude;
		private STSimpleButton btnDelete;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnDelete;
		private STComboBox comboSmartFilters;
		private DevExpress.XtraLayout.LayoutControlItem lcComboSmartFilters;

		public CompositePicker()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only this constructor fills the combos; after the parameterless one the action combo has
		/// no items, so reading CompositeType throws.
		/// </summary>
		public CompositePicker(IList<SmartFilterGroup> smartFilters) : this()
		{
			FillFiltersCombo(smartFilters);
			FillActionsCombo();
		}

		public CompositeType CompositeType
		{
			get
			{
				// The combo's item order matches the enum order, so the selected index is read as
				// the enum value; -1 (no selection) is not defined and throws.
				if(Enum.IsDefined(typeof(CompositeType), comboIncludeExclude.SelectedIndex))
					return (CompositeType)comboIncludeExclude.SelectedIndex;
				throw new InvalidOperationException(Properties.BadSelectionOfCompositeType);
			}
			set
			{
				// An undefined value throws rather than selecting an index that has no item.
				if(Enum.IsDefined(typeof(CompositeType), value))
					comboIncludeExclude.SelectedIndex = (int)value;
				else
					throw new InvalidOperationException(Properties.BadValueOfCompositeType);
			}
		}

		/// <summary>
		/// Requires a selected group: with no selection the cast gives null and reading Name
		/// throws.
		/// </summary>
		public string FilterName => ((SmartFilterGroup)comboSmartFilters.SelectedItem).Name;

		public void SelectFilterByName(string smartFilterName)
		{
			// Items that are not groups are skipped, and the first matching name wins.
			for(var i = 0; i < comboSmartFilters.Items.Count; i++)
			{
				// Names match case-insensitively under the current culture; if none matches, the
				// selection is left unchanged.
				if(!(comboSmartFilters.Items[i] is SmartFilterGroup smartFilter) || !string.Equals(smartFilter.Name, smartFilterName, StringComparison.CurrentCultureIgnoreCase))
					continue;
				comboSmartFilters.SelectedIndex = i;
				break;
			}
		}

		protected override void SetResources()
		{
			btnDelete.SetImage(SvgImages.Delete);
		}

		private void DeleteClick(object sender, EventArgs e)
		{
			// The picker expects to sit inside a container whose parent is the
			// CompositePickerGroup; any other placement throws.
			if(!(Parent?.Parent is CompositePickerGroup compositePickerGroup))
				throw new InvalidOperationException(Properties.CompositePickerParentType);
			compositePickerGroup.RemoveCompositePicker(this);
		}

		private void FillActionsCombo()
		{
			// Stays -1 if the enum has no Filter member, which leaves the action combo with no
			// selection.
			var selectedIndex = -1;
			// Items are added in enum declaration order so that each item's index equals its enum
			// value, which the CompositeType property relies on.
			foreach(CompositeType type in Enum.GetValues(typeof(CompositeType)).Cast<CompositeType>().Distinct())
			{
				switch(type)
				{
					case CompositeType.Add:
						comboIncludeExclude.Items.Add(Properties.CompositeActionAdd);
						break;
					case CompositeType.Remove:
						comboIncludeExclude.Items.Add(Properties.CompositeActionRemove);
						break;
					case CompositeType.Filter:
						// Filter again is the default action.
						selectedIndex = comboIncludeExclude.Items.Add(Properties.CompositeActionFilterAgain);
						break;
				}
			}

			comboIncludeExclude.SelectedIndex = selectedIndex;
		}

		/// <summary>
		/// Clearing first makes each call replace the list rather than append to it.
		/// </summary>
		private void FillFiltersCombo(IEnumerable<SmartFilterGroup> smartFilters)
		{
			comboSmartFilters.Items.Clear();
			// The items come from one materialised copy, but First() enumerates the source
			// sequence a second time.
			comboSmartFilters.Items.AddRange(smartFilters.ToList());
			// The list must not be empty: First() throws on an empty sequence.
			comboSmartFilters.EditValue = smartFilters.First();
		}

		private void OnActionSelectedIndexChanged(object sender, EventArgs e)
		{
			// The label in front of the filter combo changes with the action: filtering uses the
			// saved filter, while adding or removing takes the updates it selects.
			lcComboSmartFilters.Text = comboIncludeExclude.SelectedIndex == (int)CompositeType.Filter ? Properties.UsingSmartFilter : Properties.UpdatesSelectedBySmartFilter;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: the action combo sits at x 0, the filter combo at x 128 and the
		/// delete button at x 493, inside a group 520 wide. Texts and button kinds come from the
		/// resource file. Both combos have the text editor disabled, so a value can only be picked
		/// from the list.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(CompositePicker));
			lcCompositePicker = new STLayoutControl();
			comboSmartFilters = new STComboBox();
			btnDelete = new STSimpleButton();
			comboIncludeExclude = new STComboBox();
			layoutGroupCompositePicker = new STLayoutControlGroup();
			lcBtnDelete = new DevExpress.XtraLayout.LayoutControlItem();
			lcComboIncludeExclude = new DevExpress.XtraLayout.LayoutControlItem();
			lcComboSmartFilters = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)lcCompositePicker).BeginInit();
			lcCompositePicker.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)comboSmartFilters.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)comboIncludeExclude.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)layoutGroupCompositePicker).BeginInit();
			((System.ComponentModel.ISupportInitialize)lcBtnDelete).BeginInit();
			((System.ComponentModel.ISupportInitialize)lcComboIncludeExclude).BeginInit();
			((System.ComponentModel.ISupportInitialize)lcComboSmartFilters).BeginInit();
			SuspendLayout();
			// 
			// lcCompositePicker
			// 
			lcCompositePicker.AllowCustomization = false;
			lcCompositePicker.Controls.Add(comboSmartFilters);
			lcCompositePicker.Controls.Add(btnDelete);
			lcCompositePicker.Controls.Add(comboIncludeExclude);
			resources.ApplyResources(lcCompositePicker, "lcCompositePicker");
			lcCompositePicker.Name = "lcCompositePicker";
			lcCompositePicker.OptionsView.UseDefaultDragAndDropRendering = false;
			lcCompositePicker.Root = layoutGroupCompositePicker;
			// 
			// comboSmartFilters
			// 
			resources.ApplyResources(comboSmartFilters, "comboSmartFilters");
			comboSmartFilters.Name = "comboSmartFilters";
			comboSmartFilters.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			comboSmartFilters.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("comboSmartFilters.Properties.Buttons"))
			});
			comboSmartFilters.Properties.DropDownRows = 20;
			comboSmartFilters.Properties.PopupSizeable = true;
			comboSmartFilters.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			comboSmartFilters.StyleController = lcCompositePicker;
			// 
			// btnDelete
			// 
			btnDelete.AutoWidthInLayoutControl = true;
			resources.ApplyResources(btnDelete, "btnDelete");
			btnDelete.Name = "btnDelete";
			btnDelete.StyleController = lcCompositePicker;
			btnDelete.Click += DeleteClick;
			// 
			// comboIncludeExclude
			// 
			resources.ApplyResources(comboIncludeExclude, "comboIncludeExclude");
			comboIncludeExclude.Name = "comboIncludeExclude";
			comboIncludeExclude.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			comboIncludeExclude.Properties.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("comboIncludeExclude.Properties.Buttons"))
			});
			comboIncludeExclude.Properties.PopupSizeable = true;
			comboIncludeExclude.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			comboIncludeExclude.StyleController = lcCompositePicker;
			comboIncludeExclude.SelectedIndexChanged += OnActionSelectedIndexChanged;
			// 
			// layoutGroupCompositePicker
			// 
			resources.ApplyResources(layoutGroupCompositePicker, "layoutGroupCompositePicker");
			layoutGroupCompositePicker.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
			layoutGroupCompositePicker.GroupBordersVisible = false;
			layoutGroupCompositePicker.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
			{
				lcBtnDelete,
				lcComboIncludeExclude,
				lcComboSmartFilters
			});
			layoutGroupCompositePicker.Name = "layoutGroupCompositePicker";
			layoutGroupCompositePicker.Size = new System.Drawing.Size(520, 35);
			layoutGroupCompositePicker.TextVisible = false;
			// 
			// lcBtnDelete
			// 
			lcBtnDelete.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
			lcBtnDelete.Control = btnDelete;
			lcBtnDelete.Location = new System.Drawing.Point(493, 0);
			lcBtnDelete.Name = "lcBtnDelete";
			lcBtnDelete.Size = new System.Drawing.Size(27, 35);
			lcBtnDelete.TextSize = new System.Drawing.Size(0, 0);
			lcBtnDelete.TextVisible = false;
			// 
			// lcComboIncludeExclude
			// 
			lcComboIncludeExclude.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
			lcComboIncludeExclude.Control = comboIncludeExclude;
			lcComboIncludeExclude.Location = new System.Drawing.Point(0, 0);
			lcComboIncludeExclude.Name = "lcComboIncludeExclude";
			lcComboIncludeExclude.Size = new System.Drawing.Size(128, 35);
			resources.ApplyResources(lcComboIncludeExclude, "lcComboIncludeExclude");
			lcComboIncludeExclude.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
			lcComboIncludeExclude.TextSize = new System.Drawing.Size(22, 13);
			lcComboIncludeExclude.TextToControlDistance = 4;
			// 
			// lcComboSmartFilters
			// 
			lcComboSmartFilters.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
			lcComboSmartFilters.Control = comboSmartFilters;
			lcComboSmartFilters.Location = new System.Drawing.Point(128, 0);
			lcComboSmartFilters.Name = "lcComboSmartFilters";
			lcComboSmartFilters.Size = new System.Drawing.Size(365, 35);
			resources.ApplyResources(lcComboSmartFilters, "lcComboSmartFilters");
			lcComboSmartFilters.TextSize = new System.Drawing.Size(159, 13);
			// 
			// CompositePicker
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(lcCompositePicker);
			Name = "CompositePicker";
			((System.ComponentModel.ISupportInitialize)lcCompositePicker).EndInit();
			lcCompositePicker.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)comboSmartFilters.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)comboIncludeExclude.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)layoutGroupCompositePicker).EndInit();
			((System.ComponentModel.ISupportInitialize)lcBtnDelete).EndInit();
			((System.ComponentModel.ISupportInitialize)lcComboIncludeExclude).EndInit();
			((System.ComponentModel.ISupportInitialize)lcComboSmartFilters).EndInit();
			ResumeLayout(false);
		}
	}
}
