namespace SYVIRIO.UserControls
{
    using System.Windows.Forms;

    partial class SchedulePicker
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulePicker));
            this.pnlWhen = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlRunNow = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRunNow = new System.Windows.Forms.RadioButton();
            this.pnlRunAtReboot = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRunAtReboot = new System.Windows.Forms.RadioButton();
            this.pnlRunOnce = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRunOnce = new System.Windows.Forms.RadioButton();
            this.dtpRunOnceDay = new SYVIRIO.UserControls.DateTimePicker2();
            this.dtpRunOnceDayTime = new SYVIRIO.UserControls.DateTimePicker2();
            this.pnlRunHourly = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRunHourly = new System.Windows.Forms.RadioButton();
            this.dtpRunHourly = new SYVIRIO.UserControls.DateTimePicker2();
            this.lblEveryHours = new System.Windows.Forms.Label();
            this.cmbEveryHours = new System.Windows.Forms.ComboBox();
            this.pnlRunRecurring = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRunRecurring = new System.Windows.Forms.RadioButton();
            this.dtpRunRecurringTime = new SYVIRIO.UserControls.DateTimePicker2();
            this.pnlRecurringOuter = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlRecurring = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRecurringDaily = new System.Windows.Forms.RadioButton();
            this.rbRecurringMonthly = new System.Windows.Forms.RadioButton();
            this.pnlRecurringOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlDailyOptions = new System.Windows.Forms.TableLayoutPanel();
            this.chkSunday = new System.Windows.Forms.CheckBox();
            this.chkMonday = new System.Windows.Forms.CheckBox();
            this.chkTuesday = new System.Windows.Forms.CheckBox();
            this.chkWednesday = new System.Windows.Forms.CheckBox();
            this.chkThursday = new System.Windows.Forms.CheckBox();
            this.chkFriday = new System.Windows.Forms.CheckBox();
            this.chkSaturday = new System.Windows.Forms.CheckBox();
            this.pnlMonthlyOptions = new System.Windows.Forms.TableLayoutPanel();
            this.rbMonthlyDay = new System.Windows.Forms.RadioButton();
            this.rbMonthlyOrdinal = new System.Windows.Forms.RadioButton();
            this.numMonthlyDay = new System.Windows.Forms.NumericUpDown();
            this.cmbMonthlyDayOrdinal = new System.Windows.Forms.ComboBox();
            this.cmbMonthlyDays = new System.Windows.Forms.ComboBox();
            this.pnlWhen.SuspendLayout();
            this.pnlRunNow.SuspendLayout();
            this.pnlRunAtReboot.SuspendLayout();
            this.pnlRunOnce.SuspendLayout();
            this.pnlRunHourly.SuspendLayout();
            this.pnlRunRecurring.SuspendLayout();
            this.pnlRecurringOuter.SuspendLayout();
            this.pnlRecurring.SuspendLayout();
            this.pnlRecurringOptions.SuspendLayout();
            this.pnlDailyOptions.SuspendLayout();
            this.pnlMonthlyOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthlyDay)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlWhen
            // 
            resources.ApplyResources(this.pnlWhen, "pnlWhen");
            this.pnlWhen.Controls.Add(this.pnlRunNow);
            this.pnlWhen.Controls.Add(this.pnlRunAtReboot);
            this.pnlWhen.Controls.Add(this.pnlRunOnce);
            this.pnlWhen.Controls.Add(this.pnlRunHourly);
            this.pnlWhen.Controls.Add(this.pnlRunRecurring);
            this.pnlWhen.Controls.Add(this.pnlRecurringOuter);
            this.pnlWhen.Name = "pnlWhen";
            // 
            // pnlRunNow
            // 
            resources.ApplyResources(this.pnlRunNow, "pnlRunNow");
            this.pnlRunNow.Controls.Add(this.rbRunNow);
            this.pnlRunNow.Name = "pnlRunNow";
            // 
            // rbRunNow
            // 
            resources.ApplyResources(this.rbRunNow, "rbRunNow");
            this.rbRunNow.Name = "rbRunNow";
            this.rbRunNow.TabStop = true;
            this.rbRunNow.UseVisualStyleBackColor = true;
            this.rbRunNow.CheckedChanged += new System.EventHandler(this.OnRunNowCheckedChanged);
            // 
            // pnlRunAtReboot
            // 
            resources.ApplyResources(this.pnlRunAtReboot, "pnlRunAtReboot");
            this.pnlRunAtReboot.Controls.Add(this.rbRunAtReboot);
            this.pnlRunAtReboot.Name = "pnlRunAtReboot";
            // 
            // rbRunAtReboot
            // 
            resources.ApplyResources(this.rbRunAtReboot, "rbRunAtReboot");
            this.rbRunAtReboot.Name = "rbRunAtReboot";
            this.rbRunAtReboot.TabStop = true;
            this.rbRunAtReboot.UseVisualStyleBackColor = true;
            // 
            // pnlRunOnce
            // 
            resources.ApplyResources(this.pnlRunOnce, "pnlRunOnce");
            this.pnlRunOnce.Controls.Add(this.rbRunOnce);
            this.pnlRunOnce.Controls.Add(this.dtpRunOnceDay);
            this.pnlRunOnce.Controls.Add(this.dtpRunOnceDayTime);
            this.pnlRunOnce.Name = "pnlRunOnce";
            // 
            // rbRunOnce
            // 
            resources.ApplyResources(this.rbRunOnce, "rbRunOnce");
            this.rbRunOnce.Name = "rbRunOnce";
            this.rbRunOnce.TabStop = true;
            this.rbRunOnce.UseVisualStyleBackColor = true;
            // 
            // dtpRunOnceDay
            // 
            this.dtpRunOnceDay.DateTime = new System.DateTime(2013, 8, 29, 13, 45, 37, 793);
            resources.ApplyResources(this.dtpRunOnceDay, "dtpRunOnceDay");
            this.dtpRunOnceDay.Name = "dtpRunOnceDay";
            this.dtpRunOnceDay.Time = new System.DateTime(2013, 8, 29, 13, 45, 37, 793);
            this.dtpRunOnceDay.Value = new System.DateTime(2013, 8, 29, 13, 45, 37, 793);
            // 
            // dtpRunOnceDayTime
            // 
            this.dtpRunOnceDayTime.DateTime = new System.DateTime(2013, 8, 29, 13, 45, 37, 795);
            this.dtpRunOnceDayTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpRunOnceDayTime, "dtpRunOnceDayTime");
            this.dtpRunOnceDayTime.Name = "dtpRunOnceDayTime";
            this.dtpRunOnceDayTime.ShowUpDown = true;
            this.dtpRunOnceDayTime.Time = new System.DateTime(2013, 8, 29, 13, 45, 37, 795);
            this.dtpRunOnceDayTime.Value = new System.DateTime(2013, 8, 29, 13, 45, 37, 795);
            // 
            // pnlRunHourly
            // 
            resources.ApplyResources(this.pnlRunHourly, "pnlRunHourly");
            this.pnlRunHourly.Controls.Add(this.rbRunHourly);
            this.pnlRunHourly.Controls.Add(this.dtpRunHourly);
            this.pnlRunHourly.Controls.Add(this.lblEveryHours);
            this.pnlRunHourly.Controls.Add(this.cmbEveryHours);
            this.pnlRunHourly.Name = "pnlRunHourly";
            // 
            // rbRunHourly
            // 
            resources.ApplyResources(this.rbRunHourly, "rbRunHourly");
            this.rbRunHourly.Name = "rbRunHourly";
            this.rbRunHourly.TabStop = true;
            this.rbRunHourly.UseVisualStyleBackColor = true;
            // 
            // dtpRunHourly
            // 
            this.dtpRunHourly.DateTime = new System.DateTime(2013, 8, 29, 13, 45, 37, 800);
            this.dtpRunHourly.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpRunHourly, "dtpRunHourly");
            this.dtpRunHourly.Name = "dtpRunHourly";
            this.dtpRunHourly.ShowUpDown = true;
            this.dtpRunHourly.Time = new System.DateTime(2013, 8, 29, 13, 45, 37, 800);
            this.dtpRunHourly.Value = new System.DateTime(2013, 8, 29, 13, 45, 37, 800);
            // 
            // lblEveryHours
            // 
            resources.ApplyResources(this.lblEveryHours, "lblEveryHours");
            this.lblEveryHours.Name = "lblEveryHours";
            // 
            // cmbEveryHours
            // 
            this.cmbEveryHours.FormattingEnabled = true;
            resources.ApplyResources(this.cmbEveryHours, "cmbEveryHours");
            this.cmbEveryHours.Name = "cmbEveryHours";
            // 
            // pnlRunRecurring
            // 
            resources.ApplyResources(this.pnlRunRecurring, "pnlRunRecurring");
            this.pnlRunRecurring.Controls.Add(this.rbRunRecurring);
            this.pnlRunRecurring.Controls.Add(this.dtpRunRecurringTime);
            this.pnlRunRecurring.Name = "pnlRunRecurring";
            // 
            // rbRunRecurring
            // 
            resources.ApplyResources(this.rbRunRecurring, "rbRunRecurring");
            this.rbRunRecurring.Name = "rbRunRecurring";
            this.rbRunRecurring.TabStop = true;
            this.rbRunRecurring.UseVisualStyleBackColor = true;
            // 
            // dtpRunRecurringTime
            // 
            this.dtpRunRecurringTime.DateTime = new System.DateTime(2013, 8, 29, 13, 45, 37, 816);
            this.dtpRunRecurringTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpRunRecurringTime, "dtpRunRecurringTime");
            this.dtpRunRecurringTime.Name = "dtpRunRecurringTime";
            this.dtpRunRecurringTime.ShowUpDown = true;
            this.dtpRunRecurringTime.Time = new System.DateTime(2013, 8, 29, 13, 45, 37, 816);
            this.dtpRunRecurringTime.Value = new System.DateTime(2013, 8, 29, 13, 45, 37, 816);
            // 
            // pnlRecurringOuter
            // 
            resources.ApplyResources(this.pnlRecurringOuter, "pnlRecurringOuter");
            this.pnlRecurringOuter.Controls.Add(this.pnlRecurring);
            this.pnlRecurringOuter.Controls.Add(this.pnlRecurringOptions);
            this.pnlRecurringOuter.Name = "pnlRecurringOuter";
            // 
            // pnlRecurring
            // 
            resources.ApplyResources(this.pnlRecurring, "pnlRecurring");
            this.pnlRecurring.Controls.Add(this.rbRecurringDaily);
            this.pnlRecurring.Controls.Add(this.rbRecurringMonthly);
            this.pnlRecurring.Name = "pnlRecurring";
            // 
            // rbRecurringDaily
            // 
            resources.ApplyResources(this.rbRecurringDaily, "rbRecurringDaily");
            this.rbRecurringDaily.Name = "rbRecurringDaily";
            this.rbRecurringDaily.TabStop = true;
            this.rbRecurringDaily.UseVisualStyleBackColor = true;
            // 
            // rbRecurringMonthly
            // 
            resources.ApplyResources(this.rbRecurringMonthly, "rbRecurringMonthly");
            this.rbRecurringMonthly.Name = "rbRecurringMonthly";
            this.rbRecurringMonthly.TabStop = true;
            this.rbRecurringMonthly.UseVisualStyleBackColor = true;
            // 
            // pnlRecurringOptions
            // 
            resources.ApplyResources(this.pnlRecurringOptions, "pnlRecurringOptions");
            this.pnlRecurringOptions.Controls.Add(this.pnlDailyOptions);
            this.pnlRecurringOptions.Controls.Add(this.pnlMonthlyOptions);
            this.pnlRecurringOptions.Name = "pnlRecurringOptions";
            // 
            // pnlDailyOptions
            // 
            resources.ApplyResources(this.pnlDailyOptions, "pnlDailyOptions");
            this.pnlDailyOptions.Controls.Add(this.chkSunday, 0, 0);
            this.pnlDailyOptions.Controls.Add(this.chkMonday, 1, 0);
            this.pnlDailyOptions.Controls.Add(this.chkTuesday, 2, 0);
            this.pnlDailyOptions.Controls.Add(this.chkWednesday, 0, 1);
            this.pnlDailyOptions.Controls.Add(this.chkThursday, 1, 1);
            this.pnlDailyOptions.Controls.Add(this.chkFriday, 2, 1);
            this.pnlDailyOptions.Controls.Add(this.chkSaturday, 0, 2);
            this.pnlDailyOptions.Name = "pnlDailyOptions";
            // 
            // chkSunday
            // 
            resources.ApplyResources(this.chkSunday, "chkSunday");
            this.chkSunday.Name = "chkSunday";
            this.chkSunday.UseVisualStyleBackColor = true;
            // 
            // chkMonday
            // 
            resources.ApplyResources(this.chkMonday, "chkMonday");
            this.chkMonday.Name = "chkMonday";
            this.chkMonday.UseVisualStyleBackColor = true;
            // 
            // chkTuesday
            // 
            resources.ApplyResources(this.chkTuesday, "chkTuesday");
            this.chkTuesday.Name = "chkTuesday";
            this.chkTuesday.UseVisualStyleBackColor = true;
            // 
            // chkWednesday
            // 
            resources.ApplyResources(this.chkWednesday, "chkWednesday");
            this.chkWednesday.Name = "chkWednesday";
            this.chkWednesday.UseVisualStyleBackColor = true;
            // 
            // chkThursday
            // 
            resources.ApplyResources(this.chkThursday, "chkThursday");
            this.chkThursday.Name = "chkThursday";
            this.chkThursday.UseVisualStyleBackColor = true;
            // 
            // chkFriday
            // 
            resources.ApplyResources(this.chkFriday, "chkFriday");
            this.chkFriday.Name = "chkFriday";
            this.chkFriday.UseVisualStyleBackColor = true;
            // 
            // chkSaturday
            // 
            resources.ApplyResources(this.chkSaturday, "chkSaturday");
            this.chkSaturday.Name = "chkSaturday";
            this.chkSaturday.UseVisualStyleBackColor = true;
            // 
            // pnlMonthlyOptions
            // 
            resources.ApplyResources(this.pnlMonthlyOptions, "pnlMonthlyOptions");
            this.pnlMonthlyOptions.Controls.Add(this.rbMonthlyDay, 0, 0);
            this.pnlMonthlyOptions.Controls.Add(this.rbMonthlyOrdinal, 0, 1);
            this.pnlMonthlyOptions.Controls.Add(this.numMonthlyDay, 1, 0);
            this.pnlMonthlyOptions.Controls.Add(this.cmbMonthlyDayOrdinal, 1, 1);
            this.pnlMonthlyOptions.Controls.Add(this.cmbMonthlyDays, 2, 1);
            this.pnlMonthlyOptions.Name = "pnlMonthlyOptions";
            // 
            // rbMonthlyDay
            // 
            resources.ApplyResources(this.rbMonthlyDay, "rbMonthlyDay");
            this.rbMonthlyDay.Name = "rbMonthlyDay";
            this.rbMonthlyDay.TabStop = true;
            this.rbMonthlyDay.UseVisualStyleBackColor = true;
            // 
            // rbMonthlyOrdinal
            // 
            resources.ApplyResources(this.rbMonthlyOrdinal, "rbMonthlyOrdinal");
            this.rbMonthlyOrdinal.Name = "rbMonthlyOrdinal";
            this.rbMonthlyOrdinal.TabStop = true;
            this.rbMonthlyOrdinal.UseVisualStyleBackColor = true;
            // 
            // numMonthlyDay
            // 
            resources.ApplyResources(this.numMonthlyDay, "numMonthlyDay");
            this.numMonthlyDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.numMonthlyDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMonthlyDay.Name = "numMonthlyDay";
            this.numMonthlyDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbMonthlyDayOrdinal
            // 
            this.cmbMonthlyDayOrdinal.FormattingEnabled = true;
            resources.ApplyResources(this.cmbMonthlyDayOrdinal, "cmbMonthlyDayOrdinal");
            this.cmbMonthlyDayOrdinal.Name = "cmbMonthlyDayOrdinal";
            // 
            // cmbMonthlyDays
            // 
            this.cmbMonthlyDays.FormattingEnabled = true;
            resources.ApplyResources(this.cmbMonthlyDays, "cmbMonthlyDays");
            this.cmbMonthlyDays.Name = "cmbMonthlyDays";
            // 
            // SchedulePicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlWhen);
            this.Name = "SchedulePicker";
            this.pnlWhen.ResumeLayout(false);
            this.pnlWhen.PerformLayout();
            this.pnlRunNow.ResumeLayout(false);
            this.pnlRunNow.PerformLayout();
            this.pnlRunAtReboot.ResumeLayout(false);
            this.pnlRunAtReboot.PerformLayout();
            this.pnlRunOnce.ResumeLayout(false);
            this.pnlRunOnce.PerformLayout();
            this.pnlRunHourly.ResumeLayout(false);
            this.pnlRunHourly.PerformLayout();
            this.pnlRunRecurring.ResumeLayout(false);
            this.pnlRunRecurring.PerformLayout();
            this.pnlRecurringOuter.ResumeLayout(false);
            this.pnlRecurringOuter.PerformLayout();
            this.pnlRecurring.ResumeLayout(false);
            this.pnlRecurring.PerformLayout();
            this.pnlRecurringOptions.ResumeLayout(false);
            this.pnlRecurringOptions.PerformLayout();
            this.pnlDailyOptions.ResumeLayout(false);
            this.pnlDailyOptions.PerformLayout();
            this.pnlMonthlyOptions.ResumeLayout(false);
            this.pnlMonthlyOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthlyDay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.FlowLayoutPanel pnlWhen;
        private FlowLayoutPanel pnlRunNow;
        private System.Windows.Forms.RadioButton rbRunNow;
        private System.Windows.Forms.FlowLayoutPanel pnlRunOnce;
        private System.Windows.Forms.RadioButton rbRunOnce;
        private DateTimePicker2 dtpRunOnceDayTime;
        private DateTimePicker2 dtpRunOnceDay;
        private System.Windows.Forms.FlowLayoutPanel pnlRunHourly;
        private System.Windows.Forms.ComboBox cmbEveryHours;
        private DateTimePicker2 dtpRunHourly;
        private System.Windows.Forms.RadioButton rbRunHourly;
        private Label lblEveryHours;
        private FlowLayoutPanel pnlRunRecurring;
        private RadioButton rbRunRecurring;
        private DateTimePicker2 dtpRunRecurringTime;
        private FlowLayoutPanel pnlRunAtReboot;
        private RadioButton rbRunAtReboot;
        private FlowLayoutPanel pnlRecurringOuter;
        private FlowLayoutPanel pnlRecurring;
        private RadioButton rbRecurringDaily;
        private RadioButton rbRecurringMonthly;
        private FlowLayoutPanel pnlRecurringOptions;
        private TableLayoutPanel pnlDailyOptions;
        private CheckBox chkSunday;
        private CheckBox chkMonday;
        private CheckBox chkTuesday;
        private CheckBox chkWednesday;
        private CheckBox chkThursday;
        private CheckBox chkFriday;
        private CheckBox chkSaturday;
        private TableLayoutPanel pnlMonthlyOptions;
        private RadioButton rbMonthlyDay;
        private RadioButton rbMonthlyOrdinal;
        private NumericUpDown numMonthlyDay;
        private ComboBox cmbMonthlyDayOrdinal;
        private ComboBox cmbMonthlyDays;


    }
}
