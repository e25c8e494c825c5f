/*
 * Holds a service proxy together with the sender, endpoint behavior and duplex flag needed to
 * rebuild it, plus a separate Channel slot. The one-argument constructor sets only Service.
 */
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using System.ServiceModel.Description;
using System.Runtime.Remoting.Channels;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class ServiceWrapper
    {
        public ServiceWrapper() { }
        public ServiceWrapper(ISoftwareUpdater sw):this()
        {
            Service = sw;
        }
        public ISoftwareUpdater Service { get; set; }
        public IEndpointBehavior EndPoint { get; set; }
        public object Sender { get; set; }
        public IChannel Channel { get; set; }

         public bool Duplex { get; set; }
    }
}
