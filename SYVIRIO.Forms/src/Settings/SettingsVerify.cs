/*
 * A settings page that explains how to verify the setup and launches an external configuration
 * checker, passing it the current WSUS, proxy, account and site-server settings on its command
 * line. The host sets the public properties before the button is clicked. The click handler then
 * reads them along with the injected connection, quotes each value and starts the checker through
 * the shell. On load, two labels whose designer text holds format placeholders are filled with the
 * product name and the checker path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraLayout;

using MELRERO.Core.Security;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms.Settings
{
    public sealed class SettingsVerify : SettingsPageBase
    {
        #region Fields

        /// <summary>
        /// Supplies the site server name, which is appended last to the checker's command line.
        /// </summary>
        private readonly ISccmConnection _sccmConnection;

        #endregion

        #region Constructor

        public SettingsVerify(ISccmConnection sccmConnection)
        {
            this.InitializeComponent();
            _sccmConnection = sccmConnection;
        }

        #endregion

        #region Properties

        public SecureData ProxyPassword { get; set; }

        public string ProxyUser { get; set; }

        public bool UseProxy { get; set; }

        public string WsusServerName { get; set; }

        public int WsusServerPort { get; set; }

        #endregion

        #region Control Setup

        protected override void SetResources() => this.btnLaunchConfigurationChecker.SetImage(SvgImages.Shield);

        /// <summary>
        /// Escapes a value for use inside double quotes. Any run of backslashes before a quote is
        /// doubled and the quote is escaped, then trailing backslashes are doubled so they cannot
        /// escape the closing quote. For example, a\"b becomes a\\\"b and C:\dir\ becomes C:\dir\\.
        /// Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }

        private void OnLaunchConfigurationCheckerClick(object sender, EventArgs e)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, " -server \"{0}\"", EscapeArgument(this.WsusServerName));
            // The invariant culture keeps the port free of culture-specific digits or grouping.
            sb.AppendFormat(CultureInfo.CurrentCulture, " -port \"{0}\"", this.WsusServerPort.ToString(CultureInfo.InvariantCulture));
            sb.AppendFormat(CultureInfo.CurrentCulture, " -account \"{0}\"", EscapeArgument(WindowsIdentity.GetCurrent().Name));
            // Always sent, unquoted, as the literal true or false, even when no proxy credentials
            // follow.
            sb.AppendFormat(CultureInfo.CurrentCulture, " -useProxy {0}", this.UseProxy ? "true" : "false");

            // The proxy user is added only when it has visible characters; the password is added
            // only when it is non-null and non-empty.
            if (!string.IsNullOrWhiteSpace(this.ProxyUser))
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, " -proxyUser \"{0}\"", EscapeArgument(this.ProxyUser));
            }

            if (this.ProxyPassword != null && this.ProxyPassword.Length > 0)
            {
                var bytes = this.ProxyPassword.ToProtectedByteArray();
                // The bytes are Base64 encoded so that arbitrary binary data fits in a quoted
                // argument.
                sb.AppendFormat(CultureInfo.CurrentCulture, " -proxyPwd \"{0}\"", Convert.ToBase64String(bytes));
            }

            // add site server
            sb.AppendFormat(CultureInfo.CurrentCulture, " -siteServer \"{0}\"", EscapeArgument(_sccmConnection.ServerName));

            // Because UseShellExecute is true, the shell starts the executable.
            var startInfo = new ProcessStartInfo(PropertiesController.ConfigurationCheckerExecutablePath, sb.ToString())
            {
                UseShellExecute = true
            };

            try
            {
                Process.Start(startInfo);
            }
            catch (Win32Exception ex)
            {
                // A declined elevation prompt surfaces as native error 1223 and is ignored
                // silently. Other Win32 start failures are logged with the path and the code, and
                // other exception types propagate.
                if (ex.NativeErrorCode != 1223) // ERROR_CANCELLED
                {
                    Logging.WriteLog(Resources.ProcessStartError_2, startInfo.FileName, ex.NativeErrorCode);
                }
            }
        }

        private void SettingsVerifyLoad(object sender, EventArgs e)
        {
            // Each label's resource text carries a {0} placeholder that is replaced once here, at
            // load time.
            this.textVerifyTab1.Text = string.Format(CultureInfo.CurrentCulture, this.textVerifyTab1.Text, Branded.FullProductDisplayName);
            this.textVerifyTab4.Text = string.Format(CultureInfo.CurrentCulture, this.textVerifyTab4.Text, PropertiesController.ConfigurationCheckerExecutablePath);
        }

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout stacks the items vertically in a 580-wide column: text, 10-pixel gaps,
        /// the button at Y 134, then filler space down to 600.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsVerify));
            this.lcSettingsVerify = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.btnLaunchConfigurationChecker = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.textVerifyTab4 = new SYVIRIO.UserControls.STControls.STLabel();
            this.textVerifyTab3 = new SYVIRIO.UserControls.STControls.STLabel();
            this.textVerifyTab2 = new SYVIRIO.UserControls.STControls.STLabel();
            this.textVerifyTab1 = new SYVIRIO.UserControls.STControls.STLabel();
            this.layoutGroupSettingsVerify = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcVerifyTab1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcVerifyTab2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcVerifyTab3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcVerifyTab4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcLaunchConfigurationChecker = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsVerify)).BeginInit();
            this.lcSettingsVerify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsVerify)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLaunchConfigurationChecker)).BeginInit();
            this.SuspendLayout();
            //
            // lcSettingsVerify
            //
            this.lcSettingsVerify.AllowCustomization = false;
            this.lcSettingsVerify.Controls.Add(this.btnLaunchConfigurationChecker);
            this.lcSettingsVerify.Controls.Add(this.textVerifyTab4);
            this.lcSettingsVerify.Controls.Add(this.textVerifyTab3);
            this.lcSettingsVerify.Controls.Add(this.textVerifyTab2);
            this.lcSettingsVerify.Controls.Add(this.textVerifyTab1);
            resources.ApplyResources(this.lcSettingsVerify, "lcSettingsVerify");
            this.lcSettingsVerify.Name = "lcSettingsVerify";
            this.lcSettingsVerify.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcSettingsVerify.Root = this.layoutGroupSettingsVerify;
            //
            // btnLaunchConfigurationChecker
            //
            this.btnLaunchConfigurationChecker.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.btnLaunchConfigurationChecker, "btnLaunchConfigurationChecker");
            this.btnLaunchConfigurationChecker.Name = "btnLaunchConfigurationChecker";
            this.btnLaunchConfigurationChecker.StyleController = this.lcSettingsVerify;
            this.btnLaunchConfigurationChecker.Click += this.OnLaunchConfigurationCheckerClick;
            //
            // textVerifyTab4
            //
            resources.ApplyResources(this.textVerifyTab4, "textVerifyTab4");
            this.textVerifyTab4.Name = "textVerifyTab4";
            this.textVerifyTab4.StyleController = this.lcSettingsVerify;
            //
            // textVerifyTab3
            //
            resources.ApplyResources(this.textVerifyTab3, "textVerifyTab3");
            this.textVerifyTab3.Name = "textVerifyTab3";
            this.textVerifyTab3.StyleController = this.lcSettingsVerify;
            //
            // textVerifyTab2
            //
            resources.ApplyResources(this.textVerifyTab2, "textVerifyTab2");
            this.textVerifyTab2.Name = "textVerifyTab2";
            this.textVerifyTab2.StyleController = this.lcSettingsVerify;
            //
            // textVerifyTab1
            //
            resources.ApplyResources(this.textVerifyTab1, "textVerifyTab1");
            this.textVerifyTab1.Name = "textVerifyTab1";
            this.textVerifyTab1.StyleController = this.lcSettingsVerify;
            //
            // layoutGroupSettingsVerify
            //
            resources.ApplyResources(this.layoutGroupSettingsVerify, "layoutGroupSettingsVerify");
            this.layoutGroupSettingsVerify.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupSettingsVerify.GroupBordersVisible = false;
            this.layoutGroupSettingsVerify.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcVerifyTab1,
            this.emptySpaceItem1,
            this.lcVerifyTab2,
            this.lcVerifyTab3,
            this.emptySpaceItem2,
            this.emptySpaceItem3,
            this.lcVerifyTab4,
            this.emptySpaceItem4,
            this.emptySpaceItem5,
            this.lcLaunchConfigurationChecker});
            this.layoutGroupSettingsVerify.Name = "layoutGroupSettingsVerify";
            this.layoutGroupSettingsVerify.Size = new System.Drawing.Size(600, 620);
            this.layoutGroupSettingsVerify.TextVisible = false;
            //
            // lcVerifyTab1
            //
            this.lcVerifyTab1.Control = this.textVerifyTab1;
            this.lcVerifyTab1.Location = new System.Drawing.Point(0, 0);
            this.lcVerifyTab1.Name = "lcVerifyTab1";
            this.lcVerifyTab1.Size = new System.Drawing.Size(580, 43);
            this.lcVerifyTab1.TextSize = new System.Drawing.Size(0, 0);
            this.lcVerifyTab1.TextVisible = false;
            //
            // emptySpaceItem1
            //
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 157);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(580, 443);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            //
            // lcVerifyTab2
            //
            this.lcVerifyTab2.Control = this.textVerifyTab2;
            this.lcVerifyTab2.Location = new System.Drawing.Point(0, 53);
            this.lcVerifyTab2.Name = "lcVerifyTab2";
            this.lcVerifyTab2.Size = new System.Drawing.Size(580, 17);
            this.lcVerifyTab2.TextSize = new System.Drawing.Size(0, 0);
            this.lcVerifyTab2.TextVisible = false;
            //
            // lcVerifyTab3
            //
            this.lcVerifyTab3.Control = this.textVerifyTab3;
            this.lcVerifyTab3.Location = new System.Drawing.Point(0, 80);
            this.lcVerifyTab3.Name = "lcVerifyTab3";
            this.lcVerifyTab3.Size = new System.Drawing.Size(580, 17);
            this.lcVerifyTab3.TextSize = new System.Drawing.Size(0, 0);
            this.lcVerifyTab3.TextVisible = false;
            //
            // emptySpaceItem2
            //
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 43);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(580, 10);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            //
            // emptySpaceItem3
            //
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 70);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(580, 10);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            //
            // lcVerifyTab4
            //
            this.lcVerifyTab4.Control = this.textVerifyTab4;
            this.lcVerifyTab4.Location = new System.Drawing.Point(0, 107);
            this.lcVerifyTab4.Name = "lcVerifyTab4";
            this.lcVerifyTab4.Size = new System.Drawing.Size(580, 17);
            this.lcVerifyTab4.TextSize = new System.Drawing.Size(0, 0);
            this.lcVerifyTab4.TextVisible = false;
            //
            // emptySpaceItem4
            //
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 97);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(580, 10);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            //
            // emptySpaceItem5
            //
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 124);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(580, 10);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            //
            // lcLaunchConfigurationChecker
            //
            this.lcLaunchConfigurationChecker.Control = this.btnLaunchConfigurationChecker;
            this.lcLaunchConfigurationChecker.Location = new System.Drawing.Point(0, 134);
            this.lcLaunchConfigurationChecker.Name = "lcLaunchConfigurationChecker";
            this.lcLaunchConfigurationChecker.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.lcLaunchConfigurationChecker.Size = new System.Drawing.Size(580, 23);
            this.lcLaunchConfigurationChecker.TextSize = new System.Drawing.Size(0, 0);
            this.lcLaunchConfigurationChecker.TextVisible = false;
            //
            // SettingsVerify
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcSettingsVerify);
            resources.ApplyResources(this, "$this");
            this.Name = "SettingsVerify";
            this.Load += this.SettingsVerifyLoad;
            ((System.ComponentModel.ISupportInitialize)(this.lcSettingsVerify)).EndInit();
            this.lcSettingsVerify.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSettingsVerify)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcVerifyTab4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLaunchConfigurationChecker)).EndInit();
            this.ResumeLayout(false);
        }

        private IContainer components;
        private STLayoutControl lcSettingsVerify;
        private STLayoutControlGroup layoutGroupSettingsVerify;
        private STLabel textVerifyTab1;
        private LayoutControlItem lcVerifyTab1;
        private EmptySpaceItem emptySpaceItem1;
        private STLabel textVerifyTab2;
        private LayoutControlItem lcVerifyTab2;
        private STLabel textVerifyTab3;
        private LayoutControlItem lcVerifyTab3;
        private EmptySpaceItem emptySpaceItem2;
        private EmptySpaceItem emptySpaceItem3;
        private STLabel textVerifyTab4;
        private LayoutControlItem lcVerifyTab4;
        private EmptySpaceItem emptySpaceItem4;
        private EmptySpaceItem emptySpaceItem5;
        private STSimpleButton btnLaunchConfigurationChecker;
        private LayoutControlItem lcLaunchConfigurationChecker;

        #endregion

        #endregion
    }
}
