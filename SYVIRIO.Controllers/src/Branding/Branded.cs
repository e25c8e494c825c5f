/*
 * Holds the product's fixed names, file and folder names, logging names, texts and web addresses
 * as constants and read-only fields, which other code uses to build paths, titles and links.
 */
using System;

namespace SYVIRIO.Branding
{
    /// <summary>
    /// The product's names, folders and addresses, as the callers build paths, titles and links
    /// from them.
    /// </summary>
    public static class Branded
    {
        /// <summary>
        /// A public const is copied into each calling assembly at compile time, so a changed value
        /// reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string CompanyFolderName = "SYVIRIO";
        public const string ProductFolderName = "Publisher";
        public const string ShortProductName = "SYVIRIO Publisher";
        public const string FullProductDisplayName = "SYVIRIO Publisher for the configuration manager console";
        public const string ProductBrand = "SYVIRIO";
        public const string ProductBrandCatalogName = "SYVIRIO Catalog";
        public const string LicenseProductName = "SYVIRIO Publisher";
        public const string LegacyCompanyName = "SYVIRIO";
        public const string LegacyProductFolder = "Patch";
        public const string CatalogFileName = "Catalog.xml";
        public const string DeploymentFolder = "Deployment";
        public const string DefaultDatabaseName = "SYVIRIOPublisher";
        public const string RecurringTaskName = "RecurringTask";
        public const string AutoPublishLoggingName = "AutoPublish";
        public const string UILoggingName = "Console";
        /// <summary>
        /// Guid and Uri values can't be const, so these are static read-only fields, created once
        /// when the class is first used.
        /// </summary>
        public static readonly Guid ProductUpgradeCode = new Guid("5D6B1C1E-3A0E-4C1B-9E43-2F0E8B6D7A10");
        public const string CopyrightText = "Copyright \u00a9 SYVIRIO. All rights reserved.";
        public const string MicrosoftIntuneCopyright = "Microsoft Intune is a trademark of Microsoft Corporation.";
        public const string UpdateLicenseEmailAddress = "licensing@syvirio.example";
        public static readonly Uri TechSupportUrl = new Uri("https://support.syvirio.example/");
        public static readonly Uri OfflineInstructionsUrl = new Uri("https://support.syvirio.example/offline");
        public static readonly Uri PatentsUri = new Uri("https://www.syvirio.example/patents");
        public static readonly Uri ManualActivationUri = new Uri("https://activation.syvirio.example/");
    }
}
