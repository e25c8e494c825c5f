namespace SYVIRIO.ConfigurationChecker
{
    /// <summary>
    /// The machine certificate stores that the signing certificate must be in.
    /// </summary>
    public enum CertStoreName
    {
        Root,
        TrustedPublisher
    }
}
