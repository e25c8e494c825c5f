/*
 * A modal dialog for editing one smart filter: its name, whether rules match all or any, and a
 * list of rule pickers. Outside the designer, loading fills the match combo, gives the picker
 * group its column choices, and copies the rules and name from the controller's current filter
 * into the controls. When the form is shown, it publishes a New or Edit telemetry message and
 * fills the warning label from the filter's scheduled and composite usage. Saving validates the
 * trimmed name and asks for a save option. It then writes the controls back into the current
 * filter and overwrites or saves through FilterDialogs, closing the form only on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Helpers;
using DevExpress.XtraLayout.Utils;
using JetBrains.Annotations;
using MELRERO.Core;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms.SmartFilter
{
	public sealed class FilterBuilder : STForm
	{
		/// <summary>
		/// A single token source whose token is passed to every FilterDialogs call made from this
		/// form; Dispose releases it.
		/// </summary>
		private readonly CancellationTokenSource _cancellationTokenSource;
		private readonly IReadOnlyList<ColumnDescriptor> _columnChoices;
		/// <summary>
		/// Owns the filter being edited and its mode, original name and usage counts; the form
		/// reads and writes filter state only through it.
		/// </summary>
		private readonly SmartFilterBuilderController _filterBuilderController;
		private System.ComponentModel.IContainer components;
		private SYVIRIO.UserControls.STControls.STLayoutControl lcFilterBuilder;
		private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupFilterBuilder;
		private SYVIRIO.UserControls.STControls.STTextBox txtFilterName;
		private DevExpress.XtraLayout.LayoutControlItem lcTxtFilterName;
		private SYVIRIO.UserControls.STControls.STComboBox cmbMatch;
		private DevExpress.XtraLayout.LayoutControlItem lcCmbMatch;
		private SYVIRIO.UserControls.STControls.STLabel lblMatch;
		private DevExpress.XtraLayout.LayoutControlItem lcLblMatch;
		private SYVIRIO.UserControls.STControls.STSimpleButton btnAddRule;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnAddRule;
		private FilterPickerGroup filterPickerGroup;
		private SYVIRIO.UserControls.STControls.STLabel lblWarning;
		private DevExpress.XtraLayout.LayoutControlItem lcLblWarning;
		private SYVIRIO.UserControls.STControls.STSimpleButton btnSave;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnSave;
		private SYVIRIO.UserControls.STControls.STSimpleButton btnCancel;
		private DevExpress.XtraLayout.LayoutControlItem lcBtnCancel;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
		private SYVIRIO.UserControls.STControls.STLabel lblCopyStatus;
		private DevExpress.XtraLayout.LayoutControlItem lcLblCopyStatus;
		private DevExpress.XtraLayout.LayoutControlItem lcFilterPickerGroup;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
		private DevExpress.Utils.ToolTipController toolTip;

		/// <summary>
		/// The filter goes to the controller; the other constructor builds the controller without
		/// one. columnChoices is not checked here, but if the picker group then has no choices,
		/// LoadRules throws once the filter has rules.
		/// </summary>
		public FilterBuilder([NotNull] SmartFilterGroup filter, [NotNull] ISmartFiltersController smartFiltersController, GroupTypes groupType, IReadOnlyList<ColumnDescriptor> columnChoices)
		{
			Argument.NotNull(filter, nameof(filter));
			Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

			InitializeComponent();

			_columnChoices = columnChoices;
			_cancellationTokenSource = new CancellationTokenSource();

			_filterBuilderController = new SmartFilterBuilderController(filter, smartFiltersController, groupType);
		}

		public FilterBuilder([NotNull] ISmartFiltersController smartFiltersController, GroupTypes groupType, IReadOnlyList<ColumnDescriptor> columnChoices)
		{
			Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

			InitializeComponent();

			_columnChoices = columnChoices;
			_cancellationTokenSource = new CancellationTokenSource();

			_filterBuilderController = new SmartFilterBuilderController(smartFiltersController, groupType);
		}

		/// <summary>
		/// Lets the caller read the edited filter and change flag from the controller after the
		/// dialog closes.
		/// </summary>
		public SmartFilterGroup CurrentFilter => _filterBuilderController.CurrentFilter;

		public bool FiltersChanged => _filterBuilderController.FiltersChanged;

		protected override Task OnLoadAsync()
		{
			// LoadControls reads the controller's filter, so it is skipped when the form is hosted
			// in the designer.
			if(!DesignMode)
			{
				LoadControls();
			}

			return Task.CompletedTask;
		}

		protected override Task OnShownAsync()
		{
			StateEventAggregator.Publish(_filterBuilderController.Mode == FilterBuilderMode.New ?
				new TelemetryMessage(TelemetryCategory.DropDown, "smartFilters.New") :
				new TelemetryMessage(TelemetryCategory.DropDown, "smartFilters.Edit"));

			return PopulateInitialFilterInformationAsync();
		}

		protected override void SetResources()
		{
			SetIcon(Branding.Icons.Filter);

			btnAddRule.SetImage(SvgImages.Add);
		}

		private void BtnAddClick(object sender, EventArgs e)
		{
			filterPickerGroup.AddFilterPicker();
		}

		/// <summary>
		/// This is an async void event handler. ConfigureAwait(true) returns each continuation to
		/// the UI thread, so the textbox, the picker group and Close can be used after every await.
		/// </summary>
		private async void BtnSaveClickAsync(object sender, EventArgs e)
		{
			// The trimmed name is written back into the textbox, so the user sees exactly the name
			// that is validated and saved.
			string newFilterName = txtFilterName.Text = txtFilterName.Text.Trim();

			if(!FilterDialogs.IsFilterNameValid(newFilterName, _filterBuilderController))
			{
				return;
			}

			var userChoice = await FilterDialogs.AskForSaveOptionAsync(
					                 this,
					                 _filterBuilderController,
					                 newFilterName,
					                 _cancellationTokenSource.Token)
			                 .ConfigureAwait(true);

			// The rules, match type and name are written into the current filter before the choice
			// is examined, so they are already applied even when the Cancel or Incomplete branch
			// returns.
			var filter = _filterBuilderController.CurrentFilter;
			filter.SetRules(filterPickerGroup.SelectFilters());
			filter.MatchType = GetMatchType();
			filter.Name = newFilterName;

			switch(userChoice)
			{
				case SaveOption.Cancel:
				case SaveOption.Incomplete:
					return;
				// Replace takes the overwrite path only when the name differs from the original by
				// ordinal, case-sensitive comparison. For example, "Sales" renamed to "sales"
				// overwrites, while an unchanged name falls through to the plain save.
				case SaveOption.Replace when !string.Equals(_filterBuilderController.OriginalName, newFilterName, StringComparison.Ordinal):
					if(!await TryOverwriteSmartFilterAsync().ConfigureAwait(true))
					{
						return;
					}

					Close();

					break;
				default:
					if(!await FilterDialogs.TrySaveFilterAsync(this, _filterBuilderController, filter, _cancellationTokenSource.Token).ConfigureAwait(true))
					{
						return;
					}

					Close();

					break;
			}
		}

		/// <summary>
		/// Only the All entry yields Match_All. Any other index, including -1 when nothing is
		/// selected, yields Match_Any.
		/// </summary>
		private MatchStyle GetMatchType()
		{
			if(cmbMatch.SelectedIndex == cmbMatch.Items.IndexOf(SmartFilterResources.AllLower))
			{
				return MatchStyle.Match_All;
			}

			return MatchStyle.Match_Any;
		}

		/// <summary>
		/// The combo items must exist before SetMatchType looks up their indexes; otherwise IndexOf
		/// returns -1. The column choices must be set before LoadRules, which throws without them.
		/// </summary>
		private void LoadControls()
		{
			cmbMatch.Items.Add(SmartFilterResources.AllLower);
			cmbMatch.Items.Add(SmartFilterResources.AnyLower);

			SetMatchType(_filterBuilderController.CurrentFilter.MatchType);

			filterPickerGroup.SetColumnChoices(_columnChoices);

			LoadRules(_filterBuilderController.CurrentFilter.Rules);

			txtFilterName.Text = _filterBuilderController.CurrentFilter.Name;
		}

		/// <summary>
		/// A null list leaves the pickers untouched. Otherwise the group is cleared and refilled
		/// with either one blank picker, when the controller asks for it, or one picker per rule in
		/// list order.
		/// </summary>
		private void LoadRules(IList<SmartFilterRule> rules)
		{
			if(rules == null)
			{
				return;
			}

			if(!filterPickerGroup.HasChoices)
			{
				throw new InvalidOperationException(Resources.InitializeFieldsInFilterPickerGroup);
			}

			filterPickerGroup.Clear();

			if(_filterBuilderController.ShouldAddEmptyFilterByDefault(rules))
			{
				filterPickerGroup.AddFilterPicker();

				return;
			}

			foreach(var smartFilterRule in rules)
			{
				filterPickerGroup.AddFilterPicker(smartFilterRule);
			}
		}

		private async Task PopulateInitialFilterInformationAsync()
		{
			txtFilterName.Focus();

			// The composite usage text is built only for a positive count; for a count of 2, the
			// resource format receives 2.
			var usedIn = _filterBuilderController.UsesInCompositeFilters > 0 ?
				             string.Format(CultureInfo.CurrentCulture, Resources.FilterUsedInInComposites_1, _filterBuilderController.UsesInCompositeFilters) :
				             string.Empty;

			var isFilterScheduled = false;

			// The scheduled flag arrives through the callback. On failure the label shows only the
			// error text and drops the composite usage.
			if(await FilterDialogs.TryGetIsFilterScheduledAsync(this, _filterBuilderController, result => isFilterScheduled = result, _cancellationTokenSource.Token).ConfigureAwait(true))
			{
				lblWarning.Text = isFilterScheduled ?
					                  Resources.FilterUsedInScheduledJob + usedIn :
					                  usedIn;
			}
			else
			{
				lblWarning.Text = Resources.ErrorAccessingFilterInformation;
			}
		}

		/// <summary>
		/// Match_All selects the All entry; any other style selects Any.
		/// </summary>
		private void SetMatchType(MatchStyle matchStyle)
		{
			cmbMatch.SelectedIndex = matchStyle == MatchStyle.Match_All ?
				                         cmbMatch.Items.IndexOf(SmartFilterResources.AllLower) :
				                         cmbMatch.Items.IndexOf(SmartFilterResources.AnyLower);
		}

		private async Task<bool> TryOverwriteSmartFilterAsync()
		{
			// Falls back to FilterToReplace when no original filter exists.
			var originalNameFilter = _filterBuilderController.OriginalFilter ?? _filterBuilderController.FilterToReplace;
			// Runs in every mode, but its result is passed on only outside New mode.
			var filterReferences = _filterBuilderController.RenameReferencesInComposites(_filterBuilderController.CurrentFilter, originalNameFilter.Name);

			return _filterBuilderController.Mode switch
			{
				FilterBuilderMode.New => await FilterDialogs.TryOverwriteFilterAsync(
					                         this,
					                         _filterBuilderController,
					                         _filterBuilderController.CurrentFilter,
					                         _filterBuilderController.FilterToReplace,
					                         Array.Empty<SmartFilterGroup>(),
					                         _cancellationTokenSource.Token)
				                         .ConfigureAwait(true),
				_ => await FilterDialogs.TryOverwriteFilterAsync(
					     this,
					     _filterBuilderController,
					     _filterBuilderController.CurrentFilter,
					     originalNameFilter,
					     filterReferences,
					     _cancellationTokenSource.Token)
				     .ConfigureAwait(true)
			};
		}

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_cancellationTokenSource?.Dispose();

				components?.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// In this layout, btnCancel carries DialogResult.Cancel and has no Click handler, so it
		/// closes the dialog without saving. Names are capped at 200 characters, the copy status
		/// item is never visible, and the match combo hides its text editor so that only list
		/// entries can be picked.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterBuilder));
			this.lcFilterBuilder = new SYVIRIO.UserControls.STControls.STLayoutControl();
			this.filterPickerGroup = new SYVIRIO.Forms.SmartFilter.FilterPickerGroup();
			this.lblCopyStatus = new SYVIRIO.UserControls.STControls.STLabel();
			this.btnCancel = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.btnSave = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lblWarning = new SYVIRIO.UserControls.STControls.STLabel();
			this.btnAddRule = new SYVIRIO.UserControls.STControls.STSimpleButton();
			this.lblMatch = new SYVIRIO.UserControls.STControls.STLabel();
			this.cmbMatch = new SYVIRIO.UserControls.STControls.STComboBox();
			this.txtFilterName = new SYVIRIO.UserControls.STControls.STTextBox();
			this.layoutGroupFilterBuilder = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
			this.lcCmbMatch = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblMatch = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcLblWarning = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnSave = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnCancel = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.lcLblCopyStatus = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcFilterPickerGroup = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.lcTxtFilterName = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcBtnAddRule = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.toolTip = new DevExpress.Utils.ToolTipController(this.components);
			((System.ComponentModel.ISupportInitialize)(this.lcFilterBuilder)).BeginInit();
			this.lcFilterBuilder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbMatch.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFilterName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupFilterBuilder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcCmbMatch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblMatch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblWarning)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnSave)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblCopyStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcFilterPickerGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcTxtFilterName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnAddRule)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
			this.SuspendLayout();
			// 
			// lcFilterBuilder
			// 
			this.lcFilterBuilder.AllowCustomization = false;
			resources.ApplyResources(this.lcFilterBuilder, "lcFilterBuilder");
			this.lcFilterBuilder.Controls.Add(this.filterPickerGroup);
			this.lcFilterBuilder.Controls.Add(this.lblCopyStatus);
			this.lcFilterBuilder.Controls.Add(this.btnCancel);
			this.lcFilterBuilder.Controls.Add(this.btnSave);
			this.lcFilterBuilder.Controls.Add(this.lblWarning);
			this.lcFilterBuilder.Controls.Add(this.btnAddRule);
			this.lcFilterBuilder.Controls.Add(this.lblMatch);
			this.lcFilterBuilder.Controls.Add(this.cmbMatch);
			this.lcFilterBuilder.Controls.Add(this.txtFilterName);
			this.lcFilterBuilder.Name = "lcFilterBuilder";
			this.lcFilterBuilder.OptionsView.UseDefaultDragAndDropRendering = false;
			this.lcFilterBuilder.Root = this.layoutGroupFilterBuilder;
			// 
			// filterPickerGroup
			// 
			resources.ApplyResources(this.filterPickerGroup, "filterPickerGroup");
			this.filterPickerGroup.Name = "filterPickerGroup";
			// 
			// lblCopyStatus
			// 
			resources.ApplyResources(this.lblCopyStatus, "lblCopyStatus");
			this.lblCopyStatus.Name = "lblCopyStatus";
			this.lblCopyStatus.StyleController = this.lcFilterBuilder;
			// 
			// btnCancel
			// 
			this.btnCancel.AutoWidthInLayoutControl = true;
			this.btnCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.StyleController = this.lcFilterBuilder;
			// 
			// btnSave
			// 
			this.btnSave.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.StyleController = this.lcFilterBuilder;
			this.btnSave.Click += new System.EventHandler(this.BtnSaveClickAsync);
			// 
			// lblWarning
			// 
			resources.ApplyResources(this.lblWarning, "lblWarning");
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.StyleController = this.lcFilterBuilder;
			// 
			// btnAddRule
			// 
			this.btnAddRule.AutoWidthInLayoutControl = true;
			resources.ApplyResources(this.btnAddRule, "btnAddRule");
			this.btnAddRule.Name = "btnAddRule";
			this.btnAddRule.StyleController = this.lcFilterBuilder;
			this.btnAddRule.Click += new System.EventHandler(this.BtnAddClick);
			// 
			// lblMatch
			// 
			resources.ApplyResources(this.lblMatch, "lblMatch");
			this.lblMatch.Name = "lblMatch";
			this.lblMatch.StyleController = this.lcFilterBuilder;
			// 
			// cmbMatch
			// 
			resources.ApplyResources(this.cmbMatch, "cmbMatch");
			this.cmbMatch.Name = "cmbMatch";
			this.cmbMatch.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cmbMatch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbMatch.Properties.Buttons"))))});
			this.cmbMatch.Properties.PopupSizeable = true;
			this.cmbMatch.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.cmbMatch.StyleController = this.lcFilterBuilder;
			// 
			// txtFilterName
			// 
			resources.ApplyResources(this.txtFilterName, "txtFilterName");
			this.txtFilterName.MaxLength = 200;
			this.txtFilterName.Name = "txtFilterName";
			this.txtFilterName.Properties.MaxLength = 200;
			this.txtFilterName.StyleController = this.lcFilterBuilder;
			this.txtFilterName.UseSystemPasswordChar = false;
			// 
			// layoutGroupFilterBuilder
			// 
			resources.ApplyResources(this.layoutGroupFilterBuilder, "layoutGroupFilterBuilder");
			this.layoutGroupFilterBuilder.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutGroupFilterBuilder.GroupBordersVisible = false;
			this.layoutGroupFilterBuilder.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcCmbMatch,
            this.lcLblMatch,
            this.lcLblWarning,
            this.lcBtnSave,
            this.lcBtnCancel,
            this.emptySpaceItem2,
            this.lcLblCopyStatus,
            this.lcFilterPickerGroup,
            this.emptySpaceItem3,
            this.lcTxtFilterName,
            this.lcBtnAddRule,
            this.emptySpaceItem1});
			this.layoutGroupFilterBuilder.Name = "layoutGroupFilterBuilder";
			this.layoutGroupFilterBuilder.Size = new System.Drawing.Size(798, 498);
			this.layoutGroupFilterBuilder.TextVisible = false;
			// 
			// lcCmbMatch
			// 
			this.lcCmbMatch.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
			this.lcCmbMatch.Control = this.cmbMatch;
			this.lcCmbMatch.Location = new System.Drawing.Point(0, 24);
			this.lcCmbMatch.Name = "lcCmbMatch";
			this.lcCmbMatch.Size = new System.Drawing.Size(181, 27);
			resources.ApplyResources(this.lcCmbMatch, "lcCmbMatch");
			this.lcCmbMatch.TextSize = new System.Drawing.Size(57, 13);
			// 
			// lcLblMatch
			// 
			this.lcLblMatch.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
			this.lcLblMatch.Control = this.lblMatch;
			this.lcLblMatch.Location = new System.Drawing.Point(181, 24);
			this.lcLblMatch.Name = "lcLblMatch";
			this.lcLblMatch.Size = new System.Drawing.Size(113, 27);
			this.lcLblMatch.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblMatch.TextVisible = false;
			// 
			// lcLblWarning
			// 
			this.lcLblWarning.Control = this.lblWarning;
			this.lcLblWarning.Location = new System.Drawing.Point(0, 434);
			this.lcLblWarning.Name = "lcLblWarning";
			this.lcLblWarning.Size = new System.Drawing.Size(778, 17);
			this.lcLblWarning.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblWarning.TextVisible = false;
			// 
			// lcBtnSave
			// 
			this.lcBtnSave.Control = this.btnSave;
			this.lcBtnSave.Location = new System.Drawing.Point(620, 451);
			this.lcBtnSave.Name = "lcBtnSave";
			this.lcBtnSave.Size = new System.Drawing.Size(79, 27);
			this.lcBtnSave.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnSave.TextVisible = false;
			// 
			// lcBtnCancel
			// 
			this.lcBtnCancel.Control = this.btnCancel;
			this.lcBtnCancel.Location = new System.Drawing.Point(699, 451);
			this.lcBtnCancel.Name = "lcBtnCancel";
			this.lcBtnCancel.Size = new System.Drawing.Size(79, 27);
			this.lcBtnCancel.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnCancel.TextVisible = false;
			// 
			// emptySpaceItem2
			// 
			this.emptySpaceItem2.AllowHotTrack = false;
			this.emptySpaceItem2.Location = new System.Drawing.Point(457, 451);
			this.emptySpaceItem2.Name = "emptySpaceItem2";
			this.emptySpaceItem2.Size = new System.Drawing.Size(163, 27);
			this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			// 
			// lcLblCopyStatus
			// 
			this.lcLblCopyStatus.Control = this.lblCopyStatus;
			this.lcLblCopyStatus.Location = new System.Drawing.Point(0, 451);
			this.lcLblCopyStatus.Name = "lcLblCopyStatus";
			this.lcLblCopyStatus.Size = new System.Drawing.Size(457, 27);
			this.lcLblCopyStatus.TextSize = new System.Drawing.Size(0, 0);
			this.lcLblCopyStatus.TextVisible = false;
			this.lcLblCopyStatus.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
			// 
			// lcFilterPickerGroup
			// 
			this.lcFilterPickerGroup.Control = this.filterPickerGroup;
			this.lcFilterPickerGroup.Location = new System.Drawing.Point(0, 51);
			this.lcFilterPickerGroup.Name = "lcFilterPickerGroup";
			this.lcFilterPickerGroup.Size = new System.Drawing.Size(778, 383);
			this.lcFilterPickerGroup.TextSize = new System.Drawing.Size(0, 0);
			this.lcFilterPickerGroup.TextVisible = false;
			// 
			// emptySpaceItem3
			// 
			this.emptySpaceItem3.AllowHotTrack = false;
			this.emptySpaceItem3.Location = new System.Drawing.Point(413, 0);
			this.emptySpaceItem3.Name = "emptySpaceItem3";
			this.emptySpaceItem3.Size = new System.Drawing.Size(365, 24);
			this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
			// 
			// lcTxtFilterName
			// 
			this.lcTxtFilterName.Control = this.txtFilterName;
			this.lcTxtFilterName.Location = new System.Drawing.Point(0, 0);
			this.lcTxtFilterName.Name = "lcTxtFilterName";
			this.lcTxtFilterName.Size = new System.Drawing.Size(413, 24);
			resources.ApplyResources(this.lcTxtFilterName, "lcTxtFilterName");
			this.lcTxtFilterName.TextSize = new System.Drawing.Size(57, 13);
			// 
			// lcBtnAddRule
			// 
			this.lcBtnAddRule.Control = this.btnAddRule;
			this.lcBtnAddRule.Location = new System.Drawing.Point(699, 24);
			this.lcBtnAddRule.Name = "lcBtnAddRule";
			this.lcBtnAddRule.Size = new System.Drawing.Size(79, 27);
			this.lcBtnAddRule.TextSize = new System.Drawing.Size(0, 0);
			this.lcBtnAddRule.TextVisible = false;
			// 
			// emptySpaceItem1
			// 
			this.emptySpaceItem1.AllowHotTrack = false;
			this.emptySpaceItem1.Location = new System.Drawing.Point(294, 24);
			this.emptySpaceItem1.Name = "emptySpaceItem1";
			this.emptySpaceItem1.Size = new System.Drawing.Size(405, 27);
			this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// FilterBuilder
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lcFilterBuilder);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FilterBuilder";
			this.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.lcFilterBuilder)).EndInit();
			this.lcFilterBuilder.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cmbMatch.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtFilterName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutGroupFilterBuilder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcCmbMatch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblMatch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblWarning)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnSave)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcLblCopyStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcFilterPickerGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcTxtFilterName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcBtnAddRule)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
