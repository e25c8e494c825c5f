/*
 * Two contexts, Execute and Install, with Execute as the zero default.
 */
namespace SYVIRIO.Controllers
{
    internal enum UIContext
    {
        Execute,
        Install
    }
}
