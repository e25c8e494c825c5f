/*
 * Gives TimelineCellsDecorationPanel its own default style key; everything else comes from
 * CellsDecorationPanel.
 */
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class TimelineCellsDecorationPanel : CellsDecorationPanel {
        static TimelineCellsDecorationPanel() {
            DependencyPropertyRegistrator<TimelineCellsDecorationPanel>.New()
                .OverrideDefaultStyleKey();
        }
    }
}
