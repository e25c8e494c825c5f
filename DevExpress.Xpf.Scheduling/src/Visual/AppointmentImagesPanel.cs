/*
 * Exposes the reminder, recurrence and changed-recurrence icons as bindable image properties. Each
 * change callback forwards the new image to the matching SetCustom method of the
 * AppointmentImagesPresenter base, and that base does the actual image handling.
 */
using DevExpress.Mvvm.UI.Native;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Visual {
    /// <summary>
    /// Hidden from editor IntelliSense through EditorBrowsableState.Never, though the class itself
    /// is still public.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AppointmentImagesPanel : AppointmentImagesPresenter {
        public static readonly DependencyProperty ReminderImageSourceProperty;
        public static readonly DependencyProperty RecurrenceImageSourceProperty;
        public static readonly DependencyProperty ChangedRecurrenceImageSourceProperty;

        public ImageSource ReminderImageSource {
            get { return (ImageSource)GetValue(ReminderImageSourceProperty); }
            set { SetValue(ReminderImageSourceProperty, value); }
        }

        public ImageSource RecurrenceImageSource {
            get { return (ImageSource)GetValue(RecurrenceImageSourceProperty); }
            set { SetValue(RecurrenceImageSourceProperty, value); }
        }

        public ImageSource ChangedRecurrenceImageSource {
            get { return (ImageSource)GetValue(ChangedRecurrenceImageSourceProperty); }
            set { SetValue(ChangedRecurrenceImageSourceProperty, value); }
        }

        /// <summary>
        /// Only the new value is forwarded and the old one is ignored. A null assignment is passed
        /// on to the base unchanged.
        /// </summary>
        static AppointmentImagesPanel() {
            DependencyPropertyRegistrator<AppointmentImagesPanel>.New()
                .Register(d => d.ReminderImageSource, out ReminderImageSourceProperty, null,
                    (d, oldValue, newValue) => d.SetCustomReminderImageSource(newValue))
                .Register(d => d.RecurrenceImageSource, out RecurrenceImageSourceProperty, null,
                    (d, oldValue, newValue) => d.SetCustomRecurrenceImageSource(newValue))
                .Register(d => d.ChangedRecurrenceImageSource, out ChangedRecurrenceImageSourceProperty, null,
                    (d, oldValue, newValue) => d.SetCustomChangedRecurrenceImageSource(newValue));
        }
    }
}
