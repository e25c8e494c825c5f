namespace SYVIRIO.Forms
{
    partial class SchedulePicker
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulePicker));
            this.lcSchedulePicker = new SYVIRIO.UserControls.STControls.STLayoutControl();
            this.chkSunday = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkSaturday = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkFriday = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkThursday = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkWednesday = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkTuesday = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.chkMonday = new SYVIRIO.UserControls.STControls.STCheckBox();
            this.dtpRunRecurringTime = new SYVIRIO.UserControls.STControls.STTimeEdit();
            this.dtpRunHourly = new SYVIRIO.UserControls.STControls.STTimeEdit();
            this.dtpRunOnceDayTime = new SYVIRIO.UserControls.STControls.STTimeEdit();
            this.cmbMonthlyDays = new SYVIRIO.UserControls.STControls.STComboBox();
            this.cmbMonthlyDayOrdinal = new SYVIRIO.UserControls.STControls.STComboBox();
            this.rbMonthlyOrdinal = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.numMonthlyDay = new SYVIRIO.UserControls.STControls.STNumericUpDown();
            this.rbMonthlyDay = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbRecurringDaily = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbRecurringMonthly = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbRunRecurring = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.cmbEveryHours = new SYVIRIO.UserControls.STControls.STComboBox();
            this.rbRunHourly = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.dtpRunOnceDay = new SYVIRIO.UserControls.STControls.STDateTimePicker();
            this.rbRunOnce = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbRunAtReboot = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.rbRunNow = new SYVIRIO.UserControls.STControls.STRadioButton();
            this.layoutGroupSchedulePicker = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutGroupRecurring = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcRunRecurring = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRunRecurringTime = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutGroupDailyDaysOfWeek = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutGroupDaysOfWeek = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcMonday = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcTuesday = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcWednesday = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcThursday = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcFriday = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcSaturday = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcSunday = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcRecurringDaily = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupMonthlyRecurrenceDailyMonthly = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.layoutGroupRecurrenceDailyMonthly = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcMonthlyDay = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcNumMonthlyDay = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcMonthlyDays = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lcMonthlyOrdinal = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcMonthlyDayOrdinal = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRecurringMonthly = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupRunSchedule = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.lcRunNow = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRunOnce = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRunOnceDay = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRunOnceDayTime = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRunHourly = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRunHourly1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcEveryHours = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcRunAtReboot = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.stLayoutControlGroup2 = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.stLayoutControlGroup3 = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.stLayoutControlGroup1 = new SYVIRIO.UserControls.STControls.STLayoutControlGroup();
            ((System.ComponentModel.ISupportInitialize)(this.lcSchedulePicker)).BeginInit();
            this.lcSchedulePicker.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSunday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSaturday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFriday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkThursday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWednesday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTuesday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMonday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunRecurringTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunHourly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunOnceDayTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMonthlyDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMonthlyDayOrdinal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbMonthlyOrdinal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthlyDay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbMonthlyDay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRecurringDaily.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRecurringMonthly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunRecurring.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEveryHours.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunHourly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunOnceDay.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunOnceDay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunOnce.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunAtReboot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunNow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSchedulePicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRecurring)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunRecurring)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunRecurringTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupDailyDaysOfWeek)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupDaysOfWeek)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTuesday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcWednesday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcThursday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFriday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSaturday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSunday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRecurringDaily)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMonthlyRecurrenceDailyMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRecurrenceDailyMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcNumMonthlyDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyOrdinal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyDayOrdinal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRecurringMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunSchedule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunNow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunOnce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunOnceDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunOnceDayTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunHourly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunHourly1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcEveryHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunAtReboot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup1)).BeginInit();
            this.SuspendLayout();
            // 
            // lcSchedulePicker
            // 
            this.lcSchedulePicker.AllowCustomization = false;
            resources.ApplyResources(this.lcSchedulePicker, "lcSchedulePicker");
            this.lcSchedulePicker.Controls.Add(this.chkSunday);
            this.lcSchedulePicker.Controls.Add(this.chkSaturday);
            this.lcSchedulePicker.Controls.Add(this.chkFriday);
            this.lcSchedulePicker.Controls.Add(this.chkThursday);
            this.lcSchedulePicker.Controls.Add(this.chkWednesday);
            this.lcSchedulePicker.Controls.Add(this.chkTuesday);
            this.lcSchedulePicker.Controls.Add(this.chkMonday);
            this.lcSchedulePicker.Controls.Add(this.dtpRunRecurringTime);
            this.lcSchedulePicker.Controls.Add(this.dtpRunHourly);
            this.lcSchedulePicker.Controls.Add(this.dtpRunOnceDayTime);
            this.lcSchedulePicker.Controls.Add(this.cmbMonthlyDays);
            this.lcSchedulePicker.Controls.Add(this.cmbMonthlyDayOrdinal);
            this.lcSchedulePicker.Controls.Add(this.rbMonthlyOrdinal);
            this.lcSchedulePicker.Controls.Add(this.numMonthlyDay);
            this.lcSchedulePicker.Controls.Add(this.rbMonthlyDay);
            this.lcSchedulePicker.Controls.Add(this.rbRecurringDaily);
            this.lcSchedulePicker.Controls.Add(this.rbRecurringMonthly);
            this.lcSchedulePicker.Controls.Add(this.rbRunRecurring);
            this.lcSchedulePicker.Controls.Add(this.cmbEveryHours);
            this.lcSchedulePicker.Controls.Add(this.rbRunHourly);
            this.lcSchedulePicker.Controls.Add(this.dtpRunOnceDay);
            this.lcSchedulePicker.Controls.Add(this.rbRunOnce);
            this.lcSchedulePicker.Controls.Add(this.rbRunAtReboot);
            this.lcSchedulePicker.Controls.Add(this.rbRunNow);
            this.lcSchedulePicker.Name = "lcSchedulePicker";
            this.lcSchedulePicker.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(800, 126, 837, 625);
            this.lcSchedulePicker.OptionsView.UseDefaultDragAndDropRendering = false;
            this.lcSchedulePicker.Root = this.layoutGroupSchedulePicker;
            // 
            // chkSunday
            // 
            this.chkSunday.AutoSizeInLayoutControl = true;
            this.chkSunday.CausesValidation = false;
            resources.ApplyResources(this.chkSunday, "chkSunday");
            this.chkSunday.Name = "chkSunday";
            this.chkSunday.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkSunday.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkSunday.Properties.Appearance.Options.UseBackColor = true;
            this.chkSunday.Properties.AutoWidth = true;
            this.chkSunday.Properties.Caption = resources.GetString("chkSunday.Properties.Caption");
            this.chkSunday.StyleController = this.lcSchedulePicker;
            // 
            // chkSaturday
            // 
            this.chkSaturday.AutoSizeInLayoutControl = true;
            this.chkSaturday.CausesValidation = false;
            resources.ApplyResources(this.chkSaturday, "chkSaturday");
            this.chkSaturday.Name = "chkSaturday";
            this.chkSaturday.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkSaturday.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkSaturday.Properties.Appearance.Options.UseBackColor = true;
            this.chkSaturday.Properties.AutoWidth = true;
            this.chkSaturday.Properties.Caption = resources.GetString("chkSaturday.Properties.Caption");
            this.chkSaturday.StyleController = this.lcSchedulePicker;
            // 
            // chkFriday
            // 
            this.chkFriday.AutoSizeInLayoutControl = true;
            this.chkFriday.CausesValidation = false;
            resources.ApplyResources(this.chkFriday, "chkFriday");
            this.chkFriday.Name = "chkFriday";
            this.chkFriday.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkFriday.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkFriday.Properties.Appearance.Options.UseBackColor = true;
            this.chkFriday.Properties.AutoWidth = true;
            this.chkFriday.Properties.Caption = resources.GetString("chkFriday.Properties.Caption");
            this.chkFriday.StyleController = this.lcSchedulePicker;
            // 
            // chkThursday
            // 
            this.chkThursday.AutoSizeInLayoutControl = true;
            this.chkThursday.CausesValidation = false;
            resources.ApplyResources(this.chkThursday, "chkThursday");
            this.chkThursday.Name = "chkThursday";
            this.chkThursday.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkThursday.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkThursday.Properties.Appearance.Options.UseBackColor = true;
            this.chkThursday.Properties.AutoWidth = true;
            this.chkThursday.Properties.Caption = resources.GetString("chkThursday.Properties.Caption");
            this.chkThursday.StyleController = this.lcSchedulePicker;
            // 
            // chkWednesday
            // 
            this.chkWednesday.AutoSizeInLayoutControl = true;
            this.chkWednesday.CausesValidation = false;
            resources.ApplyResources(this.chkWednesday, "chkWednesday");
            this.chkWednesday.Name = "chkWednesday";
            this.chkWednesday.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkWednesday.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkWednesday.Properties.Appearance.Options.UseBackColor = true;
            this.chkWednesday.Properties.AutoWidth = true;
            this.chkWednesday.Properties.Caption = resources.GetString("chkWednesday.Properties.Caption");
            this.chkWednesday.StyleController = this.lcSchedulePicker;
            // 
            // chkTuesday
            // 
            this.chkTuesday.AutoSizeInLayoutControl = true;
            this.chkTuesday.CausesValidation = false;
            resources.ApplyResources(this.chkTuesday, "chkTuesday");
            this.chkTuesday.Name = "chkTuesday";
            this.chkTuesday.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkTuesday.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkTuesday.Properties.Appearance.Options.UseBackColor = true;
            this.chkTuesday.Properties.AutoWidth = true;
            this.chkTuesday.Properties.Caption = resources.GetString("chkTuesday.Properties.Caption");
            this.chkTuesday.StyleController = this.lcSchedulePicker;
            // 
            // chkMonday
            // 
            this.chkMonday.AutoSizeInLayoutControl = true;
            this.chkMonday.CausesValidation = false;
            resources.ApplyResources(this.chkMonday, "chkMonday");
            this.chkMonday.Name = "chkMonday";
            this.chkMonday.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            this.chkMonday.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkMonday.Properties.Appearance.Options.UseBackColor = true;
            this.chkMonday.Properties.AutoWidth = true;
            this.chkMonday.Properties.Caption = resources.GetString("chkMonday.Properties.Caption");
            this.chkMonday.StyleController = this.lcSchedulePicker;
            // 
            // dtpRunRecurringTime
            // 
            resources.ApplyResources(this.dtpRunRecurringTime, "dtpRunRecurringTime");
            this.dtpRunRecurringTime.Name = "dtpRunRecurringTime";
            this.dtpRunRecurringTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dtpRunRecurringTime.Properties.Buttons"))))});
            this.dtpRunRecurringTime.StyleController = this.lcSchedulePicker;
            // 
            // dtpRunHourly
            // 
            resources.ApplyResources(this.dtpRunHourly, "dtpRunHourly");
            this.dtpRunHourly.Name = "dtpRunHourly";
            this.dtpRunHourly.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dtpRunHourly.Properties.Buttons"))))});
            this.dtpRunHourly.StyleController = this.lcSchedulePicker;
            // 
            // dtpRunOnceDayTime
            // 
            resources.ApplyResources(this.dtpRunOnceDayTime, "dtpRunOnceDayTime");
            this.dtpRunOnceDayTime.Name = "dtpRunOnceDayTime";
            this.dtpRunOnceDayTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dtpRunOnceDayTime.Properties.Buttons"))))});
            this.dtpRunOnceDayTime.StyleController = this.lcSchedulePicker;
            // 
            // cmbMonthlyDays
            // 
            resources.ApplyResources(this.cmbMonthlyDays, "cmbMonthlyDays");
            this.cmbMonthlyDays.Name = "cmbMonthlyDays";
            this.cmbMonthlyDays.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cmbMonthlyDays.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbMonthlyDays.Properties.Buttons"))))});
            this.cmbMonthlyDays.Properties.PopupSizeable = true;
            this.cmbMonthlyDays.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbMonthlyDays.StyleController = this.lcSchedulePicker;
            // 
            // cmbMonthlyDayOrdinal
            // 
            resources.ApplyResources(this.cmbMonthlyDayOrdinal, "cmbMonthlyDayOrdinal");
            this.cmbMonthlyDayOrdinal.Name = "cmbMonthlyDayOrdinal";
            this.cmbMonthlyDayOrdinal.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cmbMonthlyDayOrdinal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbMonthlyDayOrdinal.Properties.Buttons"))))});
            this.cmbMonthlyDayOrdinal.Properties.PopupSizeable = true;
            this.cmbMonthlyDayOrdinal.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbMonthlyDayOrdinal.StyleController = this.lcSchedulePicker;
            // 
            // rbMonthlyOrdinal
            // 
            this.rbMonthlyOrdinal.CausesValidation = false;
            resources.ApplyResources(this.rbMonthlyOrdinal, "rbMonthlyOrdinal");
            this.rbMonthlyOrdinal.Name = "rbMonthlyOrdinal";
            this.rbMonthlyOrdinal.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbMonthlyOrdinal.Properties.Appearance.Options.UseBackColor = true;
            this.rbMonthlyOrdinal.Properties.AutoWidth = true;
            this.rbMonthlyOrdinal.Properties.Caption = resources.GetString("rbMonthlyOrdinal.Properties.Caption");
            this.rbMonthlyOrdinal.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbMonthlyOrdinal.Properties.RadioGroupIndex = 1;
            this.rbMonthlyOrdinal.StyleController = this.lcSchedulePicker;
            this.rbMonthlyOrdinal.TabStop = false;
            // 
            // numMonthlyDay
            // 
            resources.ApplyResources(this.numMonthlyDay, "numMonthlyDay");
            this.numMonthlyDay.Increment = 1D;
            this.numMonthlyDay.Maximum = 31D;
            this.numMonthlyDay.Minimum = 1D;
            this.numMonthlyDay.Name = "numMonthlyDay";
            this.numMonthlyDay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("numMonthlyDay.Properties.Buttons"))))});
            this.numMonthlyDay.Properties.IsFloatValue = false;
            this.numMonthlyDay.Properties.Mask.EditMask = resources.GetString("numMonthlyDay.Properties.Mask.EditMask");
            this.numMonthlyDay.Properties.MaxValue = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.numMonthlyDay.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMonthlyDay.StyleController = this.lcSchedulePicker;
            this.numMonthlyDay.Value = 1D;
            // 
            // rbMonthlyDay
            // 
            this.rbMonthlyDay.CausesValidation = false;
            resources.ApplyResources(this.rbMonthlyDay, "rbMonthlyDay");
            this.rbMonthlyDay.Name = "rbMonthlyDay";
            this.rbMonthlyDay.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbMonthlyDay.Properties.Appearance.Options.UseBackColor = true;
            this.rbMonthlyDay.Properties.AutoWidth = true;
            this.rbMonthlyDay.Properties.Caption = resources.GetString("rbMonthlyDay.Properties.Caption");
            this.rbMonthlyDay.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbMonthlyDay.Properties.RadioGroupIndex = 1;
            this.rbMonthlyDay.StyleController = this.lcSchedulePicker;
            this.rbMonthlyDay.TabStop = false;
            // 
            // rbRecurringDaily
            // 
            this.rbRecurringDaily.CausesValidation = false;
            resources.ApplyResources(this.rbRecurringDaily, "rbRecurringDaily");
            this.rbRecurringDaily.Name = "rbRecurringDaily";
            this.rbRecurringDaily.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRecurringDaily.Properties.Appearance.Options.UseBackColor = true;
            this.rbRecurringDaily.Properties.AutoWidth = true;
            this.rbRecurringDaily.Properties.Caption = resources.GetString("rbRecurringDaily.Properties.Caption");
            this.rbRecurringDaily.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRecurringDaily.Properties.RadioGroupIndex = 1;
            this.rbRecurringDaily.StyleController = this.lcSchedulePicker;
            this.rbRecurringDaily.TabStop = false;
            // 
            // rbRecurringMonthly
            // 
            this.rbRecurringMonthly.CausesValidation = false;
            resources.ApplyResources(this.rbRecurringMonthly, "rbRecurringMonthly");
            this.rbRecurringMonthly.Name = "rbRecurringMonthly";
            this.rbRecurringMonthly.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRecurringMonthly.Properties.Appearance.Options.UseBackColor = true;
            this.rbRecurringMonthly.Properties.AutoWidth = true;
            this.rbRecurringMonthly.Properties.Caption = resources.GetString("rbRecurringMonthly.Properties.Caption");
            this.rbRecurringMonthly.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRecurringMonthly.Properties.RadioGroupIndex = 1;
            this.rbRecurringMonthly.StyleController = this.lcSchedulePicker;
            this.rbRecurringMonthly.TabStop = false;
            // 
            // rbRunRecurring
            // 
            this.rbRunRecurring.CausesValidation = false;
            resources.ApplyResources(this.rbRunRecurring, "rbRunRecurring");
            this.rbRunRecurring.Name = "rbRunRecurring";
            this.rbRunRecurring.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRunRecurring.Properties.Appearance.Options.UseBackColor = true;
            this.rbRunRecurring.Properties.AutoWidth = true;
            this.rbRunRecurring.Properties.Caption = resources.GetString("rbRunRecurring.Properties.Caption");
            this.rbRunRecurring.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRunRecurring.Properties.RadioGroupIndex = 1;
            this.rbRunRecurring.StyleController = this.lcSchedulePicker;
            this.rbRunRecurring.TabStop = false;
            // 
            // cmbEveryHours
            // 
            resources.ApplyResources(this.cmbEveryHours, "cmbEveryHours");
            this.cmbEveryHours.Name = "cmbEveryHours";
            this.cmbEveryHours.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cmbEveryHours.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbEveryHours.Properties.Buttons"))))});
            this.cmbEveryHours.Properties.PopupSizeable = true;
            this.cmbEveryHours.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbEveryHours.StyleController = this.lcSchedulePicker;
            // 
            // rbRunHourly
            // 
            this.rbRunHourly.CausesValidation = false;
            resources.ApplyResources(this.rbRunHourly, "rbRunHourly");
            this.rbRunHourly.Name = "rbRunHourly";
            this.rbRunHourly.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRunHourly.Properties.Appearance.Options.UseBackColor = true;
            this.rbRunHourly.Properties.AutoWidth = true;
            this.rbRunHourly.Properties.Caption = resources.GetString("rbRunHourly.Properties.Caption");
            this.rbRunHourly.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRunHourly.Properties.RadioGroupIndex = 1;
            this.rbRunHourly.StyleController = this.lcSchedulePicker;
            this.rbRunHourly.TabStop = false;
            // 
            // dtpRunOnceDay
            // 
            resources.ApplyResources(this.dtpRunOnceDay, "dtpRunOnceDay");
            this.dtpRunOnceDay.Name = "dtpRunOnceDay";
            this.dtpRunOnceDay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dtpRunOnceDay.Properties.Buttons"))))});
            this.dtpRunOnceDay.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dtpRunOnceDay.Properties.CalendarTimeProperties.Buttons"))))});
            this.dtpRunOnceDay.StyleController = this.lcSchedulePicker;
            // 
            // rbRunOnce
            // 
            this.rbRunOnce.CausesValidation = false;
            resources.ApplyResources(this.rbRunOnce, "rbRunOnce");
            this.rbRunOnce.Name = "rbRunOnce";
            this.rbRunOnce.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRunOnce.Properties.Appearance.Options.UseBackColor = true;
            this.rbRunOnce.Properties.AutoWidth = true;
            this.rbRunOnce.Properties.Caption = resources.GetString("rbRunOnce.Properties.Caption");
            this.rbRunOnce.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRunOnce.Properties.RadioGroupIndex = 1;
            this.rbRunOnce.StyleController = this.lcSchedulePicker;
            this.rbRunOnce.TabStop = false;
            // 
            // rbRunAtReboot
            // 
            this.rbRunAtReboot.CausesValidation = false;
            resources.ApplyResources(this.rbRunAtReboot, "rbRunAtReboot");
            this.rbRunAtReboot.Name = "rbRunAtReboot";
            this.rbRunAtReboot.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRunAtReboot.Properties.Appearance.Options.UseBackColor = true;
            this.rbRunAtReboot.Properties.AutoWidth = true;
            this.rbRunAtReboot.Properties.Caption = resources.GetString("rbRunAtReboot.Properties.Caption");
            this.rbRunAtReboot.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRunAtReboot.Properties.RadioGroupIndex = 1;
            this.rbRunAtReboot.StyleController = this.lcSchedulePicker;
            this.rbRunAtReboot.TabStop = false;
            // 
            // rbRunNow
            // 
            this.rbRunNow.CausesValidation = false;
            resources.ApplyResources(this.rbRunNow, "rbRunNow");
            this.rbRunNow.Name = "rbRunNow";
            this.rbRunNow.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.rbRunNow.Properties.Appearance.Options.UseBackColor = true;
            this.rbRunNow.Properties.AutoWidth = true;
            this.rbRunNow.Properties.Caption = resources.GetString("rbRunNow.Properties.Caption");
            this.rbRunNow.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.rbRunNow.Properties.RadioGroupIndex = 1;
            this.rbRunNow.StyleController = this.lcSchedulePicker;
            this.rbRunNow.TabStop = false;
            this.rbRunNow.CheckedChanged += new System.EventHandler(this.OnRunNowCheckedChanged);
            // 
            // layoutGroupSchedulePicker
            // 
            resources.ApplyResources(this.layoutGroupSchedulePicker, "layoutGroupSchedulePicker");
            this.layoutGroupSchedulePicker.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupSchedulePicker.GroupBordersVisible = false;
            this.layoutGroupSchedulePicker.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGroupRecurring,
            this.layoutGroupRunSchedule});
            this.layoutGroupSchedulePicker.Name = "Root";
            this.layoutGroupSchedulePicker.Size = new System.Drawing.Size(420, 228);
            this.layoutGroupSchedulePicker.TextVisible = false;
            // 
            // layoutGroupRecurring
            // 
            resources.ApplyResources(this.layoutGroupRecurring, "layoutGroupRecurring");
            this.layoutGroupRecurring.GroupBordersVisible = false;
            this.layoutGroupRecurring.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcRunRecurring,
            this.lcRunRecurringTime,
            this.emptySpaceItem5,
            this.layoutGroupDailyDaysOfWeek,
            this.layoutGroupMonthlyRecurrenceDailyMonthly});
            this.layoutGroupRecurring.Location = new System.Drawing.Point(0, 102);
            this.layoutGroupRecurring.Name = "layoutGroupRecurring";
            this.layoutGroupRecurring.Size = new System.Drawing.Size(420, 126);
            // 
            // lcRunRecurring
            // 
            this.lcRunRecurring.Control = this.rbRunRecurring;
            this.lcRunRecurring.FillControlToClientArea = false;
            this.lcRunRecurring.Location = new System.Drawing.Point(0, 0);
            this.lcRunRecurring.Name = "lcRunRecurring";
            this.lcRunRecurring.Size = new System.Drawing.Size(86, 27);
            this.lcRunRecurring.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunRecurring.TextVisible = false;
            // 
            // lcRunRecurringTime
            // 
            this.lcRunRecurringTime.Control = this.dtpRunRecurringTime;
            this.lcRunRecurringTime.FillControlToClientArea = false;
            this.lcRunRecurringTime.Location = new System.Drawing.Point(86, 0);
            this.lcRunRecurringTime.Name = "lcRunRecurringTime";
            this.lcRunRecurringTime.Size = new System.Drawing.Size(129, 27);
            this.lcRunRecurringTime.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunRecurringTime.TextVisible = false;
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(215, 0);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(205, 27);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutGroupDailyDaysOfWeek
            // 
            resources.ApplyResources(this.layoutGroupDailyDaysOfWeek, "layoutGroupDailyDaysOfWeek");
            this.layoutGroupDailyDaysOfWeek.GroupBordersVisible = false;
            this.layoutGroupDailyDaysOfWeek.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGroupDaysOfWeek,
            this.lcRecurringDaily});
            this.layoutGroupDailyDaysOfWeek.Location = new System.Drawing.Point(0, 27);
            this.layoutGroupDailyDaysOfWeek.Name = "layoutGroupDailyDaysOfWeek";
            this.layoutGroupDailyDaysOfWeek.Size = new System.Drawing.Size(420, 48);
            // 
            // layoutGroupDaysOfWeek
            // 
            resources.ApplyResources(this.layoutGroupDaysOfWeek, "layoutGroupDaysOfWeek");
            this.layoutGroupDaysOfWeek.GroupBordersVisible = false;
            this.layoutGroupDaysOfWeek.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcMonday,
            this.lcTuesday,
            this.lcWednesday,
            this.lcThursday,
            this.lcFriday,
            this.lcSaturday,
            this.lcSunday,
            this.emptySpaceItem8});
            this.layoutGroupDaysOfWeek.Location = new System.Drawing.Point(82, 0);
            this.layoutGroupDaysOfWeek.Name = "layoutGroupDaysOfWeek";
            this.layoutGroupDaysOfWeek.Size = new System.Drawing.Size(338, 48);
            // 
            // lcMonday
            // 
            this.lcMonday.Control = this.chkMonday;
            this.lcMonday.FillControlToClientArea = false;
            this.lcMonday.Location = new System.Drawing.Point(0, 0);
            this.lcMonday.Name = "lcMonday";
            this.lcMonday.Size = new System.Drawing.Size(65, 24);
            this.lcMonday.TextSize = new System.Drawing.Size(0, 0);
            this.lcMonday.TextVisible = false;
            // 
            // lcTuesday
            // 
            this.lcTuesday.Control = this.chkTuesday;
            this.lcTuesday.Location = new System.Drawing.Point(65, 0);
            this.lcTuesday.Name = "lcTuesday";
            this.lcTuesday.Size = new System.Drawing.Size(71, 24);
            this.lcTuesday.TextSize = new System.Drawing.Size(0, 0);
            this.lcTuesday.TextVisible = false;
            // 
            // lcWednesday
            // 
            this.lcWednesday.Control = this.chkWednesday;
            this.lcWednesday.FillControlToClientArea = false;
            this.lcWednesday.Location = new System.Drawing.Point(136, 0);
            this.lcWednesday.Name = "lcWednesday";
            this.lcWednesday.Size = new System.Drawing.Size(84, 24);
            this.lcWednesday.TextSize = new System.Drawing.Size(0, 0);
            this.lcWednesday.TextVisible = false;
            // 
            // lcThursday
            // 
            this.lcThursday.Control = this.chkThursday;
            this.lcThursday.FillControlToClientArea = false;
            this.lcThursday.Location = new System.Drawing.Point(220, 0);
            this.lcThursday.Name = "lcThursday";
            this.lcThursday.Size = new System.Drawing.Size(72, 24);
            this.lcThursday.TextSize = new System.Drawing.Size(0, 0);
            this.lcThursday.TextVisible = false;
            // 
            // lcFriday
            // 
            this.lcFriday.Control = this.chkFriday;
            this.lcFriday.FillControlToClientArea = false;
            this.lcFriday.Location = new System.Drawing.Point(0, 24);
            this.lcFriday.Name = "lcFriday";
            this.lcFriday.Size = new System.Drawing.Size(65, 24);
            this.lcFriday.TextSize = new System.Drawing.Size(0, 0);
            this.lcFriday.TextVisible = false;
            // 
            // lcSaturday
            // 
            this.lcSaturday.Control = this.chkSaturday;
            resources.ApplyResources(this.lcSaturday, "lcSaturday");
            this.lcSaturday.FillControlToClientArea = false;
            this.lcSaturday.Location = new System.Drawing.Point(65, 24);
            this.lcSaturday.Name = "lcSaturday";
            this.lcSaturday.Size = new System.Drawing.Size(71, 24);
            this.lcSaturday.TextSize = new System.Drawing.Size(0, 0);
            this.lcSaturday.TextVisible = false;
            // 
            // lcSunday
            // 
            this.lcSunday.Control = this.chkSunday;
            this.lcSunday.FillControlToClientArea = false;
            this.lcSunday.Location = new System.Drawing.Point(136, 24);
            this.lcSunday.Name = "lcSunday";
            this.lcSunday.Size = new System.Drawing.Size(156, 24);
            this.lcSunday.TextSize = new System.Drawing.Size(0, 0);
            this.lcSunday.TextVisible = false;
            // 
            // emptySpaceItem8
            // 
            this.emptySpaceItem8.AllowHotTrack = false;
            this.emptySpaceItem8.Location = new System.Drawing.Point(292, 0);
            this.emptySpaceItem8.Name = "emptySpaceItem8";
            this.emptySpaceItem8.Size = new System.Drawing.Size(46, 48);
            this.emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcRecurringDaily
            // 
            this.lcRecurringDaily.Control = this.rbRecurringDaily;
            resources.ApplyResources(this.lcRecurringDaily, "lcRecurringDaily");
            this.lcRecurringDaily.FillControlToClientArea = false;
            this.lcRecurringDaily.Location = new System.Drawing.Point(0, 0);
            this.lcRecurringDaily.Name = "lcRecurringDaily";
            this.lcRecurringDaily.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 2, 2, 2);
            this.lcRecurringDaily.Size = new System.Drawing.Size(82, 48);
            this.lcRecurringDaily.TextSize = new System.Drawing.Size(0, 0);
            this.lcRecurringDaily.TextVisible = false;
            // 
            // layoutGroupMonthlyRecurrenceDailyMonthly
            // 
            resources.ApplyResources(this.layoutGroupMonthlyRecurrenceDailyMonthly, "layoutGroupMonthlyRecurrenceDailyMonthly");
            this.layoutGroupMonthlyRecurrenceDailyMonthly.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutGroupMonthlyRecurrenceDailyMonthly.GroupBordersVisible = false;
            this.layoutGroupMonthlyRecurrenceDailyMonthly.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutGroupRecurrenceDailyMonthly,
            this.lcRecurringMonthly});
            this.layoutGroupMonthlyRecurrenceDailyMonthly.Location = new System.Drawing.Point(0, 75);
            this.layoutGroupMonthlyRecurrenceDailyMonthly.Name = "layoutGroupMonthlyRecurrenceDailyMonthly";
            this.layoutGroupMonthlyRecurrenceDailyMonthly.Size = new System.Drawing.Size(420, 51);
            // 
            // layoutGroupRecurrenceDailyMonthly
            // 
            resources.ApplyResources(this.layoutGroupRecurrenceDailyMonthly, "layoutGroupRecurrenceDailyMonthly");
            this.layoutGroupRecurrenceDailyMonthly.GroupBordersVisible = false;
            this.layoutGroupRecurrenceDailyMonthly.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcMonthlyDay,
            this.lcNumMonthlyDay,
            this.lcMonthlyDays,
            this.emptySpaceItem3,
            this.emptySpaceItem9,
            this.lcMonthlyOrdinal,
            this.lcMonthlyDayOrdinal});
            this.layoutGroupRecurrenceDailyMonthly.Location = new System.Drawing.Point(82, 0);
            this.layoutGroupRecurrenceDailyMonthly.Name = "layoutGroupRecurrenceDailyMonthly";
            this.layoutGroupRecurrenceDailyMonthly.Size = new System.Drawing.Size(338, 51);
            // 
            // lcMonthlyDay
            // 
            this.lcMonthlyDay.Control = this.rbMonthlyDay;
            this.lcMonthlyDay.FillControlToClientArea = false;
            this.lcMonthlyDay.Location = new System.Drawing.Point(0, 0);
            this.lcMonthlyDay.Name = "lcMonthlyDay";
            this.lcMonthlyDay.Size = new System.Drawing.Size(46, 24);
            this.lcMonthlyDay.TextSize = new System.Drawing.Size(0, 0);
            this.lcMonthlyDay.TextVisible = false;
            // 
            // lcNumMonthlyDay
            // 
            this.lcNumMonthlyDay.Control = this.numMonthlyDay;
            this.lcNumMonthlyDay.FillControlToClientArea = false;
            this.lcNumMonthlyDay.Location = new System.Drawing.Point(46, 0);
            this.lcNumMonthlyDay.Name = "lcNumMonthlyDay";
            this.lcNumMonthlyDay.Size = new System.Drawing.Size(79, 24);
            this.lcNumMonthlyDay.TextSize = new System.Drawing.Size(0, 0);
            this.lcNumMonthlyDay.TextVisible = false;
            // 
            // lcMonthlyDays
            // 
            this.lcMonthlyDays.Control = this.cmbMonthlyDays;
            this.lcMonthlyDays.FillControlToClientArea = false;
            this.lcMonthlyDays.Location = new System.Drawing.Point(175, 24);
            this.lcMonthlyDays.Name = "lcMonthlyDays";
            this.lcMonthlyDays.Size = new System.Drawing.Size(129, 27);
            this.lcMonthlyDays.TextSize = new System.Drawing.Size(0, 0);
            this.lcMonthlyDays.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(125, 0);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(179, 24);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem9
            // 
            this.emptySpaceItem9.AllowHotTrack = false;
            this.emptySpaceItem9.Location = new System.Drawing.Point(304, 0);
            this.emptySpaceItem9.Name = "emptySpaceItem9";
            this.emptySpaceItem9.Size = new System.Drawing.Size(34, 51);
            this.emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lcMonthlyOrdinal
            // 
            this.lcMonthlyOrdinal.Control = this.rbMonthlyOrdinal;
            this.lcMonthlyOrdinal.FillControlToClientArea = false;
            this.lcMonthlyOrdinal.Location = new System.Drawing.Point(0, 24);
            this.lcMonthlyOrdinal.Name = "lcMonthlyOrdinal";
            this.lcMonthlyOrdinal.Size = new System.Drawing.Size(46, 27);
            this.lcMonthlyOrdinal.TextSize = new System.Drawing.Size(0, 0);
            this.lcMonthlyOrdinal.TextVisible = false;
            // 
            // lcMonthlyDayOrdinal
            // 
            this.lcMonthlyDayOrdinal.Control = this.cmbMonthlyDayOrdinal;
            this.lcMonthlyDayOrdinal.FillControlToClientArea = false;
            this.lcMonthlyDayOrdinal.Location = new System.Drawing.Point(46, 24);
            this.lcMonthlyDayOrdinal.Name = "lcMonthlyDayOrdinal";
            this.lcMonthlyDayOrdinal.Size = new System.Drawing.Size(129, 27);
            this.lcMonthlyDayOrdinal.TextSize = new System.Drawing.Size(0, 0);
            this.lcMonthlyDayOrdinal.TextVisible = false;
            // 
            // lcRecurringMonthly
            // 
            this.lcRecurringMonthly.Control = this.rbRecurringMonthly;
            resources.ApplyResources(this.lcRecurringMonthly, "lcRecurringMonthly");
            this.lcRecurringMonthly.FillControlToClientArea = false;
            this.lcRecurringMonthly.Location = new System.Drawing.Point(0, 0);
            this.lcRecurringMonthly.Name = "lcRecurringMonthly";
            this.lcRecurringMonthly.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 2, 2, 2);
            this.lcRecurringMonthly.Size = new System.Drawing.Size(82, 51);
            this.lcRecurringMonthly.TextSize = new System.Drawing.Size(0, 0);
            this.lcRecurringMonthly.TextVisible = false;
            // 
            // layoutGroupRunSchedule
            // 
            resources.ApplyResources(this.layoutGroupRunSchedule, "layoutGroupRunSchedule");
            this.layoutGroupRunSchedule.GroupBordersVisible = false;
            this.layoutGroupRunSchedule.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcRunNow,
            this.lcRunOnce,
            this.lcRunOnceDay,
            this.lcRunOnceDayTime,
            this.lcRunHourly,
            this.lcRunHourly1,
            this.lcEveryHours,
            this.lcRunAtReboot,
            this.emptySpaceItem4,
            this.emptySpaceItem7});
            this.layoutGroupRunSchedule.Location = new System.Drawing.Point(0, 0);
            this.layoutGroupRunSchedule.Name = "layoutGroupRunSchedule";
            this.layoutGroupRunSchedule.Size = new System.Drawing.Size(420, 102);
            // 
            // lcRunNow
            // 
            this.lcRunNow.Control = this.rbRunNow;
            this.lcRunNow.FillControlToClientArea = false;
            this.lcRunNow.Location = new System.Drawing.Point(0, 0);
            this.lcRunNow.Name = "lcRunNow";
            this.lcRunNow.Size = new System.Drawing.Size(420, 24);
            this.lcRunNow.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunNow.TextVisible = false;
            // 
            // lcRunOnce
            // 
            this.lcRunOnce.Control = this.rbRunOnce;
            this.lcRunOnce.FillControlToClientArea = false;
            this.lcRunOnce.Location = new System.Drawing.Point(0, 48);
            this.lcRunOnce.Name = "lcRunOnce";
            this.lcRunOnce.Size = new System.Drawing.Size(62, 27);
            this.lcRunOnce.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunOnce.TextVisible = false;
            // 
            // lcRunOnceDay
            // 
            this.lcRunOnceDay.Control = this.dtpRunOnceDay;
            this.lcRunOnceDay.FillControlToClientArea = false;
            this.lcRunOnceDay.Location = new System.Drawing.Point(62, 48);
            this.lcRunOnceDay.Name = "lcRunOnceDay";
            this.lcRunOnceDay.Size = new System.Drawing.Size(135, 27);
            this.lcRunOnceDay.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunOnceDay.TextVisible = false;
            // 
            // lcRunOnceDayTime
            // 
            this.lcRunOnceDayTime.Control = this.dtpRunOnceDayTime;
            this.lcRunOnceDayTime.FillControlToClientArea = false;
            this.lcRunOnceDayTime.Location = new System.Drawing.Point(197, 48);
            this.lcRunOnceDayTime.Name = "lcRunOnceDayTime";
            this.lcRunOnceDayTime.Size = new System.Drawing.Size(129, 27);
            this.lcRunOnceDayTime.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunOnceDayTime.TextVisible = false;
            // 
            // lcRunHourly
            // 
            this.lcRunHourly.Control = this.rbRunHourly;
            this.lcRunHourly.FillControlToClientArea = false;
            this.lcRunHourly.Location = new System.Drawing.Point(0, 75);
            this.lcRunHourly.Name = "lcRunHourly";
            this.lcRunHourly.Size = new System.Drawing.Size(69, 27);
            this.lcRunHourly.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunHourly.TextVisible = false;
            // 
            // lcRunHourly1
            // 
            this.lcRunHourly1.Control = this.dtpRunHourly;
            this.lcRunHourly1.FillControlToClientArea = false;
            this.lcRunHourly1.Location = new System.Drawing.Point(69, 75);
            this.lcRunHourly1.Name = "lcRunHourly1";
            this.lcRunHourly1.Size = new System.Drawing.Size(129, 27);
            this.lcRunHourly1.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunHourly1.TextVisible = false;
            // 
            // lcEveryHours
            // 
            this.lcEveryHours.Control = this.cmbEveryHours;
            this.lcEveryHours.FillControlToClientArea = false;
            this.lcEveryHours.Location = new System.Drawing.Point(198, 75);
            this.lcEveryHours.Name = "lcEveryHours";
            this.lcEveryHours.Size = new System.Drawing.Size(177, 27);
            resources.ApplyResources(this.lcEveryHours, "lcEveryHours");
            this.lcEveryHours.TextSize = new System.Drawing.Size(95, 13);
            // 
            // lcRunAtReboot
            // 
            this.lcRunAtReboot.Control = this.rbRunAtReboot;
            this.lcRunAtReboot.FillControlToClientArea = false;
            this.lcRunAtReboot.Location = new System.Drawing.Point(0, 24);
            this.lcRunAtReboot.Name = "lcRunAtReboot";
            this.lcRunAtReboot.Size = new System.Drawing.Size(420, 24);
            this.lcRunAtReboot.TextSize = new System.Drawing.Size(0, 0);
            this.lcRunAtReboot.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem4, "emptySpaceItem4");
            this.emptySpaceItem4.Location = new System.Drawing.Point(375, 75);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(45, 27);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new System.Drawing.Point(326, 48);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new System.Drawing.Size(94, 27);
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // stLayoutControlGroup2
            // 
            resources.ApplyResources(this.stLayoutControlGroup2, "stLayoutControlGroup2");
            this.stLayoutControlGroup2.Location = new System.Drawing.Point(0, 164);
            this.stLayoutControlGroup2.Name = "stLayoutControlGroup2";
            this.stLayoutControlGroup2.Size = new System.Drawing.Size(474, 306);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 241);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(497, 212);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 70);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(489, 168);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // stLayoutControlGroup3
            // 
            resources.ApplyResources(this.stLayoutControlGroup3, "stLayoutControlGroup3");
            this.stLayoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem2});
            this.stLayoutControlGroup3.Location = new System.Drawing.Point(0, 48);
            this.stLayoutControlGroup3.Name = "stLayoutControlGroup3";
            this.stLayoutControlGroup3.Size = new System.Drawing.Size(497, 193);
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new System.Drawing.Point(70, 93);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(103, 24);
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // stLayoutControlGroup1
            // 
            resources.ApplyResources(this.stLayoutControlGroup1, "stLayoutControlGroup1");
            this.stLayoutControlGroup1.Location = new System.Drawing.Point(181, 24);
            this.stLayoutControlGroup1.Name = "stLayoutControlGroup1";
            this.stLayoutControlGroup1.Size = new System.Drawing.Size(300, 88);
            // 
            // SchedulePicker
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lcSchedulePicker);
            resources.ApplyResources(this, "$this");
            this.Name = "SchedulePicker";
            ((System.ComponentModel.ISupportInitialize)(this.lcSchedulePicker)).EndInit();
            this.lcSchedulePicker.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkSunday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSaturday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFriday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkThursday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWednesday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTuesday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMonday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunRecurringTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunHourly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunOnceDayTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMonthlyDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMonthlyDayOrdinal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbMonthlyOrdinal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthlyDay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbMonthlyDay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRecurringDaily.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRecurringMonthly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunRecurring.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEveryHours.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunHourly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunOnceDay.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRunOnceDay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunOnce.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunAtReboot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRunNow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupSchedulePicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRecurring)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunRecurring)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunRecurringTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupDailyDaysOfWeek)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupDaysOfWeek)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcTuesday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcWednesday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcThursday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcFriday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSaturday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcSunday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRecurringDaily)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMonthlyRecurrenceDailyMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRecurrenceDailyMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcNumMonthlyDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyOrdinal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMonthlyDayOrdinal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRecurringMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupRunSchedule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunNow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunOnce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunOnceDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunOnceDayTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunHourly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunHourly1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcEveryHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcRunAtReboot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stLayoutControlGroup1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private SYVIRIO.UserControls.STControls.STLayoutControl lcSchedulePicker;
        private SYVIRIO.UserControls.STControls.STRadioButton rbRunAtReboot;
        private SYVIRIO.UserControls.STControls.STRadioButton rbRunNow;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupSchedulePicker;
        private DevExpress.XtraLayout.LayoutControlItem lcRunNow;
        private DevExpress.XtraLayout.LayoutControlItem lcRunAtReboot;
        private SYVIRIO.UserControls.STControls.STDateTimePicker dtpRunOnceDay;
        private SYVIRIO.UserControls.STControls.STRadioButton rbRunOnce;
        private DevExpress.XtraLayout.LayoutControlItem lcRunOnce;
        private DevExpress.XtraLayout.LayoutControlItem lcRunOnceDay;
        private SYVIRIO.UserControls.STControls.STRadioButton rbRunHourly;
        private DevExpress.XtraLayout.LayoutControlItem lcRunHourly;
        private SYVIRIO.UserControls.STControls.STComboBox cmbEveryHours;
        private DevExpress.XtraLayout.LayoutControlItem lcEveryHours;
        private SYVIRIO.UserControls.STControls.STRadioButton rbRunRecurring;
        private SYVIRIO.UserControls.STControls.STRadioButton rbRecurringDaily;
        private SYVIRIO.UserControls.STControls.STRadioButton rbRecurringMonthly;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup stLayoutControlGroup2;
        private SYVIRIO.UserControls.STControls.STRadioButton rbMonthlyDay;
        private SYVIRIO.UserControls.STControls.STNumericUpDown numMonthlyDay;
        private SYVIRIO.UserControls.STControls.STComboBox cmbMonthlyDayOrdinal;
        private SYVIRIO.UserControls.STControls.STRadioButton rbMonthlyOrdinal;
        private SYVIRIO.UserControls.STControls.STComboBox cmbMonthlyDays;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup stLayoutControlGroup3;
        private DevExpress.XtraLayout.LayoutControlItem lcRunRecurring;
        private DevExpress.XtraLayout.LayoutControlItem lcRecurringMonthly;
        private DevExpress.XtraLayout.LayoutControlItem lcMonthlyDay;
        private DevExpress.XtraLayout.LayoutControlItem lcNumMonthlyDay;
        private DevExpress.XtraLayout.LayoutControlItem lcMonthlyOrdinal;
        private DevExpress.XtraLayout.LayoutControlItem lcMonthlyDayOrdinal;
        private DevExpress.XtraLayout.LayoutControlItem lcMonthlyDays;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupRecurring;
        private SYVIRIO.UserControls.STControls.STTimeEdit dtpRunOnceDayTime;
        private DevExpress.XtraLayout.LayoutControlItem lcRunOnceDayTime;
        private SYVIRIO.UserControls.STControls.STTimeEdit dtpRunHourly;
        private DevExpress.XtraLayout.LayoutControlItem lcRunHourly1;
        private SYVIRIO.UserControls.STControls.STTimeEdit dtpRunRecurringTime;
        private DevExpress.XtraLayout.LayoutControlItem lcRunRecurringTime;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupRunSchedule;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupRecurrenceDailyMonthly;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup stLayoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem lcRecurringDaily;
        private SYVIRIO.UserControls.STControls.STCheckBox chkMonday;
        private DevExpress.XtraLayout.LayoutControlItem lcMonday;
        private SYVIRIO.UserControls.STControls.STCheckBox chkWednesday;
        private SYVIRIO.UserControls.STControls.STCheckBox chkTuesday;
        private DevExpress.XtraLayout.LayoutControlItem lcTuesday;
        private DevExpress.XtraLayout.LayoutControlItem lcWednesday;
        private SYVIRIO.UserControls.STControls.STCheckBox chkThursday;
        private DevExpress.XtraLayout.LayoutControlItem lcThursday;
        private SYVIRIO.UserControls.STControls.STCheckBox chkSunday;
        private SYVIRIO.UserControls.STControls.STCheckBox chkSaturday;
        private SYVIRIO.UserControls.STControls.STCheckBox chkFriday;
        private DevExpress.XtraLayout.LayoutControlItem lcFriday;
        private DevExpress.XtraLayout.LayoutControlItem lcSaturday;
        private DevExpress.XtraLayout.LayoutControlItem lcSunday;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupDaysOfWeek;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupDailyDaysOfWeek;
        private SYVIRIO.UserControls.STControls.STLayoutControlGroup layoutGroupMonthlyRecurrenceDailyMonthly;
    }
}
