/*
 * Single-bit flags from 1 to 8192 that combine with OR; 8 and 4096 have no name here. For example,
 * HashOnly|Safer is 768.
 */
namespace SYVIRIO.Controllers
{
    internal enum TrustProviderFlags
    {
        UseIE4Trust = 1,
        NoIE4Chain = 2,
        NoPolicyUsage = 4,
        RevocationCheckNone = 16,
        RevocationCheckEndCert = 32,
        RevocationCheckChain = 64,
        RecovationCheckChainExcludeRoot = 128,
        Safer = 256,
        HashOnly = 512,
        UseDefaultOSVerCheck = 1024,
        LifetimeSigning = 2048,
        DisableMD2andMD4 = 8192
    }
}
