/*
 * Declares a control that holds, as dependency properties, the view, its visual data, the styles
 * for appointment containers and drag containers, and two item border thicknesses. It has no
 * behavior of its own; its values arrive only by setting or binding these properties.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class OneMonthWeekContainerPanel : Control {
        public static readonly DependencyProperty ViewProperty;
        public static readonly DependencyProperty VisualDataProperty;
        public static readonly DependencyProperty AppointmentsContainerStyleProperty;
        public static readonly DependencyProperty DragAppointmentsContainerStyleProperty;
        /// <summary>
        /// Default 1.0, as is ItemHorizontalBorderThickness.
        /// </summary>
        public static readonly DependencyProperty ItemVerticalBorderThicknessProperty;
        public static readonly DependencyProperty ItemHorizontalBorderThicknessProperty;
        static OneMonthWeekContainerPanel() {
            // Focusable is overridden to false so the panel itself never takes keyboard focus;
            // OverrideDefaultStyleKey makes the default style lookup use this type.
            DependencyPropertyRegistrator<OneMonthWeekContainerPanel>.New().OverrideDefaultStyleKey().OverrideMetadata(FocusableProperty, false).Register(x => x.View, out ViewProperty, null).Register(x => x.VisualData, out VisualDataProperty, null).Register(x => x.AppointmentsContainerStyle, out AppointmentsContainerStyleProperty, null).Register(x => x.DragAppointmentsContainerStyle, out DragAppointmentsContainerStyleProperty, null).Register(x => x.ItemVerticalBorderThickness, out ItemVerticalBorderThicknessProperty, 1.0d).Register(x => x.ItemHorizontalBorderThickness, out ItemHorizontalBorderThicknessProperty, 1.0d);
        }
        /// <summary>
        /// Plain wrappers over the registered properties; none has a change callback, so setting
        /// one only stores the value.
        /// </summary>
        public OneMonthView View { get { return (OneMonthView)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
        public OneMonthViewVisualDataBase VisualData { get { return (OneMonthViewVisualDataBase)GetValue(VisualDataProperty); } set { SetValue(VisualDataProperty, value); } }
        public Style AppointmentsContainerStyle { get { return (Style)GetValue(AppointmentsContainerStyleProperty); } set { SetValue(AppointmentsContainerStyleProperty, value); } }
        public Style DragAppointmentsContainerStyle { get { return (Style)GetValue(DragAppointmentsContainerStyleProperty); } set { SetValue(DragAppointmentsContainerStyleProperty, value); } }
        public double ItemVerticalBorderThickness { get { return (double)GetValue(ItemVerticalBorderThicknessProperty); } set { SetValue(ItemVerticalBorderThicknessProperty, value); } }
        public double ItemHorizontalBorderThickness { get { return (double)GetValue(ItemHorizontalBorderThicknessProperty); } set { SetValue(ItemHorizontalBorderThicknessProperty, value); } }
    }
}
