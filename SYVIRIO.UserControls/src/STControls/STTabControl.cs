/*
 * A DevExpress tab control whose constructor turns on the focus cue for tab headers.
 */
using DevExpress.Utils;
using DevExpress.XtraTab;
using System.ComponentModel;

namespace SYVIRIO.UserControls.STControls
{
	[ToolboxItem(true)]
	public sealed class STTabControl : XtraTabControl
	{
		public STTabControl()
		{
			ShowHeaderFocus = DefaultBoolean.True;
		}
	}
}
