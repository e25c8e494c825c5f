/*
 * Content presenter for one time region that picks its template from an explicit template or a
 * selector.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class TimeRegionContentPresenter : ContentPresenter {
        static TimeRegionContentPresenter() {
            DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<TimeRegionContentPresenter>.New()
                .OverrideDefaultStyleKey();
        }
        internal TimeRegionViewModel TimeRegion { get { return (TimeRegionViewModel)Content; } }

        /// <summary>
        /// An explicit template wins over the selector; returns false, leaving ContentTemplate
        /// untouched, when neither is given or the selector returns null.
        /// </summary>
        internal bool ChooseAndApplyTemplate(DataTemplate template, DataTemplateSelector selector) {
            if(template == null && selector == null)
                return false;
            DataTemplate resTemplate = template ?? selector?.SelectTemplate(Content, this);
            if(resTemplate != null)
                ContentTemplate = resTemplate;
            return resTemplate != null;
        }
    }
}
