/*
 * Lets the user download either catalogs from a manifest URL or updates listed in an XML file,
 * each into an output folder, and shows progress messages in a list box. Load fills the manifest
 * URL and catalogs folder from SettingsData, and Shown checks the catalogs option, which enables
 * only that group's controls. Start disables itself, builds a Downloader for the chosen mode,
 * listens to its progress event only while the download runs, then re-enables itself. The proxy
 * dialog's choice is kept in two fields and is passed to ProxyCredentials.InitGlobalProxy only
 * when the proxy is on and a credential exists.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Core.Net;
using MELRERO.Core.Security;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.FileDownloader
{
    public partial class FileDownload : Form
    {
        #region Variable Declaration
        private SettingsData _settingsData;
        /// <summary>
        /// Index of the newest list entry, so a following message flagged for repaint can replace
        /// it instead of adding a line.
        /// </summary>
        private int _lastMessageIndex;
        private bool _useProxy;
        private Credential _proxyCredential;
        #endregion

        #region Constructor
        public FileDownload()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Control event handlers

        private void OnFormLoad(object sender, EventArgs e)
        {
            this._settingsData = new SettingsData();
            this.txtManifestUrl.Text       = this._settingsData.ManifestUri.OriginalString;
            this.txtCatalogsOutputFolder.Text = this._settingsData.DataFilesLocation;
            this.Icon                         = SYVIRIO.Branding.Icons.Product;
        }

        /// <summary>
        /// The await here captures the UI context, so re-enabling the button runs on the UI thread
        /// even though the inner awaits use ConfigureAwait(false). Disabling it first stops a
        /// second click from starting a parallel download.
        /// </summary>
        private async void OnBtnStartClick(object sender, EventArgs e)
        {
            btnStart.Enabled = false;
            if (rbCatalogs.Checked)
            {
                await DownloadCatalogs();
            }
            else
            {
                await DownloadUpdates();
            }
            btnStart.Enabled = true;
        }

        private async Task DownloadCatalogs()
        {
            var downloader = new Downloader(DownloadType.ManifestFiles, this.txtManifestUrl.Text, this.txtCatalogsOutputFolder.Text);
            downloader.ProgressReporter += this.DownloadProgressHandler;
            // After this await the unsubscribe may run off the UI thread, which is fine because it
            // touches no controls.
            await downloader.StartDownload().ConfigureAwait(false);
            downloader.ProgressReporter -= this.DownloadProgressHandler;
        }

        private async Task DownloadUpdates()
        {
            var downloader = new Downloader(DownloadType.VendorUpdates, this.txtUpdatesXml.Text, this.txtUpdatesOutputFolder.Text);
            downloader.ProgressReporter += this.DownloadProgressHandler;
            await downloader.StartDownload().ConfigureAwait(false);
            downloader.ProgressReporter -= this.DownloadProgressHandler;
        }

        /// <summary>
        /// Blank or whitespace messages are dropped. The event's ShowDialog flag is passed on as
        /// the repaint flag, so such a message overwrites the previous entry.
        /// </summary>
        private void DownloadProgressHandler(object sender, Controllers.Catalog.CatalogEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Message))
            {
                this.OnProgress(e.Message, e.ShowDialog);
            }
        }

        private void OnProgress(string message, bool repaint = false)
        {
            // The update goes through InvokeIfRequired on the list box because progress can be
            // reported from the downloader's continuation rather than the UI thread.
            this.lstProgress.InvokeIfRequired(
                c =>
                {
                    var progress = (ListBox)c;
                    if(repaint)
                    {
                        // Example: with entries "a" and "b", the index is 1, and repainting with
                        // "c" removes "b" and adds "c" back at index 1.
                        progress.Items.RemoveAt(this._lastMessageIndex);
                    }
                    this._lastMessageIndex = progress.Items.Add(message);
                    // Scrolls so the newest entry is visible.
                    progress.TopIndex      = progress.Items.Count - 1;
                });
        }

        private void OnFormShown(object sender, EventArgs e)
        {
            this.Text = string.Format(CultureInfo.CurrentCulture, "{0} {1}", Branded.ShortProductName, this.Text);
            this.rbCatalogs.Checked = true;
            this.btnStart.Focus();
        }

        /// <summary>
        /// Only rbCatalogs raises this event. Checking rbUpdates unchecks rbCatalogs in the same
        /// panel, so this one handler runs for either choice. Each chained assignment gives a whole
        /// group the same value, so the two groups end up in opposite states.
        /// </summary>
        private void OnDownloadCatalogsCheckChanged(object sender, EventArgs e)
        {
            this.lblCatalogsOutputFolder.Enabled
                = this.btnBrowseCatalogsOutput.Enabled
                    = this.txtCatalogsOutputFolder.Enabled
                        = this.lblManifestUrl.Enabled
                            = this.txtManifestUrl.Enabled
                                = this.rbCatalogs.Checked;

            this.lblUpdatesXml.Enabled
                = this.btnBrowseUpdatesXml.Enabled
                    = this.txtUpdatesXml.Enabled
                        = this.lblUpdatesOutputFolder.Enabled
                            = this.btnBrowseUpdateOutput.Enabled
                                = this.txtUpdatesOutputFolder.Enabled
                                    = this.rbUpdates.Checked;
        }

        /// <summary>
        /// Both output Browse buttons share this handler. It picks the target box from the radio
        /// state, not from the sender, which works because the other group's button is disabled.
        /// </summary>
        private void BtnOutputFolderClicked(object sender, EventArgs e)
        {
            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                var folderTextBox = this.rbCatalogs.Checked
                                    ? this.txtCatalogsOutputFolder
                                    : this.txtUpdatesOutputFolder;

                folderBrowserDialog.ShowNewFolderButton = true;
                folderBrowserDialog.Description = Properties.Resources.SelectOutputFolder;
                    
                // The folder is preselected only if the typed path exists. Otherwise the dialog
                // opens at its default location.
                if (!string.IsNullOrWhiteSpace(folderTextBox.Text) && Directory.Exists(folderTextBox.Text))
                {
                    folderBrowserDialog.SelectedPath = folderTextBox.Text;
                }

                if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                folderTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void BtnInputFileClicked(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = Properties.Resources.OpenInputFile;
                openFileDialog.Filter = Properties.Resources.XmlFileFilter;

                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.DefaultExt = "xml";
                // With no file chosen yet, browsing starts in the temp folder. RestoreDirectory
                // resets the process's current directory after the dialog closes.
                if (string.IsNullOrWhiteSpace(this.txtUpdatesXml.Text))
                {
                    openFileDialog.InitialDirectory = Path.GetTempPath();
                }
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                this.txtUpdatesXml.Text = openFileDialog.FileName;
            }
        }

        private void OnConfigureProxyClick(object sender, EventArgs e)
        {
            // The dialog receives the current settings, so reopening it shows the earlier choice.
            using (var proxyControl = new UserControls.ConfigureProxy(this._useProxy, this._proxyCredential))
            {
                if (DialogResult.OK == proxyControl.ShowDialog(this))
                {
                    this._useProxy = proxyControl.UseProxy;
                    this._proxyCredential = proxyControl.Credential;
                    // With the proxy off or no credential given, the flags are stored but no
                    // global proxy is set.
                    if (this._useProxy && this._proxyCredential != null)
                    {
                        ProxyCredentials.InitGlobalProxy(new ProxyCredentials(this._proxyCredential));
                    }
                }
            }
        }
        #endregion
    }
}
