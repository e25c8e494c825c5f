namespace Dalrotia.SoftwareUpdater.WebUI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Handle resizing of target control
    /// </summary>
    internal static class ControlResizer
    {
        /// <summary>
        /// Point where resizing started
        /// </summary>
        private static Point cursorStartPoint;

        /// <summary>
        /// Flag for allowing/disabling resizing
        /// </summary>
        private static bool resizing;

        /// <summary>
        /// Initial size of resized window
        /// </summary>
        private static Size controlStartSize;

        /// <summary>
        /// The state is static, so only one control can be resized at a time, and calling Init
        /// again resets that shared state and adds the handlers a second time.
        /// </summary>
        internal static void Init(Control control)
        {
            resizing = false;
            cursorStartPoint = Point.Empty;
            control.MouseDown += (sender, e) => StartResizing(control, e.X, e.Y);
            control.MouseUp += (sender, e) => StopResizing(control);
            control.MouseMove += (sender, e) => ResizeControl(control, e.X, e.Y);
        }

        public static void StartResizing(Control control, int eX, int eY)
        {
            // A second MouseDown during a resize is ignored so the start point and size from the
            // first press are kept.
            if (resizing)
                return;

            resizing = true;

            controlStartSize = control.Size;
            cursorStartPoint = new Point(eX, eY);
            // Capturing the mouse keeps MouseMove and MouseUp coming even after the cursor leaves
            // the control.
            control.Capture = true;
        }

        /// <summary>
        /// Resizes control in response to window resize events
        /// </summary>
        /// <param name="control">target control</param>
        /// <param name="eX">x coordinated of the mouse cursor</param>
        /// <param name="eY">y coordinated of the mouse cursor</param>
        internal static void ResizeControl(Control control, int eX, int eY)
        {
            if (!resizing)
                return;

            // The new size is the start size plus the cursor movement, never smaller than 720 x
            // 560; for example, a 800 x 600 control dragged by -120, -70 becomes 720 x 560, not
            // 680 x 530.
            control.Width = Math.Max(720, eX - cursorStartPoint.X + controlStartSize.Width);
            control.Height = Math.Max(560, eY - cursorStartPoint.Y + controlStartSize.Height);
        }

        /// <summary>
        /// Reset resizing status
        /// </summary>
        /// <param name="control">target control</param>
        internal static void StopResizing(Control control)
        {
            // Called on MouseUp; releasing capture returns mouse input to normal handling.
            resizing = false;
            control.Capture = false;
        }
    }
}
