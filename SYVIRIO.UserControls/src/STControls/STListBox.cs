/*
 * List box that turns on incremental search, so typing moves to matching items.
 */
using DevExpress.XtraEditors;

namespace SYVIRIO.UserControls.STControls
{
  [System.ComponentModel.ToolboxItem(true)]
  public sealed class STListBox : ListBoxControl
  {
    public STListBox() : base() { IncrementalSearch = true; }
  }
}
