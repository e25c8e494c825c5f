/*
 * Hands actions to a dispatcher to run, through either Post or Send.
 */
using System;

namespace MELRERO.Core.Messaging
{
    public interface IDispatcher
    {
        void Post(Action action);
        void Send(Action action);
    }
}
