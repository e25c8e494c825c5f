/*
 * Holds the updater's fixed folder and file names, product ids and check intervals, and computes
 * paths from them. Almost every path is built from FullAppDataPath; the exceptions are
 * InstallationPath and FullInstallInfoPath, which sit under Program Files, and
 * FullCompanyFolderPath. The installed version comes from assembly metadata. The install date is
 * read from a file first and from the registry second. The product id is mapped from the license
 * type and falls back to the free id on any error. CheckAndCreateTempRepositoryPathSecure creates
 * the temp repository with a fixed, non-inherited copy of the common application data folder's
 * access rules.
 */
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;

namespace Dalrotia.SoftwareUpdater.Core
{
    public class ProductInfo
    {

        //NOTE: Do not use strings to derive directory names
        //NOTE: Hardcoded strings and constants preferred instead.
        public const string ProductTitle = "Dalrotia Software Updater";
        public const string ProductName = "Dalrotia Software Updater";
        public const string CompanyFolderName = "Dalrotia";
        public const string ProductFolderName = "SoftwareUpdater";
        /// <summary>
        /// Combined with both CommonApplicationData and ProgramFiles, so it must stay a relative
        /// path with a backslash separator.
        /// </summary>
        public const string ProductPath = @"Dalrotia\SoftwareUpdater";
        public const string TempRepositoryFolderName = "TempRepository";
        public const string UpdateHelperFolderName = "UpdateHelper";
        public const string SoftwareUpdaterConfigurationFile = "DalrotiaSoftwareUpdater.exe.cfg";
        public const string SoftwareUpdaterInstallInstructionFile = "DalrotiaSoftwareUpdaterDataInstructions.cfg";
        public const string LicenseFileName = "DalrotiaSoftwareUpdaterLic.json";
        public const string ApplicationSettingsFile = "SwuConfig.json";
        public const string StatisticsFile = "Dalrotia.SoftwareUpdater.Statistics.json";
        public const string DiaryFile = "Dalrotia.SoftwareUpdater.Diary.json";
        public const string DataBackupFile = "DalrotiaSoftwareUpdater.Data.json";
        public const string LogfilePath = "LogFiles";
        public const string InstallInfoFile = "InstallInfo.ini";
        public const string DataBackupFormatVersion = "1";
        /// <summary>
        /// Besides the free license, this id is also returned when the license lookup throws, when
        /// the status is null, or when the license type is unknown.
        /// </summary>
        public const int FreeVersionProductId = 1315;
        public const int PaidVersionProductId = 1904;
        /// <summary>
        /// The first update check runs after 20 minutes; later checks use the regular interval of
        /// 240 minutes (4 × 60).
        /// </summary>
        public const int FirstIntervalForUpdateCheckInMinutes = 20;
        public const int RegularIntervalForUpdateChecksInMinutes = 4 * 60;
        public const string SwuHklmRegistryKey = @"Software\Dalrotia\SoftwareUpdater";
        public const string SwuChannelKeyId = "Channel";
        public const string DefaultChannel = "release";
        public const string BetaChannel = "beta";

        // Calvavex          
        public const string CalvavexManifestUrl = @"https://content.quamenia.com/data/oem/Dalrotia/data/93/manifest/partner.manifest.xml";
        public const string CalvavexFolderName = "CalvavexData";
        public const string CalvavexManifestFileName = "dalrotia.manifest.xml";
        public const string CalvavexCatalogFileName = "WindowsPatchData.zip";
        public const string CalvavexCatalogComponentName = "WindowsPatchData.zip";
        public const string CalvavexAssTracegFileName = "CalvavexAssessment.log";
        public const string CalvavexPacTracegFileName = "CalvavexPackager.log";
        public const string CalvavexMetTracegFileName = "CalvavexMetadata.log";
        public const string CalvavexSynTracegFileName = "CalvavexSynch.log";
        public const string CalvavexDepTracegFileName = "CalvavexDeploy.log";

        /// <summary>
        /// Each read creates a new Kr and returns its Fetch result directly; nothing is stored in
        /// this class.
        /// </summary>
        public static string CalvavexLicensingPwd
        {
            get { return new Kr().Fetch(); }
        }

        /// <summary>
        /// Every path property is recomputed on each access from the common application data
        /// folder, e.g. ProgramData\Dalrotia\SoftwareUpdater\CalvavexData.
        /// </summary>
        public static string CalvavexFolderPath => Path.Combine(FullAppDataPath, CalvavexFolderName);

        public static string CalvavexCatalogPath => Path.Combine(CalvavexFolderPath, CalvavexCatalogFileName);

        public static string CalvavexManifestPath => Path.Combine(CalvavexFolderPath, CalvavexManifestFileName);

        /// <summary>
        /// The trace log files go under FullLogfilePath, not under CalvavexFolderPath.
        /// </summary>
        public static string CalvavexAssTraceFilePath => Path.Combine(FullLogfilePath, CalvavexAssTracegFileName);

        public static string CalvavexPacTraceFilePath => Path.Combine(FullLogfilePath, CalvavexPacTracegFileName);

        public static string CalvavexMetTraceFilePath => Path.Combine(FullLogfilePath, CalvavexMetTracegFileName);

        public static string CalvavexSynTraceFilePath => Path.Combine(FullLogfilePath, CalvavexSynTracegFileName);

        public static string CalvavexDepTraceFilePath => Path.Combine(FullLogfilePath, CalvavexDepTracegFileName);

