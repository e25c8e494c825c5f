namespace SYVIRIO.Controllers.ApplicationManagement
{
    /// <summary>
    /// The values are explicit, which suggests they are persisted; existing numbers must stay
    /// unchanged.
    /// </summary>
    public enum ImportStatus
    {
        None = 0, //This should rarely show up in the UI
        Scheduled = 1, //This is the initial state.
        Downloading = 2,
        Packaging = 3, //The package is beign compressed and created.
        FinishedPackaging = 4, //This is the state if we don't need to download
        FinishedDownloading = 5, //This is the state if we don't need to package
        FailedDownloading = 6,
        ImportingToConfigManager = 7,
        ImportingToIntune = 8,
        SuccessIntune = 9,
        SuccessConfigManager = 10,
        FailureConfigManager = 11,
        FailureIntune = 12,
        ShouldImport = Scheduled, // The importer takes the applications scheduled for import.
        NotStarted = None, // An application carried over from an earlier build: no import has run for it.
    }
}
