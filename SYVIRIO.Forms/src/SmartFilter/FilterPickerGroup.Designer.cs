namespace SYVIRIO.Forms.SmartFilter
{
    partial class FilterPickerGroup
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel componentGroup;
        private FilterPicker defaultPicker;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterPickerGroup));
            this.componentGroup = new System.Windows.Forms.FlowLayoutPanel();
            this.defaultPicker = new FilterPicker();
            this.componentGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // componentGroup
            // 
            resources.ApplyResources(this.componentGroup, "componentGroup");
            this.componentGroup.Controls.Add(this.defaultPicker);
            this.componentGroup.Name = "componentGroup";
            // 
            // defaultPicker
            // 
            this.defaultPicker.CausesValidation = false;
            resources.ApplyResources(this.defaultPicker, "defaultPicker");
            this.defaultPicker.Name = "defaultPicker";
            // 
            // FilterPickerGroup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.componentGroup);
            this.Name = "FilterPickerGroup";
            this.componentGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
