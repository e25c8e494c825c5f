namespace MELRERO.Wsus.Publisher.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELRERO.Wsus.Publisher.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accept EULA.
        /// </summary>
        internal static string AcceptEula {
            get {
                return ResourceManager.GetString("AcceptEula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acquire from vendor.
        /// </summary>
        internal static string AcquireFromVendor {
            get {
                return ResourceManager.GetString("AcquireFromVendor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic.
        /// </summary>
        internal static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bundles and drivers cannot have custom applicability rules..
        /// </summary>
        internal static string BundlesAndDriversCannotHaveCustomApplicabilityRules {
            get {
                return ResourceManager.GetString("BundlesAndDriversCannotHaveCustomApplicabilityRules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The category XML has no CreationDate attribute..
        /// </summary>
        internal static string CategoryXmlCreationDate {
            get {
                return ResourceManager.GetString("CategoryXmlCreationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The category XML has no PublisherID attribute..
        /// </summary>
        internal static string CategoryXmlPublisherId {
            get {
                return ResourceManager.GetString("CategoryXmlPublisherId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The category XML has no UpdateID in its relationships..
        /// </summary>
        internal static string CategoryXmlRelationshipsUpdateId {
            get {
                return ResourceManager.GetString("CategoryXmlRelationshipsUpdateId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The category XML has no Title element..
        /// </summary>
        internal static string CategoryXmlTitle {
            get {
                return ResourceManager.GetString("CategoryXmlTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The category XML has no UpdateID attribute..
        /// </summary>
        internal static string CategoryXmlUpdateId {
            get {
                return ResourceManager.GetString("CategoryXmlUpdateId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The versions of the console and of the remote update server do not match..
        /// </summary>
        internal static string ConsoleAndRemoteServerVersionsDoNotMatch {
            get {
                return ResourceManager.GetString("ConsoleAndRemoteServerVersionsDoNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The package must have content and must not be published as metadata only..
        /// </summary>
        internal static string ContentAndMetadataOnlyTrue {
            get {
                return ResourceManager.GetString("ContentAndMetadataOnlyTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Critical Updates.
        /// </summary>
        internal static string CriticalUpdatesClassification {
            get {
                return ResourceManager.GetString("CriticalUpdatesClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting.
        /// </summary>
        internal static string Deleting {
            get {
                return ResourceManager.GetString("Deleting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detectoids cannot have an IsInstallable applicability rule..
        /// </summary>
        internal static string DetectoidsCannotHaveAnIsInstallableApplicabilityRule {
            get {
                return ResourceManager.GetString("DetectoidsCannotHaveAnIsInstallableApplicabilityRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading.
        /// </summary>
        internal static string Downloading {
            get {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drivers.
        /// </summary>
        internal static string DriversClassification {
            get {
                return ResourceManager.GetString("DriversClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter CAPTCHA.
        /// </summary>
        internal static string EnterCaptcha {
            get {
                return ResourceManager.GetString("EnterCaptcha", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error building the deployment package of '{0}'..
        /// </summary>
        internal static string ErrorBuildingDeploymentPackage_1 {
            get {
                return ResourceManager.GetString("ErrorBuildingDeploymentPackage_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expired.
        /// </summary>
        internal static string Expired {
            get {
                return ResourceManager.GetString("Expired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expiring.
        /// </summary>
        internal static string Expiring {
            get {
                return ResourceManager.GetString("Expiring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        internal static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Packs.
        /// </summary>
        internal static string FeaturePacksClassification {
            get {
                return ResourceManager.GetString("FeaturePacksClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The generated update XML is invalid..
        /// </summary>
        internal static string GeneratedSusXmlIsInvalid {
            get {
                return ResourceManager.GetString("GeneratedSusXmlIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hotfixes.
        /// </summary>
        internal static string HotfixesClassification {
            get {
                return ResourceManager.GetString("HotfixesClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The catalog format is invalid..
        /// </summary>
        internal static string InvalidCatalogFormat {
            get {
                return ResourceManager.GetString("InvalidCatalogFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The category level is invalid..
        /// </summary>
        internal static string InvalidCategoryLevel {
            get {
                return ResourceManager.GetString("InvalidCategoryLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The software distribution package XML is invalid..
        /// </summary>
        internal static string InvalidSdpXml {
            get {
                return ResourceManager.GetString("InvalidSdpXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The package cannot be edited..
        /// </summary>
        internal static string PackageNotEditable {
            get {
                return ResourceManager.GetString("PackageNotEditable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packaging.
        /// </summary>
        internal static string Packaging {
            get {
                return ResourceManager.GetString("Packaging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing the dependent actions of '{0}'..
        /// </summary>
        internal static string ProcessingDependentActions_1 {
            get {
                return ResourceManager.GetString("ProcessingDependentActions_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Published.
        /// </summary>
        internal static string Published {
            get {
                return ResourceManager.GetString("Published", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The publisher was called without proper initialization..
        /// </summary>
        internal static string PublisherCalledWithoutProperInitialization {
            get {
                return ResourceManager.GetString("PublisherCalledWithoutProperInitialization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publishing.
        /// </summary>
        internal static string Publishing {
            get {
                return ResourceManager.GetString("Publishing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-sign complete.
        /// </summary>
        internal static string ResignComplete {
            get {
                return ResourceManager.GetString("ResignComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-signing.
        /// </summary>
        internal static string Resigning {
            get {
                return ResourceManager.GetString("Resigning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revised.
        /// </summary>
        internal static string Revised {
            get {
                return ResourceManager.GetString("Revised", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revising.
        /// </summary>
        internal static string Revising {
            get {
                return ResourceManager.GetString("Revising", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scheduled.
        /// </summary>
        internal static string Scheduled {
            get {
                return ResourceManager.GetString("Scheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security Updates.
        /// </summary>
        internal static string SecurityUpdatesClassification {
            get {
                return ResourceManager.GetString("SecurityUpdatesClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Packs.
        /// </summary>
        internal static string ServicePacksClassification {
            get {
                return ResourceManager.GetString("ServicePacksClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Critical.
        /// </summary>
        internal static string SeverityCritical {
            get {
                return ResourceManager.GetString("SeverityCritical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Important.
        /// </summary>
        internal static string SeverityImportant {
            get {
                return ResourceManager.GetString("SeverityImportant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        internal static string SeverityLow {
            get {
                return ResourceManager.GetString("SeverityLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moderate.
        /// </summary>
        internal static string SeverityModerate {
            get {
                return ResourceManager.GetString("SeverityModerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unspecified.
        /// </summary>
        internal static string SeverityUnspecified {
            get {
                return ResourceManager.GetString("SeverityUnspecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SignCabFileEx is not available in this version..
        /// </summary>
        internal static string SignCabFileExIsNotAvailableInThisVersion {
            get {
                return ResourceManager.GetString("SignCabFileExIsNotAvailableInThisVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timestamp server enabled: {0}.
        /// </summary>
        internal static string TimestampServerEnabled_1 {
            get {
                return ResourceManager.GetString("TimestampServerEnabled_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools.
        /// </summary>
        internal static string ToolsClassification {
            get {
                return ResourceManager.GetString("ToolsClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unauthorized use of the publishing API: the current user is not an update server administrator..
        /// </summary>
        internal static string UnauthorizedUseOfPublishingApiNotWsusAdministrator {
            get {
                return ResourceManager.GetString("UnauthorizedUseOfPublishingApiNotWsusAdministrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unavailable.
        /// </summary>
        internal static string Unavailable {
            get {
                return ResourceManager.GetString("Unavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Rollups.
        /// </summary>
        internal static string UpdateRollupsClassification {
            get {
                return ResourceManager.GetString("UpdateRollupsClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceled.
        /// </summary>
        internal static string UpdateStateCanceled {
            get {
                return ResourceManager.GetString("UpdateStateCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        internal static string UpdateStateFailed {
            get {
                return ResourceManager.GetString("UpdateStateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installation impossible.
        /// </summary>
        internal static string UpdateStateInstallationImpossible {
            get {
                return ResourceManager.GetString("UpdateStateInstallationImpossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License agreement failed.
        /// </summary>
        internal static string UpdateStateLicenseAgreementFailed {
            get {
                return ResourceManager.GetString("UpdateStateLicenseAgreementFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License agreement not ready.
        /// </summary>
        internal static string UpdateStateLicenseAgreementNotReady {
            get {
                return ResourceManager.GetString("UpdateStateLicenseAgreementNotReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not needed.
        /// </summary>
        internal static string UpdateStateNotNeeded {
            get {
                return ResourceManager.GetString("UpdateStateNotNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not ready.
        /// </summary>
        internal static string UpdateStateNotReady {
            get {
                return ResourceManager.GetString("UpdateStateNotReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        internal static string UpdateStateReady {
            get {
                return ResourceManager.GetString("UpdateStateReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string UpdateStateUnknown {
            get {
                return ResourceManager.GetString("UpdateStateUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updates.
        /// </summary>
        internal static string UpdatesClassification {
            get {
                return ResourceManager.GetString("UpdatesClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The package id of the update-services package is invalid..
        /// </summary>
        internal static string UspPackageId {
            get {
                return ResourceManager.GetString("UspPackageId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for bundled updates.
        /// </summary>
        internal static string WaitingForBundledUpdates {
            get {
                return ResourceManager.GetString("WaitingForBundledUpdates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
