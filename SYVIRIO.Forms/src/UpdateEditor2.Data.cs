/*
 * Supplies the data side of the update editor form. It loads custom script XML into the script and
 * file editors, strips or restores revision markers and the original download URL, and tracks
 * whether anything was edited. It checks every tab before saving, then builds the UpdateEditorData
 * that holds the edited package. _isDirty and _originFileSiteRestored together decide whether
 * UpdatedData builds a new result or hands back the original one. Tabs for prerequisites and
 * superseded updates are initialized only when first selected.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SYVIRIO.Controllers;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wsus;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.STControls;
using SYVIRIO.UserControls.Dialogs;
using DevExpress.XtraTab;

namespace SYVIRIO.Forms
{
    public sealed partial class UpdateEditor2 : STForm
    {
        #region CustomScriptCode

        /// <summary>
        /// Clears the file list and both script editors before parsing, so null or blank XML leaves
        /// them empty rather than showing the previous update's scripts. Otherwise the XML is
        /// deserialized into CustomScriptData and passed to LoadCustomScriptControls with false.
        /// </summary>
        private void ReadCustomScripts(String customScriptXml)
        {
            fileListEditor.UserFiles.Clear();

            preInstallEditor.Content = String.Empty;
            postInstallEditor.Content = String.Empty;

            if (String.IsNullOrWhiteSpace(customScriptXml))
                return;

            var serializer = new XmlSerializer(typeof(CustomScriptData));
            // Trim stops leading whitespace from breaking the XML declaration, and the null
            // XmlResolver on the reader stops external DTDs or entities from being fetched during
            // deserialization.
            using (StringReader stringReader = new StringReader(customScriptXml.Trim()))
            using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { XmlResolver = null }))
            {
                var customScriptData = (CustomScriptData)serializer.Deserialize(xmlReader);
                LoadCustomScriptControls(customScriptData, false);
            }
        }

        #endregion CustomScriptCode
        
        /// <summary>
        /// Visits each language the update server reports by switching _package.CurrentLanguage,
        /// because Title and Description are read and written for the current language. The saved
        /// language is put back at the end, even when the connection is null and no language was
        /// visited.
        /// </summary>
        private async Task RemoveRevisionIndicatorsAsync()
        {
            var savedLanguage = _package.CurrentLanguage;
            // ConfigureAwait(true) resumes on the captured context, so the form's state is changed
            // on the same thread that started the call.
            var connection = await new WsusConnectionFactory().ConnectAsync(_settingsData).ConfigureAwait(true);
            if (connection != null)
            {
                var accessor = connection.CreateAccessor();
                var availableLanguages = accessor.AvailableLanguages();
                foreach (var languageCode in availableLanguages)
                {
                    _package.CurrentLanguage = languageCode;
                    // Languages without a title are skipped, so their descriptions are left as
                    // they are.
                    if (String.IsNullOrWhiteSpace(_package.Title))
                        continue;

                    // Only one kind of marker is stripped per title, checked as a case-insensitive
                    // suffix. Replace then removes every exact-case occurrence of it, not just the
                    // trailing one.
                    if (_package.Title.EndsWith(WsusUpdate.EditedIndicator, StringComparison.OrdinalIgnoreCase))
                    {
                        _package.Title = _package.Title.Replace(WsusUpdate.EditedIndicator, String.Empty);
                    }
                    else if (_package.Title.EndsWith(WsusUpdate.CustomIndicator, StringComparison.OrdinalIgnoreCase))
                    {
                        _package.Title = _package.Title.Replace(WsusUpdate.CustomIndicator, String.Empty);
                    }

                    // The description is cut at the last case-sensitive occurrence of the edited
                    // marker, and any text after it is dropped. For example, "Fixes X" followed by
                    // a blank line and the marker becomes "Fixes X".
                    var lastIndex = _package.Description.LastIndexOf(WsusUpdate.EditedIndicator, StringComparison.CurrentCulture);
                    if (lastIndex >= 0)
                    {
                        _package.Description = _package.Description.Substring(0, lastIndex).TrimEnd();
                    }
                }
            }

            _package.CurrentLanguage = savedLanguage;
        }

        /// <summary>
        /// Looks the update up in the catalog by PackageId. If it is missing, or has no publishing
        /// content, the origin is marked metadata-only and OriginFileSite is left unchanged.
        /// Otherwise the URL comes from the first source that has one: the catalog entry's deploy
        /// manifest, then the first publishing content's manifest, then the first installable item
        /// parsed from its SDP XML.
        /// </summary>
        private void RestoreOriginalUrl()
        {
            var packageInfo = CatalogManager.Packages.FirstOrDefault(info => info.UniqueId == _package.PackageId);
            if (packageInfo == null)
            {
                _updateEditorData.UpdateOrigin = UpdateOrigin.WsusPublishedAsMetadataOnlyUrl;
                Logging.WriteLog(Resources.UpdateIsNotInCatalog_1, _package.PackageId);
                return;
            }

            String originUri;
            if (packageInfo.DeployManifest?.OriginalSite != null)
            {
                originUri = packageInfo.DeployManifest.OriginalSite;
            }
            else
            {
                var catalogAccessor = new CatalogAccessor(_settingsData.CatalogFilePath);
                var publishingContent = CatalogManager.GetPublishingContent(packageInfo.CatalogId, packageInfo.PackageId, catalogAccessor);
                if (publishingContent.IsEmpty())
                {
                    _updateEditorData.UpdateOrigin = UpdateOrigin.WsusPublishedAsMetadataOnlyUrl;
                    return;
                }

                var content = publishingContent.First().Value;

                if (content.Manifest != null)
                {
                    originUri = content.Manifest.OriginalSite;
                }
                else
                {
                    var originalPackage = PackageParser.CreateSoftwareDistributionPackage(content.SdpXml);
                    var installableItem = originalPackage.InstallableItems[0];
                    originUri = installableItem.OriginalSourceFile.OriginUri.OriginalString;
                }
            }

            // Setting this flag makes UpdatedData build a new result even when nothing else was
            // edited.
            _package.OriginFileSite = originUri;
            _originFileSiteRestored = true;
        }

        /// <summary>
        /// Tabs are matched by page Name and initialized only while their flag is still false, so
        /// an unvisited tab never loads.
        /// </summary>
        private void SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page.Name == pgPrerequisites.Name && !_prerequisitesPageInitialized)
                InitializePrequisitesTab();
            else if (e.Page.Name == pgSuperseded.Name && !_supersededPageInitialized)
                InitializeSupersededTab();
            
        }

        /// <summary>
        /// Event-handler form, wired to editor change events. It only ever sets the flag, never
        /// clears it.
        /// </summary>
        private void SetDirty(object sender, EventArgs e)
        {
            _isDirty = true;
        }

        /// <summary>
        /// Raises the flag when the condition is true but never lowers it, so an earlier edit is
        /// not lost.
        /// </summary>
        private void SetDirty(bool setIfTrue)
        {
            if (setIfTrue)
                _isDirty = true;
        }

        /// <summary>
        /// Returns the original object when nothing was edited and no URL was restored. A URL
        /// restore alone gets a new object but no revision markers.
        /// </summary>
        private UpdateEditorData UpdatedData()
        {
            if (!IsDirty && !_originFileSiteRestored)
                return _updateEditorData;

            if (IsDirty)
                AddRevisionIndicators();

            DeployManifest deployManifest;
            // An update that needs a packager zip but has none gets a fresh manifest built from
            // its SDP, carrying over any existing deployment data. Otherwise the existing manifest
            // is copied, which may give null.
            if (!_package.HasPackagerZip && NeedsPackagerZip)
            {
                deployManifest = new DeployManifest(_package.Sdp);
                if (_updateEditorData?.DeployManifest?.DeploymentData != null)
                {
                    deployManifest.DeploymentData = new DeploymentData(_updateEditorData.DeployManifest.DeploymentData);
                }
            }
            else

            {
                deployManifest = _updateEditorData.DeployManifest?.CreateCopy();
            }

            // Takes the edited values from _package and carries the origin, state and folder
            // settings over from the original data.
            UpdateEditorData editorData = new UpdateEditorData(
                _package.PackageId, 
                _package.Title,
                _package.InstallableItemLanguage, 
                _package.SdpXml(), 
                deployManifest,
                _updateEditorData.AdditionalFilesPath, 
                _updateEditorData.UpdateOrigin, 
                _updateEditorData.OriginalState,
                _updateEditorData.HasPublishedSupersedingUpdates, 
                _updateEditorData.AllowCustomUpdates,
                _package.DownloadMethod, 
                _package.DownloadSize);

            // Must perform this AFTER Packager Zip has been extracted to the Additional Files folder.
            if (fileListEditor.IsDirty)
                editorData.UpdateUserFiles(fileListEditor.UserFiles);

            // Custom script data is attached whenever either script has commands or any user file
            // exists, even if none of them changed.
            if (preInstallEditor.Commands.Any() || postInstallEditor.Commands.Any() || fileListEditor.UserFiles.Any())
            {
                editorData.DeployManifest.CustomScriptData = new CustomScriptData(
                    preInstallEditor.Commands,
                    preInstallEditor.IsDirty,
                    postInstallEditor.Commands,
                    postInstallEditor.IsDirty,
                    fileListEditor.UserFiles,
                    fileListEditor.IsDirty);
            }
            
            if (txtCommandLine.Enabled)
            {
                if (_package.HasPackagerZip || NeedsPackagerZip)
                {
                    // A command-line change is recorded only when the box is enabled and the
                    // update has or needs a packager zip. It counts as an edit only when the text
                    // differs from the manifest's current options.
                    if (deployManifest != null && deployManifest.DeploymentData.CommandLineOptions != txtCommandLine.Text)
                    {
                        deployManifest.DeploymentData.CommandLineOptions = txtCommandLine.Text;
                        editorData.IsCommandLineEdited = true;
                    }
                }
            }
            
            // If custom script or command line has been modified, must create a new revision.
            if (editorData.IsCustomScriptDirty || editorData.IsCommandLineEdited)
                editorData.NewId = Guid.NewGuid();

            return editorData;
        }

        /// <summary>
        /// Runs tab checks first, then the package's own check, then the user-files prompt, and
        /// stops at the first failure. Choosing Publish on the prompt lets verification pass.
        /// Choosing Continue Editing returns false.
        /// </summary>
        private Boolean VerifyData()
        {
            if (!VerifyTabs())
                return false;

            if (!_package.Verify())
            {
                TaskDialog.ShowOkError(this, _package.ErrorMessage);
                return false;
            }

            // Don't let the user add User Files without Custom Script, 
            // which will never deploy and throw away user's content.
            if (fileListEditor.UserFiles.Count > 0 &&
                preInstallEditor.Commands.Count == 0 && postInstallEditor.Commands.Count == 0 && 
                TaskDialog.ShowStandardButtons(this, Resources.Confirm, Resources.UserFilesIgnored, string.Empty, 
                    new TaskDialogButton(ButtonId.Publish, Resources.Publish), TaskDialogButtons.ContinueEditing, 
                    TaskDialogIcon.Question) == TaskDialogButtons.ContinueEditing.Id)
            {
                return false;
            }
            return true;
        }

        private Boolean VerifyTabs()
        {
            // Cleared first so errors from an earlier attempt do not show again. Each Verify* call
            // adds its own messages, and all of them appear together in one dialog, one per line.
            _errorList.Clear();

            VerifyBinaryTab();
            VerifyInformationTab();
            VerifyLocalizedTab();
            VerifyInstallRuleTabs();
            VerifyCustomScriptTab();

            if (_errorList.Count > 0)
            {
                var builder = new StringBuilder();
                foreach (var error in _errorList)
                {
                    builder.AppendLine(error);
                }

                TaskDialog.ShowOkError(this, builder.ToString());
                return false;
            }

            return true;
        }

        #region Dispose
        /// <summary>
        /// The form's components are disposed only on an explicit Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
