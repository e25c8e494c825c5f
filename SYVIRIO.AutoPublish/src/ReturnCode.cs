/*
 * Defines named result codes, with one success value and the rest naming separate failure cases.
 */
namespace SYVIRIO.AutoPublish
{
    internal enum ReturnCode
    {
        /// <summary>
        /// No values are assigned, so Success is 0 and each later member is one higher; inserting
        /// or reordering members changes every later number.
        /// </summary>
        Success,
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
        /// <summary>
        /// By that counting, this last member is 19.
        /// </summary>
        DeleteUpdatesFailed
    }
}
