/*
 * Supplies the border brush for each day cell by reducing colorIndex modulo 4, where each of the
 * four cases picks a light or dark cell and border brush from the provider. The associated
 * resource is looked up with the unreduced index. With AllowAlternateDecoration off, cases 1 and 0
 * fall back to the light-cell brushes used by cases 3 and 2.
 */
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Common;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class DayCellsDecorationPanel : CellsDecorationPanel {
        static DayCellsDecorationPanel() {
            DependencyPropertyRegistrator<DayCellsDecorationPanel>.New()
                .OverrideDefaultStyleKey();
        }

        protected override Brush GetBrushByIndex(IBrushProvider provider, int colorIndex) {
            if (provider == null)
                return null;
            ResourceItem r = Borders.GetAssociatedResource(colorIndex);
            // E.g. colorIndex 6 fetches the resource for 6, then becomes 2 and gets the light-cell
            // dark border brush.
            colorIndex = colorIndex % 4;
            switch (colorIndex) {
                case 3:
                    return provider.GetLightCellLightBorderBrush(r, this);
                case 2:
                    return provider.GetLightCellDarkBorderBrush(r, this);
                case 1:
                    return AllowAlternateDecoration ? provider.GetDarkCellLightBorderBrush(r, this) : provider.GetLightCellLightBorderBrush(r, this);
                case 0:
                default:
                    return AllowAlternateDecoration ? provider.GetDarkCellDarkBorderBrush(r, this) : provider.GetLightCellDarkBorderBrush(r, this);
            }
        }
    }
}
