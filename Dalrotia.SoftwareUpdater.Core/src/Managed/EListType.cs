namespace Dalrotia.SoftwareUpdater.Core.Managed
{
    /// <summary>
    /// The product lists of a scan, in the order the change detector records them: before the
    /// scan, then after it.
    /// </summary>
    public enum EListType
    {
        ManagedBefore = 0,
        UptodateBefore = 1,
        OutdatedBefore = 2,
        ManagedAfter = 3,
        UptodateAfter = 4,
        OutdatedAfter = 5,
        InstalledAfter = 6
    }
}
