using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace SYVIRIO.DataMigrationTool.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class XamlResources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal XamlResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SYVIRIO.DataMigrationTool.Properties.XamlResources", typeof(XamlResources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string ConfigureDatabasePermissions => ResourceManager.GetString("ConfigureDatabasePermissions", resourceCulture);
        public static string ConnectionFailed => ResourceManager.GetString("ConnectionFailed", resourceCulture);
        public static string ConnectionSucceeded => ResourceManager.GetString("ConnectionSucceeded", resourceCulture);
        public static string CreatedNewDatabase_2 => ResourceManager.GetString("CreatedNewDatabase_2", resourceCulture);
        public static string Creating => ResourceManager.GetString("Creating", resourceCulture);
        public static string CredentialsValidated => ResourceManager.GetString("CredentialsValidated", resourceCulture);
        public static string DatabaseName => ResourceManager.GetString("DatabaseName", resourceCulture);
        public static string DatabaseStillOutOfDate_1 => ResourceManager.GetString("DatabaseStillOutOfDate_1", resourceCulture);
        public static string DomainTrustRelationship_1 => ResourceManager.GetString("DomainTrustRelationship_1", resourceCulture);
        public static string DoNotUseOldVersions => ResourceManager.GetString("DoNotUseOldVersions", resourceCulture);
        public static string ErrorColor => ResourceManager.GetString("ErrorColor", resourceCulture);
        public static string ErrorCreatingDatabase => ResourceManager.GetString("ErrorCreatingDatabase", resourceCulture);
        public static string ErrorSavingConnectionString_1 => ResourceManager.GetString("ErrorSavingConnectionString_1", resourceCulture);
        public static string ErrorUpdatingDatabaseMigrationsTable => ResourceManager.GetString("ErrorUpdatingDatabaseMigrationsTable", resourceCulture);
        public static string ErrorUpdatingDatabaseRollingBack => ResourceManager.GetString("ErrorUpdatingDatabaseRollingBack", resourceCulture);
        public static string ExistingDatabaseTitle => ResourceManager.GetString("ExistingDatabaseTitle", resourceCulture);
        public static string FailedToValidateCredentials => ResourceManager.GetString("FailedToValidateCredentials", resourceCulture);
        public static string FinishMigration => ResourceManager.GetString("FinishMigration", resourceCulture);
        public static string FinishNew => ResourceManager.GetString("FinishNew", resourceCulture);
        public static string GroupPermissionsFailed => ResourceManager.GetString("GroupPermissionsFailed", resourceCulture);
        public static string GroupPermissionsSet => ResourceManager.GetString("GroupPermissionsSet", resourceCulture);
        public static string InstallationSuccess => ResourceManager.GetString("InstallationSuccess", resourceCulture);
        public static string Instructions => ResourceManager.GetString("Instructions", resourceCulture);
        public static string Migrating => ResourceManager.GetString("Migrating", resourceCulture);
        public static string MigrationAlreadyInProgress => ResourceManager.GetString("MigrationAlreadyInProgress", resourceCulture);
        public static string MigrationSuccess => ResourceManager.GetString("MigrationSuccess", resourceCulture);
        public static string NewDatabaseTitle => ResourceManager.GetString("NewDatabaseTitle", resourceCulture);
        public static string NoSettingsToMigrate_1 => ResourceManager.GetString("NoSettingsToMigrate_1", resourceCulture);
        public static string Refresh => ResourceManager.GetString("Refresh", resourceCulture);
        public static string RescheduleTasks => ResourceManager.GetString("RescheduleTasks", resourceCulture);
        public static string SelectedGroupsWillBeEnrolled => ResourceManager.GetString("SelectedGroupsWillBeEnrolled", resourceCulture);
        public static string ServerName => ResourceManager.GetString("ServerName", resourceCulture);
        public static string SetSiteServer => ResourceManager.GetString("SetSiteServer", resourceCulture);
        public static string SuccessColor => ResourceManager.GetString("SuccessColor", resourceCulture);
        public static string TasksNeedRescheduling => ResourceManager.GetString("TasksNeedRescheduling", resourceCulture);
        public static string TestConnectionToContinue => ResourceManager.GetString("TestConnectionToContinue", resourceCulture);
        public static string TestingConnection => ResourceManager.GetString("TestingConnection", resourceCulture);
        public static string TestServerConnection => ResourceManager.GetString("TestServerConnection", resourceCulture);
        public static string Title => ResourceManager.GetString("Title", resourceCulture);
        public static string UnspecifiedFailure => ResourceManager.GetString("UnspecifiedFailure", resourceCulture);
        public static string UpdatedDatabase_2 => ResourceManager.GetString("UpdatedDatabase_2", resourceCulture);
        public static string UserTestFailed_1 => ResourceManager.GetString("UserTestFailed_1", resourceCulture);
        public static string ValidateCredentials => ResourceManager.GetString("ValidateCredentials", resourceCulture);
        public static string ValidateCredentialsToContinue => ResourceManager.GetString("ValidateCredentialsToContinue", resourceCulture);
        public static string ValidatingCredentials => ResourceManager.GetString("ValidatingCredentials", resourceCulture);
        public static string VerifiedWriteAccess_1 => ResourceManager.GetString("VerifiedWriteAccess_1", resourceCulture);
        public static string WarningColor => ResourceManager.GetString("WarningColor", resourceCulture);
        public static string Welcome => ResourceManager.GetString("Welcome", resourceCulture);
        public static string XUsesIntegratedWindowsAuthentication_1 => ResourceManager.GetString("XUsesIntegratedWindowsAuthentication_1", resourceCulture);
    }
}
