namespace Dalrotia.SoftwareUpdater.WebUI
{
    partial class MainViewUc
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.panelAppContainer = new System.Windows.Forms.Panel();
            this.panelAd = new System.Windows.Forms.Panel();
            this.buttonBuyPro = new System.Windows.Forms.Button();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.panelAd.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAppContainer
            // 
            this.panelAppContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAppContainer.Location = new System.Drawing.Point(0, 0);
            this.panelAppContainer.Margin = new System.Windows.Forms.Padding(4);
            this.panelAppContainer.Name = "panelAppContainer";
            this.panelAppContainer.Size = new System.Drawing.Size(780, 560);
            this.panelAppContainer.TabIndex = 0;
            // 
            // panelAd
            // 
            this.panelAd.BackColor = System.Drawing.Color.Transparent;
            this.panelAd.Controls.Add(this.buttonBuyPro);
            this.panelAd.Controls.Add(this.webBrowser);
            this.panelAd.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelAd.Location = new System.Drawing.Point(780, 0);
            this.panelAd.Margin = new System.Windows.Forms.Padding(0);
            this.panelAd.Name = "panelAd";
            this.panelAd.Size = new System.Drawing.Size(300, 560);
            this.panelAd.TabIndex = 1;
            this.panelAd.Visible = false;
            // 
            // buttonBuyPro
            // 
            this.buttonBuyPro.BackColor = System.Drawing.Color.FromArgb(255, 146, 15);
            this.buttonBuyPro.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonBuyPro.FlatAppearance.BorderColor = System.Drawing.SystemColors.WindowFrame;
            this.buttonBuyPro.FlatAppearance.BorderSize = 0;
            this.buttonBuyPro.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonBuyPro.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBuyPro.ForeColor = System.Drawing.SystemColors.Window;
            this.buttonBuyPro.Location = new System.Drawing.Point(0, 517);
            this.buttonBuyPro.Name = "buttonBuyPro";
            this.buttonBuyPro.Size = new System.Drawing.Size(300, 43);
            this.buttonBuyPro.TabIndex = 1;
            this.buttonBuyPro.Text = "Stop Ads? Buy Pro!";
            this.buttonBuyPro.UseVisualStyleBackColor = false;
            this.buttonBuyPro.Visible = false;
            this.buttonBuyPro.Click += new System.EventHandler(this.buttonBuyPro_Click);
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new System.Drawing.Size(300, 560);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // MainViewUc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelAppContainer);
            this.Controls.Add(this.panelAd);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MainViewUc";
            this.Size = new System.Drawing.Size(1080, 560);
            this.Load += new System.EventHandler(this.OnLoad);
            this.panelAd.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelAppContainer;
        private System.Windows.Forms.Panel panelAd;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Button buttonBuyPro;
    }
}
