using System.ServiceModel;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    ///     The service contract as seen by a client that takes the service's callbacks (duplex channel)
    /// </summary>
    [ServiceContract(Namespace = Configuration.ServiceName, CallbackContract = typeof(ISoftwareUpdaterServiceCallback))]
    public interface ISoftwareUpdaterWithCallBack : ISoftwareUpdater
    {
    }
}
