/*
 * Integer spin editor that refuses an empty value and exposes its decimal settings as doubles.
 * Value change notifications are buffered with a 3000 ms delay instead of firing on every step.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace SYVIRIO.UserControls.STControls;

[ToolboxItem(true)]
public sealed class STNumericUpDown : SpinEdit
{
    public STNumericUpDown()
    {
        Properties.AllowNullInput = DefaultBoolean.False;
        Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
        Properties.EditValueChangedDelay = 3000;
        Properties.IsFloatValue = false;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double Increment
    {
        // Each setter casts double to decimal, which throws OverflowException for NaN or values
        // outside decimal's range.
        get => (double)Properties.Increment;
        set => Properties.Increment = (decimal)value;
    }

    /// <summary>
    /// Returns the same value as Increment; there is no separate large step.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double LargeChange => (double)Properties.Increment;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double Maximum
    {
        get => (double)Properties.MaxValue;
        set => Properties.MaxValue = (decimal)value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double Minimum
    {
        get => (double)Properties.MinValue;
        set => Properties.MinValue = (decimal)value;
    }

    public double Value
    {
        get => (double)base.Value;
        set => base.Value = (decimal)value;
    }

    /// <summary>
    /// Limits are whole numbers, matching IsFloatValue being false.
    /// </summary>
    public void SetLimits(int minimum, int maximum) => Properties.SetLimits(minimum, maximum);
}
