/*
 * Creates pipe adapters and attaches each one to the broker as its endpoint.
 */
namespace Dalrotia.Acp.Endpoints.NamedPipe
{
    public class NamedPipeAdapterFactory
    {
        private readonly IAcpMessageBroker broker;

        public NamedPipeAdapterFactory(IAcpMessageBroker broker)
        {
            this.broker = broker;
        }

        public INamedPipeAdapter Create()
        {
            var adapter = new NamedPipeAdapter();
            // Only the concrete broker can take an endpoint; any other broker gets an adapter that
            // is never attached.
            if (broker is AcpMessageBroker acpBroker)
            {
                acpBroker.Endpoint = adapter;
            }
            return adapter;
        }
    }
}
