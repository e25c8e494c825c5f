/*
 * Options object that STGridView uses for its view settings. It re-declares GroupDrawMode to keep
 * it out of layout serialization and to mark Standard, the value SetDefaultAppearance sets, as the
 * default.
 */
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;

namespace SYVIRIO.UserControls.STControls
{
  public sealed class STGridOptionsView : GridOptionsView
  {
    [XtraSerializableProperty(XtraSerializationVisibility.Hidden)]
    [DefaultValue(GroupDrawMode.Standard)]
    public new GroupDrawMode GroupDrawMode
    {
      get => base.GroupDrawMode;
      set => base.GroupDrawMode = value;
    }

    public STGridOptionsView() : base() { }
  }
}
