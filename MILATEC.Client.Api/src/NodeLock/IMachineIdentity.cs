/*
 * Machine identity with exact and tolerant checks of a machine id, plus indexed signature lookup
 * within an id.
 */
namespace MILATEC.Client.Api.NodeLock
{
    public interface IMachineIdentity
    {
        bool VerifyMachineId(string machineId);

        bool MachineIdCloseEnough(string machineId);

        string MachineId { get; }
        string MachineIdRaw { get; }
        string MachineName { get; }

        string GetSignatureAt(string machineId, int index);
    }
}
