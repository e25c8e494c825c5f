namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// The directory that a <see cref="TargetFile"/> path starts from.
    /// </summary>
    public enum DirectoryRoot
    {
        /// <summary>The path is a full path on the target machine.</summary>
        AbsolutePath
    }
}
