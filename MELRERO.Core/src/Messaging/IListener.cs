/*
 * A disposable message listener that can be told to stop listening.
 */
using System;

namespace MELRERO.Core.Messaging
{
    public interface IListener : IDisposable
    {
        void StopListening();
    }
}
