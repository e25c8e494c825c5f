/*
 * Lets callers raise an event without a separate null check: each overload invokes the handler
 * only when it is non-null and otherwise does nothing.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Extensions
{
    public static class EventHandlerExtensions
    {
        public static void SafeInvoke<T>(this EventHandler<T> evt, object sender, T e) where T : EventArgs
        {
            if (evt != null)
            {
                evt(sender, e);
            }
        }

        public static void SafeInvoke(this EventHandler evt, object sender, EventArgs e)
        {
            if (evt != null)
            {
                evt(sender, e);
            }
        }
    }
}
