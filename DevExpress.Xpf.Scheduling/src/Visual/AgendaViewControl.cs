/*
 * Defines the control that presents the agenda view. It holds the AgendaView, its
 * AgendaViewVisualData and a style for group rows as dependency properties, and passes the View
 * and VisualData property identifiers to its base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class AgendaViewControl : ViewControlBase {
        public static readonly DependencyProperty ViewProperty;
        public static readonly DependencyProperty VisualDataProperty;
        public static readonly DependencyProperty GroupRowStyleProperty;
        public AgendaView View {
            get { return (AgendaView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
        public AgendaViewVisualData VisualData {
            get { return (AgendaViewVisualData)GetValue(VisualDataProperty); }
            set { SetValue(VisualDataProperty, value); }
        }
        public Style GroupRowStyle {
            get { return (Style)GetValue(GroupRowStyleProperty); }
            set { SetValue(GroupRowStyleProperty, value); }
        }
        /// <summary>
        /// Registers the three properties, each with a null default, and overrides the default
        /// style key for this control type.
        /// </summary>
        static AgendaViewControl() {
            DependencyPropertyRegistrator<AgendaViewControl>.New()
                .OverrideDefaultStyleKey()
                .Register(x => x.View, out ViewProperty, (AgendaView)null)
                .Register(x => x.VisualData, out VisualDataProperty, (AgendaViewVisualData)null)
                .Register(x => x.GroupRowStyle, out GroupRowStyleProperty, (Style)null)
            ;
        }
        public AgendaViewControl() : base(ViewProperty, VisualDataProperty) {
        }
        protected override Size MeasureOverride(Size size) {
            // In the designer the available size is returned as the desired size and base
            // measurement is skipped, so no view content is measured there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return size;
            return base.MeasureOverride(size);
        }
    }
}
