namespace MILATEC.Client.Api.NodeLock
{
    /// <summary>
    /// The signature of the machine, one part of the machine identity.
    /// </summary>
    public interface IMachineSignature : IDeviceSignature
    {
    }
}
