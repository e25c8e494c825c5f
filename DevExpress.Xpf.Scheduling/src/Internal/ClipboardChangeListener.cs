/*
 * Turns Windows clipboard-update messages for one window into a managed OnClipboardChanged event.
 * The constructor hooks the HwndSource message loop and registers its handle as a clipboard format
 * listener, and FreeResources unregisters, unhooks and drops the source.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Interop;
using DevExpress.XtraScheduler.Internal;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class ClipboardChangeListener { 
		const int WM_CLIPBOARDUPDATE = 0x031D;
		HwndSource hwndSource;
		[SecuritySafeCritical]
		public ClipboardChangeListener(HwndSource hwndSource){
			this.hwndSource = hwndSource;
			this.hwndSource.AddHook(WndProc);
			NativeUtils.AddClipboardFormatListener(hwndSource.Handle);
		}
		public event EventHandler OnClipboardChanged;
		IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled){
			if (msg == WM_CLIPBOARDUPDATE)
				OnClipboardChanged?.Invoke(this, EventArgs.Empty);
			// Returning zero with handled left false lets the message continue to other hooks.
			return IntPtr.Zero;
		}
		[SecuritySafeCritical]
		public void FreeResources(){
			NativeUtils.RemoveClipboardFormatListener(hwndSource.Handle);
			hwndSource.RemoveHook(WndProc);
			hwndSource = null;
		}
	}
}
