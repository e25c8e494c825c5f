namespace SYVIRIO.ConfigurationChecker
{
    /// <summary>
    /// The state of one configuration check: Running when it starts, then its result.
    /// </summary>
    public enum CheckStatus
    {
        Running,
        Pass,
        Warning,
        Fail
    }
}
