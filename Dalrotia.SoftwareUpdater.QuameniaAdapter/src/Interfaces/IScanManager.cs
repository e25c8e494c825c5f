/*
 * Declares an internal class named IScanManager that has no members.
 */
namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces
{
    class IScanManager
    {
    }
}
