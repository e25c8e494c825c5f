namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Status return codes for publishing method.
    /// </summary>
    public enum PublishReturnCode
    {
        /// <summary>
        /// Success is 0.
        /// </summary>
        Success,
        Failure,
        FailurePatchFileMissing
    }
}