        /// <summary>
        /// Both Calvavex working folders live under the temp repository, whose ACL is set by
        /// CheckAndCreateTempRepositoryPathSecure.
        /// </summary>
        public static string CalvavexInstallationsPath => Path.Combine(FullTempRepositoryPath, "Installations");

        public static string CalvavexPatchesPath => Path.Combine(FullTempRepositoryPath, "Patches");

        /// <summary>
        /// Used by FullInstallInfoPath, ProductId and CheckAndCreateTempRepositoryPathSecure to
        /// record failures without letting them escape.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The root for every path here except InstallationPath, FullInstallInfoPath and
        /// FullCompanyFolderPath.
        /// </summary>
        public static string FullAppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductPath);

        public static string FullTempRepositoryPath => Path.Combine(FullAppDataPath, TempRepositoryFolderName);

        /// <summary>
        /// The parent of FullAppDataPath, one level up, because ProductPath is CompanyFolderName
        /// plus ProductFolderName.
        /// </summary>
        public static string FullCompanyFolderPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyFolderName);

        public static string FullUpdateHelperWorkingPath => Path.Combine(FullAppDataPath, UpdateHelperFolderName);

        public static string FullSoftwareUpdaterConfigurationFilePath => Path.Combine(FullAppDataPath, SoftwareUpdaterConfigurationFile);

        public static string FullSoftwareUpdaterInstallInstructionFilePath => Path.Combine(FullAppDataPath, SoftwareUpdaterInstallInstructionFile);

        public static string FullStatisticsFilePath => Path.Combine(FullAppDataPath, StatisticsFile);

        public static string FullDiaryFilePath => Path.Combine(FullAppDataPath, DiaryFile);

        public static string FullDataFilePath => Path.Combine(FullAppDataPath, DataBackupFile);

        public static string FullLicenseFilePath => Path.Combine(FullAppDataPath, LicenseFileName);

        public static string CurrentVersion
        {
            get
            {
                string ret = null;
                Version version = typeof(ProductInfo).Assembly.GetName().Version;
                if (version != null)
                {
                    ret = version.ToString();
                }
                return ret;
            }
        }

        public static string FullLogfilePath => Path.Combine(FullAppDataPath, LogfilePath);

        public static string FullApplicationSettingsFilePath => Path.Combine(FullAppDataPath, ApplicationSettingsFile);

        /// <summary>
        /// ProgramFiles resolves by process bitness: a 32-bit process on 64-bit Windows gets the
        /// x86 Program Files folder.
        /// </summary>
        public static string InstallationPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), ProductPath);

        public static string FullInstallInfoPath
        {
            get
            {
                // If Combine throws, only the bare file name is returned, and it would then
                // resolve against the current working directory.
                try
                {
                    return Path.Combine(InstallationPath, InstallInfoFile);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    return InstallInfoFile;
                }
            }
        }

        public static DateTime? InstallDate
        {
            get
            {
                DateTime? installDateTime;

                // The file source wins; the registry is consulted only when the file lookup
                // returns null.
                installDateTime = InstallDateUtils.GetInstallDateFromFile(null);
                if (installDateTime == null)
                {
                    installDateTime = InstallDateUtils.GetInstallDateFromRegistry();
                }

                return installDateTime;
            }
        }

        public static int ProductId
        {
            get
            {
                try
                {
                    // A fresh SwuLicenseStatus is built on every read. Any exception it raises is
                    // logged, and the free id is returned below.
                    return GetProductId(new SwuLicenseStatus("swu"));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                return FreeVersionProductId;
            }
        }

        /// <summary>
        /// Maps the license type to a product id: Free gives 1315, Paid and Evaluation both give
        /// 1904, and a null status or any other type gives 1315.
        /// </summary>
        public static int GetProductId(SwuLicenseStatus licenseStatus)
        {

            if (licenseStatus != null)
            {
                switch (licenseStatus.LicenseType)
                {
                    case LicenseTypes.Free:
                        return FreeVersionProductId;
                    case LicenseTypes.Paid:
                        return PaidVersionProductId;
                    case LicenseTypes.Evaluation:
                        return PaidVersionProductId;
                    default:
                        break;
                }
            }
            return FreeVersionProductId;
        }

        /// <summary>
        /// Nothing happens when the folder already exists, so permissions on an existing folder are
        /// never reapplied.
        /// </summary>
        public static void CheckAndCreateTempRepositoryPathSecure()
        {
            if (!Directory.Exists(FullTempRepositoryPath))
            {
                try
                {
                    Logger.Debug("Creating directory {0}", FullTempRepositoryPath);
                    // CreateDirectory also creates any missing parents, such as FullAppDataPath.
                    Directory.CreateDirectory(FullTempRepositoryPath);

                    // So now it is time to modify the permissions
                    if (Directory.Exists(FullTempRepositoryPath) &&
                        Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
                    {
                        // The access rules are copied from the common application data folder
                        // itself, not from the repository's direct parent.
                        DirectoryInfo di =
                            new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder
                                .CommonApplicationData));
                        DirectorySecurity ds = di.GetAccessControl();
                        // SetAccessRuleProtection(true, true) turns off inheritance and keeps the
                        // inherited rules as explicit ones. The new folder therefore holds a fixed
                        // copy of those rules, and later changes to parent folders do not flow
                        // down to it.
                        ds.SetAccessRuleProtection(true, true);
                        Directory.SetAccessControl(FullTempRepositoryPath, ds);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged, so the caller cannot tell whether the folder
                    // exists or got its rules. If the failure happens after creation, the folder
                    // keeps its inherited permissions.
                    Logger.Error("Failed to create repository directory: " + ex.Message);
                }
            }
        }
    }
}
