/*
 * Layout control that turns off runtime customization and uses STLayoutControlImplementor, whose
 * groups are STLayoutControlGroup. It shows the split glyph whenever the ItemAdded sender is a
 * SplitterItem.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraLayout;

namespace SYVIRIO.UserControls.STControls;

public sealed class STLayoutControl : LayoutControl
{
    public STLayoutControl()
    {
        AllowCustomization = false;
        ItemAdded += LayoutControlItemAdded;
    }

    protected override LayoutControlImplementor CreateILayoutControlImplementorCore() => new STLayoutControlImplementor(this);

    protected override void Dispose(bool disposing)
    {
        // Unsubscribes before base disposal, matching the subscription in the constructor.
        ItemAdded -= LayoutControlItemAdded;
        base.Dispose(disposing);
    }

    private void LayoutControlItemAdded(object sender, EventArgs e)
    {
        if (sender is SplitterItem splitterItem)
        {
            splitterItem.ShowSplitGlyph = DefaultBoolean.True;
        }
    }
}
