/*
 * Lets requests wait for handlers that do not exist yet. Handle stores every request that the
 * broker could not route. When the broker reports a new registration, the waiting requests for
 * that exact location are taken out under the lock and dispatched again outside it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalrotia.Acp
{
    /// <summary>Keeps requests for locations not yet registered and dispatches them again once one is.</summary>
    public class QueueUnhandledRequestsBehaviour : IResourceNotFoundBehaviour
    {
        private readonly IAcpMessageBroker broker;
        private readonly List<Request> queue = new List<Request>();

        public QueueUnhandledRequestsBehaviour(IAcpMessageBroker broker)
        {
            this.broker = broker;
        }

        public void Handle(Request request)
        {
            lock (queue)
            {
                queue.Add(request);
            }
        }

        public void OnResourceRegistered(ResourceLocation location)
        {
            List<Request> waiting;
            lock (queue)
            {
                waiting = queue.Where(r => r.Location.ToString() == location.ToString()).ToList();
                queue.RemoveAll(waiting.Contains);
            }
            // Each request keeps its original response handler, so its first caller gets the
            // answer.
            waiting.ForEach(r => broker.DispatchRequest(r, r.ResponseHandler));
        }
    }
}
