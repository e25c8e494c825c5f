namespace Dalrotia.SoftwareUpdater.ApiDomain.Helpers
{
    /// <summary>
    /// Error ids of a finished job (<c>IJobProgress.ErrorId</c>) that the UI tells apart.
    /// </summary>
    public enum ErrorType
    {
        None = 0,
        UserInputRequired = 1,
        AdminRightsRequired = 2,
        ElevationRequired = 3
    }
}
