using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace SYVIRIO.DataMigrationTool.Properties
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
                    resourceMan = new ResourceManager("SYVIRIO.DataMigrationTool.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string AccountMustBeSAM => ResourceManager.GetString("AccountMustBeSAM", resourceCulture);
        internal static string AddingAccountToDatabase_2 => ResourceManager.GetString("AddingAccountToDatabase_2", resourceCulture);
        internal static string AddingAccountToTheServer_1 => ResourceManager.GetString("AddingAccountToTheServer_1", resourceCulture);
        internal static string CleaningUpStorage => ResourceManager.GetString("CleaningUpStorage", resourceCulture);
        internal static string CouldNotConnectToSiteServer => ResourceManager.GetString("CouldNotConnectToSiteServer", resourceCulture);
        internal static string DatabaseGeneralError => ResourceManager.GetString("DatabaseGeneralError", resourceCulture);
        internal static string DatabaseNameHelp => ResourceManager.GetString("DatabaseNameHelp", resourceCulture);
        internal static string DatabaseNotFound => ResourceManager.GetString("DatabaseNotFound", resourceCulture);
        internal static string DatabaseVersionError => ResourceManager.GetString("DatabaseVersionError", resourceCulture);
        internal static string DataMigrationTool => ResourceManager.GetString("DataMigrationTool", resourceCulture);
        internal static string DescriptionDisplayedOnLocalMachine => ResourceManager.GetString("DescriptionDisplayedOnLocalMachine", resourceCulture);
        internal static string DetectedUnsupportedVersion => ResourceManager.GetString("DetectedUnsupportedVersion", resourceCulture);
        internal static string ErrorAddingAccountToDatabase_2 => ResourceManager.GetString("ErrorAddingAccountToDatabase_2", resourceCulture);
        internal static string ErrorAddingAccountToTheServer_1 => ResourceManager.GetString("ErrorAddingAccountToTheServer_1", resourceCulture);
        internal static string ErrorInvalidSettingsArguments => ResourceManager.GetString("ErrorInvalidSettingsArguments", resourceCulture);
        internal static string ErrorInvalidSettingsOperation => ResourceManager.GetString("ErrorInvalidSettingsOperation", resourceCulture);
        internal static string ErrorRpcServerUnavailable => ResourceManager.GetString("ErrorRpcServerUnavailable", resourceCulture);
        internal static string ErrorSavingDataToDatabase => ResourceManager.GetString("ErrorSavingDataToDatabase", resourceCulture);
        internal static string ErrorSettingsIO => ResourceManager.GetString("ErrorSettingsIO", resourceCulture);
        internal static string FailedToDelete_1 => ResourceManager.GetString("FailedToDelete_1", resourceCulture);
        internal static string FailedToRescheduleScheduledTasks_1 => ResourceManager.GetString("FailedToRescheduleScheduledTasks_1", resourceCulture);
        internal static string FailedWriteToConfigFile_1 => ResourceManager.GetString("FailedWriteToConfigFile_1", resourceCulture);
        internal static string FileNotFound_1 => ResourceManager.GetString("FileNotFound_1", resourceCulture);
        internal static string GeneralError_1 => ResourceManager.GetString("GeneralError_1", resourceCulture);
        internal static string InvalidArgument_1 => ResourceManager.GetString("InvalidArgument_1", resourceCulture);
        internal static string LegacyTaskUserDescription_1 => ResourceManager.GetString("LegacyTaskUserDescription_1", resourceCulture);
        internal static string No => ResourceManager.GetString("No", resourceCulture);
        internal static string NoDatabaseForMigratingFilters => ResourceManager.GetString("NoDatabaseForMigratingFilters", resourceCulture);
        internal static string NoSupportedVersion => ResourceManager.GetString("NoSupportedVersion", resourceCulture);
        internal static string NoTasksToReschedule => ResourceManager.GetString("NoTasksToReschedule", resourceCulture);
        internal static string PasswordHelp => ResourceManager.GetString("PasswordHelp", resourceCulture);
        internal static string PermissionsHelp => ResourceManager.GetString("PermissionsHelp", resourceCulture);
        internal static string PrivateConverted => ResourceManager.GetString("PrivateConverted", resourceCulture);
        internal static string ReschedulingTasks => ResourceManager.GetString("ReschedulingTasks", resourceCulture);
        internal static string RunningMigrationFor_1 => ResourceManager.GetString("RunningMigrationFor_1", resourceCulture);
        internal static string SccmServerHelp => ResourceManager.GetString("SccmServerHelp", resourceCulture);
        internal static string SqlErrorAccessingDatabase_1 => ResourceManager.GetString("SqlErrorAccessingDatabase_1", resourceCulture);
        internal static string SqlInstanceHelp => ResourceManager.GetString("SqlInstanceHelp", resourceCulture);
        internal static string SuccessAccessingSettings => ResourceManager.GetString("SuccessAccessingSettings", resourceCulture);
        internal static string SuccessfullyRescheduledTasks => ResourceManager.GetString("SuccessfullyRescheduledTasks", resourceCulture);
        internal static string TitleSettingsAccessError => ResourceManager.GetString("TitleSettingsAccessError", resourceCulture);
        internal static string Unknown => ResourceManager.GetString("Unknown", resourceCulture);
        internal static string Usage => ResourceManager.GetString("Usage", resourceCulture);
        internal static string UsageExample => ResourceManager.GetString("UsageExample", resourceCulture);
        internal static string UsernameHelp => ResourceManager.GetString("UsernameHelp", resourceCulture);
        internal static string Version20191 => ResourceManager.GetString("Version20191", resourceCulture);
        internal static string Version20192 => ResourceManager.GetString("Version20192", resourceCulture);
        internal static string Version20201 => ResourceManager.GetString("Version20201", resourceCulture);
        internal static string Version24Update0 => ResourceManager.GetString("Version24Update0", resourceCulture);
        internal static string Version24Update1 => ResourceManager.GetString("Version24Update1", resourceCulture);
        internal static string Version24Update2 => ResourceManager.GetString("Version24Update2", resourceCulture);
        internal static string VersionTooOld_1 => ResourceManager.GetString("VersionTooOld_1", resourceCulture);
        internal static string Yes => ResourceManager.GetString("Yes", resourceCulture);
    }
}
