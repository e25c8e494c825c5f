namespace MELRERO.Agent.Common
{
    /// <summary>Represents an agent's system hardware properties.</summary>
    public sealed class MachineInformation
    {
    }
}
