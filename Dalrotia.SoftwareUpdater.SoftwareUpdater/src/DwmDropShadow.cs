/*
 * Adds a desktop-composition shadow to a WPF window by turning on non-client rendering for it and
 * extending its frame with zero margins. If the first attempt reports failure, the same steps are
 * retried once when the window raises SourceInitialized, and that handler then unsubscribes
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.SoftwareUpdater
{
    internal class DwmDropShadow
    {
        public static void AddShadowToWindow(Window window)
        {
            if (AddShadow(window) == false)
            {
                window.SourceInitialized += OnSourceInitializedWindow;
            }
        }

        private static void OnSourceInitializedWindow(object sender, EventArgs e)
        {
            var window = (Window)sender;
            AddShadow(window);
            // Unsubscribing after the retry means the shadow is applied at most once per window
            // from this path, whatever the retry returns.
            window.SourceInitialized -= OnSourceInitializedWindow;
        }

        private static bool AddShadow(Window window)
        {
            try
            {
                var windowInteropHelper = new WindowInteropHelper(window);
                // In the Windows DWM API, policy value 2 is DWMNCRP_ENABLED. The last argument, 4,
                // is the byte size of this int.
                int val = 2;
                const int DWMWA_NCRENDERING_POLICY = 2;
                if (NativeMethods.DwmSetWindowAttribute(windowInteropHelper.Handle, DWMWA_NCRENDERING_POLICY, ref val, 4) == 0)
                {
                    // All-zero margins extend the frame by nothing. The method reports success
                    // only when both DWM calls return 0 (S_OK).
                    var marg = new System.Drawing.Printing.Margins();
                    marg.Bottom = 0;
                    marg.Left = 0;
                    marg.Right = 0;
                    marg.Top = 0;
                    return NativeMethods.DwmExtendFrameIntoClientArea(windowInteropHelper.Handle, ref marg) == 0;
                }

                return false;
            }
            catch (Exception)
            {
                // Any exception is reported as false, so AddShadowToWindow will queue the retry.
                return false;
            }
        }
    }
}
