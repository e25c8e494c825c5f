/*
 * Stores a scheduler brush palette as WPF dependency properties on an abstract DependencyObject,
 * so values go through the property system and can be targets of data binding. There are 27 Brush
 * properties prefixed Default and 27 parallel IBrushTransform properties prefixed Resource, which
 * follow the same element, state and role names in the same order. A static constructor registers
 * all 54 in one fluent chain and writes each identifier into its static readonly field. Plain CLR
 * wrappers then read and write through GetValue and SetValue on those identifiers. Nothing is
 * preset: every property is registered with a null default. A nested BrushId enum names the same
 * 27 slots without a prefix, so derived classes can refer to a Default/Resource pair by one value.
 */
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Common {
    /// <summary>
    /// Abstract, and derived from DependencyObject, so it is never created directly. Its property
    /// values are tied to the thread that created the instance: GetValue and SetValue check
    /// dispatcher access, so reads and writes from another thread throw rather than race.
    /// </summary>
    public abstract class BrushProviderBase : DependencyObject {
        /// <summary>
        /// Static readonly fields can only be assigned in a static constructor or a field
        /// initializer, so registration lives here and the out arguments assign each field. Because
        /// this explicit static constructor exists, the runtime runs it before the first instance
        /// is made or any static field is read. The wrappers below therefore never see a null
        /// identifier.
        /// </summary>
        static BrushProviderBase() {
            // Register is called once per property. The lambda names the CLR wrapper the property
            // belongs to, the out parameter receives the registered DependencyProperty, and the
            // third argument is the default value. The cast on each null gives it a type, so the
            // generic property type can be inferred: Brush for the Default set and IBrushTransform
            // for the Resource set. Adding a property takes a Register call, a field and a
            // wrapper, all with matching names and types; leaving out the Register call leaves its
            // field null.
            var dependencyPropertyRegistrator = DependencyPropertyRegistrator<BrushProviderBase>.New()
                .Register(x => x.DefaultHeaderForeground, out DefaultHeaderForegroundProperty, (Brush)null)
                .Register(x => x.DefaultHeaderBackground, out DefaultHeaderBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultHeaderBorderBrush, out DefaultHeaderBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultHeaderTodayForeground, out DefaultHeaderTodayForegroundProperty, (Brush)null)
                .Register(x => x.DefaultHeaderTodayBackground, out DefaultHeaderTodayBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultHeaderTodayBorderBrush, out DefaultHeaderTodayBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonNormalForeground, out DefaultNavigationButtonNormalForegroundProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonNormalBackground, out DefaultNavigationButtonNormalBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonNormalBorderBrush, out DefaultNavigationButtonNormalBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonHoverForeground, out DefaultNavigationButtonHoverForegroundProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonHoverBackground, out DefaultNavigationButtonHoverBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonHoverBorderBrush, out DefaultNavigationButtonHoverBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonPressedForeground, out DefaultNavigationButtonPressedForegroundProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonPressedBackground, out DefaultNavigationButtonPressedBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonPressedBorderBrush, out DefaultNavigationButtonPressedBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonDisabledBackground, out DefaultNavigationButtonDisabledBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultNavigationButtonDisabledBorderBrush, out DefaultNavigationButtonDisabledBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultLightCellBackground, out DefaultLightCellBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultLightCellLightBorderBrush, out DefaultLightCellLightBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultLightCellDarkBorderBrush, out DefaultLightCellDarkBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultDarkCellBackground, out DefaultDarkCellBackgroundProperty, (Brush)null)
                .Register(x => x.DefaultDarkCellLightBorderBrush, out DefaultDarkCellLightBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultDarkCellDarkBorderBrush, out DefaultDarkCellDarkBorderBrushProperty, (Brush)null)
                .Register(x => x.DefaultLabelBrush, out DefaultLabelBrushProperty, (Brush)null)
                .Register(x => x.DefaultCellSelectionBrush, out DefaultCellSelectionBrushProperty, (Brush)null)
                .Register(x => x.DefaultCellTodayHighlightBrush, out DefaultCellTodayHighlightBrushProperty, (Brush)null)
                .Register(x => x.DefaultCellForegroundBrush, out DefaultCellForegroundBrushProperty, (Brush)null)
                .Register(x => x.ResourceHeaderForeground, out ResourceHeaderForegroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceHeaderBackground, out ResourceHeaderBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceHeaderBorderBrush, out ResourceHeaderBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceHeaderTodayForeground, out ResourceHeaderTodayForegroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceHeaderTodayBackground, out ResourceHeaderTodayBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceHeaderTodayBorderBrush, out ResourceHeaderTodayBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonNormalForeground, out ResourceNavigationButtonNormalForegroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonNormalBackground, out ResourceNavigationButtonNormalBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonNormalBorderBrush, out ResourceNavigationButtonNormalBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonHoverForeground, out ResourceNavigationButtonHoverForegroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonHoverBackground, out ResourceNavigationButtonHoverBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonHoverBorderBrush, out ResourceNavigationButtonHoverBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonPressedForeground, out ResourceNavigationButtonPressedForegroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonPressedBackground, out ResourceNavigationButtonPressedBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonPressedBorderBrush, out ResourceNavigationButtonPressedBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonDisabledBackground, out ResourceNavigationButtonDisabledBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceNavigationButtonDisabledBorderBrush, out ResourceNavigationButtonDisabledBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceLightCellBackground, out ResourceLightCellBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceLightCellLightBorderBrush, out ResourceLightCellLightBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceLightCellDarkBorderBrush, out ResourceLightCellDarkBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceDarkCellBackground, out ResourceDarkCellBackgroundProperty, (IBrushTransform)null)
                .Register(x => x.ResourceDarkCellLightBorderBrush, out ResourceDarkCellLightBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceDarkCellDarkBorderBrush, out ResourceDarkCellDarkBorderBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceLabelBrush, out ResourceLabelBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceCellSelectionBrush, out ResourceCellSelectionBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceCellTodayHighlightBrush, out ResourceCellTodayHighlightBrushProperty, (IBrushTransform)null)
                .Register(x => x.ResourceCellForegroundBrush, out ResourceCellForegroundBrushProperty, (IBrushTransform)null);
        }
        /// <summary>
        /// Identifiers for the 27 Brush-typed properties. The names follow Default + element +
        /// optional state + role, for example Header + Today + Background. Being public, they can
        /// be passed to ClearValue or used as binding targets, and the wrappers below use them for
        /// GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty DefaultHeaderForegroundProperty;
        public static readonly DependencyProperty DefaultHeaderBackgroundProperty;
        public static readonly DependencyProperty DefaultHeaderBorderBrushProperty;
        /// <summary>
        /// The Today variants repeat the three header roles: foreground, background and border.
        /// This class holds both sets but never chooses between the plain and the Today header
        /// brushes.
        /// </summary>
        public static readonly DependencyProperty DefaultHeaderTodayForegroundProperty;
        public static readonly DependencyProperty DefaultHeaderTodayBackgroundProperty;
        public static readonly DependencyProperty DefaultHeaderTodayBorderBrushProperty;
        /// <summary>
        /// Navigation button brushes come in four states. Normal, Hover and Pressed each have a
        /// foreground, a background and a border brush.
        /// </summary>
        public static readonly DependencyProperty DefaultNavigationButtonNormalForegroundProperty;
        public static readonly DependencyProperty DefaultNavigationButtonNormalBackgroundProperty;
        public static readonly DependencyProperty DefaultNavigationButtonNormalBorderBrushProperty;
        public static readonly DependencyProperty DefaultNavigationButtonHoverForegroundProperty;
        public static readonly DependencyProperty DefaultNavigationButtonHoverBackgroundProperty;
        public static readonly DependencyProperty DefaultNavigationButtonHoverBorderBrushProperty;
        public static readonly DependencyProperty DefaultNavigationButtonPressedForegroundProperty;
        public static readonly DependencyProperty DefaultNavigationButtonPressedBackgroundProperty;
        public static readonly DependencyProperty DefaultNavigationButtonPressedBorderBrushProperty;
        /// <summary>
        /// The Disabled state has only a background and a border brush, so it has no foreground
        /// property to read or set.
        /// </summary>
        public static readonly DependencyProperty DefaultNavigationButtonDisabledBackgroundProperty;
        public static readonly DependencyProperty DefaultNavigationButtonDisabledBorderBrushProperty;
        /// <summary>
        /// Light and dark cells each carry a background and two border brushes, one named Light and
        /// one named Dark, which gives six cell brushes.
        /// </summary>
        public static readonly DependencyProperty DefaultLightCellBackgroundProperty;
        public static readonly DependencyProperty DefaultLightCellLightBorderBrushProperty;
        public static readonly DependencyProperty DefaultLightCellDarkBorderBrushProperty;
        public static readonly DependencyProperty DefaultDarkCellBackgroundProperty;
        public static readonly DependencyProperty DefaultDarkCellLightBorderBrushProperty;
        public static readonly DependencyProperty DefaultDarkCellDarkBorderBrushProperty;
        /// <summary>
        /// Label, selection, today-highlight and cell-foreground brushes close the Default set. In
        /// this declaration order the label brush comes before the three Cell brushes, which is not
        /// the order of the BrushId enum below.
        /// </summary>
        public static readonly DependencyProperty DefaultLabelBrushProperty;
        public static readonly DependencyProperty DefaultCellSelectionBrushProperty;
        public static readonly DependencyProperty DefaultCellTodayHighlightBrushProperty;
        public static readonly DependencyProperty DefaultCellForegroundBrushProperty;
        /// <summary>
        /// Identifiers for the 27 IBrushTransform-typed properties. Each Resource name pairs with a
        /// Default name once the prefix is dropped, for example ResourceHeaderForeground with
        /// DefaultHeaderForeground, and both lists are declared in the same order.
        /// </summary>
        public static readonly DependencyProperty ResourceHeaderForegroundProperty;
        public static readonly DependencyProperty ResourceHeaderBackgroundProperty;
        public static readonly DependencyProperty ResourceHeaderBorderBrushProperty;
        public static readonly DependencyProperty ResourceHeaderTodayForegroundProperty;
        public static readonly DependencyProperty ResourceHeaderTodayBackgroundProperty;
        public static readonly DependencyProperty ResourceHeaderTodayBorderBrushProperty;
        /// <summary>
        /// The navigation button entries mirror the Default set: three roles each for Normal, Hover
        /// and Pressed.
        /// </summary>
        public static readonly DependencyProperty ResourceNavigationButtonNormalForegroundProperty;
        public static readonly DependencyProperty ResourceNavigationButtonNormalBackgroundProperty;
        public static readonly DependencyProperty ResourceNavigationButtonNormalBorderBrushProperty;
        public static readonly DependencyProperty ResourceNavigationButtonHoverForegroundProperty;
        public static readonly DependencyProperty ResourceNavigationButtonHoverBackgroundProperty;
        public static readonly DependencyProperty ResourceNavigationButtonHoverBorderBrushProperty;
        public static readonly DependencyProperty ResourceNavigationButtonPressedForegroundProperty;
        public static readonly DependencyProperty ResourceNavigationButtonPressedBackgroundProperty;
        public static readonly DependencyProperty ResourceNavigationButtonPressedBorderBrushProperty;
        /// <summary>
        /// As in the Default set, Disabled has only background and border entries.
        /// </summary>
        public static readonly DependencyProperty ResourceNavigationButtonDisabledBackgroundProperty;
        public static readonly DependencyProperty ResourceNavigationButtonDisabledBorderBrushProperty;
        /// <summary>
        /// Six cell entries, matching the light and dark cell brushes of the Default set.
        /// </summary>
        public static readonly DependencyProperty ResourceLightCellBackgroundProperty;
        public static readonly DependencyProperty ResourceLightCellLightBorderBrushProperty;
        public static readonly DependencyProperty ResourceLightCellDarkBorderBrushProperty;
        public static readonly DependencyProperty ResourceDarkCellBackgroundProperty;
        public static readonly DependencyProperty ResourceDarkCellLightBorderBrushProperty;
        public static readonly DependencyProperty ResourceDarkCellDarkBorderBrushProperty;
        /// <summary>
        /// Label comes before the Cell entries here as well, keeping this list aligned one to one
        /// with the Default list.
        /// </summary>
        public static readonly DependencyProperty ResourceLabelBrushProperty;
        public static readonly DependencyProperty ResourceCellSelectionBrushProperty;
        public static readonly DependencyProperty ResourceCellTodayHighlightBrushProperty;
        public static readonly DependencyProperty ResourceCellForegroundBrushProperty;
        /// <summary>
        /// The getter casts the stored object back to Brush. Each of these properties was
        /// registered with the Brush type, so the property system only holds a Brush or null, and
        /// the cast cannot fail. An unset property returns the registered default, null, so callers
        /// must handle a missing brush. SetValue stores a local value, and setting null stores null
        /// rather than removing it; ClearValue with the matching field is the way back to the
        /// default.
        /// </summary>
        public Brush DefaultHeaderForeground { get { return (Brush)GetValue(DefaultHeaderForegroundProperty); } set { SetValue(DefaultHeaderForegroundProperty, value); } }
        public Brush DefaultHeaderBackground { get { return (Brush)GetValue(DefaultHeaderBackgroundProperty); } set { SetValue(DefaultHeaderBackgroundProperty, value); } }
        public Brush DefaultHeaderBorderBrush { get { return (Brush)GetValue(DefaultHeaderBorderBrushProperty); } set { SetValue(DefaultHeaderBorderBrushProperty, value); } }
        public Brush DefaultHeaderTodayForeground { get { return (Brush)GetValue(DefaultHeaderTodayForegroundProperty); } set { SetValue(DefaultHeaderTodayForegroundProperty, value); } }
        public Brush DefaultHeaderTodayBackground { get { return (Brush)GetValue(DefaultHeaderTodayBackgroundProperty); } set { SetValue(DefaultHeaderTodayBackgroundProperty, value); } }
        public Brush DefaultHeaderTodayBorderBrush { get { return (Brush)GetValue(DefaultHeaderTodayBorderBrushProperty); } set { SetValue(DefaultHeaderTodayBorderBrushProperty, value); } }
        /// <summary>
        /// Wrappers for the Normal, Hover and Pressed navigation button states, three per state,
        /// matching the field layout above.
        /// </summary>
        public Brush DefaultNavigationButtonNormalForeground { get { return (Brush)GetValue(DefaultNavigationButtonNormalForegroundProperty); } set { SetValue(DefaultNavigationButtonNormalForegroundProperty, value); } }
        public Brush DefaultNavigationButtonNormalBackground { get { return (Brush)GetValue(DefaultNavigationButtonNormalBackgroundProperty); } set { SetValue(DefaultNavigationButtonNormalBackgroundProperty, value); } }
        public Brush DefaultNavigationButtonNormalBorderBrush { get { return (Brush)GetValue(DefaultNavigationButtonNormalBorderBrushProperty); } set { SetValue(DefaultNavigationButtonNormalBorderBrushProperty, value); } }
        public Brush DefaultNavigationButtonHoverForeground { get { return (Brush)GetValue(DefaultNavigationButtonHoverForegroundProperty); } set { SetValue(DefaultNavigationButtonHoverForegroundProperty, value); } }
        public Brush DefaultNavigationButtonHoverBackground { get { return (Brush)GetValue(DefaultNavigationButtonHoverBackgroundProperty); } set { SetValue(DefaultNavigationButtonHoverBackgroundProperty, value); } }
        public Brush DefaultNavigationButtonHoverBorderBrush { get { return (Brush)GetValue(DefaultNavigationButtonHoverBorderBrushProperty); } set { SetValue(DefaultNavigationButtonHoverBorderBrushProperty, value); } }
        public Brush DefaultNavigationButtonPressedForeground { get { return (Brush)GetValue(DefaultNavigationButtonPressedForegroundProperty); } set { SetValue(DefaultNavigationButtonPressedForegroundProperty, value); } }
        public Brush DefaultNavigationButtonPressedBackground { get { return (Brush)GetValue(DefaultNavigationButtonPressedBackgroundProperty); } set { SetValue(DefaultNavigationButtonPressedBackgroundProperty, value); } }
        public Brush DefaultNavigationButtonPressedBorderBrush { get { return (Brush)GetValue(DefaultNavigationButtonPressedBorderBrushProperty); } set { SetValue(DefaultNavigationButtonPressedBorderBrushProperty, value); } }
        /// <summary>
        /// The two Disabled wrappers; there is no Disabled foreground wrapper.
        /// </summary>
        public Brush DefaultNavigationButtonDisabledBackground { get { return (Brush)GetValue(DefaultNavigationButtonDisabledBackgroundProperty); } set { SetValue(DefaultNavigationButtonDisabledBackgroundProperty, value); } }
        public Brush DefaultNavigationButtonDisabledBorderBrush { get { return (Brush)GetValue(DefaultNavigationButtonDisabledBorderBrushProperty); } set { SetValue(DefaultNavigationButtonDisabledBorderBrushProperty, value); } }
        /// <summary>
        /// Cell wrappers, in the same light-then-dark order as their registrations.
        /// </summary>
        public Brush DefaultLightCellBackground { get { return (Brush)GetValue(DefaultLightCellBackgroundProperty); } set { SetValue(DefaultLightCellBackgroundProperty, value); } }
        public Brush DefaultLightCellLightBorderBrush { get { return (Brush)GetValue(DefaultLightCellLightBorderBrushProperty); } set { SetValue(DefaultLightCellLightBorderBrushProperty, value); } }
        public Brush DefaultLightCellDarkBorderBrush { get { return (Brush)GetValue(DefaultLightCellDarkBorderBrushProperty); } set { SetValue(DefaultLightCellDarkBorderBrushProperty, value); } }
        public Brush DefaultDarkCellBackground { get { return (Brush)GetValue(DefaultDarkCellBackgroundProperty); } set { SetValue(DefaultDarkCellBackgroundProperty, value); } }
        public Brush DefaultDarkCellLightBorderBrush { get { return (Brush)GetValue(DefaultDarkCellLightBorderBrushProperty); } set { SetValue(DefaultDarkCellLightBorderBrushProperty, value); } }
        public Brush DefaultDarkCellDarkBorderBrush { get { return (Brush)GetValue(DefaultDarkCellDarkBorderBrushProperty); } set { SetValue(DefaultDarkCellDarkBorderBrushProperty, value); } }
        /// <summary>
        /// The label wrapper comes before the three cell-level brushes here too, matching field and
        /// registration order.
        /// </summary>
        public Brush DefaultLabelBrush { get { return (Brush)GetValue(DefaultLabelBrushProperty); } set { SetValue(DefaultLabelBrushProperty, value); } }
        public Brush DefaultCellSelectionBrush { get { return (Brush)GetValue(DefaultCellSelectionBrushProperty); } set { SetValue(DefaultCellSelectionBrushProperty, value); } }
        public Brush DefaultCellTodayHighlightBrush { get { return (Brush)GetValue(DefaultCellTodayHighlightBrushProperty); } set { SetValue(DefaultCellTodayHighlightBrushProperty, value); } }
        public Brush DefaultCellForegroundBrush { get { return (Brush)GetValue(DefaultCellForegroundBrushProperty); } set { SetValue(DefaultCellForegroundBrushProperty, value); } }
        /// <summary>
        /// The Resource wrappers work the same way as the Brush ones, but cast to IBrushTransform.
        /// Since these were registered with that type and a null default, reading an unset one
        /// gives null.
        /// </summary>
        public IBrushTransform ResourceHeaderForeground { get { return (IBrushTransform)GetValue(ResourceHeaderForegroundProperty); } set { SetValue(ResourceHeaderForegroundProperty, value); } }
        public IBrushTransform ResourceHeaderBackground { get { return (IBrushTransform)GetValue(ResourceHeaderBackgroundProperty); } set { SetValue(ResourceHeaderBackgroundProperty, value); } }
        public IBrushTransform ResourceHeaderBorderBrush { get { return (IBrushTransform)GetValue(ResourceHeaderBorderBrushProperty); } set { SetValue(ResourceHeaderBorderBrushProperty, value); } }
        public IBrushTransform ResourceHeaderTodayForeground { get { return (IBrushTransform)GetValue(ResourceHeaderTodayForegroundProperty); } set { SetValue(ResourceHeaderTodayForegroundProperty, value); } }
        public IBrushTransform ResourceHeaderTodayBackground { get { return (IBrushTransform)GetValue(ResourceHeaderTodayBackgroundProperty); } set { SetValue(ResourceHeaderTodayBackgroundProperty, value); } }
        public IBrushTransform ResourceHeaderTodayBorderBrush { get { return (IBrushTransform)GetValue(ResourceHeaderTodayBorderBrushProperty); } set { SetValue(ResourceHeaderTodayBorderBrushProperty, value); } }
        /// <summary>
        /// Navigation button transform wrappers for Normal, Hover and Pressed, three roles each.
        /// </summary>
        public IBrushTransform ResourceNavigationButtonNormalForeground { get { return (IBrushTransform)GetValue(ResourceNavigationButtonNormalForegroundProperty); } set { SetValue(ResourceNavigationButtonNormalForegroundProperty, value); } }
        public IBrushTransform ResourceNavigationButtonNormalBackground { get { return (IBrushTransform)GetValue(ResourceNavigationButtonNormalBackgroundProperty); } set { SetValue(ResourceNavigationButtonNormalBackgroundProperty, value); } }
        public IBrushTransform ResourceNavigationButtonNormalBorderBrush { get { return (IBrushTransform)GetValue(ResourceNavigationButtonNormalBorderBrushProperty); } set { SetValue(ResourceNavigationButtonNormalBorderBrushProperty, value); } }
        public IBrushTransform ResourceNavigationButtonHoverForeground { get { return (IBrushTransform)GetValue(ResourceNavigationButtonHoverForegroundProperty); } set { SetValue(ResourceNavigationButtonHoverForegroundProperty, value); } }
        public IBrushTransform ResourceNavigationButtonHoverBackground { get { return (IBrushTransform)GetValue(ResourceNavigationButtonHoverBackgroundProperty); } set { SetValue(ResourceNavigationButtonHoverBackgroundProperty, value); } }
        public IBrushTransform ResourceNavigationButtonHoverBorderBrush { get { return (IBrushTransform)GetValue(ResourceNavigationButtonHoverBorderBrushProperty); } set { SetValue(ResourceNavigationButtonHoverBorderBrushProperty, value); } }
        public IBrushTransform ResourceNavigationButtonPressedForeground { get { return (IBrushTransform)GetValue(ResourceNavigationButtonPressedForegroundProperty); } set { SetValue(ResourceNavigationButtonPressedForegroundProperty, value); } }
        public IBrushTransform ResourceNavigationButtonPressedBackground { get { return (IBrushTransform)GetValue(ResourceNavigationButtonPressedBackgroundProperty); } set { SetValue(ResourceNavigationButtonPressedBackgroundProperty, value); } }
        public IBrushTransform ResourceNavigationButtonPressedBorderBrush { get { return (IBrushTransform)GetValue(ResourceNavigationButtonPressedBorderBrushProperty); } set { SetValue(ResourceNavigationButtonPressedBorderBrushProperty, value); } }
        /// <summary>
        /// Only background and border exist for the Disabled state here as well.
        /// </summary>
        public IBrushTransform ResourceNavigationButtonDisabledBackground { get { return (IBrushTransform)GetValue(ResourceNavigationButtonDisabledBackgroundProperty); } set { SetValue(ResourceNavigationButtonDisabledBackgroundProperty, value); } }
        public IBrushTransform ResourceNavigationButtonDisabledBorderBrush { get { return (IBrushTransform)GetValue(ResourceNavigationButtonDisabledBorderBrushProperty); } set { SetValue(ResourceNavigationButtonDisabledBorderBrushProperty, value); } }
        /// <summary>
        /// Cell transform wrappers, one for each Default cell brush, with the same names.
        /// </summary>
        public IBrushTransform ResourceLightCellBackground { get { return (IBrushTransform)GetValue(ResourceLightCellBackgroundProperty); } set { SetValue(ResourceLightCellBackgroundProperty, value); } }
        public IBrushTransform ResourceLightCellLightBorderBrush { get { return (IBrushTransform)GetValue(ResourceLightCellLightBorderBrushProperty); } set { SetValue(ResourceLightCellLightBorderBrushProperty, value); } }
        public IBrushTransform ResourceLightCellDarkBorderBrush { get { return (IBrushTransform)GetValue(ResourceLightCellDarkBorderBrushProperty); } set { SetValue(ResourceLightCellDarkBorderBrushProperty, value); } }
        public IBrushTransform ResourceDarkCellBackground { get { return (IBrushTransform)GetValue(ResourceDarkCellBackgroundProperty); } set { SetValue(ResourceDarkCellBackgroundProperty, value); } }
        public IBrushTransform ResourceDarkCellLightBorderBrush { get { return (IBrushTransform)GetValue(ResourceDarkCellLightBorderBrushProperty); } set { SetValue(ResourceDarkCellLightBorderBrushProperty, value); } }
        public IBrushTransform ResourceDarkCellDarkBorderBrush { get { return (IBrushTransform)GetValue(ResourceDarkCellDarkBorderBrushProperty); } set { SetValue(ResourceDarkCellDarkBorderBrushProperty, value); } }
        /// <summary>
        /// The last four wrappers end the Resource set in the same order as the Default set. With
        /// them, each of the 27 Default properties has exactly one Resource counterpart.
        /// </summary>
        public IBrushTransform ResourceLabelBrush { get { return (IBrushTransform)GetValue(ResourceLabelBrushProperty); } set { SetValue(ResourceLabelBrushProperty, value); } }
        public IBrushTransform ResourceCellSelectionBrush { get { return (IBrushTransform)GetValue(ResourceCellSelectionBrushProperty); } set { SetValue(ResourceCellSelectionBrushProperty, value); } }
        public IBrushTransform ResourceCellTodayHighlightBrush { get { return (IBrushTransform)GetValue(ResourceCellTodayHighlightBrushProperty); } set { SetValue(ResourceCellTodayHighlightBrushProperty, value); } }
        public IBrushTransform ResourceCellForegroundBrush { get { return (IBrushTransform)GetValue(ResourceCellForegroundBrushProperty); } set { SetValue(ResourceCellForegroundBrushProperty, value); } }
        /// <summary>
        /// Protected and empty: only derived classes create instances, and all state lives in the
        /// dependency properties, which start unset.
        /// </summary>
        protected BrushProviderBase() {
        }
        /// <summary>
        /// Names the 27 brush slots without the Default or Resource prefix, so one value can stand
        /// for a matching pair of properties. Being protected internal, it is visible to derived
        /// classes and to code in the same assembly. The members take implicit values counting up
        /// from zero, so HeaderForeground is 0 and the last member is 26.
        /// </summary>
        protected internal enum BrushId {
            HeaderForeground,
            HeaderBackground,
            HeaderBorderBrush,
            /// <summary>
            /// Today header slots, values 3 to 5, follow the three plain header slots at 0 to 2.
            /// </summary>
            HeaderTodayForeground,
            HeaderTodayBackground,
            HeaderTodayBorderBrush,
            /// <summary>
            /// Navigation button slots, in the state order Normal, Hover, Pressed, Disabled: Normal
            /// takes values 6 to 8, Hover 9 to 11, and Pressed 12 to 14.
            /// </summary>
            NavigationButtonNormalForeground,
            NavigationButtonNormalBackground,
            NavigationButtonNormalBorderBrush,
            NavigationButtonHoverForeground,
            NavigationButtonHoverBackground,
            NavigationButtonHoverBorderBrush,
            NavigationButtonPressedForeground,
            NavigationButtonPressedBackground,
            NavigationButtonPressedBorderBrush,
            /// <summary>
            /// Like the properties, the Disabled state has no foreground member, so it takes only
            /// values 15 and 16.
            /// </summary>
            NavigationButtonDisabledBackground,
            NavigationButtonDisabledBorderBrush,
            /// <summary>
            /// Cell slots take values 17 to 22: light cell background and borders, then dark cell
            /// background and borders.
            /// </summary>
            LightCellBackground,
            LightCellLightBorderBrush,
            LightCellDarkBorderBrush,
            DarkCellBackground,
            DarkCellLightBorderBrush,
            DarkCellDarkBorderBrush,
            /// <summary>
            /// From here the order differs from the property declarations. CellSelectionBrush is
            /// 23, while the 24th property in each list (index 23) is the label brush. Any mapping
            /// between BrushId and the property fields has to go by name: indexing the fields by
            /// this enum's numeric value would, at 23, return the label property instead of cell
            /// selection.
            /// </summary>
            CellSelectionBrush,
            CellTodayHighlightBrush,
            CellForegroundBrush,
            /// <summary>
            /// LabelBrush is the last member, with value 26. Adding a member after it keeps
            /// existing values stable, while inserting one earlier shifts every later value.
            /// </summary>
            LabelBrush,
        }
    }
}
