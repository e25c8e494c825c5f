/*
 * Presets a DevExpress check editor: transparent background, no border on the control or its
 * properties, automatic height and width, the check-button accessibility role, and
 * CausesValidation turned off.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace SYVIRIO.UserControls.STControls {
    [ToolboxItem(true)]
    public sealed class STCheckBox : CheckEdit {
        public STCheckBox() {
            AutoSizeInLayoutControl = true;
            base.AccessibleRole = AccessibleRole.CheckButton;
            base.BackColor = Color.Transparent;
            BorderStyle = BorderStyles.NoBorder;
            base.CausesValidation = false;
            base.Properties.BorderStyle = BorderStyles.NoBorder;
            base.Properties.AutoHeight = base.Properties.AutoWidth = true;
        }
    }
}
