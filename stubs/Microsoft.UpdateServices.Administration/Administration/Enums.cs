// Stand-in for the update server admin API's enumerations: the members that the project names.
namespace Microsoft.UpdateServices.Administration
{
    public enum UpdateType { Software, Driver, SoftwareApplication, Detectoid, Category }

    public enum PackageUpdateType { Software, Driver, Detectoid, Prerequisite }

    public enum PackageUpdateClassification
    {
        Updates, CriticalUpdates, Drivers, FeaturePacks, Hotfixes, SecurityUpdates, ServicePacks, Tools, UpdateRollups,

        // The same classifications under the singular names that other callers use.
        Update = Updates, Critical = CriticalUpdates, Driver = Drivers, FeaturePack = FeaturePacks, Hotfix = Hotfixes,
        Security = SecurityUpdates, ServicePack = ServicePacks, Tool = Tools, UpdateRollup = UpdateRollups
    }

    public enum SecurityRating { None, Low, Moderate, Important, Critical }

    public enum MsrcSeverity { Unspecified, Low, Moderate, Important, Critical }

    public enum UpdateState { Unknown, NotReady, Ready, NotNeeded, Canceled, Failed, InstallationImpossible, LicenseAgreementFailed, LicenseAgreementNotReady }

    public enum UpdateServerUserRole { Unauthorized, Reporter, Administrator }

    public enum PublishingProcessProgressStep
    {
        ExpandingCabToGetTotalSizeProgressStep,
        CreatingPublishingDirectoryProgressStep,
        PublishingFilesCopyProgressStep,
        PublishingCabProgressStep,
        SigningCabFilesProgressStep,
        ExpandingCabToTargetDirectory,
        PublishingObjectProgressStep
    }
}
