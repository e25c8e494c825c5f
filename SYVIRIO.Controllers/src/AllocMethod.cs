/*
 * Internal choice between HGlobal and CoTaskMem, with HGlobal as the zero default.
 */
namespace SYVIRIO.Controllers
{
    internal enum AllocMethod
    {
        HGlobal,
        CoTaskMem,
    }
}
