/*
 * Shared static helpers for the views: they keep a single publisher connection and a cached list
 * of published WSUS updates, and they drive the edit-and-republish flow. RefreshWsusConnection
 * creates the publisher and RefreshPublishedUpdates fills the cache; the two EditAndPublishUpdate
 * overloads need that publisher before they open the editor. Both overloads build an
 * UpdateEditorData, from a catalog package or from an already published update, and hand it to
 * EditUpdate, which loops the editor dialog until a background publication is scheduled or the
 * user cancels. The remaining helpers show license notices, open files or format XML, and turn
 * bundle or supersedence links into text or cached updates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Services;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Software;
using SYVIRIO.Forms;
using SYVIRIO.Views.Properties;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;

namespace SYVIRIO.Views
{
    internal static class Common
    {
        /// <summary>
        /// The same list instance is returned every time and is refilled in place by
        /// RefreshPublishedUpdates, so callers holding it see later refreshes.
        /// </summary>
        internal static List<WsusUpdate> WsusUpdates { get { return _wsusUpdates; } }
        private static readonly List<WsusUpdate> _wsusUpdates = new List<WsusUpdate>();
        internal static PackagePublisher Publisher { get { return _publisher; } }
        /// <summary>
        /// Null until RefreshWsusConnection succeeds; both edit paths show a no-connection error
        /// while it is null.
        /// </summary>
        private static PackagePublisher _publisher;
        /// <summary>
        /// Makes CheckForExpiringLicense act once per process, whether or not a notice was actually
        /// shown.
        /// </summary>
        private static bool _expiredLicenseCheckComplete;
        /// <summary>
        /// Set to true after each successful refresh of the cached updates, so views know to
        /// rebuild.
        /// </summary>
        internal static bool WsusViewNeedsUpdate;

        /// <summary>
        /// Shows at most one license notice per run: unregistered takes priority, then trial, then
        /// a paid license. In the last two cases, a DaysToExpiration below 1 picks the expired
        /// wording; for example 0 days gives the expired text, while 5 days gives the will-expire
        /// text with 5 filled in.
        /// </summary>
        internal static void CheckForExpiringLicense()
        {
            if (_expiredLicenseCheckComplete)
                return;
            if (Licensing.IsUnregistered || Licensing.IsLicenseExpired || Licensing.IsTimeForLicenseExpirationWarning)
            {
                var days = Licensing.DaysToExpiration;
                string message;
                if (Licensing.IsUnregistered)
                {
                    message = string.Format(CultureInfo.CurrentCulture,
                        Resources.LicenseUnregistered_2,
                        Resources.ButtonTextTrial,
                        Branded.ShortProductName,
                        Branded.ProductBrand,
                        Branded.TechSupportUrl.OriginalString);
                }
                else if (Licensing.IsTrialLicense)
                {
                    message = (days < 1)
                        ? string.Format(CultureInfo.CurrentCulture,
                            Resources.TrialIsExpiredWarning, Branded.ShortProductName)
                        : string.Format(CultureInfo.CurrentCulture,
                            Resources.TrialWillExpireWarning, Branded.ShortProductName, days);
                }
                else
                {
                    // Renewal text, built first so it can be placed inside either paid-license
                    // message.
                    var licenseUrl = string.Format(CultureInfo.CurrentCulture,
                        Resources.LicenseRenewalInformation_2,
                        Branded.ProductBrand,
                        Branded.TechSupportUrl);
                    message = (days < 1)
                        ? string.Format(CultureInfo.CurrentCulture,
                            Resources.LicenseIsExpiredWarning_2, Branded.ShortProductName, licenseUrl)
                        : string.Format(CultureInfo.CurrentCulture,
                            Resources.LicenseWillExpireWarning_3, Branded.ShortProductName, days, licenseUrl);
                }
                MessageBox.Show(Application.Current.MainWindow, message, Resources.NoticeTitle);
                // Records when the notice was shown, only on the paths that actually displayed
                // one.
                PropertiesController.LastLicenseExpirationWarning = DateTime.Now;
            }
            _expiredLicenseCheckComplete = true;
        }

        /// <summary>
        /// Batch and command files are renamed on disk to end in .txt, so the shell opens them as
        /// text instead of running them; the rename is permanent, and File.Move throws if that .txt
        /// name already exists. Executables and installers are skipped, and every other file is
        /// opened with its associated program.
        /// </summary>
        internal static void DisplayFiles(IEnumerable<string> filePaths)
        {
            foreach (var filePath in filePaths)
            {
                var effectiveFile = filePath;
                if (filePath.EndsWith(".bat", StringComparison.OrdinalIgnoreCase) ||
                    filePath.EndsWith(".cmd", StringComparison.OrdinalIgnoreCase))
                {
                    effectiveFile = filePath + ".txt";
                    File.Move(filePath, effectiveFile);
                }
                if (effectiveFile.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ||
                    effectiveFile.EndsWith(".msi", StringComparison.OrdinalIgnoreCase))
                    continue;
                var startInfo = new ProcessStartInfo(effectiveFile)
                {
                    UseShellExecute = true
                };
                Process.Start(startInfo);
            }
        }

        /// <summary>
        /// The catalog content is read before the publisher check, so a bad catalog path fails even
        /// without a WSUS connection. The first and second items of the content entry for the
        /// package id feed the editor data. Returns false when there is no connection or the editor
        /// is cancelled; otherwise marks the package as scheduled and returns true.
        /// </summary>
        internal static bool EditAndPublishUpdate(PackageInfo package, string sccmServerName, SettingsData settingsData,
            bool hasPublishedSupersedingUpdates)
        {
            Argument.NotNull(package, "package");
            var accessor = new CatalogAccessor(settingsData.CatalogFilePath);
            var content = CatalogManager.GetPublishingContent(package.CatalogId, package.PackageId, accessor);
            if (_publisher == null)
            {
                MessageBox.Show(Resources.NoWsusConnection, Resources.ErrorTitle, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
            if (EditUpdate(new UpdateEditorData(package.PackageId, package.Title, package.Language,
                content[package.PackageId].Item1,
                content[package.PackageId].Item2, _publisher.Downloader.DownloadPath(package), UpdateOrigin.Catalog,
                GetOriginalState(package.Title), hasPublishedSupersedingUpdates),
                _publisher, settingsData, sccmServerName) == PublishedStatus.Cancelled)
                return false;
            package.SchedulingComplete();
            return true;
        }

        internal static void FeatureIsNotLicensed(string featureName)
        {
            MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.FeatureIsNotLicensed_1, featureName));
        }

        /// <summary>
        /// Formats as title, braced GUID and revision, for example "Foo {guid} Rev 3" for revision
        /// 3.
        /// </summary>
        internal static string NameAndUid(IUpdate update)
        {
            return string.Format(CultureInfo.CurrentCulture,
                "{0} {1} Rev {2}", update.Title, update.Id.UpdateId.ToString("B"), update.Id.RevisionNumber);
        }

        /// <summary>
        /// Case-insensitive suffix test on the title: the edited marker is checked before the
        /// custom marker, and any other title counts as a plain catalog update.
        /// </summary>
        private static OriginalState GetOriginalState(string title)
        {
            OriginalState originalState;
            if (title.EndsWith(WsusUpdate.EditedIndicator, StringComparison.OrdinalIgnoreCase))
            {
                originalState = OriginalState.Revised;
            }
            else if (title.EndsWith(WsusUpdate.CustomIndicator, StringComparison.OrdinalIgnoreCase))
            {
                originalState = OriginalState.Custom;
            }
            else
            {
                originalState = OriginalState.Catalog;
            }
            return originalState;
        }

        /// <summary>
        /// The exported metadata file is read, deleted at once and converted with CreateDocXml
        /// before it goes into the editor. Only the two named files are fetched from the published
        /// content.
        /// </summary>
        internal static bool EditAndPublishUpdate(WsusUpdate wsusUpdate, string sccmServerName, SettingsData settingsData)
        {
            Argument.NotNull(wsusUpdate, "wsusUpdate");
            var metadataPath = wsusUpdate.ExportPackageMetadata();
            if (string.IsNullOrWhiteSpace(metadataPath))
            {
                MessageBox.Show(Resources.ErrorRetrievingSdp, Resources.ErrorTitle, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
            var metadataXml = File.ReadAllText(metadataPath);
            File.Delete(metadataPath);
            metadataXml = PackageParser.CreateDocXml(metadataXml);
            BatchFileDeployManifest deployManifest = null;
            var publishedFiles = WsusManager.GetPublishedFiles(wsusUpdate, settingsData.WsusServerName,
                new[] { "setup.bat", "DeployManifest.xml" });
            // Check for a deploy manifest and if it exists give precedent to it.
            if (publishedFiles.ContainsKey("DeployManifest.xml"))
            {
                var serializer = new XmlSerializer(typeof(BatchFileDeployManifest));
                using (var reader = new StreamReader(publishedFiles["DeployManifest.xml"]))
                {
                    deployManifest = (BatchFileDeployManifest)serializer.Deserialize(reader);
                    // Clears the dirty flag on the loaded script so only later edits in the editor
                    // count as script changes.
                    deployManifest.CustomScriptData.ClearDirty();
                }
            }
            else if (publishedFiles.ContainsKey("setup.bat"))
            {
                var customScriptData = new BatchFileInstallScript(File.ReadAllText(publishedFiles["setup.bat"]), null);
                // A bare setup.bat is wrapped in a new manifest; when neither file is published,
                // the manifest stays null.
                deployManifest = new BatchFileDeployManifest("WsusMachine", 1, customScriptData);
            }
            if (_publisher == null)
            {
                MessageBox.Show(Resources.NoWsusConnection, Resources.ErrorTitle, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
            var editorData = new UpdateEditorData(wsusUpdate.UniqueId, wsusUpdate.Title, wsusUpdate.Languages,
                metadataXml, deployManifest, _publisher.Downloader.DownloadPath(wsusUpdate),
                wsusUpdate.IsMetadataOnly ? UpdateOrigin.CustomMetadataOnly : UpdateOrigin.CustomWithContent,
                GetOriginalState(wsusUpdate.Title), wsusUpdate.Update.IsSuperseded);
            if (EditUpdate(editorData,
                _publisher, settingsData, sccmServerName) == PublishedStatus.Cancelled)
                return false;
            wsusUpdate.ReviseInitiated();
            return true;
        }

        /// <summary>
        /// Connects lazily: RefreshWsusConnection runs only while there is no publisher, but
        /// Connect is called on every refresh. Any exception is logged with its type, message and
        /// stack trace, and is reported as false.
        /// </summary>
        internal static bool RefreshPublishedUpdates()
        {
            try
            {
                if (_publisher == null && !RefreshWsusConnection())
                {
                    return false;
                }
                _publisher.Connect();
                WsusManager.GetPublished(_publisher, _wsusUpdates);
                WsusViewNeedsUpdate = true;
            }
            catch (Exception ex)
            {
                Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, Resources.LoggingDetail,
                    Resources.FailedToRetrieveUpdatesFromWsus, ex.Message, Environment.NewLine,
                    ex.GetType().Name, ex.StackTrace));
                return false;
            }
            return true;
        }
        internal static bool RefreshWsusConnection()
        {
            // The proxy is applied or cleared before the publisher is created, so the connection
            // uses the current proxy options.
            InitializeProxy();
            // Replaces any existing publisher; a null result marks the connection as failed.
            _publisher = WsusManager.MakePublisherAndConnect(PropertiesController.Options);
            return _publisher != null;
        }

        internal static void SetPublishedProducts()
        {
            CatalogManager.SetPublishedProducts(_wsusUpdates);
        }

        /// <summary>
        /// Rewrites the file in place with tab indentation and no XML declaration, then opens it
        /// with its associated program. Empty or whitespace names are ignored, and external
        /// resources are not resolved while loading.
        /// </summary>
        internal static void ShowFormattedXml(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                return;
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true, IndentChars = "\t" };
            using (var writer = XmlWriter.Create(fileName, settings))
            {
                doc.Save(writer);
            }
            var startInfo = new ProcessStartInfo(fileName)
            {
                UseShellExecute = true
            };
            Process.Start(startInfo);
        }

        internal static IList<string> ListOfBundledUpdates(WsusUpdate wsusUpdate)
        {
            // Each line uses the NameAndUid format.
            return wsusUpdate.UpdatesBundledByThisUpdate.Select(NameAndUid).ToList();
        }

        internal static IList<string> ListOfContainingBundle(WsusUpdate wsusUpdate)
        {
            // Builds the same text as NameAndUid, inline.
            return wsusUpdate.UpdatesThatBundleThisUpdate.Select(update =>
                    string.Format(CultureInfo.CurrentCulture,
                        "{0} {1} Rev {2}", update.Title, update.Id.UpdateId.ToString("B"), update.Id.RevisionNumber))
                .ToList();
        }

        internal static IList<string> ListOfSuperseding(WsusUpdate wsusUpdate)
        {
            return wsusUpdate.UpdatesThatSupersedeThisUpdate.Select(NameAndUid).ToList();
        }

        internal static IList<string> ListOfSupersededBy(WsusUpdate wsusUpdate)
        {
            return wsusUpdate.UpdatesSupersededByThisUpdate.Select(NameAndUid).ToList();
        }

        /// <summary>
        /// Looks each bundled update up in the cache by its update id, so members not in the cache
        /// are left out; the order of the rest is kept.
        /// </summary>
        internal static IList<WsusUpdate> GetUpdatesInBundle(WsusUpdate bundle)
        {
            var bundledUpdates = bundle.UpdatesBundledByThisUpdate;
            var bundledWsusUpdates = new List<WsusUpdate>();
            foreach (var bundledUpdate in bundledUpdates)
            {
                var bundledWsusUpdate = GetUpdateById(bundledUpdate.Id.UpdateId);
                if (bundledWsusUpdate != null)
                    bundledWsusUpdates.Add(bundledWsusUpdate);
            }
            return bundledWsusUpdates;
        }

        internal static WsusUpdate GetUpdateById(Guid id)
        {
            // Returns null when the id is not in the cache, including before any refresh.
            return WsusUpdates.FirstOrDefault(update => update.UniqueId == id);
        }

        /// <summary>
        /// Checks the WSUS connection and signing certificate first and cancels with the
        /// certificate error if either fails. It then shows the same editor again and again until a
        /// background publication is scheduled; a null result from the scheduler reopens the dialog
        /// with the user's edits, and only closing the dialog without OK ends the loop as
        /// cancelled.
        /// </summary>
        private static PublishedStatus EditUpdate(UpdateEditorData updateEditorData,
            PackagePublisher publisher, SettingsData settingsData, string sccmServerName)
        {
            Argument.NotNull(updateEditorData, "update");
            Argument.NotNull(publisher, "publisher");
            WsusManager.Initialize();
            if (!WsusManager.Connected || !WsusManager.CertExists)
            {
                MessageBox.Show(WsusManager.CertificateError, Resources.ErrorTitle);
                return PublishedStatus.Cancelled;
            }
            using (var editor = new UpdateEditor2(updateEditorData, publisher, settingsData))
            {
                UpdateEditorData modifiedData;
                PublishOption publishOption;
                ScheduledItem item;
                TrialLicenseInfo trialLicenseInfo;
                do
                {
                    if (editor.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return PublishedStatus.Cancelled;
                    modifiedData = editor.ModifiedData;
                    // A changed custom script needs a full revision; otherwise only the metadata
                    // is revised.
                    publishOption = modifiedData.IsCustomScriptDirty ? PublishOption.Revise : PublishOption.ReviseMetadata;
                    item = new ScheduledItem(modifiedData.Id, modifiedData.Title, modifiedData.Language, false, false, false);
                    // Product counts are worked out from an empty product list.
                    trialLicenseInfo = CatalogManager.CalvavexProductCounts(Enumerable.Empty<string>());
                }
                while (PublicationScheduler.ScheduleBackgroundPublication(new[] { item },
                    settingsData, sccmServerName, null, 0, publishOption, modifiedData, trialLicenseInfo, null) == null);
                return publishOption == PublishOption.Revise
                    ? PublishedStatus.RevisedMetadata
                    : PublishedStatus.RevisedContent;
            }
        }
        private static void InitializeProxy()
        {
            if (PropertiesController.Options.UseProxyCredentials)
                ProxyCredentialController.InitializeProxy();
            else
                ProxyCredentialController.ClearProxy();
        }
        /// <summary>
        /// Callers only test for Cancelled to decide whether the edit went ahead.
        /// </summary>
        private enum PublishedStatus
        {
            Cancelled,
            RevisedMetadata,
            RevisedContent,
        }
    }
}
