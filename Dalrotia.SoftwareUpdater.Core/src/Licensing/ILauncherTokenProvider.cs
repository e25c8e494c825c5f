namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    /// <summary>
    /// Supplies the launcher token. The token is read through a property so it can change between
    /// reads.
    /// </summary>
    public interface ILauncherTokenProvider
    {
        /// <summary>
        /// Read-only: consumers must not set the token.
        /// </summary>
        string CurrentToken { get; }
    }

    /// <summary>
    /// Order matters: without explicit values, Free is 0 and the default, so an unset value reads
    /// as Free.
    /// </summary>
    public enum LicenseTypes
    {
        /// <summary>
        /// Swu is free and there is no license associated with it
        /// </summary>
        Free,

        /// <summary>
        /// Swu is paid and the user has an active subscription
        /// </summary>
        Paid,

        /// <summary>
        /// Swu is free, but the user has an active license for another product
        /// or has had a premium license before 
        /// </summary>
        Evaluation
    }
}
