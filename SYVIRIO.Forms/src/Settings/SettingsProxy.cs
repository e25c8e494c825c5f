/*
 * Proxy settings page that hosts a ProxyOptions control. On Load it copies the stored UseProxy
 * flag and any saved credential into that control and clears its changed and verified flags.
 * UpdateSettings then checks the changed flag: if it is set, the method writes UseProxy back to
 * SettingsData, saves the control's credential, reconfigures the proxy and returns
 * ChangeTypes.Proxy; otherwise it returns ChangeTypes.None. Both paths read _settingsData, so the
 * page needs the constructor that takes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using MELRERO.Core.Security;
using SYVIRIO.UserControls.STControls;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Forms.Settings
{
    public sealed class SettingsProxy : SettingsPageBase
    {
        #region fields
        private readonly SettingsData _settingsData;
        private IContainer components;
        private STLayoutControl lcProxy;
        private STLayoutControlGroup layoutGroupProxy;
        private ProxyOptions proxyOptions;
        private LayoutControlItem lcProxyOptions;
        #endregion

        #region constructors
        public SettingsProxy()
        {
            InitializeComponent();   
        }

        /// <summary>
        /// Chains to this() so the controls exist before the settings reference is stored.
        /// </summary>
        public SettingsProxy(SettingsData settingsData) : this()
        {
            _settingsData = settingsData;
        }
        #endregion

        #region properties
        public SecureData ProxyPassword { get; set; }
        public string ProxyUser { get; set; }
        public bool UseProxy { get; set; }
        #endregion

        #region methods
        public ChangeTypes UpdateSettings()
        {
            // Returns early without touching settings or credentials when nothing changed since
            // load or the last update.
            if (!proxyOptions.ProxyCredentialsChanged)
            {
                return ChangeTypes.None;
            }

            _settingsData.UseProxy = UseProxy = proxyOptions.UseProxy;
            
            ProxyCredentialController.Save(proxyOptions.ProxyCredential());

            // Runs after UseProxy is written so the configuration reads the new value.
            ProxyConfiguration.Configure(_settingsData);

            // Reset so a repeated call without further edits returns None.
            proxyOptions.ProxyCredentialsChanged = false;
            proxyOptions.ProxyCredentialsVerified = false;

            return ChangeTypes.Proxy;
        }
        #endregion
        #region event hanlders

        private void SettingsProxyLoad(object sender, EventArgs e)
        {   
            proxyOptions.UseProxy = _settingsData.UseProxy;

            // With no stored credential, the user name stays as the designer set it (empty).
            if (ProxyCredentialController.TryLoadCredential(out Credential proxyCredential))
            {
                ProxyUser = proxyCredential.UserName;
                proxyOptions.ProxyUser = proxyCredential.UserName;

                ProxyPassword = proxyCredential.Password;
                proxyOptions.ProxyPassword = proxyCredential.Password;
            }

            // Cleared last so the values just loaded don't count as user changes;
            // InitializeComponent sets this flag to true.
            proxyOptions.ProxyCredentialsChanged = false;
            proxyOptions.ProxyCredentialsVerified = false;

            proxyOptions.ShowUserSettingsHeader();
        }
        #endregion
        #region private utilities
        protected override void Dispose(bool disposing)
        {
             if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion        
        #region window designer code snippets
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsProxy));
            lcProxy = new STLayoutControl();
            proxyOptions = new ProxyOptions();
            layoutGroupProxy = new STLayoutControlGroup();
            lcProxyOptions = new LayoutControlItem();
            ((ISupportInitialize)lcProxy).BeginInit();
            lcProxy.SuspendLayout();
            ((ISupportInitialize)layoutGroupProxy).BeginInit();
            ((ISupportInitialize)lcProxyOptions).BeginInit();
            SuspendLayout();
            // 
            // lcProxy
            // 
            lcProxy.AllowCustomization = false;
            lcProxy.Controls.Add(proxyOptions);
            resources.ApplyResources(lcProxy, "lcProxy");
            lcProxy.Name = "lcProxy";
            lcProxy.OptionsView.UseDefaultDragAndDropRendering = false;
            lcProxy.Root = layoutGroupProxy;
            // 
            // proxyOptions
            // 
            resources.ApplyResources(proxyOptions, "proxyOptions");
            proxyOptions.Name = "proxyOptions";
            proxyOptions.ProxyCredentialsChanged = true;
            proxyOptions.ProxyUser = "";
            proxyOptions.UseProxy = false;
            // 
            // layoutGroupProxy
            // 
            resources.ApplyResources(layoutGroupProxy, "layoutGroupProxy");
            layoutGroupProxy.EnableIndentsWithoutBorders = DefaultBoolean.False;
            layoutGroupProxy.GroupBordersVisible = false;
            layoutGroupProxy.Items.AddRange(new BaseLayoutItem[] { lcProxyOptions });
            layoutGroupProxy.Name = "layoutGroupProxy";
            layoutGroupProxy.Size = new Size(600, 620);
            layoutGroupProxy.TextVisible = false;
            // 
            // lcProxyOptions
            // 
            lcProxyOptions.Control = proxyOptions;
            lcProxyOptions.Location = new Point(0, 0);
            lcProxyOptions.Name = "lcProxyOptions";
            lcProxyOptions.Size = new Size(600, 620);
            lcProxyOptions.TextSize = new Size(0, 0);
            lcProxyOptions.TextVisible = false;
            // 
            // SettingsProxy
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(lcProxy);
            resources.ApplyResources(this, "$this");
            Name = "SettingsProxy";
            Load += new EventHandler(SettingsProxyLoad);
            ((ISupportInitialize)lcProxy).EndInit();
            lcProxy.ResumeLayout(false);
            ((ISupportInitialize)layoutGroupProxy).EndInit();
            ((ISupportInitialize)lcProxyOptions).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
