#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.AutoUpdate;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;
using Resources = SYVIRIO.Forms.Properties.Resources;

#endregion

namespace SYVIRIO.Forms.Settings
{
    /// <summary>
    /// Settings page for the about pane.
    /// </summary>
    public sealed class SettingsAbout : SettingsPageBase
    {
        /// <summary>
        /// Passed on to the update check so that leaving the page can cancel a pending request.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// Holds the catalog path, the data-files folder and the disconnected flag, all read by
        /// PopulateAsync; it is only assigned by the two-argument constructor.
        /// </summary>
        private readonly SettingsData _settingsData;
        /// <summary>
        /// Only CheckForUpdateAsync sets this, and nothing in the class sets it back to false, so
        /// it stays true for the life of the page.
        /// </summary>
        private bool _hasCheckedAutoUpdate;
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsAbout"/> class.
        /// </summary>
        public SettingsAbout()
        {
            // Builds the controls and wires the three link handlers; the two-argument constructor
            // runs this first through this(), then assigns its fields.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsAbout" /> class.
        /// </summary>
        /// <param name="settingsData">The settings data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public SettingsAbout(SettingsData settingsData, CancellationToken cancellationToken) : this()
        {
            _cancellationToken = cancellationToken;

            _settingsData = settingsData;
        }

        /// <summary>
        /// Populate the UI with access data asynchronously, at the time the page it loaded.
        /// </summary>
        /// <returns>The asynchronous task operation.</returns>
        protected override Task OnLoadAsync()
        {
            // The task is handed to the base class rather than awaited here, so any exception from
            // PopulateAsync surfaces through that task.
            return PopulateAsync();
        }

        /// <inheritdoc />
        protected override void SetResources()
        {
            lblProduct.Text = PluginInfo.ProductName;
            // Version_1 is a format with one placeholder, which is filled with the product version
            // under the current culture.
            lblVersion.Text = string.Format(CultureInfo.CurrentCulture, Resources.Version_1, PluginInfo.ProductVersion);
            lblCopyright.Text = Branded.CopyrightText;
            lblIntuneCopyright.Text = Branded.MicrosoftIntuneCopyright;
        }

        /// <summary>
        /// The client call has no try block around it, so a failure leaves _hasCheckedAutoUpdate
        /// false and the next load tries the check again.
        /// </summary>
        private async Task CheckForUpdateAsync()
        {
            // The continuation must resume on the UI thread, because everything after this await
            // writes to controls.
            AutoUpdateResult messages = await AutoUpdateClient.CheckForUpdateAsync(_cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: true);

            // Set before the null test so that a check returning no result still counts as done
            // and is not repeated on the next load.
            _hasCheckedAutoUpdate = true;

            if (messages == null)
            {
                return;
            }

            // A null message means no end-of-life notice applies, and the row stays as
            // PopulateAsync left it.
            EndOfLifeMessage message = messages.FindCurrentMessage();

            if (message != null)
            {
                lblEolMessage.Text = messages.EndOfLifeString(message);
                lcLblEolMessage.SetVisibility(true);
            }

            // Both conditions must hold, since the link text comes from the description and an
            // update without one leaves the link hidden.
            if (messages.UpdateAvailable && messages.DescriptionOfLatest != null)
            {
                // The description doubles as the visible link text, which is why it must not be
                // null here.
                lnkUpdateUrl.Text = messages.DescriptionOfLatest;
                // The landing page is kept in Tag so the click handler can open it later without
                // repeating the check.
                lnkUpdateUrl.Tag = messages.LandingPageUri;
                lcLnkUpdateUrl.SetVisibility(true);
            }
        }

        private void LnkPatentsLinkClicked(object sender, OpenLinkEventArgs e)
        {
            // A failure to start the handler for the link is written to the log rather than shown
            // to the user.
            try
            {
                // AbsoluteUri passes the full URI as a string, so the shell opens it with the
                // default handler.
                Process.Start(Branded.PatentsUri.AbsoluteUri);
            }
            catch (Win32Exception exception)
            {
                // Only Win32Exception is caught here; any other exception from Process.Start
                // propagates to the caller of the event.
                Logging.WriteLog(exception);
            }
        }

        private void OnOpenSourceLicenseClick(object sender, OpenLinkEventArgs e)
        {
            try
            {
                // The licence file is expected to sit in the product folder; the shell opens it
                // with whatever program is set for text files.
                Process.Start(Path.Combine(PluginInfo.ProductLocation, "open_source_license.txt"));
            }
            catch (Win32Exception exception)
            {
                Logging.WriteLog(exception);
            }
        }

        private void OnUpdateLinkClicked(object sender, OpenLinkEventArgs e)
        {
            // If Tag holds no Uri, as before any check has found an update, the click does
            // nothing.
            if (!(lnkUpdateUrl.Tag is Uri url))
            {
                return;
            }

            try
            {
                // This is the landing page that CheckForUpdateAsync stored, read back without
                // contacting the service again.
                Process.Start(url.AbsoluteUri);
            }
            catch (Win32Exception exception)
            {
                Logging.WriteLog(exception);
            }
        }

        /// <summary>
        /// Both update rows are hidden before the first check so they only appear when that check finds
        /// something; the data version and folder are filled in every time the page loads.
        /// </summary>
        private async Task PopulateAsync()
        {
            // Auto update
            if (!_hasCheckedAutoUpdate)
            {
                // After the first check these calls are skipped, so the rows keep whatever
                // visibility the check gave them.
                lcLnkUpdateUrl.SetVisibility(false);
                lcLblEolMessage.SetVisibility(false);
            }

            // Version data and EOL message
            (Version dataVersion, DateTime releaseDate) versionData =
                (null, DateTime.MinValue);

            // A catalog that cannot be read leaves the defaults of a null version and
            // DateTime.MinValue, which show as no version information rather than failing the
            // page.
            try
            {
                // Returns a tuple of the data version and the release date, read from the catalog
                // file named in the settings.
                versionData = CatalogManager.FindVersionInformation(_settingsData.CatalogFilePath);
            }
            catch (InvalidOperationException)
            {
                // The log entry carries a version string built from two empty values; the label is
                // still set to NoVersionInformation below, because the tuple keeps its defaults.
                Logging.WriteLog(Resources.CatalogAccessErrorResultsInUnknown_1,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.VersionInformation_2,
                        string.Empty,
                        string.Empty));
            }
            catch (FileNotFoundException)
            {
                // File not found
            }

            // The release date uses the general short format of the current culture, so in en-US a
            // release at 14:05 on the first of March shows as 3/1 followed by 2:05 PM.
            lblDataVersion.Text = versionData.dataVersion == null
                ? Resources.NoVersionInformation
                : string
                    .Format(CultureInfo.CurrentCulture, Resources.DataVersion_2,
                        versionData.dataVersion,
                        versionData.releaseDate.ToString(format: "g", CultureInfo.CurrentCulture));

            // Data files location
            lblDataFilesFolder.Text =
                string.Format(CultureInfo.CurrentCulture, Resources.DataFolder_1, _settingsData.DataFilesLocation);

            // A disconnected session never contacts the update service, and once one check has run
            // the page does not check again on later loads, so the update and end-of-life rows
            // keep what the first check set.
            if (_settingsData.RunDisconnected || _hasCheckedAutoUpdate)
            {
                // In disconnected mode the flag never becomes true, so both update rows are hidden
                // again on every load.
                return;
            }

            // The wait cursor is shown for the whole check and reset when the block exits, even if
            // the await throws.
            using (new WaitCursor(this))
            {
                // The continuation stays on the UI thread because CheckForUpdateAsync writes to
                // controls after its own await.
                await CheckForUpdateAsync().ConfigureAwait(continueOnCapturedContext: true);
            }
        }

