using System;

namespace Dalrotia.Acp
{
    /// <summary>
    /// Routes requests to the resources registered for a host and path, and hands requests for other hosts to the
    /// endpoints (such as the launcher's named pipe) that are attached.
    /// </summary>
    public interface IAcpMessageBroker
    {
        string HostName { get; }

        IResourceNotFoundBehaviour ResourceNotFoundBehaviour { get; set; }

        void RegisterResource<T>(ResourceLocation location, Action<Request> handler) where T : class;

        void DispatchRequest(Request request, ResponseHandler responseHandler);
    }
}
