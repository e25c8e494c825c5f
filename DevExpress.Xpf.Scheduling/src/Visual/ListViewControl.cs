/*
 * Defines the control that presents the list view. It holds a ListView and its ListViewVisualData
 * as dependency properties and passes both property identifiers to its base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class ListViewControl : ViewControlBase {
        public static readonly DependencyProperty ViewProperty;
        public static readonly DependencyProperty VisualDataProperty;
        public ListView View {
            get { return (ListView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }
        public ListViewVisualData VisualData {
            get { return (ListViewVisualData)GetValue(VisualDataProperty); }
            set { SetValue(VisualDataProperty, value); }
        }
        /// <summary>
        /// Registers View and VisualData with null defaults and overrides the default style key for
        /// this control type.
        /// </summary>
        static ListViewControl() {
            DependencyPropertyRegistrator<ListViewControl>.New()
                .OverrideDefaultStyleKey()
                .Register(x => x.View, out ViewProperty, (ListView)null)
                .Register(x => x.VisualData, out VisualDataProperty, (ListViewVisualData)null);
        }

        public ListViewControl() : base(ViewProperty, VisualDataProperty) {
        }
        protected override Size MeasureOverride(Size size) {
            // In the designer the available size is returned as the desired size and base
            // measurement is skipped, so no list content is measured there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return size;
            return base.MeasureOverride(size);
        }
    }
}
