/*
 * Layout group that hides GroupStyle from the property grid, designer code generation and
 * DevExpress layout serialization. It also keeps CustomizationFormText and Text out of layout
 * serialization, while all three properties still read and write the base values.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraLayout;

namespace SYVIRIO.UserControls.STControls;

public sealed class STLayoutControlGroup : LayoutControlGroup
{
    /// <summary>
    /// Declared with new rather than override, so these attributes apply only when the group is
    /// used through this type.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
    public new GroupStyle GroupStyle
    {
        get => base.GroupStyle;
        set => base.GroupStyle = value;
    }

    [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
    public override string CustomizationFormText
    {
        get => base.CustomizationFormText;
        set => base.CustomizationFormText = value;
    }

    [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
    public override string? Text
    {
        get => base.Text;
        set => base.Text = value;
    }
}
