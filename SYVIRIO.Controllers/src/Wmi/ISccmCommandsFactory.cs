/*
 * Creates ISccmCommands bound to one ISccmConnection; the result implements IDisposable.
 */
namespace SYVIRIO.Controllers.Wmi
{
    public interface ISccmCommandsFactory
    {
        ISccmCommands CreateSccmCommands(ISccmConnection sccmConnection);
    }
}
