/*
 * Two enumerations naming signature hash algorithms and cryptographic provider types, each with
 * explicit numeric values.
 */
namespace MELRERO.Core.Security.Cryptography
{
    public enum SignatureHashAlgorithm
    {
        Sha1	= 0x00000000,
        Sha256	= 0x00000001
    }



    public enum CryptoProviderType
    {
        MicrosoftEnhanced	= 0x00000000,
        RsaAes				= 0x00000001
    }
}
