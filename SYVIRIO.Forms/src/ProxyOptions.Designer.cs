using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.Forms
{
    public sealed partial class ProxyOptions
    {
        private IContainer components;
        private STLayoutControl panelProxyOptions;
        private STLayoutControlGroup lcProxyOptions;
        private STTextBox txtProxyUserName;
        private STLabel labelProxyCredentials;
        private STCheckBox chkUseProxy;
        private STLabel textProxyInstructions;
        private STLinkLabel btnNeedProxy;
        private LayoutControlItem lcNeedProxy;
        private LayoutControlItem lcProxyInstructions;
        private LayoutControlItem lcUseProxy;
        private LayoutControlItem lcProxyCredentials;
        private STSimpleButton btnTestProxy;
        private LayoutControlItem lcProxyUserName;
        private LayoutControlItem lcTestProxy;
        private STPasswordBox txtProxyPassword;
        private LayoutControlItem lcProxyPassword;
        private STLabel lblUserSetting;
        private LayoutControlItem lcLblUserSetting;
        private EmptySpaceItem emptySpaceItem2;
        private EmptySpaceItem emptySpaceItem3;

        protected override void Dispose( Boolean disposing )
        {
            if( disposing && this.components != null )
            {
                this.components.Dispose();
            }

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( ProxyOptions ) );
            this.panelProxyOptions = new STLayoutControl();
            this.lblUserSetting = new STLabel();
            this.txtProxyPassword = new STPasswordBox();
            this.btnTestProxy = new STSimpleButton();
            this.txtProxyUserName = new STTextBox();
            this.labelProxyCredentials = new STLabel();
            this.chkUseProxy = new STCheckBox();
            this.textProxyInstructions = new STLabel();
            this.btnNeedProxy = new STLinkLabel();
            this.lcProxyOptions = new STLayoutControlGroup();
            this.lcNeedProxy = new LayoutControlItem();
            this.lcProxyInstructions = new LayoutControlItem();
            this.lcUseProxy = new LayoutControlItem();
            this.lcProxyCredentials = new LayoutControlItem();
            this.lcTestProxy = new LayoutControlItem();
            this.lcProxyUserName = new LayoutControlItem();
            this.lcProxyPassword = new LayoutControlItem();
            this.lcLblUserSetting = new LayoutControlItem();
            this.emptySpaceItem2 = new EmptySpaceItem();
            this.emptySpaceItem3 = new EmptySpaceItem();
            ( (ISupportInitialize) this.panelProxyOptions ).BeginInit();
            this.panelProxyOptions.SuspendLayout();
            ( (ISupportInitialize) this.txtProxyPassword.Properties ).BeginInit();
            ( (ISupportInitialize) this.txtProxyUserName.Properties ).BeginInit();
            ( (ISupportInitialize) this.chkUseProxy.Properties ).BeginInit();
            ( (ISupportInitialize) this.btnNeedProxy.Properties ).BeginInit();
            ( (ISupportInitialize) this.lcProxyOptions ).BeginInit();
            ( (ISupportInitialize) this.lcNeedProxy ).BeginInit();
            ( (ISupportInitialize) this.lcProxyInstructions ).BeginInit();
            ( (ISupportInitialize) this.lcUseProxy ).BeginInit();
            ( (ISupportInitialize) this.lcProxyCredentials ).BeginInit();
            ( (ISupportInitialize) this.lcTestProxy ).BeginInit();
            ( (ISupportInitialize) this.lcProxyUserName ).BeginInit();
            ( (ISupportInitialize) this.lcProxyPassword ).BeginInit();
            ( (ISupportInitialize) this.lcLblUserSetting ).BeginInit();
            ( (ISupportInitialize) this.emptySpaceItem2 ).BeginInit();
            ( (ISupportInitialize) this.emptySpaceItem3 ).BeginInit();
            this.SuspendLayout();
            //
            // panelProxyOptions
            //
            this.panelProxyOptions.AllowCustomization = false;
            this.panelProxyOptions.Controls.Add( this.lblUserSetting );
            this.panelProxyOptions.Controls.Add( this.txtProxyPassword );
            this.panelProxyOptions.Controls.Add( this.btnTestProxy );
            this.panelProxyOptions.Controls.Add( this.txtProxyUserName );
            this.panelProxyOptions.Controls.Add( this.labelProxyCredentials );
            this.panelProxyOptions.Controls.Add( this.chkUseProxy );
            this.panelProxyOptions.Controls.Add( this.textProxyInstructions );
            this.panelProxyOptions.Controls.Add( this.btnNeedProxy );
            resources.ApplyResources( this.panelProxyOptions, "panelProxyOptions" );
            this.panelProxyOptions.Name = "panelProxyOptions";
            this.panelProxyOptions.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle( 1262, 25, 650, 399 );
            this.panelProxyOptions.OptionsView.UseDefaultDragAndDropRendering = false;
            this.panelProxyOptions.Root = this.lcProxyOptions;
            //
            // lblUserSetting
            //
            this.lblUserSetting.Appearance.FontStyleDelta = (FontStyle) resources.GetObject( "lblUserSetting.Appearance.FontStyleDelta" );
            this.lblUserSetting.Appearance.Options.UseFont = true;
            resources.ApplyResources( this.lblUserSetting, "lblUserSetting" );
            this.lblUserSetting.Name = "lblUserSetting";
            this.lblUserSetting.StyleController = this.panelProxyOptions;
            //
            // txtProxyPassword
            //
            resources.ApplyResources( this.txtProxyPassword, "txtProxyPassword" );
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.StyleController = this.panelProxyOptions;
            this.txtProxyPassword.TextChanged += new EventHandler( this.OnProxyPasswordChanged );
            //
            // btnTestProxy
            //
            this.btnTestProxy.AutoWidthInLayoutControl = true;
            resources.ApplyResources( this.btnTestProxy, "btnTestProxy" );
            this.btnTestProxy.Name = "btnTestProxy";
            this.btnTestProxy.StyleController = this.panelProxyOptions;
            this.btnTestProxy.Click += new EventHandler( this.OnTestProxyClick );
            //
            // txtProxyUserName
            //
            resources.ApplyResources( this.txtProxyUserName, "txtProxyUserName" );
            this.txtProxyUserName.MaxLength = 200;
            this.txtProxyUserName.Name = "txtProxyUserName";
            this.txtProxyUserName.Properties.MaxLength = 200;
            this.txtProxyUserName.StyleController = this.panelProxyOptions;
            this.txtProxyUserName.UseSystemPasswordChar = false;
            this.txtProxyUserName.EditValueChanged += new EventHandler( this.OnProxyUserNameChanged );
            //
            // labelProxyCredentials
            //
            resources.ApplyResources( this.labelProxyCredentials, "labelProxyCredentials" );
            this.labelProxyCredentials.Name = "labelProxyCredentials";
            this.labelProxyCredentials.StyleController = this.panelProxyOptions;
            //
            // chkUseProxy
            //
            this.chkUseProxy.AutoSizeInLayoutControl = true;
            this.chkUseProxy.CausesValidation = false;
            resources.ApplyResources( this.chkUseProxy, "chkUseProxy" );
            this.chkUseProxy.Name = "chkUseProxy";
            this.chkUseProxy.Properties.AccessibleRole = AccessibleRole.CheckButton;
            this.chkUseProxy.Properties.Appearance.BackColor = Color.Transparent;
            this.chkUseProxy.Properties.Appearance.Options.UseBackColor = true;
            this.chkUseProxy.Properties.AutoWidth = true;
            this.chkUseProxy.Properties.Caption = resources.GetString( "chkUseProxy.Properties.Caption" );
            this.chkUseProxy.StyleController = this.panelProxyOptions;
            this.chkUseProxy.CheckStateChanged += new EventHandler( this.OnChkUseProxyCheckStateChanged );
            //
            // textProxyInstructions
            //
            resources.ApplyResources( this.textProxyInstructions, "textProxyInstructions" );
            this.textProxyInstructions.Name = "textProxyInstructions";
            this.textProxyInstructions.StyleController = this.panelProxyOptions;
            //
            // btnNeedProxy
            //
            this.btnNeedProxy.CausesValidation = false;
            resources.ApplyResources( this.btnNeedProxy, "btnNeedProxy" );
            this.btnNeedProxy.Name = "btnNeedProxy";
            this.btnNeedProxy.Properties.Appearance.BackColor = Color.Transparent;
            this.btnNeedProxy.Properties.Appearance.Options.UseBackColor = true;
            this.btnNeedProxy.Properties.BorderStyle = BorderStyles.NoBorder;
            this.btnNeedProxy.Properties.ReadOnly = true;
            this.btnNeedProxy.StyleController = this.panelProxyOptions;
            this.btnNeedProxy.OpenLink += new OpenLinkEventHandler( this.OnNeedProxyClick );
            //
            // lcProxyOptions
            //
            resources.ApplyResources( this.lcProxyOptions, "lcProxyOptions" );
            this.lcProxyOptions.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.lcProxyOptions.GroupBordersVisible = false;
            this.lcProxyOptions.Items.AddRange( new BaseLayoutItem[]
                                                {
                                                        this.lcNeedProxy,
                                                        this.lcProxyInstructions,
                                                        this.lcUseProxy,
                                                        this.lcProxyCredentials,
                                                        this.lcTestProxy,
                                                        this.lcProxyUserName,
                                                        this.lcProxyPassword,
                                                        this.lcLblUserSetting,
                                                        this.emptySpaceItem2,
                                                        this.emptySpaceItem3
                                                } );
            this.lcProxyOptions.Name = "Root";
            this.lcProxyOptions.Size = new Size( 587, 242 );
            this.lcProxyOptions.TextVisible = false;
            //
            // lcNeedProxy
            //
            this.lcNeedProxy.Control = this.btnNeedProxy;
            this.lcNeedProxy.Location = new Point( 0, 47 );
            this.lcNeedProxy.Name = "lcNeedProxy";
            this.lcNeedProxy.Size = new Size( 567, 22 );
            this.lcNeedProxy.TextSize = new Size( 0, 0 );
            this.lcNeedProxy.TextVisible = false;
            this.lcNeedProxy.TrimClientAreaToControl = false;
            //
            // lcProxyInstructions
            //
            this.lcProxyInstructions.Control = this.textProxyInstructions;
            this.lcProxyInstructions.Location = new Point( 0, 17 );
            this.lcProxyInstructions.Name = "lcProxyInstructions";
            this.lcProxyInstructions.Size = new Size( 567, 30 );
            this.lcProxyInstructions.TextSize = new Size( 0, 0 );
            this.lcProxyInstructions.TextVisible = false;
            this.lcProxyInstructions.TrimClientAreaToControl = false;
            //
            // lcUseProxy
            //
            this.lcUseProxy.Control = this.chkUseProxy;
            this.lcUseProxy.Location = new Point( 0, 69 );
            this.lcUseProxy.Name = "lcUseProxy";
            this.lcUseProxy.Padding = new DevExpress.XtraLayout.Utils.Padding( 2, 2, 12, 2 );
            this.lcUseProxy.Size = new Size( 567, 34 );
            this.lcUseProxy.TextSize = new Size( 0, 0 );
            this.lcUseProxy.TextVisible = false;
            this.lcUseProxy.TrimClientAreaToControl = false;
            //
            // lcProxyCredentials
            //
            this.lcProxyCredentials.Control = this.labelProxyCredentials;
            this.lcProxyCredentials.Location = new Point( 0, 103 );
            this.lcProxyCredentials.Name = "lcProxyCredentials";
            this.lcProxyCredentials.Padding = new DevExpress.XtraLayout.Utils.Padding( 12, 2, 2, 2 );
            this.lcProxyCredentials.Size = new Size( 567, 17 );
            this.lcProxyCredentials.TextSize = new Size( 0, 0 );
            this.lcProxyCredentials.TextVisible = false;
            this.lcProxyCredentials.TrimClientAreaToControl = false;
            //
            // lcTestProxy
            //
            this.lcTestProxy.Control = this.btnTestProxy;
            this.lcTestProxy.Location = new Point( 488, 195 );
            this.lcTestProxy.Name = "lcTestProxy";
            this.lcTestProxy.Size = new Size( 79, 27 );
            this.lcTestProxy.TextSize = new Size( 0, 0 );
            this.lcTestProxy.TextVisible = false;
            //
            // lcProxyUserName
            //
            this.lcProxyUserName.Control = this.txtProxyUserName;
            this.lcProxyUserName.Location = new Point( 0, 120 );
            this.lcProxyUserName.Name = "lcProxyUserName";
            this.lcProxyUserName.Padding = new DevExpress.XtraLayout.Utils.Padding( 12, 2, 2, 2 );
            this.lcProxyUserName.Size = new Size( 567, 24 );
            resources.ApplyResources( this.lcProxyUserName, "lcProxyUserName" );
            this.lcProxyUserName.TextSize = new Size( 55, 13 );
            //
            // lcProxyPassword
            //
            this.lcProxyPassword.Control = this.txtProxyPassword;
            this.lcProxyPassword.Location = new Point( 0, 144 );
            this.lcProxyPassword.Name = "lcProxyPassword";
            this.lcProxyPassword.Padding = new DevExpress.XtraLayout.Utils.Padding( 12, 2, 2, 2 );
            this.lcProxyPassword.Size = new Size( 567, 24 );
            resources.ApplyResources( this.lcProxyPassword, "lcProxyPassword" );
            this.lcProxyPassword.TextSize = new Size( 55, 13 );
            //
            // lcLblUserSetting
            //
            this.lcLblUserSetting.Control = this.lblUserSetting;
            this.lcLblUserSetting.Location = new Point( 0, 0 );
            this.lcLblUserSetting.Name = "lcLblUserSetting";
            this.lcLblUserSetting.Size = new Size( 567, 17 );
            this.lcLblUserSetting.TextSize = new Size( 0, 0 );
            this.lcLblUserSetting.TextVisible = false;
            this.lcLblUserSetting.Visibility = LayoutVisibility.Never;
            //
            // emptySpaceItem2
            //
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new Point( 0, 195 );
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new Size( 488, 27 );
            this.emptySpaceItem2.TextSize = new Size( 0, 0 );
            //
            // emptySpaceItem3
            //
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new Point( 0, 168 );
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new Size( 567, 27 );
            this.emptySpaceItem3.TextSize = new Size( 0, 0 );
            //
            // ProxyOptions
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add( this.panelProxyOptions );
            this.DoubleBuffered = true;
            resources.ApplyResources( this, "$this" );
            this.Name = "ProxyOptions";
            ( (ISupportInitialize) this.panelProxyOptions ).EndInit();
            this.panelProxyOptions.ResumeLayout( false );
            ( (ISupportInitialize) this.txtProxyPassword.Properties ).EndInit();
            ( (ISupportInitialize) this.txtProxyUserName.Properties ).EndInit();
            ( (ISupportInitialize) this.chkUseProxy.Properties ).EndInit();
            ( (ISupportInitialize) this.btnNeedProxy.Properties ).EndInit();
            ( (ISupportInitialize) this.lcProxyOptions ).EndInit();
            ( (ISupportInitialize) this.lcNeedProxy ).EndInit();
            ( (ISupportInitialize) this.lcProxyInstructions ).EndInit();
            ( (ISupportInitialize) this.lcUseProxy ).EndInit();
            ( (ISupportInitialize) this.lcProxyCredentials ).EndInit();
            ( (ISupportInitialize) this.lcTestProxy ).EndInit();
            ( (ISupportInitialize) this.lcProxyUserName ).EndInit();
            ( (ISupportInitialize) this.lcProxyPassword ).EndInit();
            ( (ISupportInitialize) this.lcLblUserSetting ).EndInit();
            ( (ISupportInitialize) this.emptySpaceItem2 ).EndInit();
            ( (ISupportInitialize) this.emptySpaceItem3 ).EndInit();
            this.ResumeLayout( false );
        }
    }
}
