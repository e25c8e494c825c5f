namespace MELRERO.Agent.Common
{
    /// <summary>Lists the host system architectures of agents.</summary>
    public enum Architecture
    {
        /// <summary>The architecture is not known.</summary>
        Unknown = 0,
    }
}
