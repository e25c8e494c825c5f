/*
 * Handles CEF key events. No key is consumed before the browser sees it. After that, every key
 * event is reported as handled except Alt+F4 as a system key, which is left unhandled so it passes
 * on.
 */
namespace Dalrotia.SoftwareUpdater.WebUI.Scheme
{
    using CefSharp;

    /// <summary>
    /// Implementation of key events
    /// </summary>
    public class KeyboardHandler : IKeyboardHandler
    {
        const int VK_F4 = 0x73;

        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            return false;
        }
      
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            // The modifiers must equal AltDown exactly, so Alt+Shift+F4 also sets ShiftDown, fails
            // this test and is swallowed.
            if (isSystemKey && modifiers == CefEventFlags.AltDown && windowsKeyCode == VK_F4)
            {
                return false;
            }
            return true;
        }
    }

}
