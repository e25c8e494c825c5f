/*
 * Shows activation items in a single-select grid and hands them to the owning form. The items sit
 * in a binding list keyed by UniqueId. Bind attaches that list to the grid, and Rebind refills it
 * with change notifications off, while RefreshDataSource reloads the grid and refits its columns.
 * Grid selection and row-count changes are raised again as this control's own events, and a right
 * click opens an export-to-CSV menu. Each status cell is drawn with an icon chosen by the item's
 * activation state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MELRERO.Core;
using MELRERO.Licensing.Common;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Activation {
    sealed partial class STLicenseActivationView : STUserControl {
        /// <summary>
        /// Keyed by each item's UniqueId, which AddOrUpdate and RemoveItem work against.
        /// </summary>
        private readonly ConcurrentFastBindingList<string, STActivationItem> _activationItems = new((f) => f.UniqueId);

        public STLicenseActivationView() {
            InitializeComponent();
        }

        internal event EventHandler RowCountChanged;
        internal event EventHandler SelectionChanged;

        internal IReadOnlyCollection<STActivationItem> Items
            => _activationItems;

        protected override Task OnLoadAsync() {
            gdKeys.SetDefaultAppearance();
            gdKeys.SetDefaultColumnValues();
            // RemoveSelectedItem relies on this and throws when more than one item is selected.
            gvKeys.OptionsSelection.MultiSelect = false;
            gvKeys.ApplyRedTextRule(colActivationState, colKey, DevExpress.XtraEditors.FormatCondition.Equal, STActivationState.Error);
            return Task.CompletedTask;
        }

        /// <summary>
        /// These field names must match the STActivationItem properties the grid binds to. The
        /// extra glyph width of padding leaves room for the state icon that CustomDrawCell draws in
        /// the status column.
        /// </summary>
        protected override void SetResources() {
            colKey.FieldName = "Key";
            colExpirationDate.FieldName = "ExpirationDate";
            colStatus.FieldName = "StatusInformation";
            colActivationState.FieldName = "ActivationState";

            colStatus.ImagePadding += STUserLookAndFeel.DefaultGlyphSize.Width;
        }

        internal void AddOrUpdate(STActivationItem newActivationItem) {
            _activationItems.AddOrUpdate(newActivationItem);
        }

        /// <summary>
        /// Clears the list, refills it and attaches it to the grid; Rebind refills the same list
        /// without attaching it again.
        /// </summary>
        internal void Bind(IReadOnlyList<STActivationItem> items) {
            _activationItems.Clear();
            _activationItems.AddOrUpdateBatch(items, false);
            gdKeys.Bind(_activationItems);
        }

        internal IReadOnlyCollection<STActivationItem> GetSelectedItems() {
            return gdKeys.GetSelectedEntities<string, STActivationItem>();
        }

        /// <summary>
        /// The previous notification setting is restored in finally even if the refill throws. This
        /// method sends the grid no change notice.
        /// </summary>
        internal void Rebind(IReadOnlyList<STActivationItem> items) {
            var raiseListChangedEvents = _activationItems.RaiseListChangedEvents;
            try {
                _activationItems.RaiseListChangedEvents = false;
                _activationItems.Clear();
                _activationItems.AddOrUpdateBatch(items, true);
            } finally {
                _activationItems.RaiseListChangedEvents = raiseListChangedEvents;
            }
        }

        internal void RefreshDataSource() {
            gdKeys.RefreshDataSource();
            gdKeys.BestFitColumns();
        }

        /// <summary>
        /// Returns null when nothing is selected and throws InvalidOperationException for two or
        /// more selected items. Otherwise it removes the single selected item and refits the
        /// columns.
        /// </summary>
        internal STActivationItem RemoveSelectedItem() {
            var selectedItems = GetSelectedItems();
            STActivationItem itemToRemove = selectedItems.Count switch {
                0 => null,
                1 => selectedItems.First(),
                _ => throw new InvalidOperationException("Multi-select option not supported"),
            };
            if (itemToRemove == null) {
                return null;
            }
            _activationItems.RemoveItem(itemToRemove);
            gdKeys.BestFitColumns();
            return itemToRemove;
        }

        private void FireRowCountChanged() {
            RowCountChanged?.Invoke(this, EventArgs.Empty);
        }

        private void FireSelectionChanged() {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void GvKeyRowCountChanged(Object sender, EventArgs e) {
            FireRowCountChanged();
        }

        private void GvKeysCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
            gdKeys.CustomDrawCell(e);
        }

        /// <summary>
        /// A right button release anywhere in the view opens the export menu at the current cursor
        /// position.
        /// </summary>
        private void GvKeysMouseUp(Object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                cm.ShowPopup(Control.MousePosition);
            }
        }

        private void GvKeysSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e) {
            FireSelectionChanged();
        }

        private void MiExportToCsvClick(Object sender, ItemClickEventArgs e) {
            ActivationPresenter.ExportKeys(this, gdKeys);
        }
    }

    sealed class STLicenseActivationGrid : STGridControl {
        /// <summary>
        /// Maps each activation state to its status-column icon. A state missing from this map
        /// makes CustomDrawCell throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<STActivationState, DevExpress.Utils.Svg.SvgImage> _imageDescriptorCache = new(){
            [STActivationState.ActivationRequired] = SvgImages.NewActivation,
            [STActivationState.Trial] = SvgImages.TrialActivation,
            [STActivationState.Expired] = SvgImages.AlertWarning,
            [STActivationState.Valid] = SvgImages.Empty,
            [STActivationState.Error] = SvgImages.AlertCritical
        };

        /// <summary>
        /// Only the StatusInformation column is drawn here, matched by field name while ignoring
        /// case; other cells are left to the grid.
        /// </summary>
        internal void CustomDrawCell(DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
            Argument.NotNull(e, nameof(e));
            if (String.Equals(e.Column.FieldName, "StatusInformation", StringComparison.OrdinalIgnoreCase)) {
                var item = MainGridView.GetItem<STActivationItem>(e);
                STGridView.DrawCell(item.StatusInformation, e, _imageDescriptorCache[item.ActivationState]);
            }
        }
    }
}
