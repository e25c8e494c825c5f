namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// How a file in a distribution directory compares with its source file.
    /// </summary>
    public enum DistributionFileStatus
    {
        /// <summary>The file is present with the source's size and time stamp.</summary>
        Ok,
        /// <summary>The file is not present.</summary>
        Missing,
        /// <summary>The file is present, but its size or time stamp differs from the source's.</summary>
        Changed
    }
}
