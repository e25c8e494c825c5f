using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Data.Extensions;
using DevExpress.Xpf.Grid;

using Microsoft.UpdateServices.Administration;

using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.Views.Properties;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Views
{
    /// <summary>Interaction logic for MainViewDetailsControl.xaml</summary>
    internal sealed partial class MainViewDetailsControl
    {
        #region Local Variables *******************************************************

        /// <summary>Used to dynamically update the view with expanded bundle information after the initial query is performed.</summary>
        private PackageInfo _packageInfo;

        /// <summary>Incremented on each detail pane population so results from an earlier, slower query are discarded.</summary>
        private int _populateGeneration;

        #endregion *******************************************************


        #region Constructor, Dependency Properties *******************************************************

        /// <summary>Constructor - Creates a new instance of the <see cref="MainViewDetailsControl" />.</summary>
        public MainViewDetailsControl()
        {
            // The DataContext is set before InitializeComponent so the bindings in the XAML
            // resolve against this control on first load.
            DataContext = this; // Strangely has to be done before the InitalizeComponent() otherwise our ViewModel never initializes the first time this is displayed or returning from navigating away.
            InitializeComponent(); // Required from the WPF designer! ;-)
            // Each binding list is keyed by a Guid selector, which means AddOrUpdate replaces rows
            // that share a key instead of adding duplicates.
            SetValue(DetailGridItemsProperty, new ConcurrentFastBindingList<Guid, DetailsItem>(x => x.UniqueId, this));
            SetValue(SupersedenceItemsProperty, new ConcurrentFastBindingList<Guid, SupersedeDetailItem>(x => x.Id, this));
        } // MainViewDetailsControl()

        /// <summary>Provides access to the DataGrid inner HybridDictionary Binding Source.</summary>
        private ConcurrentFastBindingList<Guid, DetailsItem> DetailGridItems
        {
            get => (ConcurrentFastBindingList<Guid, DetailsItem>) GetValue(DetailGridItemsProperty);
            set => SetValue(DetailGridItemsProperty, value);
        } // DetailGridItems

        /// <summary>Gets or sets the topmost grid that contains all of the display info.</summary>
        [System.ComponentModel.Category("Quamenia Properties")]public Grid MainOuterGrid
        {
            get => (Grid) GetValue(MainOuterGridProperty);
            set => SetValue(MainOuterGridProperty, value);
        } // MainOuterGrid

        /// <summary>Provides access to the complete Supersedence datagrid binding source.</summary>
        private ConcurrentFastBindingList<Guid, SupersedeDetailItem> SupersedenceItems => (ConcurrentFastBindingList<Guid, SupersedeDetailItem>) GetValue(SupersedenceItemsProperty);

        #endregion *******************************************************


        #region Public *******************************************************


        /// <summary>Alias for the <see cref="SourceSelectionControl" />UserControl Clear() method.</summary>
        internal void Clear()
        {
            XDetailsTitle.TitleText = "";
            DetailGridItems.Clear();
            SupersedenceItems.Clear();
            // Hidden rather than Collapsed, so the pane keeps its layout space while it is empty.
            Visibility = Visibility.Hidden;
        } // Clear()

        /// <summary>Alias for the <see cref="SourceSelectionControl" />UserControl ScrollToTop() method.</summary>
        internal void ScrollToTop() { XDetailsScrollViewer.ScrollToTop(); }

        /// <summary>Alias for the <see cref="SourceSelectionControl" />UserControl ShowItem() method.</summary>
        /// <param name="info">The <see cref="PackageInfo" /> instance to query and show results with.</param>
        internal async Task ShowItemAsync(PackageInfo info)
        {
            // The package is remembered so a later Expand click can re-query it without the caller
            // supplying it again.
            _packageInfo = info;
            Visibility = Visibility.Visible;
            await ShowItemDetailAsync(info).ConfigureAwait(true);
            ScrollToTop();
        } // ShowItemsAsync()

        #endregion *******************************************************


        #region Event Handling *******************************************************

        /// <summary>Event marshaller/handler</summary>
        private void DetailCopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e) { ClipboardOps.DetailCopyingRowClipboardContent(sender, e); }

        /// <summary>Event marshaller/handler</summary>
        private void DetailGridPreviewRightButtonDown(object sender, MouseButtonEventArgs e) { ClipboardOps.DetailGridPreviewRightButtonDown(XDetailGrid, e); }

        /// <summary>The data grid that holds the supersedence information.</summary>
        /// <param name="info">The selected information on which to base the supersedence information gathering upon.</param>
        private async Task FillSupersedenceGridAsync(PackageInfo info)
        {
            var generation = _populateGeneration;
            var details = await GetSupersedenceDetailAsync(info).ConfigureAwait(true);
            if (generation != _populateGeneration)
                return;
            if (details == null)
            {
                SupersedenceItems.Clear();
                return;
            }

            // The list is cleared before the add because AddOrUpdate keys rows by Id, and rows
            // left over from the previously shown update would otherwise stay in the grid.
            SupersedenceItems.Clear();
            SupersedenceItems.AddOrUpdate(details);
            // A single row is only the selected update with nothing related to it, so the grid
            // stays hidden unless there are at least two rows.
            if (SupersedenceItems == null || SupersedenceItems.Count < 2)
            {
                XSupersedenceWhiteSpace.Visibility = Visibility.Collapsed;
                XSupersedenceGrid.Visibility = Visibility.Collapsed;
            } // No superseding or otherwise interesting information to report.
            else
            {
                XSupersedenceWhiteSpace.Visibility = Visibility.Visible;
                XSupersedenceGrid.Visibility = Visibility.Visible;
                // FindIndex returns -1 when the selected update is not in the list, and the
                // bolding below is then skipped.
                var selected = SupersedenceItems.FindIndex(item => item.Id == info.PackageId);
                // Column 0 is left at normal weight and only the remaining columns are bolded;
                // GetCell needs the rows to be realized, which is why the layout is updated after
                // this.
                try { if (0 <= selected) { for (var i = 1; i < XSupersedenceGrid.Columns.Count; i++) { XSupersedenceGrid.GetCell(selected, i).FontWeight = FontWeights.Bold; } } }
                catch (NullReferenceException ex) { Logging.WriteLog(ex); } // HACK: It would be nice to know why this is needed as I'm not seeing repro steps - what else is going on that's causing the column index to be lost?
                XSupersedenceGrid.UpdateLayout();
            } // Show the different supersedence versions of this Update.
        } // FillSupersedenceGridAsync()

        /// <summary>Gets the superseded custom updates.</summary>
        /// <param name="info">The info.</param>
        /// <returns></returns>
        private static SupersedeDetailItem[] GetCustomSupersededUpdates(PackageInfo info)
        {
            //
            // NOTE: This method will not work if the update has been purged from WSUS.
            //
            WsusUpdate update = null;
            if (info.IsInWsus)
                update = WsusPresenter.GetUpdateById(info.PackageId);
            // A null update means either the update is not in WSUS or the lookup failed; both give
            // an empty result instead of an exception.
            if (update is not { Update.HasSupersededUpdates: true })
                return Array.Empty<SupersedeDetailItem>();
            try
            {
                // Only related updates whose title ends with the custom indicator are kept; any
                // that can no longer be resolved by id are dropped.
                return update.Update.GetRelatedUpdates(UpdateRelationship.UpdatesSupersededByThisUpdate)
                             .Cast<IUpdate>()
                             .Where(update => update.Title.EndsWith(WsusUpdate.CustomIndicator, StringComparison.OrdinalIgnoreCase))
                             .Select(update => WsusPresenter.GetUpdateById(update.Id.UpdateId))
                             .Where(item => null != item)
                             .Select(item => new SupersedeDetailItem(String.Empty, item))
                             .ToArray();
            }
            catch (WsusObjectNotFoundException) { } // Do nothing WSUS info appears to have expired - possible over-active WSUS cleanup?
            // This is reached only after WsusObjectNotFoundException, so a partly expired chain
            // shows no custom superseded rows at all.
            return Array.Empty<SupersedeDetailItem>();
        } // GetSupersededCustomUpdates()

        /// <summary>Gets the custom supersedence records for a Detectoid.</summary>
        /// <param name="info">The information.</param>
        /// <returns></returns>
        private static IEnumerable<SupersedeDetailItem> GetCustomSupersedingUpdates(PackageInfo info)
        {
            //
            // NOTE: This method will not work if the update has been purged from WSUS.
            //
            WsusUpdate update = null;
            if (info.IsInWsus)
                update = WsusPresenter.GetUpdateById(info.PackageId);
            if (update is not { Update.IsSuperseded: true })
                return Enumerable.Empty<SupersedeDetailItem>();
            var results = new List<SupersedeDetailItem>();
            // Only the first custom superseding update found is labelled Superseded By; later rows
            // get an empty label so the label reads as a heading.
            var first = true;
            try
            {
                foreach (IUpdate item in update.Update.GetRelatedUpdates(UpdateRelationship.UpdatesSupersedingThisUpdate))
                {
                    if (!item.Title.EndsWith(WsusUpdate.CustomIndicator, StringComparison.OrdinalIgnoreCase))
                        continue;
                    var found = WsusPresenter.GetUpdateById(item.Id.UpdateId);
                    if (found is null)
                        continue;
                    results.Add(new SupersedeDetailItem(first ? Properties.Resources.Details_SupersededBy : String.Empty, found));
                    first = false;
                } // foreach candidate
            }
            catch (WsusObjectNotFoundException) { results.Clear(); } // Do nothing WSUS info appears to have expired - possible over-active WSUS cleanup?
            return results;
        } // GetCustomSupersedingUpdates()

        /// <summary>Gets the item details.</summary>
        /// <param name="info"> The data store to use. </param>
        /// <param name="expand"> Specifies a value indicating whether to expand results if the update is a bundle. </param>
        /// <returns></returns>
        private static async Task<List<DetailsItem>> GetItemDetailsAsync(PackageInfo info, Boolean expand)
        {
            var items = new List<DetailsItem>(0);
            // Without settings or a synchronizer the pane gets an empty list, so a missing
            // configuration shows a blank grid instead of an error.
            var settingsData = await SettingsCache.TryGetSettingsAsync(CancellationToken.None).ConfigureAwait(true);
            if (settingsData is null) return items;

            var synchronizer = await WsusFacade.CreateSynchronizerAsync(settingsData).ConfigureAwait(true);
            if (synchronizer is null)
                return items;

            // The operation status row appears only for failures and is placed first so it is the
            // top row of the grid.
            if (info.OperationStatus == OperationStatus.Failure)
            {
                try
                {
                    var item = await ActiveOperationStates.FindAsync(info.PackageId, CancellationToken.None).ConfigureAwait(true);
                    if (item is not null)
                        items.Add(new DetailsItem(Properties.Resources.Details_OperationStatus, String.Format(CultureInfo.CurrentCulture, Properties.Resources.OperationStatusFormat_3, info.OperationStatusString, item.LastStatusChange.ToLocalTime(), item.Details)));
                }
                catch (Exception ex) when (ex is DatabaseFrameworkException or DataException or VersionException)
                {
                    // A version mismatch is also shown to the user; every handled error still adds
                    // a status row that uses the current time and an error text in place of the
                    // stored details.
                    if (ex is VersionException) TaskDialog.ShowOkWarning(Properties.Resources.ErrorTitle, ex.Message, String.Empty);
                    Logging.WriteLog(ex.Message);
                    var value = String.Format(CultureInfo.CurrentCulture, Properties.Resources.OperationStatusFormat_3, info.OperationStatusString, DateTime.Now, Properties.Resources.ErrorRetrievingStatus_1);
                    items.Add(new DetailsItem(Properties.Resources.Details_OperationStatus, value));
                }
            }

            items.Add(new DetailsItem(Properties.Resources.Details_Severity, info.SecurityRating));
            items.Add(new DetailsItem(Properties.Resources.Details_BulletinID, info.BulletinId));
            items.Add(new DetailsItem(Properties.Resources.Details_ArticleID, info.KBArticle));
            items.Add(new DetailsItem(Properties.Resources.Details_DateReleased, info.CreationDateString));
            items.Add(new DetailsItem(Properties.Resources.Details_Published, info.IsInWsus.ToYesNo()));
            if (info.IsInWsus)
            {
                items.Add(new DetailsItem(Properties.Resources.Details_MetadataOnly, info.IsMetadataOnlyYesNo));
                items.Add(new DetailsItem(Properties.Resources.Details_IsMetadataRevised, info.IsRevised.ToYesNo()));
            }

            items.Add(new DetailsItem(Properties.Resources.Details_Expired, info.Expired.ToYesNo()));

            items.Add(new DetailsItem(Properties.Resources.Details_CVEID, info.CveId));
            if (Licensing.IsIavaEnabled)
                items.Add(new DetailsItem(Properties.Resources.Details_IavaIds, info.IavaIds));

            items.Add(new DetailsItem(Properties.Resources.Details_UpdateID, info.PackageId.ToString()));
            items.Add(new DetailsItem(Properties.Resources.Details_Classification, info.ClassificationDescription));
            items.Add(new DetailsItem(Properties.Resources.Details_IsSuperseded, info.IsSuperseded.ToYesNo()));

            // Bundles and detectoids have no installation file of their own, so the file, URL,
            // size and method rows apply only to plain updates.
            if (false == info.IsBundle && false == info.IsDetectoid)
            {
                items.Add(new DetailsItem(Properties.Resources.Details_PatchFile, info.InstallationFile.FileName));
                items.Add(new DetailsHyperlink(Properties.Resources.Details_DownloadURL, info.InstallationFile.OriginUri));
                items.Add(new DetailsItem(Properties.Resources.Details_DownloadSize, info.DownloadSize.ToString()));
                items.Add(new DetailsItem(Properties.Resources.Details_DownloadMethod, info.DownloadMethodDescription));
            }

            items.Add(new DetailsItem(Properties.Resources.Details_Description, info.Description));
            // An empty or whitespace language is displayed as "*".
            items.Add(new DetailsItem(Properties.Resources.Details_SupportedLanguages, string.IsNullOrWhiteSpace(info.Language) ? "*" : info.Language));
            items.Add(new DetailsHyperlink(Properties.Resources.MoreInformation, info.MoreInfoUrl));

            //
            // The below code should be the first code after all of the initial property items have been
            // added *above* this line to ensure that the warning is displayed that's the more useful
            // information (*usually* the Update is superseded).
            //
            var warning = await synchronizer.FindSyncSupportedStatusAsync(info).ConfigureAwait(false);
            if (false == String.IsNullOrEmpty(warning))
                items.Add(new DetailsItem(Properties.Resources.Details_Warning, warning));

            if (info.IsBundle)
            {
                // When collapsed, the bundle row is a hyperlink whose visible text is the Expand
                // resource; OnHyperlinkClick matches on that text and on the label prefix, so both
                // must stay in step with this row.
                if (false == expand)
                    items.Add(new DetailsHyperlink(Properties.Resources.UpdatesInThisBundle + " " + info.BundledCount, Properties.Resources.Expand));
                else
                {
                    items.Add(new DetailsItem(Properties.Resources.UpdatesInThisBundle + " " + info.BundledCount, null));
                    var updates = GetUpdatesInBundle(info, settingsData);
                    // Each bundled update is shown as its title followed by its id in braces, for
                    // example "Some Update {0b1c...}" from the B format specifier.
                    items.AddRange(updates.Select(bundledUpdate => new DetailsItem(null, String.Format(CultureInfo.CurrentCulture, "{0} {1:B}", bundledUpdate.Title, bundledUpdate.UniqueId))));
                }
            }

            if (false == info.IsBundle && false == info.IsDetectoid)
                items.Add(new DetailsItem(Properties.Resources.Details_NumberOfBundlesContainingUpdate, info.ContainingBundlesCount.ToString(CultureInfo.CurrentCulture)));

            if (!String.IsNullOrEmpty(info.CustomData1))
                items.Add(new DetailsItem(XamlResources.CustomData1, info.CustomData1));

            return items;
        } // GetItemDetails()

        /// <summary>Gets the supersedence detail.</summary>
        /// <param name="info">The data store info to use.</param>
        private static Task<List<SupersedeDetailItem>> GetSupersedenceDetailAsync(PackageInfo info)
        {
            // The whole supersedence lookup runs on a thread-pool thread, so nothing inside may
            // touch WPF elements; the catalog and WSUS calls here are the slow part and would
            // otherwise block the UI thread.
            return Task.Run(() =>
                                  {
                                      // A null result, rather than an empty list, tells the caller
                                      // there is nothing to show; this happens only when the
                                      // update is not superseded and supersedes nothing.
                                      if (false == info.IsSuperseded)
                                          if (info.SupersededPackages == null || info.SupersededPackages.Count == 0)
                                              return null;

                                      var results = GetCustomSupersedingUpdates(info)
                                                   .ToList();
                                      // With a known top of chain, that package is listed first as
                                      // the latest, followed by the packages it supersedes;
                                      // without one, the selected update is itself the newest and
                                      // is listed as selected.
                                      if (info.TopOfSupersededChain != null)
                                      {
                                          var topPackage = CatalogManager.GetPackageInfoById(info.TopOfSupersededChain.Value);
                                          if (topPackage != null)
                                          {
                                              results.Add(new SupersedeDetailItem(Properties.Resources.Details_SupersededBy_Latest, topPackage));
                                              if (topPackage.SupersededPackages != null)
                                              {
                                                  var supersededBy = topPackage.SupersededPackages
                                                                               .Select(CatalogManager.GetPackageInfoById)
                                                                               .Where(superseded => superseded != null && (info.SupersededPackages == null || false == info.SupersededPackages.Contains(superseded.PackageId)));
                                                  // The selected update shows up inside the top
                                                  // package's superseded list, and only that row gets
                                                  // the selected label so it can be found and bolded
                                                  // later.
                                                  results.AddRange(supersededBy.Select(item => new SupersedeDetailItem(item.PackageId == info.PackageId ? Properties.Resources.Details_Selected : String.Empty, item)));
                                              }
                                          } // null != topPackage
                                      } // null != info.TopOfSupersededChain
                                      else
                                          results.Add(new SupersedeDetailItem(Properties.Resources.Details_Selected, info));

                                      if (info.SupersededPackages != null && info.SupersededPackages.Count > 0)
                                      {
                                          // Only the first superseded package carries the
                                          // Supersedes label, so the label reads as a heading over
                                          // the rows that follow it.
                                          var firstId = info.SupersededPackages[0];
                                          var superseded = info.SupersededPackages
                                                               .Select(CatalogManager.GetPackageInfoById)
                                                               .Where(pkg => pkg != null);
                                          results.AddRange(superseded.Select(superseded => new SupersedeDetailItem(superseded.PackageId == firstId ? Properties.Resources.Details_Supersedes : String.Empty, superseded)));
                                      } // Not so important to show immediate supersedence relationships if there is nothing further back.

                                      // Custom superseded updates always go last, below the
                                      // catalog chain.
                                      results.AddRange(GetCustomSupersededUpdates(info));

                                      return results;
                                  });
        } // GetSupersedenceDetailAsync()

        /// <summary>Gets the update records in a bundle.</summary>
        /// <param name="bundle">The bundle.</param>
        /// <param name="settingsData">The settings data to use.</param>
        /// <returns></returns>
        private static PackageInfo[] GetUpdatesInBundle(PackageInfo bundle, SettingsData settingsData)
        {
            var package = CatalogManager.GetSoftwareDistributionPackage(bundle, settingsData);
            if (package != null)
                return package.BundledPackages.Select(CatalogManager.GetPackageInfoById).Where(bundledUpdate => bundledUpdate != null).ToArray();

            return Array.Empty<PackageInfo>();
        } // GetUpdatesInBundle()

        /// <summary>
        /// Occurs when [copy all details click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void OnCopyAllDetailsClick(object sender, RoutedEventArgs e)
        {
            // The clipboard is cleared first so a failure while the text is built does not leave
            // stale content behind.
            Clipboard.Clear();
            var builder = new StringBuilder();
            builder.AppendLine(XDetailsTitle.TitleText);
            ClipboardOps.AddDetailsContentOfAllRows(XDetailGrid, builder, false);
            if (XSupersedenceGrid.Visibility == Visibility.Visible)
            {
                builder.AppendLine();
                // The supersedence rows are appended after a blank line, and only when that grid
                // is visible, so hidden leftover rows are never copied.
                ClipboardOps.AddDetailsContentOfAllRows(XSupersedenceGrid, builder, true);
                XSupersedenceGrid.SelectAll();
            }

            Clipboard.SetText(builder.ToString());
            XDetailGrid.SelectAll();
        } // OnCopyAllDetailsClick()

        /// <summary>Copies the currently-selected information to the clipboard.</summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnDetailGridCopyClick(object sender, RoutedEventArgs e)
        {
            ClipboardOps.CopyDetailGridSelectedRowsToClipboard(XDetailGrid, false);
            XSupersedenceGrid.SelectedItems.Clear();
        } // OnDetailGridCopyClick()

        /// <summary>Event marshaller/handler</summary>
        private async void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var link = sender as Hyperlink;
                // The expand link is told apart from real URLs by its visible text and its label
                // prefix, since both kinds of link share this handler.
                if (link?.DataContext is DetailsHyperlink hyperlink
                 && String.Equals(hyperlink.VisibleContent, Properties.Resources.Expand, StringComparison.CurrentCulture)
                 && hyperlink.Label.StartsWith(Properties.Resources.UpdatesInThisBundle, StringComparison.CurrentCulture))
                {
                    // Expansion re-queries the stored package with expand set, which rebuilds both
                    // grids.
                    if (_packageInfo != null)
                        await PopulateDetailPaneAsync(_packageInfo, true).ConfigureAwait(true);
                }
                else if (link?.NavigateUri != null)
                {
                    // Any other link is handed to the OS shell by its original string.
                    Process.Start(link.NavigateUri.OriginalString);
                } // Just an external link, handoff to the OS.
            }
            catch (Exception ex)
            {
                // Critical exceptions are rethrown; anything else is only logged because this is
                // an async void handler, and letting it escape would crash the process.
                if (ex.IsCritical()) throw;
                Logging.WriteLog(ex);
            } // Hyperlinks don't need all that much attention, it's OK if this fails - it just means you give kittens nightmares.
        } // OnHyperlinkClick()

        /// <summary>Copies all rows of the supersedence grid to the clipboard.</summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnSupersedenceGridCopyAllClick(object sender, RoutedEventArgs e)
        {
            ClipboardOps.CopyDetailGridAllRowsToClipboard(XSupersedenceGrid, true);
            XDetailGrid.SelectedItems.Clear();
            XSupersedenceGrid.SelectAll();
        } // OnSupersedenceGridCopyAllClick()

        /// <summary>Copies only the selected supersedence grid rows to the clipboard.</summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnSupersedenceGridCopySelectedClick(object sender, RoutedEventArgs e)
        {
            ClipboardOps.CopyDetailGridSelectedRowsToClipboard(XSupersedenceGrid, true);
            XDetailGrid.SelectedItems.Clear();
        } // OnSupersedenceGridCopySelectedClick()


        /// <summary>Populates the Details pane with the currently-selected records information.</summary>
        /// <param name="info">The row to query against (the currently-selected package).</param>
        /// <param name="expand">Specifies a value indicating whether to expand results if the update is a bundle.</param>
        private async Task PopulateDetailPaneAsync(PackageInfo info, Boolean expand)
        {
            if (null == info)
                return;

            XDetailsTitle.TitleText = info.Title;
            var generation = ++_populateGeneration;
            // Supersedence is filled before the detail rows; the detail list is cleared again
            // after the await because another call may have filled it in the meantime.
            await FillSupersedenceGridAsync(info).ConfigureAwait(true);
            if (generation != _populateGeneration)
                return;
            DetailGridItems.Clear();
            var items = await GetItemDetailsAsync(info, expand).ConfigureAwait(true);
            if (generation != _populateGeneration)
                return;
            // The second clear drops rows that a concurrent populate added while
            // GetItemDetailsAsync was running, so only this call's rows remain.
            DetailGridItems.Clear();
            DetailGridItems.AddOrUpdate(items);
            XDetailsTitle.ShowDetailsPanel(true);
        } // PopulateDetailGrid()

        /// <summary>Displays the data in the Details panel.</summary>
        /// <param name="item">The item to show details for.</param>
        private async Task ShowItemDetailAsync(PackageInfo item)
        {
            // NullReferenceException and WebException are only logged here so that the scroll
            // reset below still runs.
            XDetailGrid.Visibility = Visibility.Visible;
            try
            {
                if (null != item)
                    await PopulateDetailPaneAsync(item, false).ConfigureAwait(true);
            }
            catch (WebException ex)  { Logging.WriteLog(ex); } // Do Nothing : It was merely attempting to get a Bulletin ID that doesn't exist.
            catch (NullReferenceException ex) { Logging.WriteLog(ex); } // Apparently this can happen in certain circumstances, I ignore it because other windows need closing after this call.

            ScrollToTop();
        } // ShowItemDetail()
        #endregion *******************************************************


        #region DependencyPropertys *******************************************************

        /// <summary>
        /// Gets or sets the Details control.
        /// </summary>
        public static readonly DependencyProperty DetailGridItemsProperty = DependencyProperty.Register(nameof(DetailGridItems), typeof(ConcurrentFastBindingList<Guid, DetailsItem>), typeof(MainViewDetailsControl));

        /// <summary>Gets or sets the topmost grid that contains all of the display info.</summary>
        public static readonly DependencyProperty MainOuterGridProperty = DependencyProperty.Register(nameof(MainOuterGrid), typeof(Grid), typeof(MainViewDetailsControl));

        /// <summary>Gets the inner grid supersedence information property.</summary>
        public static readonly DependencyProperty SupersedenceItemsProperty = DependencyProperty.Register(nameof(SupersedenceItems), typeof(ConcurrentFastBindingList<Guid, SupersedeDetailItem>), typeof(MainViewDetailsControl));
        #endregion *******************************************************
    } // Class MainViewDetailsControl
} // Namespace SYVIRIO.Views
