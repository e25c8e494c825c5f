/*
 * Shows a proxy settings dialog. It seeds an embedded options control with a use-proxy flag and
 * credentials, and callers read the user's edits back through Credential and UseProxy after the
 * dialog closes. Credentials come from the constructor or, when none is passed, from
 * ProxyCredentialController on load.
 */
using DevExpress.Utils;
using DevExpress.XtraLayout;
using MELRERO.Core.Security;
using SYVIRIO.Controllers;
using SYVIRIO.UserControls.STControls;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SYVIRIO.Forms
{
    public sealed class ConfigureProxy : STForm
    {
        private Credential _credential;
        /// <summary>
        /// Set only by the constructors and pushed into the options control on load.
        /// </summary>
        private readonly bool _useProxy;

        private IContainer components;
        private STLayoutControl lcConfigureProxy;
        private STSimpleButton btnOk;
        private STSimpleButton btnCancel;
        private ProxyOptions proxyOptions;
        private STLayoutControlGroup layoutGroupConfigureProxy;
        private LayoutControlItem lcProxyOptions;
        private LayoutControlItem lcBtnCancel;
        private LayoutControlItem lcBtnOk;
        private EmptySpaceItem emptySpaceItem1;

        public ConfigureProxy()
        {
            InitializeComponent();
        }

        public ConfigureProxy(bool useProxy, Credential credential) : this()
        {
            _useProxy = useProxy;
            _credential = credential;
        }

        public ConfigureProxy(bool useProxy) : this()
        {
            _useProxy = useProxy;
        }

        /// <summary>
        /// Built from the control's current fields, so it reflects the user's edits rather than the
        /// constructor's credential.
        /// </summary>
        public Credential Credential => proxyOptions.ProxyCredential();

        public bool UseProxy => proxyOptions.UseProxy;

        protected override Task OnLoadAsync()
        {
            proxyOptions.UseProxy = _useProxy;

            if (_credential != null)
            {
                proxyOptions.ProxyUser = _credential.UserName;
                proxyOptions.ProxyPassword = _credential.Password;
            }
            else
            {
                // If loading fails, it returns early and the user field keeps the empty string set
                // in InitializeComponent.
                if (ProxyCredentialController.TryLoadCredential(out _credential) == false)
                    return Task.CompletedTask;

                proxyOptions.ProxyUser = _credential.UserName;
                proxyOptions.ProxyPassword = _credential.Password;
            }

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values and are set as the accept and cancel buttons, so
        /// Enter and Escape close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureProxy));
            this.lcConfigureProxy = new STLayoutControl();
            this.btnOk = new STSimpleButton();
            this.btnCancel = new STSimpleButton();
            this.proxyOptions = new ProxyOptions();
            this.layoutGroupConfigureProxy = new STLayoutControlGroup();
            this.lcProxyOptions = new LayoutControlItem();
            this.lcBtnCancel = new LayoutControlItem();
            this.emptySpaceItem1 = new EmptySpaceItem();
            this.lcBtnOk = new LayoutControlItem();
            ((ISupportInitialize)(this.lcConfigureProxy)).BeginInit();
            this.lcConfigureProxy.SuspendLayout();
            ((ISupportInitialize)(this.layoutGroupConfigureProxy)).BeginInit();
            ((ISupportInitialize)(this.lcProxyOptions)).BeginInit();
            ((ISupportInitialize)(this.lcBtnCancel)).BeginInit();
            ((ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((ISupportInitialize)(this.lcBtnOk)).BeginInit();
            this.SuspendLayout();
            // 
            // lcConfigureProxy
            // 
            this.lcConfigureProxy.AllowCustomization = false;
            this.lcConfigureProxy.Controls.Add(this.btnOk);
            this.lcConfigureProxy.Controls.Add(this.btnCancel);
            this.lcConfigureProxy.Controls.Add(this.proxyOptions);
            resources.ApplyResources(this.lcConfigureProxy, "lcConfigureProxy");
            this.lcConfigureProxy.Name = "lcConfigureProxy";
            this.lcConfigureProxy.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcConfigureProxy.Root = this.layoutGroupConfigureProxy;
            // 
            // btnOk
            // 
            this.btnOk.AutoWidthInLayoutControl = true;
            this.btnOk.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.StyleController = this.lcConfigureProxy;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidthInLayoutControl = true;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.StyleController = this.lcConfigureProxy;
            // 
            // proxyOptions
            // 
            resources.ApplyResources(this.proxyOptions, "proxyOptions");
            this.proxyOptions.Name = "proxyOptions";
            this.proxyOptions.ProxyCredentialsChanged = true;
            this.proxyOptions.ProxyCredentialsVerified = false;
            this.proxyOptions.ProxyUser = "";
            this.proxyOptions.UseProxy = false;
            // 
            // layoutGroupConfigureProxy
            // 
            resources.ApplyResources(this.layoutGroupConfigureProxy, "layoutGroupConfigureProxy");
            this.layoutGroupConfigureProxy.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutGroupConfigureProxy.GroupBordersVisible = false;
            this.layoutGroupConfigureProxy.Items.AddRange(new BaseLayoutItem[] {
            this.lcProxyOptions,
            this.lcBtnCancel,
            this.emptySpaceItem1,
            this.lcBtnOk});
            this.layoutGroupConfigureProxy.Name = "layoutGroupConfigureProxy";
            this.layoutGroupConfigureProxy.Size = new Size(510, 315);
            this.layoutGroupConfigureProxy.TextVisible = false;
            // 
            // lcProxyOptions
            // 
            this.lcProxyOptions.Control = this.proxyOptions;
            this.lcProxyOptions.Location = new Point(0, 0);
            this.lcProxyOptions.Name = "lcProxyOptions";
            this.lcProxyOptions.Size = new Size(490, 268);
            this.lcProxyOptions.TextSize = new Size(0, 0);
            this.lcProxyOptions.TextVisible = false;
            // 
            // lcBtnCancel
            // 
            this.lcBtnCancel.Control = this.btnCancel;
            resources.ApplyResources(this.lcBtnCancel, "lcBtnCancel");
            this.lcBtnCancel.Location = new Point(411, 268);
            this.lcBtnCancel.Name = "lcBtnCancel";
            this.lcBtnCancel.Size = new Size(79, 27);
            this.lcBtnCancel.TextSize = new Size(0, 0);
            this.lcBtnCancel.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new Point(0, 268);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new Size(332, 27);
            this.emptySpaceItem1.TextSize = new Size(0, 0);
            // 
            // lcBtnOk
            // 
            this.lcBtnOk.Control = this.btnOk;
            resources.ApplyResources(this.lcBtnOk, "lcBtnOk");
            this.lcBtnOk.Location = new Point(332, 268);
            this.lcBtnOk.Name = "lcBtnOk";
            this.lcBtnOk.Size = new Size(79, 27);
            this.lcBtnOk.TextSize = new Size(0, 0);
            this.lcBtnOk.TextVisible = false;
            // 
            // ConfigureProxy
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lcConfigureProxy);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureProxy";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            ((ISupportInitialize)(this.lcConfigureProxy)).EndInit();
            this.lcConfigureProxy.ResumeLayout(false);
            ((ISupportInitialize)(this.layoutGroupConfigureProxy)).EndInit();
            ((ISupportInitialize)(this.lcProxyOptions)).EndInit();
            ((ISupportInitialize)(this.lcBtnCancel)).EndInit();
            ((ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((ISupportInitialize)(this.lcBtnOk)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
