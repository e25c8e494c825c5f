/*
 * Adds InvokeIfRequired, which runs an action on a control's UI thread, synchronously through
 * Control.Invoke from other threads and directly otherwise.
 */
using System;
using System.Windows.Forms;
using MELRERO.Core;

namespace SYVIRIO.FileDownloader
{
    internal static class Extensions
    {
        internal static void InvokeIfRequired(this Control control, Action<Control> action)
        {
            Argument.NotNull(control, nameof(control));

            if (control.InvokeRequired)
            {
                control.Invoke(new Action(() => { action(control); }));
            }
            else
            {
                action(control);
            }
        }
    }
}
