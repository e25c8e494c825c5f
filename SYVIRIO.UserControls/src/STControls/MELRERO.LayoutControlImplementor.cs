/*
 * Layout implementor whose CreateLayoutGroup ignores the parent and returns a new
 * STLayoutControlGroup on every call.
 */
using DevExpress.XtraLayout;

namespace SYVIRIO.UserControls.STControls;

public sealed class STLayoutControlImplementor : LayoutControlImplementor
{
    public STLayoutControlImplementor(ILayoutControlOwner owner)
            : base(owner)
    {
    }

    public override LayoutGroup CreateLayoutGroup(LayoutGroup parent) => new STLayoutControlGroup();
}
