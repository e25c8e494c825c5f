namespace SYVIRIO.Forms.SmartFilter
{
    partial class FilterPicker
    {
        private System.ComponentModel.IContainer components;
        private SYVIRIO.UserControls.STControls.STLayoutControl lcFilterPicker;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupFilterPicker;
        private SYVIRIO.UserControls.STControls.STComboBox fields;
        private DevExpress.XtraLayout.LayoutControlItem lcFields;
        private SYVIRIO.UserControls.STControls.STComboBox expressions;
        private DevExpress.XtraLayout.LayoutControlItem lcExpressions;
        private SYVIRIO.UserControls.STControls.STTextBox filter;
        private DevExpress.XtraLayout.LayoutControlItem lcFilter;
        private SYVIRIO.UserControls.STControls.STSimpleButton delete;
        private DevExpress.XtraLayout.LayoutControlItem lcDelete;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterPicker));
            this.lcFilterPicker = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.delete = new SYVIRIO.UserControls.STControls.STSimpleButton();
            this.filter = new SYVIRIO.UserControls.STControls.STTextBox();
            this.expressions = new SYVIRIO.UserControls.STControls.STComboBox();
            this.fields = new SYVIRIO.UserControls.STControls.STComboBox();
            this.layoutGroupFilterPicker = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcFields = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcExpressions = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcFilter = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcDelete = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcFilterPicker)).BeginInit();
            this.lcFilterPicker.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expressions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fields.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupFilterPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcExpressions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcDelete)).BeginInit();
            this.SuspendLayout();
            // 
            // lcFilterPicker
            // 
            this.lcFilterPicker.AllowCustomization = false;
            this.lcFilterPicker.Controls.Add(this.delete);
            this.lcFilterPicker.Controls.Add(this.filter);
            this.lcFilterPicker.Controls.Add(this.expressions);
            this.lcFilterPicker.Controls.Add(this.fields);
            resources.ApplyResources(this.lcFilterPicker, "lcFilterPicker");
            this.lcFilterPicker.Name = "lcFilterPicker";
            this.lcFilterPicker.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcFilterPicker.Root = this.layoutGroupFilterPicker;
            // 
            // delete
            // 
            this.delete.AutoWidthInLayoutControl = true;
            resources.ApplyResources(this.delete, "delete");
            this.delete.Name = "delete";
            this.delete.StyleController = this.lcFilterPicker;
            this.delete.Click += new System.EventHandler(this.DeleteClick);
            // 
            // filter
            // 
            resources.ApplyResources(this.filter, "filter");
            this.filter.MaxLength = 200;
            this.filter.Name = "filter";
            this.filter.Properties.MaxLength = 200;
            this.filter.StyleController = this.lcFilterPicker;
            this.filter.UseSystemPasswordChar = false;
            // 
            // expressions
            // 
            resources.ApplyResources(this.expressions, "expressions");
            this.expressions.Name = "expressions";
            this.expressions.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.expressions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("expressions.Properties.Buttons"))))});
            this.expressions.Properties.PopupSizeable = true;
            this.expressions.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.expressions.StyleController = this.lcFilterPicker;
            // 
            // fields
            // 
            resources.ApplyResources(this.fields, "fields");
            this.fields.Name = "fields";
            this.fields.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.fields.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("fields.Properties.Buttons"))))});
            this.fields.Properties.PopupSizeable = true;
            this.fields.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.fields.StyleController = this.lcFilterPicker;
            // 
            // layoutGroupFilterPicker
            // 
            resources.ApplyResources(this.layoutGroupFilterPicker, "layoutGroupFilterPicker");
            this.layoutGroupFilterPicker.GroupBordersVisible = false;
            this.layoutGroupFilterPicker.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcFields,
            this.lcExpressions,
            this.lcFilter,
            this.lcDelete});
            this.layoutGroupFilterPicker.Name = "layoutGroupFilterPicker";
            this.layoutGroupFilterPicker.Size = new System.Drawing.Size(600, 30);
            this.layoutGroupFilterPicker.TextVisible = false;
            // 
            // lcFields
            // 
            this.lcFields.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcFields.Control = this.fields;
            this.lcFields.Location = new System.Drawing.Point(0, 0);
            this.lcFields.Name = "lcFields";
            this.lcFields.Size = new System.Drawing.Size(234, 30);
            this.lcFields.TextSize = new System.Drawing.Size(0, 0);
            this.lcFields.TextVisible = false;
            // 
            // lcExpressions
            // 
            this.lcExpressions.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcExpressions.Control = this.expressions;
            this.lcExpressions.Location = new System.Drawing.Point(234, 0);
            this.lcExpressions.Name = "lcExpressions";
            this.lcExpressions.Size = new System.Drawing.Size(152, 30);
            this.lcExpressions.TextSize = new System.Drawing.Size(0, 0);
            this.lcExpressions.TextVisible = false;
            // 
            // lcFilter
            // 
            this.lcFilter.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcFilter.Control = this.filter;
            this.lcFilter.Location = new System.Drawing.Point(386, 0);
            this.lcFilter.Name = "lcFilter";
            this.lcFilter.Size = new System.Drawing.Size(200, 30);
            this.lcFilter.TextSize = new System.Drawing.Size(0, 0);
            this.lcFilter.TextVisible = false;
            // 
            // lcDelete
            // 
            this.lcDelete.ContentVertAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lcDelete.Control = this.delete;
            this.lcDelete.Location = new System.Drawing.Point(586, 0);
            this.lcDelete.Name = "lcDelete";
            this.lcDelete.Size = new System.Drawing.Size(14, 30);
            this.lcDelete.TextSize = new System.Drawing.Size(0, 0);
            this.lcDelete.TextVisible = false;
            // 
            // FilterPicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.Controls.Add(this.lcFilterPicker);
            this.Name = "FilterPicker";
            ((System.ComponentModel.ISupportInitialize)(this.lcFilterPicker)).EndInit();
            this.lcFilterPicker.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.filter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expressions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fields.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupFilterPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcExpressions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcDelete)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
