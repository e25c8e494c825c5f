/*
 * Raises plain and generic event handlers, doing nothing when no handler is attached. Raise calls
 * the whole handler at once, while each RaiseAsync overload starts every subscriber separately
 * through BeginInvoke, optionally with a completion callback and state.
 */
using System;
namespace MELRERO.Core
{
	public static class EventHandlerExtensions
	{
		public static void Raise(this EventHandler handler, Object sender, EventArgs e)
		{
			// The local copy lets the null check and the call see the same delegate even if the
			// source field changes in between.
			var copy = handler;
			copy?.Invoke(sender, e);
		}

		public static void Raise<TEventArgs>(this EventHandler<TEventArgs> handler, Object sender, TEventArgs e)
			where TEventArgs : EventArgs
		{
			var copy = handler;
			copy?.Invoke(sender, e);
		}

		public static void RaiseAsync(this EventHandler handler, Object sender, EventArgs e, AsyncCallback callback, Object state)
		{
			var copy = handler;
			// BeginInvoke accepts only single-target delegates, so each subscriber is started on
			// its own with the same callback and state.
			if (copy != null) foreach (EventHandler h in copy.GetInvocationList()) h.BeginInvoke(sender, e, callback, state);
		}

		public static void RaiseAsync(this EventHandler handler, Object sender, EventArgs e)
		{
			var copy = handler;
			if (copy != null) foreach (EventHandler h in copy.GetInvocationList()) h.BeginInvoke(sender, e, null, null);
		}

		public static void RaiseAsync<TEventArgs>(this EventHandler<TEventArgs> handler, Object sender, TEventArgs e, AsyncCallback callback, Object state)
			where TEventArgs : EventArgs
		{
			var copy = handler;
			if (copy != null) foreach (EventHandler<TEventArgs> h in copy.GetInvocationList()) h.BeginInvoke(sender, e, callback, state);
		}

		public static void RaiseAsync<TEventArgs>(this EventHandler<TEventArgs> handler, Object sender, TEventArgs e)
			where TEventArgs : EventArgs
		{
			var copy = handler;
			if (copy != null) foreach (EventHandler<TEventArgs> h in copy.GetInvocationList()) h.BeginInvoke(sender, e, null, null);
		}
	}
}
