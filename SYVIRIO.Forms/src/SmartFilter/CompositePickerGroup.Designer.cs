namespace SYVIRIO.Forms.SmartFilter
{
    partial class CompositePickerGroup
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel bg;
        private CompositePicker compositePicker1;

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
            this.bg = new System.Windows.Forms.FlowLayoutPanel();
            this.compositePicker1 = new CompositePicker();
            this.bg.SuspendLayout();
            this.SuspendLayout();
            // 
            // bg
            // 
            this.bg.AutoSize = true;
            this.bg.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bg.Controls.Add(this.compositePicker1);
            this.bg.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.bg.Location = new System.Drawing.Point(0, 0);
            this.bg.MinimumSize = new System.Drawing.Size(550, 200);
            this.bg.Name = "bg";
            this.bg.Size = new System.Drawing.Size(550, 200);
            this.bg.TabIndex = 1;
            this.bg.WrapContents = false;
            // 
            // compositePicker1
            // 
            this.compositePicker1.AutoSize = true;
            this.compositePicker1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.compositePicker1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.compositePicker1.CompositeType = ((SYVIRIO.Controllers.SmartFilter.CompositeType)(-1));
            this.compositePicker1.Dock = System.Windows.Forms.DockStyle.Top;
            this.compositePicker1.Location = new System.Drawing.Point(3, 3);
            this.compositePicker1.Margin = new System.Windows.Forms.Padding(3, 3, 40, 3);
            this.compositePicker1.MinimumSize = new System.Drawing.Size(500, 27);
            this.compositePicker1.Name = "compositePicker1";
            this.compositePicker1.Size = new System.Drawing.Size(500, 27);
            this.compositePicker1.TabIndex = 0;
            // 
            // CompositePickerGroup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.bg);
            this.MinimumSize = new System.Drawing.Size(560, 215);
            this.Name = "CompositePickerGroup";
            this.Size = new System.Drawing.Size(560, 215);
            this.bg.ResumeLayout(false);
            this.bg.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
