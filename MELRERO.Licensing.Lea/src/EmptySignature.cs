/*
 * Serves as a network, device and drive signature whose value is empty and which matches only a
 * zero-length string.
 */
namespace MELRERO.Licensing.Lea
{
    using MILATEC.Client.Api.NodeLock;

    internal class EmptySignature : INetworkSignature, IDeviceSignature, IDriveSignature
    {
        public bool Equals(string signature)
        {
            // Null never matches, though the signature itself is empty.
            if (signature == null)
            {
                return false;
            }
            return signature.Length == 0;
        }

        public string Signature => string.Empty;
    }
}
