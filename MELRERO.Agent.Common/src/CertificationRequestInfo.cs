namespace MELRERO.Agent.Common
{
    /// <summary>Represents the certification request that an agent submits.</summary>
    public sealed class CertificationRequestInfo
    {
    }
}
