/*
 * A dialog that settles one template conflict. SetErrorAsync reloads a TemplateLookup, fetches the
 * associations that conflict with the given error id, lists them, and fills two combo boxes: one
 * with the conflicting templates and one with every other template. Apply removes the template
 * links from the head of the superseded chain of the first listed update, then may associate the
 * chosen template; the dialog closes only when every step it attempts succeeds. Both background
 * lookup calls share one cancellation source, which is cancelled when the form closes and disposed
 * with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.UpdateTemplate;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.STControls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Settles one template conflict. Callers call SetErrorAsync before showing it and read
    /// AbortRemaining afterwards to decide whether to show the next conflict.
    /// </summary>
    public sealed class ResolveTemplateConflict : STForm
    {
        /// <summary>
        /// Set only by the abort-remaining button and read by callers through AbortRemaining; the
        /// plain abort and apply paths leave it false.
        /// </summary>
        private bool _abortRemaining;

        /// <summary>
        /// Null until SetErrorAsync has run; btnApplyClickAsync indexes element 0 of it.
        /// </summary>
        private IReadOnlyList<TemplateAssociation> _conflicts;

        private IContainer components;
        private STLayoutControl lcResolveTemplateConflict;
        private STComboBox cmbOther;
        private STRadioButton rbApplyOther;
        private STComboBox cmbConflicting;
        private STRadioButton rbApplyPrevious;
        private STSimpleButton btnAbortRemaining;
        private STSimpleButton btnAbort;
        private STSimpleButton btnApply;
        private STLabel lblAffectedUpdates;
        private STLayoutControlGroup Root;
        private EmptySpaceItem emptySpaceItem1;
        private STRadioButton rbRemoveAll;
        private LayoutControlItem lcRbApplyOther;
        private LayoutControlItem lcRbApplyPrevious;
        private LayoutControlItem lcCmbConflicting;
        private LayoutControlItem lcCmbOther;
        private LayoutControlItem lcRbRemoveAll;
        private EmptySpaceItem emptySpaceItem2;
        private LayoutControlItem lcLblAffectedUpdates;
        private ListBoxControl listConflicts;
        private LayoutControlItem lcListConflicts;
        private LayoutControlItem lcBtnApply;
        private LayoutControlItem lcBtnAbort;
        private LayoutControlItem lcBtnAbortRemaining;
        private EmptySpaceItem emptySpaceItem3;

        /// <summary>
        /// Shared by both background lookup calls, so closing the form cancels whichever is
        /// running; it is disposed together with the form.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Maps each cmbConflicting item index to its template id, filled in step with the combo in
        /// AddConflicts.
        /// </summary>
        private readonly IDictionary<int, Guid> _conflictingIndices = new Dictionary<int, Guid>();

        /// <summary>
        /// Same mapping for cmbOther, which only holds templates that are not in the conflict list.
        /// </summary>
        private readonly IDictionary<int, Guid> _otherIndices = new Dictionary<int, Guid>();

        /// <summary>
        /// Replaced on each SetErrorAsync call; association, dissociation and rollback all go
        /// through the current instance.
        /// </summary>
        private TemplateLookup _lookup = new TemplateLookup();

        public ResolveTemplateConflict()
        {
            InitializeComponent();
        }

        public bool AbortRemaining => _abortRemaining;

        /// <summary>
        /// For conflict 2 of 3, the title is formatted with 2 and 3 and the apply button gets the
        /// next caption; 3 of 3 keeps the designed caption; a total of 1 leaves both title and
        /// button as designed.
        /// </summary>
        public void SetConflictNumber(int conflict, int total)
        {
            if (total > 1)
            {
                Text = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ResolveConflictXOfY_2,
                    conflict,
                    total);
                // Only the last conflict in a series keeps the plain apply caption; earlier ones
                // say the next conflict follows.
                if (conflict < total)
                {
                    btnApply.Text = Resources.BtnApplyAndNext;
                }
            }
        }

        public async Task SetErrorAsync(Guid error, CancellationToken cancellationToken)
        {
            // A fresh lookup is loaded for each conflict, so changes made while settling earlier
            // ones are seen.
            _lookup = new TemplateLookup();
            // ConfigureAwait(true) resumes on the UI thread, which AddConflicts needs because it
            // fills controls.
            await _lookup.LoadTemplatesAndAssociationsAsync(false, cancellationToken).ConfigureAwait(true);
            var conflicts = _lookup.GetConflictingAssociations(error);
            AddConflicts(conflicts);
        }

        /// <summary>
        /// Each association becomes one list row, while the HashSet removes duplicate templates:
        /// associations (U1,T1), (U2,T1) and (U3,T2) give three rows but only two cmbConflicting
        /// entries.
        /// </summary>
        private void AddConflicts(IReadOnlyList<TemplateAssociation> conflicts)
        {
            _conflicts = conflicts;
            listConflicts.BeginUpdate();
            var conflictingTemplates = new HashSet<Guid>();
            foreach (var conflict in conflicts)
            {
                var update = CatalogManager.GetPackageInfoById(conflict.UpdateId);
                var template = _lookup.GetTemplate(conflict.TemplateId);
                listConflicts.Items.Add(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ConflictingTemplate_2,
                        update.Title,
                        template.TemplateName));
                conflictingTemplates.Add(conflict.TemplateId);
            }

            foreach (var guid in conflictingTemplates)
            {
                var template = _lookup.GetTemplate(guid);
                var idx = cmbConflicting.Add(template.TemplateName);
                _conflictingIndices.Add(idx, guid);
            }

            // Index 0 is valid because at least one conflicting template was added above.
            cmbConflicting.SelectedIndex = 0;
            // Leaving out the conflicting templates means the two combos never offer the same
            // template.
            foreach (var template in _lookup.SelectAllTemplates())
            {
                if (!conflictingTemplates.Contains(template.TemplateId))
                {
                    var idx = cmbOther.Add(template.TemplateName);
                    _otherIndices.Add(idx, template.TemplateId);
                }
            }

            // When every template is already one of the conflicting ones, there is nothing else to
            // offer, so that choice is disabled rather than left without a selection.
            if (_otherIndices.IsEmpty())
            {
                cmbOther.Enabled = false;
                rbApplyOther.Enabled = false;
            }
            else
            {
                cmbOther.SelectedIndex = 0;
            }

            // Ends the BeginUpdate batch opened before the first item was added, so the list
            // repaints once.
            listConflicts.EndUpdate();
        }

        /// <summary>
        /// Closes without touching any association; AbortRemaining stays false, so the caller goes
        /// on to the next conflict.
        /// </summary>
        private void btnAbortClick(object sender, EventArgs e)
        {
            Close();
        }

        private void btnAbortRemainingClick(object sender, EventArgs e)
        {
            // Tells the caller to skip all later conflicts, not just this one.
            _abortRemaining = true;
            Close();
        }

        /// <summary>
        /// The Try helpers catch their own failures, so this async void handler only returns early
        /// and leaves the dialog open when a step fails or is cancelled.
        /// </summary>
        private async void btnApplyClickAsync(object sender, EventArgs e)
        {
            // Every listed association belongs to the same chain, so the first one is enough to
            // find the head. This assumes at least one conflict was loaded.
            var update = CatalogManager.GetPackageInfoById(_conflicts[0].UpdateId);
            // A null chain head means the update itself heads the chain, so its own id is used.
            var headOfChain = update.TopOfSupersededChain ?? update.PackageId;
            // Stays null when rbRemoveAll is chosen, so only the removal runs.
            Guid? reapply = null;
            if (rbApplyPrevious.IsSelected)
            {
                // The combo index maps back to a template id through the dictionary filled in
                // AddConflicts; combo and dictionary must be filled in the same order.
                reapply = _conflictingIndices[cmbConflicting.SelectedIndex];
            }
            else if (rbApplyOther.IsSelected)
            {
                reapply = _otherIndices[cmbOther.SelectedIndex];
            }

            // The template links are removed from the head of the superseded chain, not from each
            // listed update, so one call clears the whole chain. If this fails nothing is
            // reapplied and the dialog stays open.
            if (!await TryDissociateTemplateAsync(headOfChain).ConfigureAwait(true))
            {
                return;
            }

            // With neither reapply option selected, only the removal is done.
            if (reapply.HasValue)
            {
                if (!await TryAssociateTemplateAsync(headOfChain, reapply.Value).ConfigureAwait(true))
                {
                    return;
                }
            }

            Close();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops any association still running when the dialog closes by any route.
            _cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Runs the association on the thread pool with the shared token. A cancellation returns
        /// false without a message, and any other exception is shown in an error box; either false
        /// makes the caller return before Close.
        /// </summary>
        private async Task<bool> TryAssociateTemplateAsync(Guid updateId, Guid templateId)
        {
            try
            {
                await Task.Run(
                    () => _lookup.AssociateTemplateAsync(updateId, templateId, _cancellationTokenSource.Token),
                    _cancellationTokenSource.Token).ConfigureAwait(true);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception exception)
            {
                XtraMessageBox.Show(this, exception.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Works like TryAssociateTemplateAsync, but on a non-cancellation failure it also rolls
        /// the lookup back after showing the error.
        /// </summary>
        private async Task<bool> TryDissociateTemplateAsync(Guid headOfChain)
        {
            try
            {
                await Task.Run(
                    () => _lookup.DissociateTemplateAsync(headOfChain, true, _cancellationTokenSource.Token),
                    _cancellationTokenSource.Token).ConfigureAwait(true);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception exception)
            {
                XtraMessageBox.Show(this, exception.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed dissociation rolls back pending lookup changes, so a retry starts from
                // the loaded state.
                _lookup.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Disposes the designer components and the cancellation source before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                _cancellationTokenSource?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, arranged top to bottom: label, conflict list, spacer, the
        /// apply-previous radio with the conflicting combo, the apply-other radio with the other
        /// combo, the remove-all radio, spacer, then a row with apply, abort and abort-remaining on
        /// the right. All three radio buttons share RadioGroupIndex 1, so only one can be checked
        /// at a time. Both combos disable text editing and null input, so their SelectedIndex
        /// always refers to a real entry.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ResolveTemplateConflict));
            lcResolveTemplateConflict = new STLayoutControl();
            btnAbortRemaining = new STSimpleButton();
            listConflicts = new ListBoxControl();
            btnAbort = new STSimpleButton();
            btnApply = new STSimpleButton();
            lblAffectedUpdates = new STLabel();
            rbRemoveAll = new STRadioButton();
            cmbOther = new STComboBox();
            cmbConflicting = new STComboBox();
            rbApplyOther = new STRadioButton();
            rbApplyPrevious = new STRadioButton();
            Root = new STLayoutControlGroup();
            emptySpaceItem1 = new EmptySpaceItem();
            lcRbApplyOther = new LayoutControlItem();
            lcRbApplyPrevious = new LayoutControlItem();
            lcCmbConflicting = new LayoutControlItem();
            lcCmbOther = new LayoutControlItem();
            lcRbRemoveAll = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            lcLblAffectedUpdates = new LayoutControlItem();
            lcListConflicts = new LayoutControlItem();
            lcBtnApply = new LayoutControlItem();
            lcBtnAbort = new LayoutControlItem();
            lcBtnAbortRemaining = new LayoutControlItem();
            emptySpaceItem3 = new EmptySpaceItem();
            ((ISupportInitialize)lcResolveTemplateConflict).BeginInit();
            lcResolveTemplateConflict.SuspendLayout();
            ((ISupportInitialize)listConflicts).BeginInit();
            ((ISupportInitialize)rbRemoveAll.Properties).BeginInit();
            ((ISupportInitialize)cmbOther.Properties).BeginInit();
            ((ISupportInitialize)cmbConflicting.Properties).BeginInit();
            ((ISupportInitialize)rbApplyOther.Properties).BeginInit();
            ((ISupportInitialize)rbApplyPrevious.Properties).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)emptySpaceItem1).BeginInit();
            ((ISupportInitialize)lcRbApplyOther).BeginInit();
            ((ISupportInitialize)lcRbApplyPrevious).BeginInit();
            ((ISupportInitialize)lcCmbConflicting).BeginInit();
            ((ISupportInitialize)lcCmbOther).BeginInit();
            ((ISupportInitialize)lcRbRemoveAll).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            ((ISupportInitialize)lcLblAffectedUpdates).BeginInit();
            ((ISupportInitialize)lcListConflicts).BeginInit();
            ((ISupportInitialize)lcBtnApply).BeginInit();
            ((ISupportInitialize)lcBtnAbort).BeginInit();
            ((ISupportInitialize)lcBtnAbortRemaining).BeginInit();
            ((ISupportInitialize)emptySpaceItem3).BeginInit();
            SuspendLayout();

            // lcResolveTemplateConflict
            lcResolveTemplateConflict.AllowCustomization = false;
            resources.ApplyResources(lcResolveTemplateConflict, "lcResolveTemplateConflict");
            lcResolveTemplateConflict.Controls.Add(btnAbortRemaining);
            lcResolveTemplateConflict.Controls.Add(listConflicts);
            lcResolveTemplateConflict.Controls.Add(btnAbort);
            lcResolveTemplateConflict.Controls.Add(btnApply);
            lcResolveTemplateConflict.Controls.Add(lblAffectedUpdates);
            lcResolveTemplateConflict.Controls.Add(rbRemoveAll);
            lcResolveTemplateConflict.Controls.Add(cmbOther);
            lcResolveTemplateConflict.Controls.Add(cmbConflicting);
            lcResolveTemplateConflict.Controls.Add(rbApplyOther);
            lcResolveTemplateConflict.Controls.Add(rbApplyPrevious);
            lcResolveTemplateConflict.Name = "lcResolveTemplateConflict";
            lcResolveTemplateConflict.Root = Root;

            // btnAbortRemaining
            btnAbortRemaining.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnAbortRemaining, "btnAbortRemaining");
            btnAbortRemaining.Name = "btnAbortRemaining";
            btnAbortRemaining.StyleController = lcResolveTemplateConflict;
            btnAbortRemaining.Click += btnAbortRemainingClick;

            // listConflicts
            resources.ApplyResources(listConflicts, "listConflicts");
            listConflicts.Name = "listConflicts";
            listConflicts.StyleController = lcResolveTemplateConflict;

            // btnAbort
            btnAbort.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnAbort, "btnAbort");
            btnAbort.Name = "btnAbort";
            btnAbort.StyleController = lcResolveTemplateConflict;
            btnAbort.Click += btnAbortClick;

            // btnApply
            btnApply.AutoWidthInLayoutControl = true;
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.Name = "btnApply";
            btnApply.StyleController = lcResolveTemplateConflict;
            btnApply.Click += btnApplyClickAsync;

            // lblAffectedUpdates
            resources.ApplyResources(lblAffectedUpdates, "lblAffectedUpdates");
            lblAffectedUpdates.Name = "lblAffectedUpdates";
            lblAffectedUpdates.StyleController = lcResolveTemplateConflict;

            // rbRemoveAll
            rbRemoveAll.CausesValidation = false;
            resources.ApplyResources(rbRemoveAll, "rbRemoveAll");
            rbRemoveAll.Name = "rbRemoveAll";
            rbRemoveAll.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbRemoveAll.Properties.Appearance.BackColor = Color.Transparent;
            rbRemoveAll.Properties.Appearance.Options.UseBackColor = true;
            rbRemoveAll.Properties.AutoWidth = true;
            rbRemoveAll.Properties.Caption = resources.GetString("rbRemoveAll.Properties.Caption");
            rbRemoveAll.Properties.CheckStyle = CheckStyles.Default;
            rbRemoveAll.Properties.RadioGroupIndex = 1;
            rbRemoveAll.StyleController = lcResolveTemplateConflict;
            rbRemoveAll.TabStop = false;

            // cmbOther
            resources.ApplyResources(cmbOther, "cmbOther");
            cmbOther.Name = "cmbOther";
            cmbOther.Properties.AllowNullInput = DefaultBoolean.False;
            cmbOther.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("cmbOther.Properties.Buttons"))
            });
            cmbOther.Properties.PopupSizeable = true;
            cmbOther.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbOther.StyleController = lcResolveTemplateConflict;

            // cmbConflicting
            resources.ApplyResources(cmbConflicting, "cmbConflicting");
            cmbConflicting.Name = "cmbConflicting";
            cmbConflicting.Properties.AllowNullInput = DefaultBoolean.False;
            cmbConflicting.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton((ButtonPredefines)resources.GetObject("cmbConflicting.Properties.Buttons"))
            });
            cmbConflicting.Properties.PopupSizeable = true;
            cmbConflicting.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbConflicting.StyleController = lcResolveTemplateConflict;

            // rbApplyOther
            rbApplyOther.CausesValidation = false;
            resources.ApplyResources(rbApplyOther, "rbApplyOther");
            rbApplyOther.Name = "rbApplyOther";
            rbApplyOther.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbApplyOther.Properties.Appearance.BackColor = Color.Transparent;
            rbApplyOther.Properties.Appearance.Options.UseBackColor = true;
            rbApplyOther.Properties.AutoWidth = true;
            rbApplyOther.Properties.Caption = resources.GetString("rbApplyOther.Properties.Caption");
            rbApplyOther.Properties.CheckStyle = CheckStyles.Default;
            rbApplyOther.Properties.RadioGroupIndex = 1;
            rbApplyOther.StyleController = lcResolveTemplateConflict;
            rbApplyOther.TabStop = false;

            // rbApplyPrevious
            rbApplyPrevious.CausesValidation = false;
            resources.ApplyResources(rbApplyPrevious, "rbApplyPrevious");
            rbApplyPrevious.Name = "rbApplyPrevious";
            rbApplyPrevious.Properties.AccessibleRole = AccessibleRole.RadioButton;
            rbApplyPrevious.Properties.Appearance.BackColor = Color.Transparent;
            rbApplyPrevious.Properties.Appearance.Options.UseBackColor = true;
            rbApplyPrevious.Properties.AutoWidth = true;
            rbApplyPrevious.Properties.Caption = resources.GetString("rbApplyPrevious.Properties.Caption");
            rbApplyPrevious.Properties.CheckStyle = CheckStyles.Default;
            rbApplyPrevious.Properties.RadioGroupIndex = 1;
            rbApplyPrevious.StyleController = lcResolveTemplateConflict;

            // Root
            resources.ApplyResources(Root, "Root");
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[]
            {
                emptySpaceItem1,
                lcRbApplyOther,
                lcRbApplyPrevious,
                lcCmbConflicting,
                lcCmbOther,
                lcRbRemoveAll,
                emptySpaceItem2,
                lcLblAffectedUpdates,
                lcListConflicts,
                lcBtnApply,
                lcBtnAbort,
                lcBtnAbortRemaining,
                emptySpaceItem3
            });
            Root.Name = "Root";
            Root.Size = new Size(490, 285);
            Root.TextVisible = false;

            // emptySpaceItem1
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(0, 226);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(470, 12);
            emptySpaceItem1.TextSize = new Size(0, 0);

            // lcRbApplyOther
            lcRbApplyOther.Control = rbApplyOther;
            lcRbApplyOther.Location = new Point(0, 154);
            lcRbApplyOther.Name = "lcRbApplyOther";
            lcRbApplyOther.Size = new Size(470, 24);
            lcRbApplyOther.TextSize = new Size(0, 0);
            lcRbApplyOther.TextVisible = false;

            // lcRbApplyPrevious
            lcRbApplyPrevious.Control = rbApplyPrevious;
            lcRbApplyPrevious.Location = new Point(0, 106);
            lcRbApplyPrevious.Name = "lcRbApplyPrevious";
            lcRbApplyPrevious.Size = new Size(470, 24);
            lcRbApplyPrevious.TextSize = new Size(0, 0);
            lcRbApplyPrevious.TextVisible = false;

            // lcCmbConflicting
            lcCmbConflicting.Control = cmbConflicting;
            lcCmbConflicting.Location = new Point(0, 130);
            lcCmbConflicting.Name = "lcCmbConflicting";
            lcCmbConflicting.Size = new Size(470, 24);
            lcCmbConflicting.TextSize = new Size(0, 0);
            lcCmbConflicting.TextVisible = false;

            // lcCmbOther
            lcCmbOther.Control = cmbOther;
            lcCmbOther.Location = new Point(0, 178);
            lcCmbOther.Name = "lcCmbOther";
            lcCmbOther.Size = new Size(470, 24);
            lcCmbOther.TextSize = new Size(0, 0);
            lcCmbOther.TextVisible = false;

            // lcRbRemoveAll
            lcRbRemoveAll.Control = rbRemoveAll;
            lcRbRemoveAll.Location = new Point(0, 202);
            lcRbRemoveAll.Name = "lcRbRemoveAll";
            lcRbRemoveAll.Size = new Size(470, 24);
            lcRbRemoveAll.TextSize = new Size(0, 0);
            lcRbRemoveAll.TextVisible = false;

            // emptySpaceItem2
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(0, 96);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(470, 10);
            emptySpaceItem2.TextSize = new Size(0, 0);

            // lcLblAffectedUpdates
            lcLblAffectedUpdates.Control = lblAffectedUpdates;
            lcLblAffectedUpdates.Location = new Point(0, 0);
            lcLblAffectedUpdates.Name = "lcLblAffectedUpdates";
            lcLblAffectedUpdates.Size = new Size(470, 17);
            lcLblAffectedUpdates.TextSize = new Size(0, 0);
            lcLblAffectedUpdates.TextVisible = false;

            // lcListConflicts
            lcListConflicts.Control = listConflicts;
            lcListConflicts.Location = new Point(0, 17);
            lcListConflicts.Name = "lcListConflicts";
            lcListConflicts.Size = new Size(470, 79);
            lcListConflicts.TextSize = new Size(0, 0);
            lcListConflicts.TextVisible = false;

            // lcBtnApply
            lcBtnApply.Control = btnApply;
            lcBtnApply.Location = new Point(217, 238);
            lcBtnApply.Name = "lcBtnApply";
            lcBtnApply.Size = new Size(87, 27);
            lcBtnApply.TextSize = new Size(0, 0);
            lcBtnApply.TextVisible = false;

            // lcBtnAbort
            lcBtnAbort.Control = btnAbort;
            lcBtnAbort.Location = new Point(304, 238);
            lcBtnAbort.Name = "lcBtnAbort";
            lcBtnAbort.Size = new Size(79, 27);
            lcBtnAbort.TextSize = new Size(0, 0);
            lcBtnAbort.TextVisible = false;

            // lcBtnAbortRemaining
            lcBtnAbortRemaining.Control = btnAbortRemaining;
            lcBtnAbortRemaining.Location = new Point(383, 238);
            lcBtnAbortRemaining.Name = "lcBtnAbortRemaining";
            lcBtnAbortRemaining.Size = new Size(87, 27);
            lcBtnAbortRemaining.TextSize = new Size(0, 0);
            lcBtnAbortRemaining.TextVisible = false;

            // emptySpaceItem3
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new Point(0, 238);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new Size(217, 27);
            emptySpaceItem3.TextSize = new Size(0, 0);

            // ResolveTemplateConflict
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lcResolveTemplateConflict);
            IconOptions.ShowIcon = false;
            Name = "ResolveTemplateConflict";
            FormClosing += OnFormClosing;
            ((ISupportInitialize)lcResolveTemplateConflict).EndInit();
            lcResolveTemplateConflict.ResumeLayout(false);
            ((ISupportInitialize)listConflicts).EndInit();
            ((ISupportInitialize)rbRemoveAll.Properties).EndInit();
            ((ISupportInitialize)cmbOther.Properties).EndInit();
            ((ISupportInitialize)cmbConflicting.Properties).EndInit();
            ((ISupportInitialize)rbApplyOther.Properties).EndInit();
            ((ISupportInitialize)rbApplyPrevious.Properties).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)emptySpaceItem1).EndInit();
            ((ISupportInitialize)lcRbApplyOther).EndInit();
            ((ISupportInitialize)lcRbApplyPrevious).EndInit();
            ((ISupportInitialize)lcCmbConflicting).EndInit();
            ((ISupportInitialize)lcCmbOther).EndInit();
            ((ISupportInitialize)lcRbRemoveAll).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)lcLblAffectedUpdates).EndInit();
            ((ISupportInitialize)lcListConflicts).EndInit();
            ((ISupportInitialize)lcBtnApply).EndInit();
            ((ISupportInitialize)lcBtnAbort).EndInit();
            ((ISupportInitialize)lcBtnAbortRemaining).EndInit();
            ((ISupportInitialize)emptySpaceItem3).EndInit();
            ResumeLayout(false);
        }
    }
}
