/*
 * Implements one WCF endpoint behavior that is also both message inspectors. When the behavior is
 * attached to an endpoint, ApplyClientBehavior or ApplyDispatchBehavior registers this same
 * instance. Each outgoing client request or incoming service request then has its action header
 * written to the NLog trace log. Replies pass through untouched.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using NLog;

namespace Dalrotia.SoftwareUpdater.ServiceMessageInspector
{
    /// <summary>
    ///     Endpoint behaviour of the service channel (client and service side): traces each
    ///     message's action.
    /// </summary>
    public class WcfMessageEndpointBehavior : IEndpointBehavior, IClientMessageInspector, IDispatchMessageInspector
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Registering this instance lets one object serve as the client inspector, and on the
            // client side WCF calls only the client-side methods on it.
            clientRuntime.ClientMessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            Logger.Trace("Request {0}", request.Headers.Action);
            // No correlation state is needed, since AfterReceiveReply does nothing with it.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object AfterReceiveRequest(ref Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
        {
            Logger.Trace("Received {0}", request.Headers.Action);
            // The null goes on to BeforeSendReply, which ignores it.
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }
    }
}
