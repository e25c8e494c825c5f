namespace MELRERO.Agent.Common
{
    /// <summary>Represents a policy as defined on one console.</summary>
    public sealed class PolicyPerConsole
    {
    }
}
