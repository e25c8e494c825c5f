namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    ///     Raised with the job whenever its state or progress changes
    /// </summary>
    public delegate void JobStateChanged(IJobProgress job);
}
