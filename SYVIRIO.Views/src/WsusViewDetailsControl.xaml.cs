/*
 * Fills a WPF detail pane with label/value rows that describe one WSUS update. ShowItemAsync hides
 * the control unless cached settings and a live WSUS connection with a server name exist.
 * ShowItemDetailAsync then resolves the update's classification id, and PopulateDetailPaneAsync
 * starts a background content-location fetch while GetItemDetailsAsync builds the rows in order:
 * fixed fields, an optional operation status, a sync warning, languages, description, links,
 * catalog package data, content files once the fetch finishes, supersedence and bundle relations.
 * The _populateGeneration counter is shared by overlapping populations, so only the most recent
 * request replaces the grid. Event handlers copy rows to the clipboard and open hyperlinks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.Views.Properties;
using static SYVIRIO.Controllers.Logging;
using Microsoft.UpdateServices.Administration;
using MELRERO.Engines.Catalog;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.DatabaseSchema;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Views
{
    internal sealed partial class WSusViewDetailsControl
    {
        /// <summary>Incremented on each detail pane population so results from an earlier, slower query are discarded.</summary>
        private int _populateGeneration;

        /// <summary>
        /// Makes the control its own DataContext so the XAML binds directly to DetailGridItems and
        /// MainOuterGrid, and starts with an empty row list keyed by each DetailsItem's UniqueId.
        /// </summary>
        public WSusViewDetailsControl()
        {
            this.InitializeComponent();
            this.DataContext = this;

            this.SetValue(DetailGridItemsProperty, new ConcurrentFastBindingList<Guid, DetailsItem>(x => x.UniqueId, this));
        }

        #region Properties

        public ConcurrentFastBindingList<Guid, DetailsItem> DetailGridItems
        {
            get { return (ConcurrentFastBindingList<Guid, DetailsItem>)this.GetValue(DetailGridItemsProperty); }
            set { this.SetValue(DetailGridItemsProperty, value); }
        }

        public static readonly DependencyProperty DetailGridItemsProperty =
            DependencyProperty.Register("DetailGridItems", typeof(ConcurrentFastBindingList<Guid, DetailsItem>),
                    typeof(WSusViewDetailsControl));

        public Grid MainOuterGrid
        {
            get { return (Grid)this.GetValue(MainOuterGridProperty); }
            set { this.SetValue(MainOuterGridProperty, value); }
        }

        public static readonly DependencyProperty MainOuterGridProperty =
            DependencyProperty.Register("MainOuterGrid", typeof(Grid), typeof(WSusViewDetailsControl));

        #endregion

        #region Public methods

        /// <summary>
        /// Resets the pane to blank. Hidden, unlike Collapsed, keeps the control's layout space.
        /// </summary>
        internal void Clear()
        {
            this.XDetailTitle.TitleText = "";
            this.DetailGridItems.Clear();
            this.Visibility = Visibility.Hidden;
        }

        internal void ScrollToTop()
        {
            this.XDetailsViewerScrollViewer.ScrollToTop();
        }

        /// <summary>
        /// The awaits here continue on the UI thread (ConfigureAwait(true)) because Visibility and
        /// scrolling are set after them. Missing settings, a failed connection or an empty server
        /// name each hide the pane and skip the query.
        /// </summary>
        internal async Task ShowItemAsync(WsusUpdate info)
        {
            var settings = await SettingsCache.TryGetSettingsAsync(CancellationToken.None).ConfigureAwait(true);
            if (settings == null)
            {
                this.Visibility = Visibility.Hidden;

                return;
            }

            var isConnected = await WsusConnectionFactory.EnsureConnectedAsync(settings).ConfigureAwait(true);
            if (isConnected == false || string.IsNullOrEmpty(WsusConnectionFactory.WsusServerName))
            {
                this.Visibility = Visibility.Hidden;

                return;
            }

            this.Visibility = Visibility.Visible;

            await this.ShowItemDetailAsync(info, WsusConnectionFactory.WsusServerName).ConfigureAwait(true);

            this.ScrollToTop();
        }

        #endregion

        #region Static methods
        /// <summary>
        /// Runs the content-location lookup on a pool thread. It is skipped when ContentLocation is
        /// already set, so viewing the same update again reuses earlier results. Exceptions are
        /// logged and rethrown into the returned Task, and they surface where PerformFetchTaskAsync
        /// awaits it.
        /// </summary>
        private static Task FetchContentLocationsAsync(WsusUpdate wsusUpdate, string wsusServerName)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (wsusUpdate.ContentLocation == null)
                    {
                        wsusUpdate.FetchContentLocations(wsusServerName);
                    }
                }
                catch (Exception exception)
                {
                    WriteLog(exception);
                    throw;
                }
            });
        }

        /// <summary>
        /// Returns the NoWsusConnection resource text when no synchronizer can be created. The
        /// caller shows that text as a warning row, like any other non-empty status.
        /// </summary>
        private static async Task<string> FindStatusesAsync(WsusUpdate wsusInfo, Guid classificationId, SettingsData settingsData)
        {
            var synchronizer = await WsusFacade.CreateSynchronizerAsync(settingsData).ConfigureAwait(false);
            if (synchronizer == null)
            {
                return Properties.Resources.NoWsusConnection;
            }

            return await synchronizer.FindSyncSupportedStatusAsync(wsusInfo, classificationId).ConfigureAwait(false);
        }

        /// <summary>
        /// Adds the members of a bundle, or the bundles that contain a non-bundle update. Each
        /// non-empty group gets a header row whose label ends with the count, followed by one row
        /// per entry with an empty label. With 3 bundled updates this adds "UpdatesInThisBundle 3"
        /// and then three value-only rows. The list passed in is changed and returned.
        /// </summary>
        private static List<DetailsItem> AddBundledInfo(List<DetailsItem> items, WsusUpdate wsusInfo)
        {
            if (wsusInfo.IsBundle)
            {
                var bundled = wsusInfo.SelectBundledUpdatesFormatted();
                if (bundled.Count != 0)
                {
                    items.Add(new DetailsItem(Properties.Resources.UpdatesInThisBundle + " " + bundled.Count, null));
                    items.AddRange(bundled.Select(item => new DetailsItem(string.Empty, item)));
                }
            }
            else
            {
                var bundles = wsusInfo.SelectContainingUpdatesFormatted();
                if (bundles.Count != 0)
                {
                    items.Add(new DetailsItem(Properties.Resources.PublishedBundlesContainingThisUpdate + " " + bundles.Count, null));
                    items.AddRange(bundles.Select(item => new DetailsItem(string.Empty, item)));
                }
            }

            return items;
        }

        /// <summary>
        /// Appends two optional groups. Each group that has entries gets a header row with an empty
        /// value, then one row per formatted update.
        /// </summary>
        private static List<DetailsItem> AddSupersededInfo(List<DetailsItem> items, WsusUpdate wsusInfo)
        {
            var supersededByInfo = wsusInfo.SelectSupersedingFormatted();
            if (supersededByInfo.Count != 0)
            {
                items.Add(new DetailsItem(Properties.Resources.Details_UpdatesThatSupersede, string.Empty));
                items.AddRange(supersededByInfo.Select(item => new DetailsItem(string.Empty, item)));
            }

            var supersedingInfo = wsusInfo.SelectSupersededByFormatted();
            if (supersedingInfo.Count != 0)
            {
                items.Add(new DetailsItem(Properties.Resources.Details_UpdatesSupersededBy, string.Empty));
                items.AddRange(supersedingInfo.Select(item => new DetailsItem(string.Empty, item)));
            }

            return items;
        }

        /// <summary>
        /// Looks up the catalog package by the update's UniqueId. When no package is found, a "not
        /// in current catalog" row is added only while packages are shown in the main view. When a
        /// package is found, a CVE row is added if its CveId is non-empty, and an IAVA row is added
        /// only when licensing enables IAVA and the package has IAVA ids.
        /// </summary>
        private static List<DetailsItem> AddPackageInfo(List<DetailsItem> items, WsusUpdate wsusInfo, bool arePackagesDisplayed)
        {
            var packageInfo = CatalogManager.GetPackageInfoById(wsusInfo.UniqueId);

            if (packageInfo == null)
            {
                if (arePackagesDisplayed)
                {
                    items.Add(new DetailsItem(string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.Details_NotInCurrentCatalog_1, Branded.ShortProductName), string.Empty));
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(packageInfo.CveId))
                {
                    items.Add(
                        new DetailsItem(
                            Properties.Resources.Details_CVEID,
                            packageInfo.CveId));
                }
                if (Licensing.IsIavaEnabled && !string.IsNullOrEmpty(packageInfo.IavaIds))
                {
                    items.Add(
                        new DetailsItem(
                            Properties.Resources.Details_IavaIds,
                            packageInfo.IavaIds));
                }
            }

            return items;
        }

        /// <summary>
        /// Bundles get no content rows, and their fetch task is never awaited here. For other
        /// updates, the method waits for the fetch so ContentLocation and CabFileName are filled
        /// in. A path that is empty or not on disk gets the Missing suffix appended to its value. A
        /// failed fetch throws out of this method.
        /// </summary>
        private static async Task<List<DetailsItem>> PerformFetchTaskAsync(List<DetailsItem> items, WsusUpdate wsusInfo, Task fetchTask)
        {
            if (!wsusInfo.IsBundle && fetchTask != null)
            {
                await fetchTask.ConfigureAwait(false);
                var isContentDownloaded = !string.IsNullOrEmpty(wsusInfo.ContentFilePath) && File.Exists(wsusInfo.ContentFilePath);
                var isPackageDownloaded = !string.IsNullOrEmpty(wsusInfo.PackageFilePath) && File.Exists(wsusInfo.PackageFilePath);

                items.Add(new DetailsItem(Properties.Resources.Details_ContentLocation, wsusInfo.ContentLocation + (isContentDownloaded ? string.Empty : Properties.Resources.Missing)));
                items.Add(new DetailsItem(Properties.Resources.Details_InstallableItem, wsusInfo.CabFileName + (isPackageDownloaded ? string.Empty : Properties.Resources.Missing)));
                items.Add(new DetailsItem(Properties.Resources.Details_CabSize, wsusInfo.CabSize.ToString()));
            }

            return items;
        }

        /// <summary>
        /// Builds every row for the pane. Some rows are always present; the others are added only
        /// under the conditions in the helpers.
        /// </summary>
        private static async Task<List<DetailsItem>> GetItemDetailsAsync(WsusUpdate wsusInfo, bool arePackagesDisplayed, Guid classificationId, Task fetchTask)
        {
            var items = new List<DetailsItem>
            {
                new DetailsItem(Properties.Resources.Details_Severity, wsusInfo.SecurityRating),
                new DetailsItem(Properties.Resources.Details_BulletinID, wsusInfo.BulletinId),
                new DetailsItem(Properties.Resources.Details_ArticleID, wsusInfo.KBArticle),
                new DetailsItem(Properties.Resources.Details_DateReleased, wsusInfo.CreationDateString),
                new DetailsItem(Properties.Resources.Details_DatePublished, wsusInfo.ArrivalDate),
                new DetailsItem(Properties.Resources.Details_MetadataOnly, wsusInfo.IsMetadataOnlyYesNo),
                new DetailsItem(Properties.Resources.Details_Expired, wsusInfo.IsExpired),
                new DetailsItem(Properties.Resources.Details_UpdateID, wsusInfo.Id),
                new DetailsItem(Properties.Resources.Details_Revision, wsusInfo.RevisionId.RevisionNumber.ToString(CultureInfo.CurrentCulture)),
                new DetailsItem(Properties.Resources.Details_Classification, wsusInfo.ClassificationDescription),
                new DetailsItem(Properties.Resources.Details_Approved, wsusInfo.IsApproved),
                new DetailsItem(Properties.Resources.Details_Declined, wsusInfo.IsDeclined),
                new DetailsItem(Properties.Resources.Details_IsSuperseded, wsusInfo.IsSuperseded),
                new DetailsItem(Properties.Resources.Details_Supersedes, wsusInfo.HasSupersededUpdates),
                new DetailsItem(Properties.Resources.Details_UpdateState, wsusInfo.UpdateState),
            };


            // Operation-state lookup runs only for updates whose last operation failed.
            if (wsusInfo.OperationStatus == OperationStatus.Failed)
            {
                await TryAddOperationStateAsync(wsusInfo, items).ConfigureAwait(false);
            }

            // Missing settings or a ConnectionException ends the list early. The pane then shows
            // only the fixed rows, plus any operation status, without languages, description,
            // links, package, content or relation rows.
            try
            {
                var settings = await SettingsCache.TryGetSettingsAsync(CancellationToken.None).ConfigureAwait(true);
                if (settings == null)
                {
                    return items;
                }

                var status = await FindStatusesAsync(wsusInfo, classificationId, settings).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(status))
                {
                    items.Add(new DetailsItem(Properties.Resources.Details_Warning, status));
                }
            }
            catch (ConnectionException ex)
            {
                WriteLog(ex);

                return items;
            }

            items.Add(new DetailsItem(Properties.Resources.Details_SupportedLanguages, wsusInfo.Languages));
            items.Add(new DetailsItem(Properties.Resources.Details_Description, wsusInfo.Description));


            // Adds one hyperlink row per URL, all with the same MoreInformation label.
            if (wsusInfo.MoreInformationUrls != null)
            {
                foreach (var moreInformationUrl in wsusInfo.MoreInformationUrls)
                {
                    items.Add(new DetailsHyperlink(Properties.Resources.MoreInformation, moreInformationUrl));
                }
            }

            items = AddPackageInfo(items, wsusInfo, arePackagesDisplayed);

            // Awaited after the package rows so the content-location fetch has been running in
            // parallel with the earlier queries.
            items = await PerformFetchTaskAsync(items, wsusInfo, fetchTask).ConfigureAwait(true);

            items = AddSupersededInfo(items, wsusInfo);

            items = AddBundledInfo(items, wsusInfo);

            return items;
        }

        // This call can throw exceptions and we should not let it bring down the info display.
        private static async Task TryAddOperationStateAsync(WsusUpdate wsusInfo, IList<DetailsItem> items)
        {
            try
            {
                // A found state is inserted at index 0 so the failure details lead the pane. It
                // shows the status text, the last change in local time and the stored details.
                var operationState = await ActiveOperationStates.FindAsync(wsusInfo.UniqueId, CancellationToken.None).ConfigureAwait(false);
                if (operationState != null)
                {
                    var statusString = string.Format(CultureInfo.CurrentCulture, Properties.Resources.OperationStatusFormat_3,
                        wsusInfo.OperationStatusString, operationState.LastStatusChange.ToLocalTime(),
                        operationState.Details);

                    items.Insert(0, new DetailsItem(Properties.Resources.Details_OperationStatus, statusString));
                }
            }
            catch (Exception ex) when (ex is DatabaseFrameworkException || ex is DataException || ex is VersionException)
            {
                // Only these three exception types are handled here; any other exception reaches
                // the caller. A VersionException also raises a warning dialog before the message
                // is logged.
                if (ex is VersionException)
                {
                    TaskDialog.ShowOkWarning(Properties.Resources.ErrorTitle, ex.Message, string.Empty);
                }

                WriteLog(ex.Message);

                var exceptionMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorRetrievingStatus_1,
                    Branded.UILoggingName);

                // The fallback row stamps the current time, because no state record was read.
                var statusString = string.Format(CultureInfo.CurrentCulture, Properties.Resources.OperationStatusFormat_3,
                    wsusInfo.OperationStatusString, DateTime.Now, exceptionMessage);

                // The fallback row is appended at the end, not inserted at the top like a
                // successful lookup.
                items.Add(new DetailsItem(Properties.Resources.Details_OperationStatus, statusString));
            }
        }
        #endregion


        #region events

        private void DetailCopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            ClipboardOps.DetailCopyingRowClipboardContent(sender, e);
        }

        private void DetailGridPreviewRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClipboardOps.DetailGridPreviewRightButtonDown(this.XDetailGrid, e);
        }

        /// <summary>
        /// Places the title on the first line and then the text of all rows on the clipboard. It
        /// then selects every grid row so the user can see what was copied.
        /// </summary>
        private void OnCopyAllDetailsClick(object sender, RoutedEventArgs e)
        {
            Clipboard.Clear();

            StringBuilder clipboard = new StringBuilder();

            clipboard.AppendLine(this.XDetailTitle.TitleText);
            ClipboardOps.AddDetailsContentOfAllRows(this.XDetailGrid, clipboard, false);

            Clipboard.SetText(clipboard.ToString());

            this.XDetailGrid.SelectAll();
        }

        private void OnDetailGridCopyClick(object sender, RoutedEventArgs e)
        {
            ClipboardOps.CopyDetailGridSelectedRowsToClipboard(this.XDetailGrid, false);
        }

        /// <summary>
        /// Opens the link's original URI text through Process.Start. Any failure to launch is
        /// swallowed so a bad link cannot break the pane.
        /// </summary>
        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink link2 = sender as Hyperlink;
                if (link2 != null)
                {
                    Process.Start(link2.NavigateUri.OriginalString);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The title updates at once, while the rows are replaced only if no newer call has started
        /// in the meantime. For example, if item A takes generation 1 and item B takes generation 2
        /// before A's query finishes, A resumes with 1 != 2 and returns, leaving B's rows in place.
        /// The fetch starts before row building so the two overlap.
        /// </summary>
        private async Task PopulateDetailPaneAsync(WsusUpdate info, Guid classificationId, string wsusServerName)
        {
            XDetailTitle.TitleText = info.Title;
            var generation = ++_populateGeneration;
            var arePackagesDisplayed = MainViewController.AreAnyPackagesDisplayed();

            var fetchTask = FetchContentLocationsAsync(info, wsusServerName);

            var itemDetails = await GetItemDetailsAsync(info, arePackagesDisplayed, classificationId, fetchTask).ConfigureAwait(true);
            if (generation != _populateGeneration)
            {
                return;
            }

            // Clearing first means no rows from the previous update remain alongside the new ones.
            DetailGridItems.Clear();
            DetailGridItems.AddOrUpdate(itemDetails);

            XDetailTitle.ShowDetailsPanel(true);
        }

        /// <summary>
        /// The grid is made visible before any checks. A null update or an empty classification id
        /// returns early and leaves the existing rows unchanged. Only WebException and
        /// NullReferenceException are logged and absorbed; ScrollToTop still runs after them.
        /// </summary>
        private async Task ShowItemDetailAsync(WsusUpdate info, string wsusServerName)
        {
            XDetailGrid.Visibility = Visibility.Visible;

            try
            {
                if (info == null)
                {
                    return;
                }

                var classificationId = await info.FetchClassificationIdAsync().ConfigureAwait(true);
                if (classificationId == Guid.Empty)
                {
                    return;
                }

                await this.PopulateDetailPaneAsync(info, classificationId, wsusServerName).ConfigureAwait(true);
            }
            catch (WebException ex)
            {
                WriteLog(ex);
            }
            catch (NullReferenceException ex)
            {
                WriteLog(ex);
            }

            ScrollToTop();
        }
        #endregion
    }
}
