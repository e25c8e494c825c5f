using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace SYVIRIO.Views.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SYVIRIO.Views.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ArgumentsInClipBoard => ResourceManager.GetString("ArgumentsInClipBoard", resourceCulture);

        internal static string ButtonTextTrial => ResourceManager.GetString("ButtonTextTrial", resourceCulture);

        internal static string ConfigurationNotRestored => ResourceManager.GetString("ConfigurationNotRestored", resourceCulture);

        internal static string ConfigurationNotSaved => ResourceManager.GetString("ConfigurationNotSaved", resourceCulture);

        internal static string ConfirmDeleteSmartFilter_1 => ResourceManager.GetString("ConfirmDeleteSmartFilter_1", resourceCulture);

        internal static string ConfirmationTitle => ResourceManager.GetString("ConfirmationTitle", resourceCulture);

        internal static string Details_Approved => ResourceManager.GetString("Details_Approved", resourceCulture);

        internal static string Details_ArticleID => ResourceManager.GetString("Details_ArticleID", resourceCulture);

        internal static string Details_BulletinID => ResourceManager.GetString("Details_BulletinID", resourceCulture);

        internal static string Details_CVEID => ResourceManager.GetString("Details_CVEID", resourceCulture);

        internal static string Details_CabSize => ResourceManager.GetString("Details_CabSize", resourceCulture);

        internal static string Details_Classification => ResourceManager.GetString("Details_Classification", resourceCulture);

        internal static string Details_ContentLocation => ResourceManager.GetString("Details_ContentLocation", resourceCulture);

        internal static string Details_DatePublished => ResourceManager.GetString("Details_DatePublished", resourceCulture);

        internal static string Details_DateReleased => ResourceManager.GetString("Details_DateReleased", resourceCulture);

        internal static string Details_Declined => ResourceManager.GetString("Details_Declined", resourceCulture);

        internal static string Details_Description => ResourceManager.GetString("Details_Description", resourceCulture);

        internal static string Details_DownloadMethod => ResourceManager.GetString("Details_DownloadMethod", resourceCulture);

        internal static string Details_DownloadSize => ResourceManager.GetString("Details_DownloadSize", resourceCulture);

        internal static string Details_DownloadURL => ResourceManager.GetString("Details_DownloadURL", resourceCulture);

        internal static string Details_Expired => ResourceManager.GetString("Details_Expired", resourceCulture);

        internal static string Details_IavaIds => ResourceManager.GetString("Details_IavaIds", resourceCulture);

        internal static string Details_InstallableItem => ResourceManager.GetString("Details_InstallableItem", resourceCulture);

        internal static string Details_IsMetadataRevised => ResourceManager.GetString("Details_IsMetadataRevised", resourceCulture);

        internal static string Details_IsSuperseded => ResourceManager.GetString("Details_IsSuperseded", resourceCulture);

        internal static string Details_MetadataOnly => ResourceManager.GetString("Details_MetadataOnly", resourceCulture);

        internal static string Details_NotInCurrentCatalog_1 => ResourceManager.GetString("Details_NotInCurrentCatalog_1", resourceCulture);

        internal static string Details_NumberOfBundlesContainingUpdate => ResourceManager.GetString("Details_NumberOfBundlesContainingUpdate", resourceCulture);

        internal static string Details_OperationStatus => ResourceManager.GetString("Details_OperationStatus", resourceCulture);

        internal static string Details_PatchFile => ResourceManager.GetString("Details_PatchFile", resourceCulture);

        internal static string Details_Published => ResourceManager.GetString("Details_Published", resourceCulture);

        internal static string Details_Revision => ResourceManager.GetString("Details_Revision", resourceCulture);

        internal static string Details_Selected => ResourceManager.GetString("Details_Selected", resourceCulture);

        internal static string Details_Severity => ResourceManager.GetString("Details_Severity", resourceCulture);

        internal static string Details_SupersededBy => ResourceManager.GetString("Details_SupersededBy", resourceCulture);

        internal static string Details_SupersededBy_Latest => ResourceManager.GetString("Details_SupersededBy_Latest", resourceCulture);

        internal static string Details_Supersedes => ResourceManager.GetString("Details_Supersedes", resourceCulture);

        internal static string Details_SupportedLanguages => ResourceManager.GetString("Details_SupportedLanguages", resourceCulture);

        internal static string Details_UpdateID => ResourceManager.GetString("Details_UpdateID", resourceCulture);

        internal static string Details_UpdateState => ResourceManager.GetString("Details_UpdateState", resourceCulture);

        internal static string Details_UpdatesSupersededBy => ResourceManager.GetString("Details_UpdatesSupersededBy", resourceCulture);

        internal static string Details_UpdatesThatSupersede => ResourceManager.GetString("Details_UpdatesThatSupersede", resourceCulture);

        internal static string Details_Warning => ResourceManager.GetString("Details_Warning", resourceCulture);

        internal static string DownloadLatestCatalogs => ResourceManager.GetString("DownloadLatestCatalogs", resourceCulture);

        internal static string ErrorPublishingEditedUpdate => ResourceManager.GetString("ErrorPublishingEditedUpdate", resourceCulture);

        internal static string ErrorRetrievingSdp => ResourceManager.GetString("ErrorRetrievingSdp", resourceCulture);

        internal static string ErrorRetrievingStatus_1 => ResourceManager.GetString("ErrorRetrievingStatus_1", resourceCulture);

        internal static string ErrorTitle => ResourceManager.GetString("ErrorTitle", resourceCulture);

        internal static string Error_1 => ResourceManager.GetString("Error_1", resourceCulture);

        internal static string Expand => ResourceManager.GetString("Expand", resourceCulture);

        internal static string FailedToFindUpdate_1 => ResourceManager.GetString("FailedToFindUpdate_1", resourceCulture);

        internal static string FailedToLoadSettings_1 => ResourceManager.GetString("FailedToLoadSettings_1", resourceCulture);

        internal static string FailedToRetrieveUpdatesFromWsus => ResourceManager.GetString("FailedToRetrieveUpdatesFromWsus", resourceCulture);

        internal static string FailedToScheduleTask => ResourceManager.GetString("FailedToScheduleTask", resourceCulture);

        internal static string FeatureIsNotLicensed_1 => ResourceManager.GetString("FeatureIsNotLicensed_1", resourceCulture);

        internal static string FilterScheduledCannotBeDeleted_1 => ResourceManager.GetString("FilterScheduledCannotBeDeleted_1", resourceCulture);

        internal static string FilterNestedCannotBeDeleted_1 => ResourceManager.GetString("FilterNestedCannotBeDeleted_1", resourceCulture);

        internal static string LicenseIsExpiredWarning_2 => ResourceManager.GetString("LicenseIsExpiredWarning_2", resourceCulture);

        internal static string LicenseRenewalInformation_2 => ResourceManager.GetString("LicenseRenewalInformation_2", resourceCulture);

        internal static string LicenseUnregistered_2 => ResourceManager.GetString("LicenseUnregistered_2", resourceCulture);

        internal static string LicenseWillExpireWarning_3 => ResourceManager.GetString("LicenseWillExpireWarning_3", resourceCulture);

        internal static string LogOnAsBatchJobRightsRequired => ResourceManager.GetString("LogOnAsBatchJobRightsRequired", resourceCulture);

        internal static string LoggingDetail => ResourceManager.GetString("LoggingDetail", resourceCulture);

        internal static string LoggingDetail_5 => ResourceManager.GetString("LoggingDetail_5", resourceCulture);

        internal static string MetadataOnly => ResourceManager.GetString("MetadataOnly", resourceCulture);

        internal static string Missing => ResourceManager.GetString("Missing", resourceCulture);

        internal static string MoreInformation => ResourceManager.GetString("MoreInformation", resourceCulture);

        internal static string MustChooseAtLeastOneCatalog => ResourceManager.GetString("MustChooseAtLeastOneCatalog", resourceCulture);

        internal static string NewId_1 => ResourceManager.GetString("NewId_1", resourceCulture);

        internal static string NoWsusConnection => ResourceManager.GetString("NoWsusConnection", resourceCulture);

        internal static string NoticeTitle => ResourceManager.GetString("NoticeTitle", resourceCulture);

        internal static string OperationStatusFormat_3 => ResourceManager.GetString("OperationStatusFormat_3", resourceCulture);

        internal static string PackagePubisherNoUpdatesProcessed => ResourceManager.GetString("PackagePubisherNoUpdatesProcessed", resourceCulture);

        internal static string PackagePublisherConnectionError => ResourceManager.GetString("PackagePublisherConnectionError", resourceCulture);

        internal static string PublishRevisions => ResourceManager.GetString("PublishRevisions", resourceCulture);

        internal static string PublishSelectedUpdates => ResourceManager.GetString("PublishSelectedUpdates", resourceCulture);

        internal static string PublishedBundlesContainingThisUpdate => ResourceManager.GetString("PublishedBundlesContainingThisUpdate", resourceCulture);

        internal static string SettingsDescription => ResourceManager.GetString("SettingsDescription", resourceCulture);

        internal static string Synchronize => ResourceManager.GetString("Synchronize", resourceCulture);

        internal static string TrialIsExpiredWarning => ResourceManager.GetString("TrialIsExpiredWarning", resourceCulture);

        internal static string TrialIsExpiredWarning_1 => ResourceManager.GetString("TrialIsExpiredWarning_1", resourceCulture);

        internal static string TrialWillExpireWarning => ResourceManager.GetString("TrialWillExpireWarning", resourceCulture);

        internal static string TrialWillExpireWarning_2 => ResourceManager.GetString("TrialWillExpireWarning_2", resourceCulture);

        internal static string UpdatesInThisBundle => ResourceManager.GetString("UpdatesInThisBundle", resourceCulture);
    }
}
