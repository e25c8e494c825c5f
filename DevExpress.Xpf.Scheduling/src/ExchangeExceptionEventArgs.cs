/*
 * Passes a caught exception to handlers, who set Handled to mark it as dealt with. Handled starts
 * false.
 */
using System;
namespace DevExpress.Xpf.Scheduling {
	public class ExchangeExceptionEventArgs : EventArgs {
		bool handled;
		Exception originalException;
		public ExchangeExceptionEventArgs(Exception originalException) {
			this.originalException = originalException;
		}
		public Exception OriginalException { get { return originalException; } }
		public bool Handled { get { return handled; } set { handled = value; } }
	}
}
