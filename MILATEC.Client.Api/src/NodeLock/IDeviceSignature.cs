/*
 * Exposes a device signature string and compares it against another signature.
 */
namespace MILATEC.Client.Api.NodeLock
{
    public interface IDeviceSignature
    {
        string Signature { get; }

        bool Equals(string signature);
    }
}
