namespace MELRERO.Agent.Common
{
    /// <summary>Represents the policy assigned to an agent.</summary>
    public sealed class PolicySelection
    {
    }
}
