/*
 * Declares the Win32 entry points (shell32, user32, gdi32, dwmapi) and the message, hit-test and
 * style constants that this namespace's helpers call. Each is a bare P/Invoke with no wrapper
 * logic, so the caller owns every handle it gets back and must free it.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    /// <summary>
    ///     Win32 functions used by the helpers of this namespace
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Every icon handle written into the two arrays must later be passed to DestroyIcon.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        internal static extern int ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, int nIcons);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// A device context from GetDC must go back through ReleaseDC with the same window handle.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        [DllImport("gdi32.dll")]
        internal static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Values for SendMessage and Get/SetWindowLong; WS_MAXIMIZEBOX is one bit within the
        /// GWL_STYLE value.
        /// </summary>
        internal const int WM_NCLBUTTONDOWN = 0xA1;
        internal const int WM_LBUTTONUP = 0x202;
        internal const int HT_CAPTION = 0x2;
        internal const int GWL_STYLE = -16;
        internal const int WS_MAXIMIZEBOX = 0x10000;

        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Replaces the whole value, so changing one style bit means reading it with GetWindowLong
        /// and masking first.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// attrSize is the byte size of attrValue, which is 4 for an int.
        /// </summary>
        [DllImport("dwmapi.dll")]
        internal static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        [DllImport("dwmapi.dll")]
        internal static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref System.Drawing.Printing.Margins pMarInset);
    }
}