        #region Overrides of Control
        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsAbout));
            this.lcAbout = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.lnkPatents = new SYVIRIO.UserControls.STControls.STLinkLabel();
            this.lnkOpenSource = new SYVIRIO.UserControls.STControls.STLinkLabel();
            this.lnkUpdateUrl = new SYVIRIO.UserControls.STControls.STLinkLabel();
            this.lblDataVersion = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblEolMessage = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblCopyright = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblDataFilesFolder = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblVersion = new SYVIRIO.UserControls.STControls.STLabel();
            this.lblProduct = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupAbout = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcLblProduct = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblDataVersion = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblDataFilesFolder = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblEolMessage = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLnkUpdateUrl = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLnkOpenSource = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLnkPatents = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblCopyright = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcLblVersion = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lblIntuneCopyright = new SYVIRIO.UserControls.STControls.STLabel();
            this.lcLblIntuneCopyright = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcAbout)).BeginInit();
            this.lcAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lnkPatents.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lnkOpenSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lnkUpdateUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupAbout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblProduct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblDataVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblDataFilesFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblEolMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLnkUpdateUrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLnkOpenSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLnkPatents)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCopyright)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblIntuneCopyright)).BeginInit();
            this.SuspendLayout();
            // 
            // lcAbout
            // 
            this.lcAbout.AllowCustomization = false;
            this.lcAbout.Controls.Add(this.lblIntuneCopyright);
            this.lcAbout.Controls.Add(this.lnkPatents);
            this.lcAbout.Controls.Add(this.lnkOpenSource);
            this.lcAbout.Controls.Add(this.lnkUpdateUrl);
            this.lcAbout.Controls.Add(this.lblDataVersion);
            this.lcAbout.Controls.Add(this.lblEolMessage);
            this.lcAbout.Controls.Add(this.lblCopyright);
            this.lcAbout.Controls.Add(this.lblDataFilesFolder);
            this.lcAbout.Controls.Add(this.lblVersion);
            this.lcAbout.Controls.Add(this.lblProduct);
            resources.ApplyResources(this.lcAbout, "lcAbout");
            this.lcAbout.Name = "lcAbout";
            this.lcAbout.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcAbout.OptionsView.UseParentAutoScaleFactor = true;
            this.lcAbout.Root = this.layoutGroupAbout;
            // 
            // lnkPatents
            // 
            resources.ApplyResources(this.lnkPatents, "lnkPatents");
            this.lnkPatents.Name = "lnkPatents";
            this.lnkPatents.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lnkPatents.Properties.Appearance.Options.UseBackColor = true;
            this.lnkPatents.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lnkPatents.Properties.ReadOnly = true;
            this.lnkPatents.StyleController = this.lcAbout;
            this.lnkPatents.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.LnkPatentsLinkClicked);
            // 
            // lnkOpenSource
            // 
            resources.ApplyResources(this.lnkOpenSource, "lnkOpenSource");
            this.lnkOpenSource.Name = "lnkOpenSource";
            this.lnkOpenSource.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lnkOpenSource.Properties.Appearance.Options.UseBackColor = true;
            this.lnkOpenSource.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lnkOpenSource.Properties.ReadOnly = true;
            this.lnkOpenSource.StyleController = this.lcAbout;
            this.lnkOpenSource.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.OnOpenSourceLicenseClick);
            // 
            // lnkUpdateUrl
            // 
            this.lnkUpdateUrl.CausesValidation = false;
            resources.ApplyResources(this.lnkUpdateUrl, "lnkUpdateUrl");
            this.lnkUpdateUrl.Name = "lnkUpdateUrl";
            this.lnkUpdateUrl.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lnkUpdateUrl.Properties.Appearance.Options.UseBackColor = true;
            this.lnkUpdateUrl.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lnkUpdateUrl.Properties.ReadOnly = true;
            this.lnkUpdateUrl.StyleController = this.lcAbout;
            this.lnkUpdateUrl.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.OnUpdateLinkClicked);
            // 
            // lblDataVersion
            // 
            resources.ApplyResources(this.lblDataVersion, "lblDataVersion");
            this.lblDataVersion.Name = "lblDataVersion";
            this.lblDataVersion.StyleController = this.lcAbout;
            // 
            // lblEolMessage
            // 
            resources.ApplyResources(this.lblEolMessage, "lblEolMessage");
            this.lblEolMessage.Name = "lblEolMessage";
            this.lblEolMessage.StyleController = this.lcAbout;
            // 
            // lblCopyright
            // 
            resources.ApplyResources(this.lblCopyright, "lblCopyright");
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.StyleController = this.lcAbout;
            // 
            // lblDataFilesFolder
            // 
            resources.ApplyResources(this.lblDataFilesFolder, "lblDataFilesFolder");
            this.lblDataFilesFolder.Name = "lblDataFilesFolder";
            this.lblDataFilesFolder.StyleController = this.lcAbout;
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.StyleController = this.lcAbout;
            // 
            // lblProduct
            // 
            this.lblProduct.Appearance.FontSizeDelta = ((int)(resources.GetObject("lblProduct.Appearance.FontSizeDelta")));
            this.lblProduct.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("lblProduct.Appearance.FontStyleDelta")));
            this.lblProduct.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblProduct, "lblProduct");
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.StyleController = this.lcAbout;
            // 
            // layoutGroupAbout
            // 
            resources.ApplyResources(this.layoutGroupAbout, "layoutGroupAbout");
            this.layoutGroupAbout.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupAbout.GroupBordersVisible = false;
            this.layoutGroupAbout.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblProduct,
            this.lcLblDataVersion,
            this.lcLblDataFilesFolder,
            this.lcLblEolMessage,
            this.lcLnkUpdateUrl,
            this.lcLnkOpenSource,
            this.lcLnkPatents,
            this.lcLblCopyright,
            this.lcLblVersion,
            this.emptySpaceItem3,
            this.lcLblIntuneCopyright});
            this.layoutGroupAbout.Name = "layoutGroupAbout";
            this.layoutGroupAbout.Size = new System.Drawing.Size(440, 316);
            this.layoutGroupAbout.TextVisible = false;
            // 
            // lcLblProduct
            // 
            this.lcLblProduct.Control = this.lblProduct;
            this.lcLblProduct.Location = new System.Drawing.Point(0, 0);
            this.lcLblProduct.Name = "lcLblProduct";
            this.lcLblProduct.Size = new System.Drawing.Size(420, 21);
            this.lcLblProduct.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblProduct.TextVisible = false;
            // 
            // lcLblDataVersion
            // 
            this.lcLblDataVersion.Control = this.lblDataVersion;
            this.lcLblDataVersion.Location = new System.Drawing.Point(0, 77);
            this.lcLblDataVersion.Name = "lcLblDataVersion";
            this.lcLblDataVersion.Size = new System.Drawing.Size(420, 17);
            this.lcLblDataVersion.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblDataVersion.TextVisible = false;
            // 
            // lcLblDataFilesFolder
            // 
            this.lcLblDataFilesFolder.Control = this.lblDataFilesFolder;
            this.lcLblDataFilesFolder.Location = new System.Drawing.Point(0, 94);
            this.lcLblDataFilesFolder.Name = "lcLblDataFilesFolder";
            this.lcLblDataFilesFolder.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 24);
            this.lcLblDataFilesFolder.Size = new System.Drawing.Size(420, 39);
            this.lcLblDataFilesFolder.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblDataFilesFolder.TextVisible = false;
            // 
            // lcLblEolMessage
            // 
            this.lcLblEolMessage.Control = this.lblEolMessage;
            this.lcLblEolMessage.Location = new System.Drawing.Point(0, 133);
            this.lcLblEolMessage.Name = "lcLblEolMessage";
            this.lcLblEolMessage.Size = new System.Drawing.Size(420, 17);
            this.lcLblEolMessage.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblEolMessage.TextVisible = false;
            // 
            // lcLnkUpdateUrl
            // 
            this.lcLnkUpdateUrl.Control = this.lnkUpdateUrl;
            this.lcLnkUpdateUrl.Location = new System.Drawing.Point(0, 150);
            this.lcLnkUpdateUrl.Name = "lcLnkUpdateUrl";
            this.lcLnkUpdateUrl.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 24);
            this.lcLnkUpdateUrl.Size = new System.Drawing.Size(420, 44);
            this.lcLnkUpdateUrl.TextSize = new System.Drawing.Size(0, 0);
            this.lcLnkUpdateUrl.TextVisible = false;
            // 
            // lcLnkOpenSource
            // 
            this.lcLnkOpenSource.Control = this.lnkOpenSource;
            this.lcLnkOpenSource.Location = new System.Drawing.Point(0, 194);
            this.lcLnkOpenSource.Name = "lcLnkOpenSource";
            this.lcLnkOpenSource.Size = new System.Drawing.Size(420, 22);
            this.lcLnkOpenSource.TextSize = new System.Drawing.Size(0, 0);
            this.lcLnkOpenSource.TextVisible = false;
            // 
            // lcLnkPatents
            // 
            this.lcLnkPatents.Control = this.lnkPatents;
            this.lcLnkPatents.Location = new System.Drawing.Point(0, 233);
            this.lcLnkPatents.Name = "lcLnkPatents";
            this.lcLnkPatents.Size = new System.Drawing.Size(420, 22);
            this.lcLnkPatents.TextSize = new System.Drawing.Size(0, 0);
            this.lcLnkPatents.TextVisible = false;
            // 
            // lcLblCopyright
            // 
            this.lcLblCopyright.Control = this.lblCopyright;
            this.lcLblCopyright.Location = new System.Drawing.Point(0, 38);
            this.lcLblCopyright.Name = "lcLblCopyright";
            this.lcLblCopyright.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 24);
            this.lcLblCopyright.Size = new System.Drawing.Size(420, 39);
            this.lcLblCopyright.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblCopyright.TextVisible = false;
            // 
            // lcLblVersion
            // 
            this.lcLblVersion.Control = this.lblVersion;
            this.lcLblVersion.Location = new System.Drawing.Point(0, 21);
            this.lcLblVersion.Name = "lcLblVersion";
            this.lcLblVersion.Size = new System.Drawing.Size(420, 17);
            this.lcLblVersion.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblVersion.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 255);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(420, 41);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lblIntuneCopyright
            // 
            resources.ApplyResources(this.lblIntuneCopyright, "lblIntuneCopyright");
            this.lblIntuneCopyright.Name = "lblIntuneCopyright";
            this.lblIntuneCopyright.StyleController = this.lcAbout;
            // 
            // lcLblIntuneCopyright
            // 
            this.lcLblIntuneCopyright.Control = this.lblIntuneCopyright;
            this.lcLblIntuneCopyright.Location = new System.Drawing.Point(0, 216);
            this.lcLblIntuneCopyright.Name = "lcLblIntuneCopyright";
            this.lcLblIntuneCopyright.Size = new System.Drawing.Size(420, 17);
            this.lcLblIntuneCopyright.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblIntuneCopyright.TextVisible = false;
            // 
            // SettingsAbout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcAbout);
            resources.ApplyResources(this, "$this");
            this.Name = "SettingsAbout";
            ((System.ComponentModel.ISupportInitialize)(this.lcAbout)).EndInit();
            this.lcAbout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lnkPatents.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lnkOpenSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lnkUpdateUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupAbout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblProduct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblDataVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblDataFilesFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblEolMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLnkUpdateUrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLnkOpenSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLnkPatents)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblCopyright)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblIntuneCopyright)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The lc-prefixed layout items wrap the labels and links; the code shows or hides rows
        /// through these items rather than through the controls they hold.
        /// </summary>
        private STLayoutControl lcAbout;
        private STLayoutControlGroup layoutGroupAbout;
        private STLabel lblDataFilesFolder;
        private STLabel lblVersion;
        private STLabel lblDataVersion;
        private STLabel lblCopyright;
        private STLabel lblProduct;
        private EmptySpaceItem emptySpaceItem3;
        /// <summary>
        /// Its Tag carries the landing-page Uri between the update check and the click handler.
        /// </summary>
        private STLinkLabel lnkUpdateUrl;
        private STLabel lblEolMessage;
        private STLinkLabel lnkPatents;
        private STLinkLabel lnkOpenSource;
        private LayoutControlItem lcLblProduct;
        private LayoutControlItem lcLblCopyright;
        private LayoutControlItem lcLblDataVersion;
        private LayoutControlItem lcLblVersion;
        private LayoutControlItem lcLblDataFilesFolder;
        private LayoutControlItem lcLblEolMessage;
        private LayoutControlItem lcLnkUpdateUrl;
        private LayoutControlItem lcLnkOpenSource;
        private LayoutControlItem lcLnkPatents;
        private STLabel lblIntuneCopyright;
        private LayoutControlItem lcLblIntuneCopyright;
    }
}
