/*
 * Works out which earlier release a migration starts from and returns it as a SupportedVersion.
 * The public detect methods check the database first: if this is not a new install and the
 * database exists, a table-version state of AllVersionsMatch or Preupgrade gives Version20201.
 * Otherwise they load the patch settings XML into _patchConfig and work through a chain of element
 * checks, handing off to DetectMigrationCasePre34087 and then DetectMigrationCasePre29206 for the
 * narrower cases. The private helpers read _patchConfig, so they are valid only after a detect
 * method has loaded it. Each step publishes telemetry through StateEventAggregator.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Wmi;

using VersionNotFoundException = SYVIRIO.Controllers.DatabaseSchema.VersionNotFoundException;
using SYVIRIO.UserControls;

namespace SYVIRIO.DataMigrationTool
{
    public sealed class MigrationDetector
    {
        private readonly DatabaseConnectionSettings _connectionSettings;
        /// <summary>
        /// Used only in the pre-29206 branch, and only when shared settings are not disabled, to
        /// query site settings.
        /// </summary>
        private readonly ISccmConnection _sccmConnection;
        private readonly string _settingsPath;
        /// <summary>
        /// Null until a detect method loads the file, then replaced on every detection, so the
        /// helpers always read the file as it was at the latest call.
        /// </summary>
        private XDocument _patchConfig;

        /// <summary>
        /// Stores the dependencies without checking them. The settings file is not read here, so a
        /// bad path shows up only at detection time.
        /// </summary>
        public MigrationDetector(string settingsPath, ISccmConnection sccmConnection, DatabaseConnectionSettings connectionSettings)
        {
            _settingsPath = settingsPath;
            _sccmConnection = sccmConnection;
            _connectionSettings = connectionSettings;
        }

        /// <summary>
        /// A new install skips the database check entirely, so IsNewInstall sends detection to the
        /// settings file even when a database is present.
        /// </summary>
        internal SupportedVersion DetectMigrationCase()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Breadcrumb, "dmt.MigrationDetector.DetectMigrationCase"));
            // Check for db first
            if (!_connectionSettings.IsNewInstall && DatabaseValidation.DoesDatabaseExist(_connectionSettings))
            {

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.DatabaseDetected"));
                Logging.WriteLog("Database detected.");
                try
                {
                    // Any state other than AllVersionsMatch or Preupgrade falls through to the
                    // settings-file checks instead of returning.
                    var databaseVersion = DatabaseValidation.IsEveryTableVersionUpToDate(_connectionSettings.ConnectionString);
                    if (databaseVersion == DatabaseState.AllVersionsMatch ||
                        databaseVersion == DatabaseState.Preupgrade)
                        return SupportedVersion.Version20201;
                }
                catch (VersionNotFoundException ex)
                {
                    // A missing version record is logged and then treated like having no usable
                    // database, so detection goes on to the settings file.
                    Logging.WriteLog(ex);
                }
            }

            try
            {
                // Now look in patch tool
                _patchConfig = XDocument.Load(_settingsPath);
                // If no IsSharedSettingsEnabled element exists anywhere in the document, migration
                // is not supported and None is returned.
                bool preupgrade = IsMigrationCasePre1488();

                if (preupgrade)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.IsMigrationCasePre1488: Yes"));

                    return SupportedVersion.None;
                }

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.IsMigrationCasePre1488: No"));

                // Descendants searches the whole document, so this element counts at any depth and
                // whatever its value; its presence alone selects the pre-34087 path.
                if (_patchConfig.Descendants("UseExternalSigningProcess").Any())
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.FoundExternalSigningProcessSetting: Yes"));

                    return DetectMigrationCasePre34087();
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.FoundExternalSigningProcessSetting: No"));

                // A file that has IsSharedSettingsEnabled but no UseExternalSigningProcess maps to
                // Version20192.
                return SupportedVersion.Version20192;
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                // Only access and I/O failures map to None here, including a missing file or
                // directory, since both are IOException subclasses. Other exceptions, such as an
                // XmlException from malformed content, reach the caller.
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase: NoPatchConfigFile"));

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.SupportedVersion: None"));
                Logging.WriteLog(ex.Message);
                return SupportedVersion.None;
            }
        }

        /// <summary>
        /// Follows the same decision chain as DetectMigrationCase. Only the table-version query is
        /// awaited and given the token; the existence check, the file load and any site-settings
        /// query run synchronously and ignore cancellation.
        /// </summary>
        public async Task<SupportedVersion> DetectMigrationCaseAsync(CancellationToken cancellationToken)
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Breadcrumb, "dmt.MigrationDetector.DetectMigrationCase"));
            // Check for db first
            if (!_connectionSettings.IsNewInstall && DatabaseValidation.DoesDatabaseExist(_connectionSettings))
            {

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.DatabaseDetected"));
                Logging.WriteLog("Database detected.");
                try
                {
                    // ConfigureAwait(false) lets the rest of the method, including the XML load
                    // and the telemetry publishing, continue off the captured context, such as a
                    // UI thread.
                    var databaseVersion = await DatabaseValidation
                        .IsEveryTableVersionUpToDateAsync(_connectionSettings.ConnectionString, cancellationToken)
                        .ConfigureAwait(false);
                    if (databaseVersion == DatabaseState.AllVersionsMatch ||
                        databaseVersion == DatabaseState.Preupgrade)
                        return SupportedVersion.Version20201;
                }
                catch (VersionNotFoundException ex)
                {
                    Logging.WriteLog(ex);
                }
            }

            try
            {
                // Now look in patch tool
                _patchConfig = XDocument.Load(_settingsPath);
                bool preupgrade = IsMigrationCasePre1488();

                if (preupgrade)
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.IsMigrationCasePre1488: Yes"));

                    return SupportedVersion.None;
                }

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.IsMigrationCasePre1488: No"));

                if (_patchConfig.Descendants("UseExternalSigningProcess").Any())
                {
                    StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.FoundExternalSigningProcessSetting: Yes"));

                    return DetectMigrationCasePre34087();
                }
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.FoundExternalSigningProcessSetting: No"));

                return SupportedVersion.Version20192;
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase: NoPatchConfigFile"));

                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCase.SupportedVersion: None"));
                Logging.WriteLog(ex.Message);
                return SupportedVersion.None;
            }
        }

        /// <summary>
        /// Reached only from DetectMigrationCasePre34087 after ExternalProcessInputFolder is found.
        /// By then the settings file is loaded and, through the pre-1488 check, is known to contain
        /// IsSharedSettingsEnabled.
        /// </summary>
        private SupportedVersion DetectMigrationCasePre29206()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Breadcrumb, "dmt.MigrationDetector.DetectMigrationCasePre29206"));

            // This must be pre 20.1. Sort out which version
            var element = _patchConfig.Descendants("IsSharedSettingsEnabled").FirstOrDefault();
            // Only the first IsSharedSettingsEnabled element counts. Its text is compared ignoring
            // case, so "False" or "FALSE" match, while "0" or an empty value fall through to the
            // site-settings query.
            if (element != null && string.Equals("false", element.Value, StringComparison.OrdinalIgnoreCase))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.SharedSettingsEnabled: No"));
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.Version: 2.4 Update 1"));
                return SupportedVersion.Version24Update1;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.SharedSettingsEnabled: Yes"));

            // The only step that looks beyond the file: it asks the site settings reached through
            // the SCCM connection whether RunDisconnectedShared exists.
            var repo = new SiteSettingsRepository(_sccmConnection);
            if (repo.DoesPropertyExistInSettings("RunDisconnectedShared"))
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.FoundRunDisconnectedSharedSetting: Yes"));
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.Version: 2.4 Update 0"));
                return SupportedVersion.Version24Update0;
            }

            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.FoundRunDisconnectedSharedSetting: No"));
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.Version: 2.4 Update 1"));
            // Shared settings not disabled but no RunDisconnectedShared property also gives
            // Version24Update1, the same result as shared settings disabled.
            return SupportedVersion.Version24Update1;
        }

        /// <summary>
        /// The checks run in a fixed order, so ExternalProcessInputFolder takes priority over
        /// OwningConsoleMachineName. For example, a file with IsSharedSettingsEnabled set to false,
        /// UseExternalSigningProcess and ExternalProcessInputFolder passes both checks in the
        /// detect method, enters here, takes the first branch and ends as Version24Update1.
        /// </summary>
        private SupportedVersion DetectMigrationCasePre34087()
        {
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Breadcrumb, "dmt.MigrationDetector.DetectMigrationCasePre34087"));

            // This must be pre 34087
            //Is the ExternalProcessInputFolder setting is present then it must be none of the new cases
            if (_patchConfig.Descendants("ExternalProcessInputFolder").Any())
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre34087.FoundExternalProcessInputFolderSetting: Yes"));

                return DetectMigrationCasePre29206();
            }
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre34087.FoundExternalProcessInputFolderSetting: No"));

            // If the OwningConsoleMachineName setting is present then it must be the 2.4 update 2 case
            if (_patchConfig.Descendants("OwningConsoleMachineName").Any())
            {
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre34087.FoundOwningConsoleMachineNameSetting: Yes"));
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.Version: 2.4 Update 2"));

                return SupportedVersion.Version24Update2;
            }
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre34087.FoundOwningConsoleMachineNameSetting: No"));
            // Getting here means UseExternalSigningProcess is present but neither
            // ExternalProcessInputFolder nor OwningConsoleMachineName is, and Version20191 is
            // returned with no further checks.
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Info, "dmt.MigrationDetector.DetectMigrationCasePre29206.Version: 2019.1"));

            // This must be a 2019.1 case so no detection to do
            return SupportedVersion.Version20191;
        }

        /// <summary>
        /// True when no IsSharedSettingsEnabled element exists at any depth. The element's value is
        /// not examined here.
        /// </summary>
        private bool IsMigrationCasePre1488()
        {
            return _patchConfig.Descendants("IsSharedSettingsEnabled").Any() == false;
        }
    }
}
