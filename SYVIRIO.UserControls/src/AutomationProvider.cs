/*
 * Lets a WinForms control that also implements IRawElementProviderSimple answer UI Automation's
 * request for its root element from inside its window procedure. It returns true only after it has
 * filled message.Result, so the caller can skip default processing.
 */
using System;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace SYVIRIO.UserControls
{
    internal static class AutomationProvider
    {
        internal static bool AutomationProviderWndProc<T>(this T control, ref Message message)
            where T : Control, IRawElementProviderSimple
        {
            // Without a created handle there is no window to report, so the message is left to
            // default handling.
            if (!control.IsHandleCreated)
            {
                return false;
            }
            if (message.Msg == 0x003D)
            {
                const int UiaRootObjectId = -25;
                if (message.LParam == new IntPtr(UiaRootObjectId))
                {
                    message.Result = AutomationInteropProvider.ReturnRawElementProvider(
                        hwnd: control.Handle,
                        wParam: message.WParam,
                        lParam: message.LParam,
                        el: control);
                    return true;
                }
            }
            return false;
        }
    }
}
