/*
 * Extension helpers for WinForms and DevExpress controls: docking a child, picking a readable text
 * colour, running calls on a control's UI thread, setting SVG images, natural string comparison,
 * design-mode checks and starting work on a given TaskScheduler. The InvokeIfRequired overloads
 * run the action directly when already on the control's thread, and otherwise block in
 * Control.Invoke until it finishes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using MELRERO.Core;
using SYVIRIO.UserControls.STControls;

namespace SYVIRIO.UserControls
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Because this is false, the parameterless IsActuallyDesignMode returns false, and the
        /// control overload depends only on Site.DesignMode.
        /// </summary>
        internal static bool IsDebugMode => false;

        public static void AddControlAndDock(this Control parent, Control child)
        {
            Argument.NotNull(parent, nameof(parent));
            Argument.NotNull(child, nameof(child));

            // Layout is suspended on both, so adding, positioning and docking the child lead to
            // one layout pass at ResumeLayout instead of several.
            parent.SuspendLayout();
            child.SuspendLayout();

            parent.Controls.Add(child);
            child.Location = new Point(0, 0);
            child.Dock = DockStyle.Fill;

            child.ResumeLayout();
            parent.ResumeLayout();
        }

        /// <summary>
        /// Weights the channels 299/587/114 per mille into a 0 to 255 brightness; e.g. blue
        /// (0,0,255) gives 29, below 128, so White, while yellow (255,255,0) gives 225, so Black.
        /// </summary>
        public static Color GetContrastColor(this Color color) => ((color.R * 299) + (color.G * 587) + (color.B * 114)) / 1000 < 128 ? Color.White : Color.Black;

        public static void InvokeIfRequired(this Control control, Action<Control> action)
        {
            Argument.NotNull(control, nameof(control));
            Argument.NotNull(action, nameof(action));

            if (control.InvokeRequired)
            {
                // Control.Invoke is synchronous, so the caller waits until the action has run on
                // the UI thread, and an exception thrown there comes back to this caller.
                control.Invoke((Action)(() => action(control)));
            }
            else
            {
                action(control);
            }
        }

        public static void SetImage(this STLabel label, SvgImage image, Size size)
        {            
            Argument.NotNull(label, nameof(label));

            label.ImageOptions.Alignment = ContentAlignment.MiddleLeft;
            label.ImageOptions.SvgImageSize = size;
            label.ImageOptions.SvgImage = image;    //Set this one last to trigger the update
        }

        public static void SetImage(this PictureEdit picture, SvgImage image, Size size)
        {
            Argument.NotNull(picture, nameof(picture));

            picture.SvgImageSize = size;
            picture.SvgImage = image;   //Set this one last to trigger the update
        }

        public static void SetImage(this LayoutControlItem item, SvgImage image, int sizeDimension)
        {
            Argument.NotNull(item, nameof(item));

            // Nothing is changed on an item whose image options are being disposed.
            if (item.ImageOptions.IsDisposing)
            {
                return;
            }
            
            item.ImageAlignment = ContentAlignment.MiddleLeft;
            item.ImageOptions.SvgImageColorizationMode = STUserLookAndFeel.SvgImageColorizationMode;
            item.ImageOptions.SvgImageSize = new Size(sizeDimension, sizeDimension);
            item.ImageOptions.SvgImage = image;   //Set this one last
        }

        /// <summary>
        /// Both values go through Convert.ToString with the current culture, so numbers and dates
        /// compare by their formatted text, and null becomes an empty string.
        /// </summary>
        internal static int CompareAsNaturalString(this object object1, object object2) => CompareAsNaturalString(
            string1: System.Convert.ToString(object1, provider: System.Globalization.CultureInfo.CurrentCulture),
            string2: System.Convert.ToString(object2, provider: System.Globalization.CultureInfo.CurrentCulture));

        internal static int CompareAsNaturalString(this string string1, string string2) => LogicalStringComparer.Default.Compare(string1, string2);

        internal static void InvokeIfRequired<T>(this Control control, Action<T> action, T argument)
        {
            if (control.InvokeRequired)
            {
                // The cast to Delegate selects the Invoke overload that takes a parameter array,
                // passing argument as the single parameter.
                control.Invoke((Delegate)action, argument);
            }
            else
            {
                action(argument);
            }
        }

        internal static void InvokeIfRequired(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        internal static bool IsActuallyDesignMode() => IsDebugMode && LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        /// <summary>
        /// A null control or site makes the first part false rather than throwing.
        /// </summary>
        internal static bool IsActuallyDesignMode(this Control control) => control?.Site?.DesignMode == true || IsActuallyDesignMode();

        internal static Task RunOnSchedulerAsync(Action action, TaskScheduler uiScheduler)
        {
            // No cancellation token is used, so the action always runs once the scheduler picks it
            // up; the returned task faults if the action throws.
            return Task.Factory.StartNew(
                action,
                cancellationToken: CancellationToken.None,
                creationOptions: TaskCreationOptions.None,
                scheduler: uiScheduler);
        }
    }
}
