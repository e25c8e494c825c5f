using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SYVIRIO.UserControls
{
    /// <summary>
    /// The Windows calls the controls make: finding the window under the mouse, forwarding a
    /// message to it, and setting the tab stops of a text box.
    /// </summary>
    internal static class NativeMethods
    {
        private const int EM_SETTABSTOPS = 0xCB;

        [StructLayout(LayoutKind.Sequential)]
        internal struct POINT
        {
            internal int X;
            internal int Y;

            internal POINT(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        [DllImport("user32.dll")]
        internal static extern IntPtr WindowFromPoint(POINT point);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, int[] lParam);

        /// <summary>
        /// Sets one tab stop every tabWidth characters (four dialog units a character). Where
        /// user32 is not there (Mono), the text box keeps its own tab width.
        /// </summary>
        internal static void SetTabWidth(TextBoxBase textBox, int tabWidth)
        {
            try
            {
                SendMessage(textBox.Handle, EM_SETTABSTOPS, new IntPtr(1), new[] { tabWidth * 4 });
            }
            catch (DllNotFoundException)
            {
            }
        }
    }
}
