namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Status of the proxy configuration changes.
    /// </summary>
    public enum ProxyConfigurationStatus
    {
        /// <summary>
        /// Configuration is valid and no changes are needed.
        /// </summary>
        NotNeeded,

        /// <summary>
        /// Changes were successful and use counted authentication.
        /// </summary>
        ConfiguredWithCredentials,

        /// <summary>
        /// Changes were successful and do not use counted authentication.
        /// </summary>
        ConfiguredWithoutCredentials,

        /// <summary>
        /// Data saved successfully but the automatic configuration scripts fail.
        /// </summary>
        ConfigurationFailed,

        /// <summary>
        /// Settings are no longer valid.
        /// </summary>
        Misconfigured,

        /// <summary>
        /// The address can't be reached directly and no proxy credential is saved.
        /// </summary>
        MissingUsernameOrPassword,

        /// <summary>
        /// The address can't be reached, not even with the saved proxy credential.
        /// </summary>
        Unconfigured,
    }
}
