/*
 * Hosts the dialog that edits one software update package and turns the edits into new update data
 * for publishing. The constructor wraps the supplied update data in an EditablePackage. Loading
 * fills every tab once, and showing the form strips earlier revision markers and only then binds
 * the controls to the package. Changes are tracked by a form-level flag together with the rule and
 * script editors' own flags. Saving writes the package XML and then appends the custom script data
 * to the same file, and opening reads that layout back. Publishing validates the data and stores
 * the result in ModifiedData.
 */
using DevExpress.XtraDialogs;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// The UpdateEditor2 class.
    /// </summary>
    /// <seealso cref="SYVIRIO.UserControls.STControls.STForm" />
    public sealed partial class UpdateEditor2 : STForm
    {
        #region Fields

        /// <summary>
        /// Editable view over the update data given to the constructor. It is readonly, so opening
        /// a file swaps its Sdp rather than replacing the object, and the binding source keeps
        /// pointing at the same instance.
        /// </summary>
        private readonly EditablePackage _package;
        private readonly PackagePublisher _publisher;
        private readonly SettingsData _settingsData;
        /// <summary>
        /// The caller's update data. Its UpdateOrigin decides whether the origin URL is restored on
        /// show, and its SdpXml is overwritten when a saved file is opened.
        /// </summary>
        private readonly UpdateEditorData _updateEditorData;
        /// <summary>
        /// Collects validation messages from AddControlError and AddError. Blank error-provider
        /// texts are never added.
        /// </summary>
        private readonly List<string> _errorList = new List<string>();
        private readonly List<ListViewItem> _availablePrerequisites = new List<ListViewItem>();
        private readonly List<ListViewItem> _availableUpdates = new List<ListViewItem>();
        private ISoftwareDistributionPackageDownloader _downloader;
        /// <summary>
        /// Form-level change flag. InitializeAsync resets it to false after every
        /// (re)initialization, and IsDirty ORs it with the child editors' own flags.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Guards InitializeAsync so the tabs are built only once. OnFileOpenClick clears it to
        /// force a full rebuild from the newly opened package.
        /// </summary>
        private bool _isInitialized;
        private int _lastProgressPercentage;
        private LanguageItem _lastLanguageSelection;
        /// <summary>
        /// Stays null until a publish click passes VerifyData, then holds the result of UpdatedData
        /// for ModifiedData.
        /// </summary>
        private UpdateEditorData _modifiedUpdateEditorData;
        /// <summary>
        /// Cleared together with _supersededPageInitialized when a file is opened, so both pages
        /// rebuild from the new package.
        /// </summary>
        private bool _prerequisitesPageInitialized;
        private bool _supersededPageInitialized;
        private bool _originFileSiteRestored;

        #endregion Fields

        #region Designer Fields

        private IContainer components;
        private BindingSource editablePackageBindingSource;
        private BindingSource prerequisitesBindingSource;
        private ErrorProvider errorProvider;
        private STTabControl tabControlUpdateEditor;
        private XtraTabPage pgUpdateBinary;
        private XtraTabPage pgDescription;
        private XtraTabPage pgInformation;
        private XtraTabPage pgPrerequisites;
        private XtraTabPage pgSuperseded;
        private XtraTabPage pgInstallable;
        private XtraTabPage pgInstalled;
        private XtraTabPage pgCustomScript;
        private STLayoutControl lcPgUpdateBinary;
        private STLayoutControlGroup layoutGroupPgUpdateBinary;
        private STLayoutControl lcPgDescription;
        private STLayoutControlGroup layoutGroupPgDescription;
        private STLayoutControl lcPgInformation;
        private STLayoutControlGroup layoutGroupPgInformation;
        private STLayoutControl lcPgPrerequisites;
        private STLayoutControlGroup layoutGroupPgPrerequisites;
        private STLayoutControl lcPgSuperseded;
        private STLayoutControlGroup layoutGroupPgSuperseded;
        private STLayoutControl lcPgInstallable;
        private STLayoutControlGroup layoutGroupPgInstallable;
        private STLayoutControl lcPgInstalled;
        private STLayoutControlGroup layoutGroupPgInstalled;
        private STLayoutControl lcPgCustomScript;
        private STLayoutControlGroup layoutGroupPgCustomScript;
        private STLabel lblDownloadUrl;
        private LayoutControlItem lcLblDownloadUrl;
        private STLabel lblFileSize;
        private LayoutControlItem lcLblFileSize;
        private STLabel lblLastModified;
        private LayoutControlItem lcLblLastModified;
        private STLabel lblFileDigest;
        private LayoutControlItem lcLblFileDigest;
        private STLabel lblFileLanguage;
        private LayoutControlItem lcLblFileLanguage;
        private STLabel lblItemUniqueId;
        private LayoutControlItem lcLblItemUniqueId;
        private STSimpleButton btnVerifyDownload;
        private LayoutControlItem lcBtnVerifyDownload;
        private EmptySpaceItem emptySpaceItem3;
        private STLabel lblExampleExe;
        private STLabel lblCommandLine;
        private STTextBox txtCommandLine;
        private LayoutControlItem lcTxtCommandLine;
        private LayoutControlItem lcLblCommandLine;
        private LayoutControlItem lcLblExampleExe;
        private STLabel lblExampleMsi;
        private LayoutControlItem lcLblExampleMsi;
        private STLabel lblSuccessReturnCodes;
        private LayoutControlItem lcLblSuccessReturnCodes;
        private STTextBox txtSuccessReturnCodes;
        private LayoutControlItem lcTxtSuccessReturnCodes;
        private STLabel lblExampleSuccessReturnCodes;
        private LayoutControlItem lcLblExampleSuccessReturnCodes;
        private STLabel lblExampleSuccessPendingRebootReturnCodes;
        private STTextBox txtSuccessPendingRebootReturnCodes;
        private STLabel lblSuccessPendingRebootReturnCodes;
        private LayoutControlItem lcLblSuccessPendingRebootReturnCodes;
        private LayoutControlItem lcTxtSuccessPendingRebootReturnCodes;
        private LayoutControlItem lcLblExampleSuccessPendingRebootReturnCodes;
        private STLabel lblBinaryPublishedMetadataOnly;
        private LayoutControlItem lcLblBinaryPublishedMetadataOnly;
        private STLabel lblProgressDetails;
        private STLabel lblDownloadProgress;
        private LayoutControlItem lcLblDownloadProgress;
        private LayoutControlItem lcLblProgressDetails;
        private STLayoutControlGroup layoutGroupUpdateBinaryControls;
        private STLayoutControlGroup layoutGroupReturnCodes;
        private EmptySpaceItem emptySpaceItem4;
        private EmptySpaceItem emptySpaceItem5;
        private STSimpleButton btnLocalizedUndo;
        private LayoutControlItem lcBtnLocalizedUndo;
        private STSimpleButton btnLocalizedClear;
        private LayoutControlItem lcBtnLocalizedClear;
        private STComboBox cboLocalizedLanguage;
        private LayoutControlItem lcCboLocalizedLanguage;
        private EmptySpaceItem emptySpaceItem7;
        private STTextBox txtTitle;
        private LayoutControlItem lcTxtTitle;
        private MemoEdit txtDescription;
        private LayoutControlItem lcTxtDescription;
        private STLayoutControlGroup layoutGroupDescriptionControls;
        private ListView lvSupersededUpdates;
        private ColumnHeader columnSupersededTitle;
        private ColumnHeader columnSupersededId;
        private ListView lvAvailableUpdates;
        private ColumnHeader columnAvailableTitle;
        private ColumnHeader columnAvailableId;
        private XmlEditor editorInstallableRules;
        private XmlEditor editorInstalledRules;
        private InstallScriptEditor preInstallEditor;
        private InstallScriptEditor postInstallEditor;
        private FileListEditor fileListEditor;
        private STLabel lblPackageUniqueId;
        private LayoutControlItem lcLblPackageUniqueId;
        private EmptySpaceItem emptySpaceItem6;
        private STLabel lblPackageTitle;
        private LayoutControlItem lcLblPackageTitle;
        private STLabel lblPackageVendor;
        private LayoutControlItem lcLblPackageVendor;
        private STLabel lblPackageProduct;
        private LayoutControlItem lcLblPackageProduct;
        private STLabel lblPackageBulletinId;
        private LayoutControlItem lcLblPackageBulletinId;
        private STLabel lblPackageKbArticle;
        private LayoutControlItem lcLblPackageKbArticle;
        private STLabel lblPackageCveIds;
        private LayoutControlItem lcLblPackageCveIds;
        private STTextBox txtMoreInformationUrl;
        private LayoutControlItem lcTxtMoreInformationUrl;
        private STTextBox txtSupportUrl;
        private LayoutControlItem lcTxtSupportUrl;
        private EmptySpaceItem emptySpaceItem8;
        private STComboBox cboSeverity;
        private LayoutControlItem lcCboSeverity;
        private STComboBox cboImpact;
        private LayoutControlItem lcCboImpact;
        private STComboBox cboRebootBehavior;
        private LayoutControlItem lcCboRebootBehavior;
        private STLayoutControlGroup layoutGroupInformationControls;
        private STLabel lblAvailableDetectoids;
        private LayoutControlItem lcLblAvailableDetectoids;
        private EmptySpaceItem emptySpaceItem9;
        private STSimpleButton btnAddPrerequisite;
        private LayoutControlItem lcBtnAddPrerequisite;
        private STSimpleButton btnRemovePrerequisite;
        private LayoutControlItem lcBtnRemovePrerequisite;
        private STSimpleButton btnAddGroup;
        private LayoutControlItem lcBtnAddGroup;
        private EmptySpaceItem emptySpaceItem10;
        private STSimpleButton btnRemoveGroup;
        private LayoutControlItem lcBtnRemoveGroup;
        private STLabel lblPrereqs;
        private LayoutControlItem lcLblPrereqs;
        private STBaseTreeView tvPrereqs;
        private LayoutControlItem lcTvPrereqs;
        private ListView listAvailablePrereqs;
        private LayoutControlItem lcListAvailablePrereqs;
        private EmptySpaceItem emptySpaceItem11;
        private ColumnHeader titleColumn;
        private ColumnHeader idColumn;
        private SearchControl txtPrereqSearchBox;
        private LayoutControlItem lcTxtPrereqSearchBox;
        private STLayoutControlGroup layoutGroupPrerequisitesControl;
        private LayoutControlItem lcLvAvailableUpdates;
        private SearchControl txtSupersededSearch;
        private STLabel lblAvailableUpdates;
        private LayoutControlItem lcLblAvailableUpdates;
        private LayoutControlItem lcTxtSupersededSearch;
        private EmptySpaceItem emptySpaceItem12;
        private STSimpleButton btnAddSelectedUpdates;
        private LayoutControlItem lcBtnAddSelectedUpdates;
        private STSimpleButton btnRemoveSelectedUpdates;
        private LayoutControlItem lcBtnRemoveSelectedUpdates;
        private STLabel lblSupsersededUpdates;
        private LayoutControlItem lcLblSupsersededUpdates;
        private EmptySpaceItem emptySpaceItem13;
        private LayoutControlItem lcLvSupersededUpdates;
        private STLayoutControlGroup layoutGroupSupersededControls;
        private LayoutControlItem lcEditorInstallableRules;
        private STLayoutControlGroup layoutGroupInstallableControls;
        private LayoutControlItem lcEditorInstalledRules;
        private STLayoutControlGroup layoutGroupInstalledControls;
        private STTabControl tabCustomScript;
        private XtraTabPage pgPreInstall;
        private XtraTabPage pgPostInstall;
        private LayoutControlItem lcTabCustomScript;
        private XtraTabPage pgCustomFiles;
        private STLayoutControl lcPreInstall;
        private STLayoutControlGroup layoutGroupPreInstall;
        private LayoutControlItem lcPreInstallEditor;
        private STLabel lblCustomScriptWarning;
        private LayoutControlItem lcLblCustomScriptWarning;
        private STLayoutControl lcPostInstall;
        private STLayoutControlGroup layoutGroupPostInstall;
        private LayoutControlItem lcPostInstallEditor;
        private STLayoutControl lcCustomFiles;
        private STLayoutControlGroup layoutGroupCustomFiles;
        private LayoutControlItem lcFileListEditor;
        private STLayoutControl lcUpdateEditor;
        private STLayoutControlGroup layoutGroupEditor;
        private STSimpleButton btnPublish;
        private LayoutControlItem lcBtnPublish;
        private STSimpleButton btnCancel;
        private LayoutControlItem lcBtnCancel;
        private EmptySpaceItem emptySpaceItem2;
        private EmptySpaceItem emptySpaceItem14;
        private EmptySpaceItem emptySpaceItem15;
        private EmptySpaceItem emptySpaceItem16;
        private EmptySpaceItem emptySpaceItem17;
        private EmptySpaceItem emptySpaceItem18;
        private EmptySpaceItem emptySpaceItem19;
        private EmptySpaceItem emptySpaceItem20;
        private STSimpleButton btnSave1;
        private LayoutControlItem lcBtnSave;
        private STSimpleButton btnOpen1;
        private LayoutControlItem lcBtnOpen;
        private EmptySpaceItem emptySpaceItem1;
        private EmptySpaceItem emptySpaceItem21;
        private LayoutControlItem layoutControlItem1;
        private STCheckBox chkExtraDescriptionInformation;
        private LayoutControlItem lcChkExtraDescriptionInformation;

        #endregion Designer Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateEditor2"/> class and
        /// initializes the editor's UI elements and their event handlers.
        /// </summary>
        /// <param name="updateEditorData">The package.</param>
        /// <param name="publisher">The publisher.</param>
        public UpdateEditor2(UpdateEditorData updateEditorData, PackagePublisher publisher, SettingsData settingsData)
        {
            // Must run before anything else so the designer controls exist. The binding source is
            // not connected here; that happens in OnShownAsync.
            InitializeComponent();

            _publisher = publisher;
            _settingsData = settingsData;
            _updateEditorData = updateEditorData;
            // Built from the same object kept in _updateEditorData, so both fields start from the
            // same source data.
            _package = new EditablePackage(updateEditorData);
        }

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the editor has made changes that need saving and publishing.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty
        {
            // True when the form flag is set or when either rule editor or any custom script
            // editor reports changes. OnFormClosing uses it to decide whether to ask before
            // discarding.
            get { return _isDirty || editorInstallableRules.IsDirty || editorInstalledRules.IsDirty || IsScriptDirty; }
        }

        /// <summary>
        /// Gets a value indicating whether the editor is dirty from the changes on the Custom Scripts page.
        /// </summary>
        /// <value><c>true</c> if the editor is dirty on the Custom Scripts page; otherwise, <c>false</c>.</value>
        public bool IsScriptDirty
        {
            get
            {
                // Covers the pre-install and post-install command editors and the extra file list.
                // AddRevisionIndicators also uses it to choose the custom marker over the edited
                // marker.
                return preInstallEditor.IsDirty || postInstallEditor.IsDirty || fileListEditor.IsDirty;
            }
        }

        /// <summary>
        /// Gets the modified update data.
        /// </summary>
        /// <value>The update data.</value>
        public UpdateEditorData ModifiedData
        {
            // Null when the form was closed without a successful publish, so callers must check it
            // before use.
            get { return _modifiedUpdateEditorData; }
        }

        /// <summary>
        /// Gets whether or not we're using packager content that needs to be zipped.
        /// </summary>
        private bool NeedsPackagerZip
        {
            // Counts only pre-install and post-install commands. User files in the file list alone
            // do not make this true.
            get { return preInstallEditor.Commands.Count > 0 || postInstallEditor.Commands.Count > 0; }
        }

        #endregion

        #region Methods

        #region Form Resource Methods Region

        protected override async Task OnLoadAsync()
        {
            // ConfigureAwait(true) resumes on the UI thread, which the following control access
            // requires. Initialization has to finish before the script controls are loaded from
            // the package's original custom script data.
            await InitializeAsync().ConfigureAwait(true);
            LoadCustomScriptControls(_package.OriginalCustomScriptData, true);
        }

        protected override async Task OnShownAsync()
        {
            // Runs before binding so the bound controls never show titles still carrying old
            // revision markers.
            await RemoveRevisionIndicatorsAsync().ConfigureAwait(true);

            // If the package is metadata only and the OriginFileSite has not been restored, restore it.
            if (_updateEditorData.UpdateOrigin == UpdateOrigin.WsusPublishedAsMetadataOnly &&
                _package.OriginFileSite == "http://UpdatesPublisherMetadataOnlySoftwareUpdate/")
            {
                // Only metadata-only published updates whose origin file site still equals the
                // fixed address compared above get their original URL restored.
                RestoreOriginalUrl();
            }

            // The editors' flags are cleared after the load phase has filled them, so loaded
            // scripts do not count as edits. Otherwise IsScriptDirty would report a change and
            // closing would prompt even if nothing was touched.
            preInstallEditor.IsDirty = false;
            postInstallEditor.IsDirty = false;

            // Binding is deferred until here, after markers are removed and the URL is restored,
            // so the controls display the cleaned values.
            editablePackageBindingSource.DataSource = _package;

            // The form is raised to the front and TopMost is then turned off, so it appears above
            // other windows without staying pinned over them.
            BringToFront();
            TopMost = false;
        }

        /// <summary>
        /// Sets form window manager resources, such as the main window icon.
        /// </summary>
        protected override void SetResources()
        {
            SetIcon(Branding.Icons.Product);
        }

        #endregion

        #region Misc. Utility Methods Region

        #region Error Methods Region

        /// <summary>
        /// Reads whatever message the ErrorProvider currently shows for the control and ignores
        /// blank ones. Callers can therefore pass every validated control without checking it
        /// first.
        /// </summary>
        private void AddControlError(Control control)
        {
            var error = errorProvider.GetError(control);
            if (!string.IsNullOrWhiteSpace(error))
            {
                _errorList.Add(error);
            }
        }

        private void AddError(string errorMessage)
        {
            _errorList.Add(errorMessage);
        }

        #endregion

        /// <summary>
        /// Adds the revision indicators.
        /// </summary>
        private void AddRevisionIndicators()
        {
            // The Windows account name and the local time are captured once, so every language
            // receives the same signature stamp.
            var lastAuthor = WindowsIdentity.GetCurrent().Name;
            var date = DateTime.Now;

            // Determine the default language.
            var currentLang = _package.CurrentLanguage;
            // Switching CurrentLanguage makes Title and Description read and write that language's
            // text. Each language listed in the combo box is handled in turn, and the original
            // language is restored after the loop.
            foreach (LanguageItem item in cboLocalizedLanguage.Items)
            {
                // Set the current language to the one needing edits.
                _package.CurrentLanguage = item.LanguageCode;

                // Don't add edit indicators when the package is empty.
                if (!string.IsNullOrWhiteSpace(_package.Title))
                {
                    // Add a revision indicator to the title.
                    if (_package.OriginalState == OriginalState.Custom)
                    {
                        // A package that was already custom always keeps the custom marker. Other
                        // packages become custom only if the scripts changed and are otherwise
                        // marked as edited.
                        AppendIndicator(WsusUpdate.CustomIndicator);
                    }
                    else
                    {
                        AppendIndicator(IsScriptDirty ? WsusUpdate.CustomIndicator : WsusUpdate.EditedIndicator);
                    }

                    // If indicated, apply extra information in the form of the signature block
                    if (chkExtraDescriptionInformation.Checked)
                    {
                        // Appends a line made of the edited marker, the timestamp and the quoted
                        // account name to the existing description.
                        var extraInfo = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2} {3} '{4}'",
                            _package.Description, Environment.NewLine, WsusUpdate.EditedIndicator, date, lastAuthor);

                        // Package description has a 1500 character limit, so make sure to not add
                        // the extra information when adding the extra information will exceed the limit.
                        if (extraInfo.Length <= 1500)
                        {
                            // If the combined text exceeds 1500 characters, that language keeps
                            // its description unchanged and no signature is added.
                            _package.Description = extraInfo;
                        }
                    }
                }
            }

            // Switch back to the current language.
            _package.CurrentLanguage = currentLang;
        }

        private void AppendCustomScriptData(string filePath)
        {
            // Snapshots the commands and dirty flags of all three script editors, so a reopened
            // file restores both the content and its change state.
            var custom = new CustomScriptData(
                    preInstallEditor.Commands, preInstallEditor.IsDirty,
                    postInstallEditor.Commands, postInstallEditor.IsDirty,
                    fileListEditor.UserFiles, fileListEditor.IsDirty);

            var serializer = new XmlSerializer(typeof(CustomScriptData));
            // Append mode places the script XML directly after the package XML that
            // OnFileSaveClick has just written. OnFileOpenClick relies on that order when it
            // splits the file at the package's closing tag.
            using (TextWriter writer = new StreamWriter(filePath, true))
            {
                serializer.Serialize(writer, custom);
            }
        }

        /// <summary>
        /// Adds or bumps a revision counter. If the title does not end with the marker, the marker
        /// is simply appended. If it ends with the marker and has no angle brackets, "Foo" plus
        /// marker becomes "Foo &lt;2&gt;" plus marker. If it already holds a counter, "Foo
        /// &lt;2&gt;" plus marker becomes "Foo &lt;3&gt;" plus marker.
        /// </summary>
        private void AppendIndicator(string indicator)
        {
            var index = _package.Title.Length;
            if (_package.Title.EndsWith(indicator, StringComparison.CurrentCulture))
            {
                // The last '<' and '>' locate the counter. Writing restarts at '<', so the space
                // before the counter is kept.
                var startIndex = _package.Title.LastIndexOf('<');
                var endIndex = _package.Title.LastIndexOf('>');
                // -1 indicates we didn't find the index
                if (startIndex == -1 || endIndex == -1)
                {
                    index = index - indicator.Length;
                    indicator = string.Format(CultureInfo.CurrentCulture, " <2>{0}", indicator);
                }
                else
                {
                    index = startIndex;
                    int count;
                    // A non-numeric bracket content is replaced by <2> instead of being
                    // incremented.
                    if (int.TryParse(_package.Title.Substring(startIndex + 1, endIndex - startIndex - 1), out count))
                    {
                        indicator = string.Format(CultureInfo.CurrentCulture, "<{0}>{1}", count + 1, indicator);
                    }
                    else
                    {
                        indicator = string.Format(CultureInfo.CurrentCulture, "<2>{0}", indicator);
                    }
                }
            }

            // Titles are capped at 200 characters. If appending would exceed that, the kept prefix
            // is shortened so the marker still fits. For example, with index 195 and a
            // 10-character marker, the prefix is cut to 190 and the title ends up exactly 200
            // long.
            if (index + indicator.Length <= 200)
            {
                _package.Title = _package.Title.Substring(0, index) + indicator;
            }
            else
            {
                _package.Title = _package.Title.Substring(0, Math.Min(200, index) - indicator.Length) + indicator;
            }
        }

        /// <summary>
        /// Clears the error state of the binary, information, localized description and install
        /// rule tabs in turn. It is called after opening a file so stale messages from the previous
        /// package disappear.
        /// </summary>
        private void ClearErrors()
        {
            ClearErrorsBinaryTab();
            ClearErrorsInformationTab();
            ClearErrorsLocalizedTab();
            ClearErrorsInstallRuleTabs();
        }

        /// <summary>
        /// Each invalid file-name character becomes an underscore. For example, "a/b:c" becomes
        /// "a_b_c", and "a//b" becomes "a__b" because the split yields an empty piece between the
        /// two slashes. A null or empty suggestion gives an empty name.
        /// </summary>
        private static string GetSafeFileName(string suggestion)
        {
            if (string.IsNullOrEmpty(suggestion))
            {
                return string.Empty;
            }

            return string.Join("_", suggestion.Split(Path.GetInvalidFileNameChars()));
        }

        private async Task InitializeAsync()
        {
            if (_isInitialized)
            {
                return;
            }

            // The caption shows the title in whichever language is current when initialization
            // runs.
            Text = _package.Title;

            InitializeBinaryUpdateTab();

            // Awaited before the later tabs are built, so the tabs are always set up in this fixed
            // order.
            await InitializeLocalizedDescriptionTabAsync().ConfigureAwait(true);

            InitializeInformationTab();

            InitializeInstallRulesTabs();

            InitializeCustomScriptsTab();

            // Clearing the flag last means the form starts clean after each initialization.
            // OnFileOpenClick sets it again afterwards to mark a loaded file as a change.
            _isDirty = false;

            _isInitialized = true;
        }

        /// <summary>
        /// Being async void, any exception that escapes, including the critical ones rethrown
        /// below, goes to the UI thread's unhandled-exception handling rather than to a caller.
        /// </summary>
        private async void OnFileOpenClick(object sender, EventArgs e)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.UpdateEditor, "updateEditor.OpenFile"));

            string fileName;
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = Properties.Resources.XmlFilter;
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;
                // Cancelling the dialog leaves the editor untouched.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Ignore the Viral Security warning that the openFileDialog.FileName can't be trusted.
                // While it is true that it can't be trusted, the application only uses it as a marker
                // by which it knows where to find it's own xml files.
                fileName = openFileDialog.FileName;
            }

            try
            {
                // The file is expected in the layout written by OnFileSaveClick: the package XML
                // up to its closing root tag, followed by the appended custom script XML.
                var xmlString = File.ReadAllText(fileName);
                // An ordinal search for the first closing root tag. If the tag is missing, the
                // throw below is caught and shown as an open error.
                var index = xmlString.IndexOf("</sdp:SoftwareDistributionPackage>", StringComparison.Ordinal);
                if (index < 0)
                {
                    throw new InvalidDataException(Properties.Resources.BadDataFormat);
                }
                // Keeps everything up to and including the closing tag, which is exactly the
                // package XML.
                var sdpXmlString = xmlString.Substring(0, index + "</sdp:SoftwareDistributionPackage>".Length);
                var sdp = PackageParser.CreateSoftwareDistributionPackage(sdpXmlString);
                // A file for a different package ID is rejected with a message, and the current
                // edits stay as they were.
                if (sdp.PackageId != _package.PackageId)
                {
                    TaskDialog.ShowOkError(this, String.Format(
                        CultureInfo.CurrentCulture, Properties.Resources.UpdateIdMismatch_3, Environment.NewLine, sdp.Title, sdp.PackageId));
                    return;
                }

                // Stores the package XML in the caller's data object, so it reflects the opened
                // file.
                _updateEditorData.SdpXml = sdpXmlString;
                // Everything after the closing tag is treated as the custom script XML. For a file
                // with nothing appended, this is an empty string.
                var customScriptXml = xmlString.Substring(index + "</sdp:SoftwareDistributionPackage>".Length);

                // Returns to the binary tab so the user starts from the first page of the reloaded
                // package.
                tabControlUpdateEditor.SelectedTabPage = tabControlUpdateEditor.TabPages.First(t =>
                    string.Equals(t.Name, "pgUpdateBinary", StringComparison.Ordinal));

                // After the Sdp is swapped, the bindings are refreshed and all initialization
                // flags are cleared, so InitializeAsync rebuilds every tab from the new package.
                _package.Sdp = sdp;
                editablePackageBindingSource.ResetBindings(false);
                _prerequisitesPageInitialized = false;
                _supersededPageInitialized = false;
                _isInitialized = false;

                await InitializeAsync().ConfigureAwait(true);
                ReadCustomScripts(customScriptXml);
                Refresh();

                // A file that loaded successfully counts as unsaved work, so closing with Cancel
                // will ask for confirmation.
                SetDirty(true);
                ClearErrors();
            }
            catch (Exception ex)
            {
                // Critical exceptions propagate. All others are reported with their message, and
                // the form stays open.
                if (ex.IsCritical())
                {
                    throw;
                }

                TaskDialog.ShowOkError(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorOpeningSavedFile_1, ex.Message));
            }
        }

        private void OnFileSaveClick(object sender, EventArgs e)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.UpdateEditor, "updateEditor.SaveFile"));
            // Moving focus away from the active editor lets WinForms validate it and push its
            // pending value through data binding before VerifyData runs.
            btnPublish.Focus();

            if (!VerifyData())
            {
                return;
            }

            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = Properties.Resources.XmlFilter;
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.RestoreDirectory = true;

                // The suggested file name comes from the default-language title. CurrentLanguage
                // is then switched back so the user's current view does not change.
                var currentLang = _package.CurrentLanguage;
                _package.CurrentLanguage = _package.DefaultLanguage;
                saveFileDialog.FileName = GetSafeFileName(_package.Title);
                _package.CurrentLanguage = currentLang;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Any existing file is removed first, and the new file is built in two steps:
                    // the package XML via Save, then the script data appended by
                    // AppendCustomScriptData.
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.Delete(saveFileDialog.FileName);
                    }

                    _package.Sdp.Save(saveFileDialog.FileName);
                    AppendCustomScriptData(saveFileDialog.FileName);
                }
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Confirmation is asked only when the form is closing with Cancel and has changes. Any
            // answer other than Close cancels the close and leaves the listener running.
            if (DialogResult == DialogResult.Cancel && IsDirty)
            {
                if (TaskDialog.ShowStandardButtons(this,
                    Properties.Resources.Confirm,
                    Properties.Resources.ConfirmClose,
                    string.Empty,
                    new[] { TaskDialogButtons.Close, TaskDialogButtons.ContinueEditing },
                    TaskDialogIcon.Warning) != TaskDialogButtons.Close.Id)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Reached on every close that goes ahead, whether the form was cancelled, published or
            // confirmed.
            StopDownloadListener();
        }

        private void OnPublishClick(object sender, EventArgs e)
        {
            if (!VerifyData())
            {
                // Setting DialogResult to None keeps the form open after a failed validation, so
                // the user can correct the data.
                DialogResult = DialogResult.None;
                return;
            }

            // The snapshot is taken only after validation succeeds. The caller reads it through
            // ModifiedData once the form closes.
            _modifiedUpdateEditorData = UpdatedData();
        }

        #endregion

        #endregion
    }
}
