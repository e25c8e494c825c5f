/*
 * Keeps each page of the update editor in step with the package in _package. Most pages have an
 * Initialize method that fills controls from the package, and handlers that write single edits
 * back and call SetDirty. A Verify method writes back whatever is left and records failures
 * through AddControlError or _errorList, and a ClearErrors method removes the marks. Title and
 * Description on the package follow _package.CurrentLanguage, so code that switches language to
 * read a value switches it back afterwards. The prerequisites and superseded pages keep full lists
 * of available updates in fields, and their search boxes filter those lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using static SYVIRIO.UserControls.DevExpressExtensions;

namespace SYVIRIO.Forms
{
    /// <summary>The editor's pages: what each shows of the package, how its edits reach the package, and their checks.</summary>
    public sealed partial class UpdateEditor2
    {
        #region Binary page

        /// <summary>
        /// A metadata-only package has no content to fetch, so verifying stays off for it, as it
        /// does when no origin site is known. The command line can be edited when return codes
        /// apply or a packager zip exists.
        /// </summary>
        private void InitializeBinaryUpdateTab()
        {
            lcLblBinaryPublishedMetadataOnly.SetVisibility(_package.IsPublishedMetadataOnly);
            btnVerifyDownload.Enabled = !_package.IsPublishedMetadataOnly && !string.IsNullOrEmpty(_package.OriginFileSite);
            txtCommandLine.Enabled = _package.ReturnCodesApply || _package.HasPackagerZip;
            layoutGroupReturnCodes.SetVisibility(_package.ReturnCodesApply);
            if (_package.ReturnCodesApply)
            {
                // The package keeps all codes in one list, and IsRebootRequired splits them across
                // the two boxes. For example, codes 0 and 5 with 5 flagged show "0" in the success
                // box and "5" in the pending-reboot box.
                txtSuccessReturnCodes.Text = JoinCodes(_package.ReturnCodes.Where(code => !code.IsRebootRequired));
                txtSuccessPendingRebootReturnCodes.Text = JoinCodes(_package.ReturnCodes.Where(code => code.IsRebootRequired));
            }
            lblDownloadProgress.Text = string.Empty;
            lblProgressDetails.Text = string.Empty;
        }

        /// <summary>
        /// Invariant culture keeps the text readable by ParseCodes whatever the user's locale.
        /// </summary>
        private static string JoinCodes(IEnumerable<Microsoft.UpdateServices.Administration.ReturnCode> codes) =>
            string.Join(", ", codes.Select(code => code.ReturnCodeValue.ToString(CultureInfo.InvariantCulture)));

        /// <summary>The codes in a comma separated list, or null when one is not a whole number.</summary>
        private static List<int> ParseCodes(string text)
        {
            var codes = new List<int>();
            // Commas, semicolons and spaces all separate codes, and empty pieces are dropped. So
            // "0, 1;;2" gives [0, 1, 2], and empty or null text gives an empty list, not null.
            foreach (string part in (text ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // One bad piece fails the whole box: "0, x" returns null, which callers treat as a
                // format error. A leading sign is accepted, so "-1" parses.
                if (!int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out int code))
                    return null;
                codes.Add(code);
            }
            return codes;
        }

        private void OnReturnCodesTextChanged(object sender, EventArgs e)
        {
            var box = (Control)sender;
            // This only shows or clears the error while typing. The codes reach the package in
            // VerifyBinaryTab.
            errorProvider.SetError(box, ParseCodes(box.Text) == null ? Resources.BadDataFormat : string.Empty);
            // Passes _isInitialized rather than true, so whether this edit counts as a change
            // depends on whether the editor has finished initializing.
            SetDirty(_isInitialized);
        }

        /// <summary>
        /// The button stays disabled for the whole run, so a second click can't attach another
        /// progress handler. The finally block detaches the handler and re-enables the button
        /// whether verification passes, fails or throws.
        /// </summary>
        private async void OnVerifyDownloadClick(object sender, EventArgs e)
        {
            btnVerifyDownload.Enabled = false;
            // Resetting the last shown percentage lets this run's first progress steps be shown.
            _lastProgressPercentage = 0;
            lblDownloadProgress.Text = Resources.Downloading;
            lblProgressDetails.Text = string.Empty;
            // The downloader is kept in a field so StopDownloadListener detaches from the same
            // instance it was attached to here.
            _downloader = _publisher.Downloader;
            _downloader.DownloadAndVerifyPackageProgress += OnDownloadProgress;
            try
            {
                bool verified = await _downloader.DownloadAndVerifySourceAsync(_package.Sdp, _package.PackageId, false, null).ConfigureAwait(true);
                lblDownloadProgress.Text = verified ? Resources.DownloadedAndVerified : Resources.FailedToVerify;
            }
            catch (Exception ex) when (!ex.IsCritical())
            {
                // Critical exceptions are not caught here. Any other failure is logged, and its
                // message is shown beside the status.
                Logging.WriteLog(ex);
                lblDownloadProgress.Text = Resources.DownloadFailed;
                lblProgressDetails.Text = ex.Message;
            }
            finally
            {
                StopDownloadListener();
                btnVerifyDownload.Enabled = true;
            }
        }

        private void OnDownloadProgress(object sender, DownloadAndVerifyPackageProgressEventArgs e)
        {
            // Progress events can arrive off the UI thread, so the labels are set through
            // InvokeIfRequired.
            this.InvokeIfRequired(_ =>
            {
                // Error details win over percentages. A percentage is shown only when it is at
                // least 5 above the last one shown, or is 100. After 0, a 3 is skipped; 7 is shown
                // and becomes the base; 10 is skipped and 12 is shown.
                if (!string.IsNullOrEmpty(e.ErrorDetails))
                    lblProgressDetails.Text = e.ErrorDetails;
                else if (e.ProgressPercentage - _lastProgressPercentage >= 5 || e.ProgressPercentage == 100)
                {
                    _lastProgressPercentage = e.ProgressPercentage;
                    lblProgressDetails.Text = string.Format(CultureInfo.CurrentCulture, Resources.ProgressPercent_1, e.ProgressPercentage);
                }
            });
        }

        private void StopDownloadListener()
        {
            // With no downloader attached, only the field is cleared.
            if (_downloader != null)
                _downloader.DownloadAndVerifyPackageProgress -= OnDownloadProgress;
            _downloader = null;
        }

        /// <summary>
        /// Both boxes are parsed, but the package changes only when return codes apply. If either
        /// box fails to parse, both boxes are flagged and the package keeps its old codes.
        /// </summary>
        private void VerifyBinaryTab()
        {
            List<int> success = ParseCodes(txtSuccessReturnCodes.Text);
            List<int> pendingReboot = ParseCodes(txtSuccessPendingRebootReturnCodes.Text);
            if (!_package.ReturnCodesApply)
                return;
            if (success == null || pendingReboot == null)
            {
                AddControlError(txtSuccessReturnCodes);
                AddControlError(txtSuccessPendingRebootReturnCodes);
                return;
            }
            // The package keeps one list: the codes that need a restart are set after the others.
            _package.SetReturnCodes(false, success);
            // Pending-reboot codes are added as succeeded results with IsRebootRequired set. That
            // flag is how InitializeBinaryUpdateTab sorts them back into the second box.
            foreach (int code in pendingReboot)
                _package.ReturnCodes.Add(new Microsoft.UpdateServices.Administration.ReturnCode { ReturnCodeValue = code, IsRebootRequired = true, InstallationResult = InstallationResult.Succeeded });
        }

        private void ClearErrorsBinaryTab()
        {
            errorProvider.SetError(txtSuccessReturnCodes, string.Empty);
            errorProvider.SetError(txtSuccessPendingRebootReturnCodes, string.Empty);
        }

        #endregion

        #region Localized description page

        /// <summary>
        /// The language list starts with the package's default language, then adds each language
        /// the update server offers that is not already listed. When no connection comes back, only
        /// the default language is offered.
        /// </summary>
        private async System.Threading.Tasks.Task InitializeLocalizedDescriptionTabAsync()
        {
            var languages = new List<string> { _package.DefaultLanguage };
            IWsusConnection connection = await new WsusConnectionFactory().ConnectAsync(_settingsData).ConfigureAwait(true);
            if (connection != null)
                foreach (string code in connection.CreateAccessor().AvailableLanguages())
                    if (!languages.Contains(code))
                        languages.Add(code);
            cboLocalizedLanguage.Properties.Items.Clear();
            // Empty or null codes are skipped, so a package without a default language adds no
            // blank entry.
            foreach (string code in languages.Where(code => !string.IsNullOrEmpty(code)))
            {
                string name;
                try
                {
                    // new CultureInfo throws CultureNotFoundException for a name .NET doesn't
                    // know, and then the bare code is shown instead.
                    name = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", new CultureInfo(code).DisplayName, code);
                }
                catch (CultureNotFoundException)
                {
                    name = code;
                }
                cboLocalizedLanguage.Properties.Items.Add(new LanguageItem(code, name, true, true));
            }
            // Removing the handler before adding it leaves one subscription even when the page is
            // initialized more than once.
            cboLocalizedLanguage.SelectedIndexChanged -= OnLocalizedLanguageChanged;
            cboLocalizedLanguage.SelectedIndexChanged += OnLocalizedLanguageChanged;
            // CurrentLanguage is set to the default before index 0, the default's entry, is
            // selected. The explicit ShowLocalizedText covers the case where setting the index
            // raises no change event.
            _package.CurrentLanguage = _package.DefaultLanguage;
            cboLocalizedLanguage.SelectedIndex = 0;
            ShowLocalizedText();
        }

        private void OnLocalizedLanguageChanged(object sender, EventArgs e)
        {
            // Picking the entry already shown does nothing, so typed text is not stored again or
            // reloaded.
            if (!(cboLocalizedLanguage.SelectedItem is LanguageItem item) || item == _lastLanguageSelection)
                return;
            // Text must be stored before CurrentLanguage changes, because changing it makes Title
            // and Description refer to the new language. Storing after the switch would write the
            // old language's text into the new one.
            StoreLocalizedText();
            _package.CurrentLanguage = item.LanguageCode;
            ShowLocalizedText();
        }

        private void ShowLocalizedText()
        {
            // Records which language the boxes now hold, which StoreLocalizedText and the change
            // handler rely on. Clearing is offered only for languages other than the default,
            // compared ignoring case.
            _lastLanguageSelection = cboLocalizedLanguage.SelectedItem as LanguageItem;
            txtTitle.Text = _package.Title ?? string.Empty;
            txtDescription.Text = _package.Description ?? string.Empty;
            bool isDefault = string.Equals(_package.CurrentLanguage, _package.DefaultLanguage, StringComparison.OrdinalIgnoreCase);
            btnLocalizedClear.Enabled = !isDefault;
        }

        /// <summary>Keeps the title and description typed for the language shown, marking the localized items changed.</summary>
        private void StoreLocalizedText()
        {
            // Nothing is stored before any language has been shown.
            if (_lastLanguageSelection == null)
                return;
            // Only a real difference is written back, so switching languages without edits leaves
            // LocalizedItemsChanged and the dirty mark alone. A null package value counts as
            // empty, so an empty box over a null title is no change.
            if (!string.Equals(_package.Title ?? string.Empty, txtTitle.Text, StringComparison.Ordinal) ||
                !string.Equals(_package.Description ?? string.Empty, txtDescription.Text, StringComparison.Ordinal))
            {
                _package.Title = txtTitle.Text;
                _package.Description = txtDescription.Text;
                _package.LocalizedItemsChanged = true;
                SetDirty(true);
            }
        }

        private void OnBtnLocalizedClearClick(object sender, EventArgs e)
        {
            // Only the boxes are blanked. The package changes when the text is stored on a
            // language switch or in VerifyLocalizedTab.
            txtTitle.Text = string.Empty;
            txtDescription.Text = string.Empty;
        }

        private void OnBtnLocalizedOnUndoClick(object sender, EventArgs e)
        {
            // The text of the package as it was handed to the editor, in the language shown.
            SoftwareDistributionPackage original = PackageParser.CreateSoftwareDistributionPackage(_package.OriginalXml);
            // The parsed copy is switched to the language on screen before it is read, so the text
            // restored belongs to that language. Like clearing, undo changes only the boxes.
            original.CurrentLanguage = _package.CurrentLanguage;
            txtTitle.Text = original.Title ?? string.Empty;
            txtDescription.Text = original.Description ?? string.Empty;
        }

        private void VerifyLocalizedTab()
        {
            // The shown text is stored first. Then the default language is briefly made current,
            // because only the default title is required, and the shown language is restored so
            // later stores go to it. For example, editing French with an empty default title still
            // flags txtTitle, even when the French title is filled.
            StoreLocalizedText();
            string shown = _package.CurrentLanguage;
            _package.CurrentLanguage = _package.DefaultLanguage;
            if (string.IsNullOrWhiteSpace(_package.Title))
            {
                errorProvider.SetError(txtTitle, string.Format(CultureInfo.CurrentCulture, Resources.FieldIsRequired_1, lcTxtTitle.Text));
                AddControlError(txtTitle);
            }
            _package.CurrentLanguage = shown;
        }

        private void ClearErrorsLocalizedTab() => errorProvider.SetError(txtTitle, string.Empty);

        #endregion

        #region Information page

        private void InitializeInformationTab()
        {
            FillCombo(cboSeverity, _package.Severity);
            FillCombo(cboImpact, _package.Impact);
            FillCombo(cboRebootBehavior, _package.RebootBehavior);
            txtMoreInformationUrl.Text = _package.MoreInformationSite ?? string.Empty;
            txtSupportUrl.Text = _package.SupportSite ?? string.Empty;
        }

        /// <summary>
        /// Lists every defined value of the enum and selects the package's value. Clearing first
        /// keeps values from doubling when the page is filled again.
        /// </summary>
        private static void FillCombo<T>(STComboBox combo, T selected) where T : struct, Enum
        {
            combo.Properties.Items.Clear();
            foreach (T value in Enum.GetValues(typeof(T)))
                combo.Properties.Items.Add(value);
            combo.SelectedItem = selected;
        }

        private void OnSeverityChanged(object sender, EventArgs e)
        {
            // A null selection or one of another type is skipped, and a value equal to the
            // package's is ignored, so selecting the current value during filling changes nothing.
            // The impact and reboot handlers below follow the same rule.
            if (cboSeverity.SelectedItem is SecurityRating severity && severity != _package.Severity)
            {
                _package.Severity = severity;
                SetDirty(_isInitialized);
            }
        }

        private void OnImpactChanged(object sender, EventArgs e)
        {
            if (cboImpact.SelectedItem is InstallationImpact impact && impact != _package.Impact)
            {
                _package.Impact = impact;
                SetDirty(_isInitialized);
            }
        }

        private void OnRebootBehaviorChanged(object sender, EventArgs e)
        {
            if (cboRebootBehavior.SelectedItem is RebootBehavior behavior && behavior != _package.RebootBehavior)
            {
                _package.RebootBehavior = behavior;
                SetDirty(_isInitialized);
            }
        }

        /// <summary>An address box holds nothing or an absolute http(s) address.</summary>
        private void ValidateUrl(Control box, CancelEventArgs e)
        {
            // Trimmed text is checked. An empty box passes, while a relative address, a bare host
            // name without a scheme, or any scheme other than http or https fails. e is never
            // cancelled, so an invalid address marks the box but focus can still leave it.
            string text = box.Text.Trim();
            bool valid = text.Length == 0 ||
                (Uri.TryCreate(text, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps));
            errorProvider.SetError(box, valid ? string.Empty : string.Format(CultureInfo.CurrentCulture, Resources.AbsoluteUriRequired, text));
        }

        private void OnMoreInformationUrlValidating(object sender, CancelEventArgs e) => ValidateUrl(txtMoreInformationUrl, e);

        private void OnSupportUrlValidating(object sender, CancelEventArgs e) => ValidateUrl(txtSupportUrl, e);

        private void OnMoreInformationUrlValidated(object sender, EventArgs e)
        {
            // The trimmed address is written back only when the box shows no error and differs
            // from the package's value, with null counting as empty. An invalid address never
            // reaches the package.
            if (string.IsNullOrEmpty(errorProvider.GetError(txtMoreInformationUrl)) && txtMoreInformationUrl.Text.Trim() != (_package.MoreInformationSite ?? string.Empty))
            {
                _package.MoreInformationSite = txtMoreInformationUrl.Text.Trim();
                SetDirty(_isInitialized);
            }
        }

        private void OnSupportUrlValidated(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(errorProvider.GetError(txtSupportUrl)) && txtSupportUrl.Text.Trim() != (_package.SupportSite ?? string.Empty))
            {
                _package.SupportSite = txtSupportUrl.Text.Trim();
                SetDirty(_isInitialized);
            }
        }

        private void VerifyInformationTab()
        {
            // Runs the same validation and write-back as leaving each box, so an address typed
            // into a box that never lost focus still reaches the package.
            ValidateUrl(txtMoreInformationUrl, new CancelEventArgs());
            ValidateUrl(txtSupportUrl, new CancelEventArgs());
            AddControlError(txtMoreInformationUrl);
            AddControlError(txtSupportUrl);
            OnMoreInformationUrlValidated(this, EventArgs.Empty);
            OnSupportUrlValidated(this, EventArgs.Empty);
        }

        private void ClearErrorsInformationTab()
        {
            errorProvider.SetError(txtMoreInformationUrl, string.Empty);
            errorProvider.SetError(txtSupportUrl, string.Empty);
        }

        #endregion

        #region Prerequisites page

        /// <summary>The update server's updates and detectoids that the package may name, by title.</summary>
        private IEnumerable<ListViewItem> KnownUpdateItems() =>
            _publisher.KnownUpdates.Where(update => update.Id.UpdateId != _package.PackageId)
                .OrderBy(update => update.Title, StringComparer.CurrentCultureIgnoreCase)
                .Select(update => new ListViewItem(new[] { update.Title, update.Id.UpdateId.ToString() }) { Tag = update.Id.UpdateId });

        /// <summary>
        /// When the update server lists no update with this id, the id's text is shown instead.
        /// </summary>
        private string TitleOf(Guid id) =>
            _publisher.KnownUpdates.FirstOrDefault(update => update.Id.UpdateId == id)?.Title ?? id.ToString();

        private void InitializePrequisitesTab()
        {
            // _availablePrerequisites holds the full list, so the search box can filter it again
            // and again without asking the publisher.
            _availablePrerequisites.Clear();
            _availablePrerequisites.AddRange(KnownUpdateItems());
            ShowAvailable(listAvailablePrereqs, _availablePrerequisites, txtPrereqSearchBox.Text);
            ShowPrerequisites(null);
            _prerequisitesPageInitialized = true;
        }

        private static void ShowAvailable(ListView list, IEnumerable<ListViewItem> items, string filter)
        {
            // Matches the first column, the title, against the trimmed filter anywhere in it,
            // ignoring case. A blank filter shows all items, so " sec " matches "Security Update".
            // BeginUpdate and EndUpdate hold off repainting until the list is rebuilt.
            list.BeginUpdate();
            list.Items.Clear();
            list.Items.AddRange(items.Where(item => string.IsNullOrWhiteSpace(filter) ||
                item.Text.IndexOf(filter.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0).ToArray());
            list.EndUpdate();
        }

        /// <summary>One node a group (any one of its updates will do), one child an update; the given group is selected.</summary>
        private void ShowPrerequisites(PrerequisiteGroup selected)
        {
            tvPrereqs.BeginUpdate();
            tvPrereqs.Nodes.Clear();
            // Groups are numbered from 1 in package order and labelled with the prerequisites
            // label minus its trailing colons, so "Prerequisites:" gives "Prerequisites 1",
            // "Prerequisites 2".
            int number = 1;
            foreach (PrerequisiteGroup group in _package.PrerequisiteGroups)
            {
                var groupNode = new TreeNode(string.Format(CultureInfo.CurrentCulture, "{0} {1}", lblPrereqs.Text.TrimEnd(':'), number++)) { Tag = group };
                foreach (Guid id in group.Ids)
                    groupNode.Nodes.Add(new TreeNode(TitleOf(id)) { Tag = id });
                tvPrereqs.Nodes.Add(groupNode);
                // Groups are matched by reference. A null argument selects none of the group
                // nodes.
                if (group == selected)
                    tvPrereqs.SelectedNode = groupNode;
            }
            tvPrereqs.ExpandAll();
            tvPrereqs.EndUpdate();
            // Rebuilding the tree changes the selection, so the buttons are refreshed.
            UpdatePrerequisiteButtons();
        }

        /// <summary>
        /// A selected group node gives its own group, and a selected update node gives its parent's
        /// group. Anything else gives null.
        /// </summary>
        private PrerequisiteGroup SelectedGroup =>
            (tvPrereqs.SelectedNode?.Tag as PrerequisiteGroup) ?? (tvPrereqs.SelectedNode?.Parent?.Tag as PrerequisiteGroup);

        private void UpdatePrerequisiteButtons()
        {
            // Both add buttons need a selected available update. Removing one update needs an
            // update node, and removing a group needs any node inside a group.
            btnAddPrerequisite.Enabled = listAvailablePrereqs.SelectedItems.Count > 0;
            btnAddGroup.Enabled = listAvailablePrereqs.SelectedItems.Count > 0;
            btnRemovePrerequisite.Enabled = tvPrereqs.SelectedNode?.Tag is Guid;
            btnRemoveGroup.Enabled = SelectedGroup != null;
        }

        private void AddSelectedPrerequisites(PrerequisiteGroup group)
        {
            foreach (ListViewItem item in listAvailablePrereqs.SelectedItems)
                group = _package.AddPrerequisite((Guid)item.Tag, group);
            SetDirty(true);
            ShowPrerequisites(group);
        }

        private void OnAddPrerequisiteClick(object sender, EventArgs e) => AddSelectedPrerequisites(SelectedGroup);

        private void OnAddPrereqGroupClick(object sender, EventArgs e) => AddSelectedPrerequisites(null);

        private void OnAvailablePrereqDoubleClick(object sender, MouseEventArgs e) => AddSelectedPrerequisites(SelectedGroup);

        private void OnRemovePrerequisiteClick(object sender, EventArgs e)
        {
            // An update node is needed, and its group comes from the parent node. After removal
            // the group is selected again only if the package still lists it.
            if (tvPrereqs.SelectedNode?.Tag is Guid id && SelectedGroup is PrerequisiteGroup group)
            {
                _package.RemovePrerequisite(id, group);
                SetDirty(true);
                ShowPrerequisites(_package.PrerequisiteGroups.Contains(group) ? group : null);
            }
        }

        private void OnRemovePrereqGroupClick(object sender, EventArgs e)
        {
            if (SelectedGroup is PrerequisiteGroup group)
            {
                _package.RemovePrerequisiteGroup(group);
                SetDirty(true);
                // With the group gone, no group is selected in the rebuilt tree.
                ShowPrerequisites(null);
            }
        }

        private void OnPrerequisitesAfterSelect(object sender, TreeViewEventArgs e) => UpdatePrerequisiteButtons();

        private void OnAvailalblePrereqSelectedIndexChanged(object sender, EventArgs e) => UpdatePrerequisiteButtons();

        private void OnPrereqSearchTextChanged(object sender, EventArgs e) => ShowAvailable(listAvailablePrereqs, _availablePrerequisites, txtPrereqSearchBox.Text);

        private void OnAvailablePrereqSizeChanged(object sender, EventArgs e) => FitColumns(listAvailablePrereqs);

        /// <summary>The title column takes the width that the id column leaves.</summary>
        private static void FitColumns(ListView list)
        {
            // Only two-column lists are fitted. The title gets the client width left after the id
            // column, never less than 100 pixels: a 400-wide list with a 250-wide id column gives
            // 150, and a 300-wide one gives 100.
            if (list.Columns.Count == 2)
                list.Columns[0].Width = Math.Max(100, list.ClientSize.Width - list.Columns[1].Width);
        }

        #endregion

        #region Superseded page

        private void InitializeSupersededTab()
        {
            _availableUpdates.Clear();
            // Updates already superseded are left out of the available list and shown in the
            // superseded list, so each id appears in just one of the two.
            _availableUpdates.AddRange(KnownUpdateItems().Where(item => !_package.SupersededPackages.Contains((Guid)item.Tag)));
            ShowAvailable(lvAvailableUpdates, _availableUpdates, txtSupersededSearch.Text);
            lvSupersededUpdates.Items.Clear();
            lvSupersededUpdates.Items.AddRange(_package.SupersededPackages
                .Select(id => new ListViewItem(new[] { TitleOf(id), id.ToString() }) { Tag = id }).ToArray());
            // Called with null arguments only to set the add and remove buttons. The handler
            // doesn't read them.
            OnSupersededSelectionChanged(this, null);
            _supersededPageInitialized = true;
        }

        private void OnAddSupersededClick(object sender, EventArgs e)
        {
            // The selection is copied first because moving items changes SelectedItems during the
            // loop. An item moves only when the package accepts its id. It is removed from one
            // ListView before being added to the other, since one item can't belong to two lists.
            foreach (ListViewItem item in lvAvailableUpdates.SelectedItems.Cast<ListViewItem>().ToList())
            {
                if (_package.AddSupersededUpdate((Guid)item.Tag))
                {
                    _availableUpdates.Remove(item);
                    lvAvailableUpdates.Items.Remove(item);
                    lvSupersededUpdates.Items.Add(item);
                    SetDirty(true);
                }
            }
        }

        /// <summary>
        /// Returned items are added to the end of _availableUpdates, so they are not in title
        /// order. The rebuilt list goes through the current search, so an item that doesn't match
        /// stays hidden.
        /// </summary>
        private void OnRemoveSupersededClick(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvSupersededUpdates.SelectedItems.Cast<ListViewItem>().ToList())
            {
                if (_package.RemoveSupersededUpdate((Guid)item.Tag))
                {
                    lvSupersededUpdates.Items.Remove(item);
                    _availableUpdates.Add(item);
                    SetDirty(true);
                }
            }
            ShowAvailable(lvAvailableUpdates, _availableUpdates, txtSupersededSearch.Text);
        }

        private void OnSupersededSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            btnAddSelectedUpdates.Enabled = lvAvailableUpdates.SelectedItems.Count > 0;
            btnRemoveSelectedUpdates.Enabled = lvSupersededUpdates.SelectedItems.Count > 0;
        }

        private void OnSupersededSearchTextChanged(object sender, EventArgs e) => ShowAvailable(lvAvailableUpdates, _availableUpdates, txtSupersededSearch.Text);

        private void OnSupersededUpdatesSizeChanged(object sender, EventArgs e) => FitColumns(lvSupersededUpdates);

        private void OnAvailableUpdatesSizeChanged(object sender, EventArgs e) => FitColumns(lvAvailableUpdates);

        #endregion

        #region Install rules and custom scripts pages

        private void InitializeInstallRulesTabs()
        {
            editorInstallableRules.Initialize(_package.IsInstallableRule ?? string.Empty, false, true);
            editorInstalledRules.Initialize(_package.IsInstalledRule ?? string.Empty, false, true);
        }

        private void VerifyInstallRuleTabs()
        {
            // Errors from both rule editors are collected first. Each rule is written back only
            // when its editor reports a change, so an untouched rule keeps its package text.
            editorInstallableRules.AddErrors(_errorList);
            editorInstalledRules.AddErrors(_errorList);
            if (editorInstallableRules.IsDirty)
                _package.IsInstallableRule = editorInstallableRules.XmlText;
            if (editorInstalledRules.IsDirty)
                _package.IsInstalledRule = editorInstalledRules.XmlText;
        }

        private void ClearErrorsInstallRuleTabs()
        {
            editorInstallableRules.ClearErrors();
            editorInstalledRules.ClearErrors();
        }

        private void InitializeCustomScriptsTab()
        {
            preInstallEditor.Initialize();
            postInstallEditor.Initialize();
            preInstallEditor.Instructions = Resources.PreInstallScriptInstructions;
            postInstallEditor.Instructions = Resources.PostInstallScriptInstructions;
            fileListEditor.Instructions = Resources.CustomTemplateFileInstructions;
            // Custom scripts need content that can be packaged: a metadata-only update has none.
            pgCustomScript.PageEnabled = !_package.IsPublishedMetadataOnly;
        }

        /// <summary>Puts the script data into the editors; original data leaves them unchanged, loaded data marks them as its flags say.</summary>
        private void LoadCustomScriptControls(CustomScriptData customScriptData, bool isOriginal)
        {
            // Null data leaves the editors as they are.
            if (customScriptData == null)
                return;
            // Each script's lines are joined with newlines into one editable text.
            preInstallEditor.Content = string.Join(Environment.NewLine, customScriptData.PreInstallScript.Cast<string>());
            postInstallEditor.Content = string.Join(Environment.NewLine, customScriptData.PostInstallScript.Cast<string>());
            fileListEditor.SetFileList(customScriptData.UserFiles.Cast<string>().ToList());
            // Original data gives clean editors. Loaded data keeps each part's own dirty flag, so
            // only the parts marked changed count as edits.
            preInstallEditor.IsDirty = !isOriginal && customScriptData.PreInstallDirty;
            postInstallEditor.IsDirty = !isOriginal && customScriptData.PostInstallDirty;
            fileListEditor.IsDirty = !isOriginal && customScriptData.UserFilesDirty;
        }

        /// <summary>
        /// Only the file list reports errors on this page.
        /// </summary>
        private void VerifyCustomScriptTab() => fileListEditor.AddErrors(_errorList);

        #endregion
    }
}
