/*
 * Choices numbered from 1 (File) to 5 (Cert), so zero has no name.
 */
namespace SYVIRIO.Controllers
{
    internal enum UnionChoice
    {
        File = 1,
        Catalog,
        Blob,
        Signer,
        Cert
    }
}
