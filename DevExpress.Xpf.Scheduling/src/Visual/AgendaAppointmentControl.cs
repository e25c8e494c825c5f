/*
 * An appointment control for agenda layouts that exposes nullable public settings for all-day
 * text, label display and resource display, and pairs each one with an internal Actual property.
 * Whenever a public value changes, its change callback calls UpdateActualProperty with that public
 * property and its Actual counterpart. The Actual properties have their own defaults (null text,
 * true for both flags), and child presenters read them: the interval presenter reads
 * ActualAllDayText. The control also accepts a style, a content template and a template selector
 * pushed from a view, and it binds to the view through AppointmentBindingHelper.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Internal;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
    public class AgendaAppointmentControl : AppointmentControlBase {
        public static readonly DependencyProperty AllDayTextProperty;
        public static readonly DependencyProperty ShowLabelProperty;
        public static readonly DependencyProperty ShowResourceProperty;
        /// <summary>
        /// The three internal Actual properties are registered last in the static constructor, with
        /// defaults of null, true and true.
        /// </summary>
        [IgnoreDependencyPropertiesConsistencyChecker]
        internal static readonly DependencyProperty ActualAllDayTextProperty;
        [IgnoreDependencyPropertiesConsistencyChecker]
        internal static readonly DependencyProperty ActualShowLabelProperty;
        [IgnoreDependencyPropertiesConsistencyChecker]
        internal static readonly DependencyProperty ActualShowResourceProperty;

        public string AllDayText {
            get { return (string)GetValue(AllDayTextProperty); }
            set { SetValue(AllDayTextProperty, value); }
        }
        public bool? ShowLabel {
            get { return (bool?)GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }
        public bool? ShowResource {
            get { return (bool?)GetValue(ShowResourceProperty); }
            set { SetValue(ShowResourceProperty, value); }
        }

        internal string ActualAllDayText {
            get { return (string)GetValue(ActualAllDayTextProperty); }
            set { SetValue(ActualAllDayTextProperty, value); }
        }
        internal bool ActualShowLabel {
            get { return (bool)GetValue(ActualShowLabelProperty); }
            set { SetValue(ActualShowLabelProperty, value); }
        }
        internal bool ActualShowResource {
            get { return (bool)GetValue(ActualShowResourceProperty); }
            set { SetValue(ActualShowResourceProperty, value); }
        }

        /// <summary>
        /// The callbacks on the public properties refer to Actual property fields that are assigned
        /// later in this chain. This works because a callback runs only when a value changes, and
        /// by then the static constructor has finished and every field is set.
        /// </summary>
        static AgendaAppointmentControl() {
            DependencyPropertyRegistrator<AgendaAppointmentControl>.New()
                .OverrideDefaultStyleKey()
                .Register(d => d.AllDayText, out AllDayTextProperty, null,
                    x => { x.UpdateActualProperty(AllDayTextProperty, ActualAllDayTextProperty); })
                .Register(d => d.ShowLabel, out ShowLabelProperty, default(bool?), x => { x.UpdateActualProperty(ShowLabelProperty, ActualShowLabelProperty); })
                .Register(d => d.ShowResource, out ShowResourceProperty, default(bool?), x => { x.UpdateActualProperty(ShowResourceProperty, ActualShowResourceProperty); })
                .Register(d => d.ActualAllDayText, out ActualAllDayTextProperty, null)
                .Register(d => d.ActualShowLabel, out ActualShowLabelProperty, true)
                .Register(d => d.ActualShowResource, out ActualShowResourceProperty, true);
        }

        /// <summary>
        /// These fields hold the last value each view setter received, so SetPropertyFromView can
        /// tell whether the view has ever supplied a non-null value.
        /// </summary>
        Style styleFromView;
        DataTemplate contentTemplateFromView;
        DataTemplateSelector contentTemplateSelectorFromView;
        internal void SetStyleFromView(Style style) {
            SetPropertyFromView(ref styleFromView, style, x => Style = x);
        }
        internal void SetContentTemplateFromView(DataTemplate contentTemplate) {
            SetPropertyFromView(ref contentTemplateFromView, contentTemplate, x => ContentTemplate = x);
        }
        internal void SetContentTemplateSelectorFromView(DataTemplateSelector contentTemplateSelector) {
            SetPropertyFromView(ref contentTemplateSelectorFromView, contentTemplateSelector, x => ContentTemplateSelector = x);
        }
        /// <summary>
        /// The value is applied only when either the stored view value or the new one is non-null,
        /// so a Style or template set elsewhere is left alone while the view keeps passing null.
        /// For example, the calls null, S, null set nothing, then Style = S, then Style = null. The
        /// new value is stored in every case.
        /// </summary>
        void SetPropertyFromView<T>(ref T localStorage, T value, Action<T> setActualProperty) {
            if ((localStorage != null) || (value != null)) {
                setActualProperty(value);
            }
            localStorage = value;
        }
        /// <summary>
        /// View bindings for this control type are delegated entirely to AppointmentBindingHelper.
        /// </summary>
        protected override void BindToView(object view, DevExpress.Mvvm.Native.IDataBinder<AppointmentControlBase> binder) {
            AppointmentBindingHelper.Bind_AgendaAppointmentControl(view, binder);
        }
    }
}
