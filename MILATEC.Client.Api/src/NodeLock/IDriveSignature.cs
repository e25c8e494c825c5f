namespace MILATEC.Client.Api.NodeLock
{
    /// <summary>
    /// The signature of a drive, one part of the machine identity.
    /// </summary>
    public interface IDriveSignature : IDeviceSignature
    {
    }
}
