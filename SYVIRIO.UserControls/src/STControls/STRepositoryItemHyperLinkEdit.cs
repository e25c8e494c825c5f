/*
 * Repository item that exposes its protected RaiseOpenLink and SetOwnerEdit within the assembly,
 * so STLinkLabel can bind it and raise the open-link event directly.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace SYVIRIO.UserControls.STControls;

internal sealed class STRepositoryItemHyperLinkEdit : RepositoryItemHyperLinkEdit
{
    internal void RaiseOpenLinkInternal(OpenLinkEventArgs e) => RaiseOpenLink(e);
    internal void SetOwnerEditInternal(BaseEdit edit) => SetOwnerEdit(edit);
}
