using System;

namespace Dalrotia.SoftwareUpdater.Core
{
    /// <summary>
    ///     Tells when the network becomes available or unavailable
    /// </summary>
    public interface INetworkStatusListener
    {
        event EventHandler StatusChanged;
    }
}
