/*
 * Integer codes a service run returns, with 0 meaning success. Most members take the previous
 * value plus one, so their numbers depend on order: DeleteUpdatesFailed is 19, and the explicit 22
 * leaves 20 and 21 unnamed. The aliases at the end add no new numbers, and each alias can stand
 * wherever the member it names is expected.
 */
namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Service return code.
    /// </summary>
    public enum ReturnCode : int
    {
        Success = 0,
        InvalidArguments,
        ConfigFileDoesNotExist,
        ErrorLoadingConfigFile,
        FilterNotFound,
        ErrorDownloadingCatalogs,
        NoActionsSpecified,
        ErrorGettingWsusUpdates,
        FailedToPublishAllPackages,
        FailedToParseCatalogs,
        ErrorReadingPackagesFile,
        ErrorValidatingCatalogSignature,
        ErrorLoadingRequiredLibrary,
        ExpireUpdatesFailed,
        UnhandledError,
        Timeout,
        ErrorApplyingFilter,
        ResignUpdatesFailed,
        CategoryCleanupFailed,
        DeleteUpdatesFailed,
        /// <summary>
        /// Set to 22 explicitly; the members below count on from here, up to
        /// ErrorGettingGraphCommands at 36.
        /// </summary>
        RecurringTaskOwnershipChanged = 22,
        SignedPublisherRunning,
        SyncCompleteMonitorIsRunning,
        DatabaseError,
        SccmError,
        CouldNotFindApplicationsCatalog,
        DeprecatedApplicationsCatalog,
        CouldNotDownloadApplicationsCatalog,
        FeatureNotLicensed,
        ErrorConnectingToWsus,
        FailedToDedupeCategories,
        AzureConnectionError,
        FailedToImportApplications,
        NoUpdatesForCvesFound,
        ErrorGettingGraphCommands,
        /// <summary>
        /// The members AutoPublish (036) returns besides the ones above; they count on from
        /// ErrorGettingGraphCommands. The ones set to another member are that member's other names.
        /// </summary>
        ApplicationCriticalFailure,
        /// <summary>
        /// ApplicationCriticalFailure above is 37 and this member is 38. The run continues up to
        /// UpdateFailure at 68, so inserting a member anywhere before it renumbers everything
        /// after.
        /// </summary>
        ApplicationWarningFailure,
        CatalogVersionIsOutdated,
        CveSourceNotFound,
        DatabaseCommunicationError,
        DatabaseFailure,
        DatabaseTransactionFailed,
        DownloadCatalogFailure,
        ErrorFetchingUpdates,
        ErrorReadingListFile,
        ErrorRemovingUnusedCategories,
        ErrorRetrievingPackageList,
        Exception,
        ExpireFailure,
        Failed_ProblemsInTheFramework,
        InstanceAlreadyRunning,
        InvalidParameters,
        InvalidSwitch,
        LicenseFailure,
        MachineChanged,
        MissingConfigurationData,
        NoActionsTaken,
        NoApplicationToImport,
        NoNeededUpdates,
        NothingToPublish,
        PackageListFileNotFound,
        PublishStatusError,
        PublisherFailure,
        SettingsOptionsParameterError,
        SmartFilterNotFound,
        SmartFilterStoreIncompatible,
        UpdateFailure,
        /// <summary>
        /// From here on each member copies another's value. A plain member appended after the last
        /// alias would take 30 and share it with FeatureNotLicensed.
        /// </summary>
        Successful = Success,
        Unhandled = UnhandledError,
        UnhandledException = UnhandledError,
        TaskOwnershipChanged = RecurringTaskOwnershipChanged,
        NotLicensed = FeatureNotLicensed,
        FailedToDownloadApplicationsCatalog = CouldNotDownloadApplicationsCatalog
    }
}
