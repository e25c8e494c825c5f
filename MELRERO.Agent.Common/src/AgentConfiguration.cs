namespace MELRERO.Agent.Common
{
    /// <summary>Represents the configuration of an agent, as reconciled by a console.</summary>
    public sealed class AgentConfiguration
    {
    }
}
