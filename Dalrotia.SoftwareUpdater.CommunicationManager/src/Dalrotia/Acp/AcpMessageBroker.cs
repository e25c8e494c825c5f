/*
 * Routes each request by its host. Requests for another host go to the attached named-pipe adapter
 * or are answered 503. Requests for this host go to the handler registered under the location's
 * string form. A location with no handler goes to the not-found behaviour if one is set, otherwise
 * it is answered 404. Every answer reaches the caller through the ResponseHandler stored on the
 * request. The handler table is locked, but handlers run outside the lock.
 */
using System;
using System.Collections.Generic;
using Dalrotia.Acp.Endpoints.NamedPipe;

namespace Dalrotia.Acp
{
    /// <summary>
    /// In-process broker: requests for its own host go to the registered resource handler; requests for another
    /// host go to the connected named-pipe endpoint, else they are answered 503 (no route).
    /// </summary>
    public class AcpMessageBroker : IAcpMessageBroker
    {
        private readonly Dictionary<string, Action<Request>> resources = new Dictionary<string, Action<Request>>();

        public AcpMessageBroker(string hostName)
        {
            HostName = hostName;
        }

        public string HostName { get; }

        public IResourceNotFoundBehaviour ResourceNotFoundBehaviour { get; set; }

        /// <summary>
        /// Set by NamedPipeAdapterFactory.Create, which is the only thing that connects the broker
        /// to the pipe.
        /// </summary>
        internal INamedPipeAdapter Endpoint { get; set; }

        public void RegisterResource<T>(ResourceLocation location, Action<Request> handler) where T : class
        {
            lock (resources)
            {
                resources[location.ToString()] = handler;
            }
            // Called after the lock is released, so queued requests that the behaviour dispatches
            // again find the new handler.
            ResourceNotFoundBehaviour?.OnResourceRegistered(location);
        }

        public void DispatchRequest(Request request, ResponseHandler responseHandler)
        {
            // Stored on the request so that a request queued now can still be answered to this
            // caller when it is dispatched again later.
            request.ResponseHandler = responseHandler;
            // Plain string equality, so the host name's case matters.
            if (request.Location.Host != HostName)
            {
                // Only a connected NamedPipeAdapter is used; a Connecting or Disconnected adapter,
                // or none at all, gives 503. Send blocks the calling thread until the reply
                // arrives.
                if (Endpoint is NamedPipeAdapter adapter && adapter.ConnectionState == NamedPipeConnectionState.Connected)
                {
                    adapter.Send(request);
                }
                else
                {
                    request.Respond(503, "no route to host " + request.Location.Host);
                }
                return;
            }

            Action<Request> handler;
            lock (resources)
            {
                // The handler is only looked up under the lock and runs after it, so a handler may
                // register resources or dispatch requests itself.
                resources.TryGetValue(request.Location.ToString(), out handler);
            }
            if (handler != null)
            {
                handler(request);
            }
            else if (ResourceNotFoundBehaviour != null)
            {
                // The behaviour decides whether and when to answer; the queueing behaviour sends
                // nothing until the location is registered.
                ResourceNotFoundBehaviour.Handle(request);
            }
            else
            {
                request.Respond(404, "no resource at " + request.Location);
            }
        }
    }
}
