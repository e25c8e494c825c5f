namespace MELRERO.Agent.Common
{
    /// <summary>Represents the verbose identity of a policy.</summary>
    public sealed class PolicyIdentification
    {
    }
}
