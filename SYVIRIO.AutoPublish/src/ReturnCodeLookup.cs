/*
 * Turns a ReturnCode value into the localized text that is shown or logged for it. The single
 * static method is a flat switch from each code to a resource string and keeps no state, so a new
 * ReturnCode member needs its own case here or it falls through to the null default.
 */
using System.Globalization;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;

namespace SYVIRIO.AutoPublish
{
    public static class ReturnCodeLookup
    {
        /// <summary>
        /// Each handled code gets one resource string, and the wording lives in the resources
        /// rather than in this method. Only DatabaseError is formatted at call time. Any code not
        /// listed yields null, so a caller that prints the result must cope with a null message.
        /// </summary>
        internal static string ReturnCodeMessage(ReturnCode returnCode)
        {
            switch (returnCode)
            {
                // Success maps to text as well, so a clean run is reported through the same lookup
                // as the failures.
                case ReturnCode.Success:
                    return Properties.Resources.SuccessReturnCode;

                case ReturnCode.InvalidArguments:
                    return Properties.Resources.InvalidArgumentsReturnCode;

                case ReturnCode.ConfigFileDoesNotExist:
                    return Properties.Resources.ConfigFileDoesNotExistReturnCode;

                case ReturnCode.ErrorLoadingConfigFile:
                    return Properties.Resources.ErrorLoadingConfigFileReturnCode;

                case ReturnCode.FilterNotFound:
                    return Properties.Resources.FilterNotFoundReturnCode;

                case ReturnCode.ErrorDownloadingCatalogs:
                    return Properties.Resources.ErrorDownloadingCatalogsReturnCode;

                case ReturnCode.NoActionsSpecified:
                    return Properties.Resources.NoActionsSpecifiedReturnCode;

                case ReturnCode.ErrorGettingWsusUpdates:
                    return Properties.Resources.ErrorGettingWsusUpdatesReturnCode;

                case ReturnCode.FailedToPublishAllPackages:
                    return Properties.Resources.FailedToPublishAllPackagesReturnCode;

                case ReturnCode.FailedToParseCatalogs:
                    return Properties.Resources.FailedToParseCatalogsReturnCode;

                case ReturnCode.ErrorReadingPackagesFile:
                    return Properties.Resources.ErrorReadingPackagesFileReturnCode;

                case ReturnCode.ErrorValidatingCatalogSignature:
                    return Properties.Resources.ErrorValidatingCatalogSignatureReturnCode;

                case ReturnCode.ErrorLoadingRequiredLibrary:
                    return Properties.Resources.ErrorLoadingRequiredLibraryReturnCode;

                case ReturnCode.ExpireUpdatesFailed:
                    return Properties.Resources.ExpireUpdatesFailedReturnCode;

                // Unhandled and Timeout are generic outcomes. Timeout is the code
                // SetupService.ProcessSetupRequest returns when no setup request cancels its wait.
                case ReturnCode.Unhandled:
                    return Properties.Resources.UnhandledErrorReturnCode;

                case ReturnCode.Timeout:
                    return Properties.Resources.TimeoutReturnCode;

                case ReturnCode.ErrorApplyingFilter:
                    return Properties.Resources.ErrorApplyingFilterReturnCode;

                case ReturnCode.ResignUpdatesFailed:
                    return Properties.Resources.ResignUpdatesFailedReturnCode;

                case ReturnCode.CategoryCleanupFailed:
                    return Properties.Resources.CategoryCleanupFailedReturnCode;

                case ReturnCode.DeleteUpdatesFailed:
                    return Properties.Resources.DeleteUpdatesFailedReturnCode;

                // From this case on, the resource keys drop the ReturnCode suffix and mostly reuse
                // the code's own name, so a key can't be derived mechanically from the enum
                // member.
                case ReturnCode.TaskOwnershipChanged:
                    return Properties.Resources.RecurringTaskOwnershipChanged;

                // This is the only case that formats. The resource has one placeholder, which is
                // filled with the branded full product name under the current culture.
                case ReturnCode.DatabaseError:
                    return string.Format(CultureInfo.CurrentCulture, Properties.Resources.DatabaseErrorReturnCode_1, Branded.FullProductDisplayName);

                case ReturnCode.SccmError:
                    return Properties.Resources.SccmError;

                case ReturnCode.CouldNotFindApplicationsCatalog:
                    return Properties.Resources.CouldNotFindApplicationsCatalog;

                case ReturnCode.DeprecatedApplicationsCatalog:
                    return Properties.Resources.DeprecatedApplicationsCatalog;

                case ReturnCode.FailedToDownloadApplicationsCatalog:
                    return Properties.Resources.FailedToDownloadApplicationsCatalog;

                case ReturnCode.NotLicensed:
                    return Properties.Resources.FeatureNotLicensed;

                case ReturnCode.ErrorConnectingToWsus:
                    return Properties.Resources.ErrorConnectingToWsus;

                case ReturnCode.FailedToDedupeCategories:
                    return Properties.Resources.FailedToDedupeCategories;

                // ErrorFetchingUpdates is paired with the NoUpdatesFoundForCves resource, whose
                // key differs from the code's name, so edit that resource when changing this
                // message.
                case ReturnCode.ErrorFetchingUpdates:
                    return Properties.Resources.NoUpdatesFoundForCves;

                case ReturnCode.AzureConnectionError:
                    return Properties.Resources.AzureConnectionError;

                case ReturnCode.FailedToImportApplications:
                    return Properties.Resources.FailedToImportApplications;

                case ReturnCode.ErrorGettingGraphCommands:
                    return Properties.Resources.ErrorGettingGraphCommands;

                // Unlisted or newly added codes return null rather than throwing, so a missing
                // case shows up as an absent message, not a crash.
                default:
                    return null;
            }
        }
    }
}
