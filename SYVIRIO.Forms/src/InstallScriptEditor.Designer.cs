namespace SYVIRIO.Forms
{
    partial class InstallScriptEditor
    {
        private System.ComponentModel.IContainer components;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcInstallScriptEditor;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupInstallScriptEditor;
        private SYVIRIO.UserControls.STControls.STLabel lblInstructions;
        private DevExpress.XtraLayout.LayoutControlItem lcLblInstructions;
        private SYVIRIO.UserControls.XmlEditor editor;
        private DevExpress.XtraLayout.LayoutControlItem lcEditor;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallScriptEditor));
            this.lcInstallScriptEditor = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.layoutGroupInstallScriptEditor = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lblInstructions = new SYVIRIO.UserControls.STControls.STLabel();
            this.lcLblInstructions = new DevExpress.XtraLayout.LayoutControlItem();
            this.editor = new SYVIRIO.UserControls.XmlEditor();
            this.lcEditor = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcInstallScriptEditor)).BeginInit();
            this.lcInstallScriptEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupInstallScriptEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // lcInstallScriptEditor
            // 
            this.lcInstallScriptEditor.AllowCustomization = false;
            this.lcInstallScriptEditor.Controls.Add(this.editor);
            this.lcInstallScriptEditor.Controls.Add(this.lblInstructions);
            resources.ApplyResources(this.lcInstallScriptEditor, "lcInstallScriptEditor");
            this.lcInstallScriptEditor.Name = "lcInstallScriptEditor";
            this.lcInstallScriptEditor.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcInstallScriptEditor.Root = this.layoutGroupInstallScriptEditor;
            // 
            // layoutGroupInstallScriptEditor
            // 
            resources.ApplyResources(this.layoutGroupInstallScriptEditor, "layoutGroupInstallScriptEditor");
            this.layoutGroupInstallScriptEditor.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutGroupInstallScriptEditor.GroupBordersVisible = false;
            this.layoutGroupInstallScriptEditor.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcLblInstructions,
            this.lcEditor,
            this.emptySpaceItem1});
            this.layoutGroupInstallScriptEditor.Name = "layoutGroupInstallScriptEditor";
            this.layoutGroupInstallScriptEditor.Size = new System.Drawing.Size(694, 436);
            this.layoutGroupInstallScriptEditor.TextVisible = false;
            // 
            // lblInstructions
            // 
            resources.ApplyResources(this.lblInstructions, "lblInstructions");
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.StyleController = this.lcInstallScriptEditor;
            // 
            // lcLblInstructions
            // 
            this.lcLblInstructions.Control = this.lblInstructions;
            this.lcLblInstructions.Location = new System.Drawing.Point(0, 0);
            this.lcLblInstructions.Name = "lcLblInstructions";
            this.lcLblInstructions.Size = new System.Drawing.Size(674, 17);
            this.lcLblInstructions.TextSize = new System.Drawing.Size(0, 0);
            this.lcLblInstructions.TextVisible = false;
            // 
            // editor
            // 
            this.editor.IsDirty = false;
            resources.ApplyResources(this.editor, "editor");
            this.editor.Name = "editor";
            this.editor.XmlText = "";
            // 
            // lcEditor
            // 
            this.lcEditor.Control = this.editor;
            this.lcEditor.Location = new System.Drawing.Point(0, 27);
            this.lcEditor.Name = "lcEditor";
            this.lcEditor.Size = new System.Drawing.Size(674, 389);
            this.lcEditor.TextSize = new System.Drawing.Size(0, 0);
            this.lcEditor.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 17);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(674, 10);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // InstallScriptEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcInstallScriptEditor);
            this.Name = "InstallScriptEditor";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.lcInstallScriptEditor)).EndInit();
            this.lcInstallScriptEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupInstallScriptEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcLblInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
