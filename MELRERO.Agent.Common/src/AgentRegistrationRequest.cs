namespace MELRERO.Agent.Common
{
    /// <summary>Represents an agent's request to register with a console.</summary>
    public sealed class AgentRegistrationRequest
    {
    }
}
