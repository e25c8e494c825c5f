namespace MILATEC.Client.Api.NodeLock
{
    /// <summary>
    /// The signature of the network adapters, one part of the machine identity.
    /// </summary>
    public interface INetworkSignature : IDeviceSignature
    {
    }
}
