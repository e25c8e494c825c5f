namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Maps the target machines of a distribution to the distribution servers they download from.
    /// </summary>
    public sealed class DistributionClientMap
    {
    }
}
