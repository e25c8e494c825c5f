/*
 * Whether revocation checking is off (0) or covers the whole chain (1).
 */
namespace SYVIRIO.Controllers
{
    internal enum RevocationCheckFlags
    {
        None = 0x00000000,
        WholeChain = 0x00000001,
    }
}
