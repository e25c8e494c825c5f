/*
 * A modal dialog that creates or edits a composite smart filter built from other filters: one
 * filter chosen in the initial combo plus any number added through the picker group. Both
 * constructors hand the work to a CompositeFilterBuilderController, which holds the filter being
 * built, and the form reads its state from it and writes its state back. On load, the controller
 * is told which group type may be nested, and then the combo, the pickers and the name box are
 * filled from its current filter. On save, the name is trimmed and validated, the user picks a
 * save option, and the rule list is rebuilt. The dialog closes with OK only after a save or
 * overwrite succeeds. One cancellation token source is passed to every async dialog call and is
 * disposed with the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms.SmartFilter
{
    public sealed partial class CompositeBuilder : STForm
    {
        private readonly CompositeFilterBuilderController _filterBuilderController;
        /// <summary>
        /// Shared by every async FilterDialogs call made from this form; Dispose releases it.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Group type whose filters may be nested, derived from groupType in both constructors.
        /// </summary>
        private readonly GroupTypes _groupTypes;

        /// <summary>
        /// Only smartFiltersController is null-checked; filter goes to the controller as given.
        /// </summary>
        public CompositeBuilder(SmartFilterGroup filter, ISmartFiltersController smartFiltersController, GroupTypes groupType)
        {
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));
            _cancellationTokenSource = new CancellationTokenSource();
            // A catalog view's composite picks from the catalog view's filters and every other
            // composite from the published updates' filters; the raw groupType still goes to the controller.
            _groupTypes = groupType == GroupTypes.ViewComposite ? GroupTypes.ViewFilter : GroupTypes.WsusFilter;
            _filterBuilderController = new CompositeFilterBuilderController(filter, smartFiltersController, groupType);
            InitializeComponent();
        }

        /// <summary>
        /// Same setup as the other constructor, but the controller is built without an existing
        /// filter.
        /// </summary>
        public CompositeBuilder(ISmartFiltersController smartFiltersController, GroupTypes groupType)
        {
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));
            _cancellationTokenSource = new CancellationTokenSource();
            _groupTypes = groupType == GroupTypes.ViewComposite ? GroupTypes.ViewFilter : GroupTypes.WsusFilter;
            _filterBuilderController = new CompositeFilterBuilderController(smartFiltersController, groupType);
            InitializeComponent();
        }

        public bool FiltersChanged => _filterBuilderController.FiltersChanged;
        public SmartFilterGroup CurrentFilter => _filterBuilderController.CurrentFilter;

        protected override Task OnLoadAsync()
        {
            // Must run before LoadControls, since LoadControls and LoadRules both read
            // CurrentNestedFilters.
            _filterBuilderController.SetAvailableNestedFilters(_groupTypes);
            LoadControls();
            return Task.CompletedTask;
        }

        protected override async Task OnShownAsync()
        {
            StateEventAggregator.Publish(_filterBuilderController.Mode == FilterBuilderMode.New
                ? new TelemetryMessage(TelemetryCategory.SmartFilter, "compositeFilters.NewFilter")
                : new TelemetryMessage(TelemetryCategory.SmartFilter, "compositeFilters.EditFilter"));

            txtFilterName.Focus();

            var isFilterScheduled = false;
            // The callback stores the scheduled flag; a false return means the lookup failed, and
            // then the warning shows an access error instead.
            var retrieved = await FilterDialogs.TryGetIsFilterScheduledAsync(this, _filterBuilderController, result =>
            {
                isFilterScheduled = result;
            }, _cancellationTokenSource.Token).ConfigureAwait(true);

            if (retrieved)
            {
                lblWarning.Text = isFilterScheduled ? Resources.FilterUsedInScheduledJob : string.Empty;
            }
            else
            {
                lblWarning.Text = Resources.ErrorAccessingFilterInformation;
            }
        }

        protected override void SetResources()
        {
            SetIcon(Icons.Composite);
            btnAddFilter.SetImage(SvgImages.Add);
        }

        private void BtnAddClick(object sender, EventArgs e)
        {
            filterPickers.AddCompositePicker();
        }

        private async void BtnSaveClickAsync(object sender, EventArgs e)
        {
            // The trimmed name is written back so the box shows exactly what gets validated and
            // saved.
            var newFilterName = txtFilterName.Text = txtFilterName.Text.Trim();
            if (!FilterDialogs.IsFilterNameValid(newFilterName, _filterBuilderController))
            {
                return;
            }

            var option = await FilterDialogs.AskForSaveOptionAsync(this, _filterBuilderController, newFilterName, _cancellationTokenSource.Token).ConfigureAwait(true);

            // Rules and name are applied to CurrentFilter for every option, including None and
            // Cancel.
            var filterToSave = _filterBuilderController.CurrentFilter;
            // The combo's filter is always rule one, joined with And and Union; LoadRules reads
            // the first rule back into the combo and the rest into pickers, so this order must be
            // kept.
            var rules = new List<SmartFilterRule>
            {
                new SmartFilterRule(((SmartFilterGroup)comboInitialFilter.SelectedItem).Name, SearchOperator.And, CompositeType.Union.ToString())
            };
            rules.AddRange(filterPickers.SelectFilters());
            filterToSave.SetRules(rules);
            filterToSave.Name = newFilterName;

            // None, Cancel, or a failed save or overwrite returns early, leaving the dialog open
            // with DialogResult unset.
            switch (option)
            {
                case SaveOption.None:
                case SaveOption.Cancel:
                    return;
                case SaveOption.Replace:
                    if (!await TryOverwriteCompositeFilterAsync(filterToSave).ConfigureAwait(true))
                    {
                        return;
                    }

                    break;
                default:
                    if (!await FilterDialogs.TrySaveFilterAsync(this, _filterBuilderController, filterToSave, _cancellationTokenSource.Token).ConfigureAwait(true))
                    {
                        return;
                    }

                    break;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A new filter overwrites the controller's FilterToReplace; an edited one overwrites
        /// OriginalFilter. The empty array passes no other filters.
        /// </summary>
        private async Task<bool> TryOverwriteCompositeFilterAsync(SmartFilterGroup filterToSave)
        {
            return _filterBuilderController.Mode == FilterBuilderMode.New
                ? await FilterDialogs.TryOverwriteFilterAsync(this, _filterBuilderController, filterToSave, _filterBuilderController.FilterToReplace, Array.Empty<SmartFilterGroup>(), _cancellationTokenSource.Token).ConfigureAwait(true)
                : await FilterDialogs.TryOverwriteFilterAsync(this, _filterBuilderController, filterToSave, _filterBuilderController.OriginalFilter, Array.Empty<SmartFilterGroup>(), _cancellationTokenSource.Token).ConfigureAwait(true);
        }

        private void LoadControls()
        {
            comboInitialFilter.Items.Clear();
            var currentFilters = _filterBuilderController.CurrentNestedFilters.ToList();
            comboInitialFilter.Items.AddRange(currentFilters);
            // First() throws if no nested filters are offered; this default may be replaced by
            // LoadRules from the first rule.
            comboInitialFilter.EditValue = currentFilters.First();
            // If Rules is null, LoadRules returns at once, so the pickers get neither their combo
            // list nor a blank row.
            LoadRules(_filterBuilderController.CurrentFilter.Rules);
            txtFilterName.Text = _filterBuilderController.CurrentFilter.Name;
        }

        private void LoadRules(IList<SmartFilterRule> rules)
        {
            if (rules == null)
            {
                return;
            }

            // Pickers receive the nested filter list before any picker is added; if the controller
            // judges the rules empty-worthy, one blank picker is shown and the combo keeps its
            // default.
            filterPickers.SetComboFilters(_filterBuilderController.CurrentNestedFilters);
            filterPickers.Clear();

            if (_filterBuilderController.ShouldAddEmptyFilterByDefault(rules))
            {
                filterPickers.AddCompositePicker();
                return;
            }

            // The first rule selects the combo item by case-insensitive name, and First throws if
            // no nested filter has that name; each later rule becomes its own picker.
            var first = true;
            foreach (var rule in rules)
            {
                if (first)
                {
                    comboInitialFilter.EditValue = _filterBuilderController.CurrentNestedFilters.First(r =>
                        string.Equals(r.Name, rule.NestedFilterName, StringComparison.CurrentCultureIgnoreCase));
                    first = false;
                    continue;
                }

                filterPickers.AddCompositePicker(rule);
            }
        }
    }
}
