using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers.Settings;
using MELRERO.Core;
using MELRERO.Core.Net;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Wsus
{
    /// <summary>
    /// Provides abstraction for connecting to a WSUS server.
    /// </summary>
    public sealed class WsusConnectionFactory : IWsusConnectionFactory
    {
        /// <summary>
        /// Synchronize access to <see cref="_wsusConnection"/>.
        /// </summary>
        private static readonly SemaphoreSlim _connectionLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// <see cref="Version"/> of the client assembly built against.
        /// </summary>
        private static readonly Version _wsusClientVersion = Assembly.GetAssembly(typeof(IUpdateServer)).GetName().Version;

        /// <summary>
        /// True if program just opened and no connection has been made yet.
        /// </summary>
        private static bool _onStartup = true;

        /// <summary>
        /// The current connection, or <c>null</c> if not connected.
        /// </summary>
        private static WsusServer _currentServer;

        /// <summary>
        /// The current connection.
        /// </summary>
        private static IWsusConnection _wsusConnection;

        /// <summary>
        /// Gets the name of the current Wsus server being used or
        /// <c>null</c> if not connected.
        /// </summary>
        /// <value>
        /// The name of the WSUS server, or <c>null</c> if no connection
        /// has been established yet.
        /// </value>
        public static string WsusServerName => _currentServer?.ServerName;
        internal static Version WsusClientVersion => _wsusClientVersion;

        /// <summary>
        /// The connection made last, or <c>null</c> if none was made or the last attempt failed.
        /// </summary>
        internal static IWsusConnection CurrentConnection => _wsusConnection;

        /// <summary>
        /// Ensures connection information is present before running code that
        /// requires it.
        /// </summary>
        /// <param name="settings">The settings to use to connect.</param>
        /// <returns>True if connected; otherwise false.</returns>
        public static async Task<bool> EnsureConnectedAsync(SettingsData settings)
        {
            Argument.NotNull(settings, nameof(settings));

            var connectionFactory = new WsusConnectionFactory();

            return await connectionFactory.ConnectAsync(
                    new WsusServer(settings.WsusServerName, settings.WsusServerPort, settings.IsSecureConnection))
                .ConfigureAwait(false) != null;
        }

        /// <inheritdoc />
        public async Task<IWsusConnection> ConnectAsync(WsusServer wsusServer)
        {
            Argument.NotNull(wsusServer, nameof(wsusServer));

            // A fast check without the lock; it is repeated under the lock because another caller
            // may have connected while this one waited.
            if (_wsusConnection != null && VerifySettingsUnchanged(wsusServer))
            {
                return _wsusConnection;
            }

            try
            {
                // WaitAsync is inside the try, so if it throws, finally still calls Release
                // without the lock having been taken.
                await _connectionLock.WaitAsync().ConfigureAwait(false);

                // Rerun query after obtaining lock in case another thread created valid connection
                if (_wsusConnection != null && VerifySettingsUnchanged(wsusServer))
                {
                    return _wsusConnection;
                }

                _wsusConnection = await ConnectToWsusAsync(wsusServer.ServerName, wsusServer.Port, wsusServer.UseSsl).ConfigureAwait(false);
            }
            finally
            {
                // The requested server is recorded even when the connection failed and is null;
                // the null check on the connection keeps a later call from reusing it and forces a
                // reconnect.
                _currentServer = wsusServer;
                _connectionLock.Release();
            }

            return _wsusConnection;
        }

        /// <inheritdoc />
        public Task<IWsusConnection> ConnectAsync(SettingsData settingsData)
        {
            Argument.NotNull(settingsData, nameof(settingsData));

            return ConnectAsync(new WsusServer(settingsData.WsusServerName, settingsData.WsusServerPort, settingsData.IsSecureConnection));
        }

        /// <inheritdoc />
        public async Task<IWsusConnection> LoadSettingsAndConnectAsync()
        {
            var settings = new SettingsData();
            await settings.LoadAsync(CancellationToken.None).ConfigureAwait(false);

            return await ConnectAsync(new WsusServer(settings.WsusServerName, settings.WsusServerPort, settings.IsSecureConnection)).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the state of the WSUS server.
        /// </summary>
        /// <param name="settingsData">
        /// The settings to use to connect.
        /// </param>
        /// <returns>
        /// An UpdateServerConfigurationState value indicating the state of the WSUS server.
        /// </returns>
        internal static async Task<UpdateServerConfigurationState> GetUpdateServerConfigurationStateAsync(SettingsData settingsData)
        {
            if (!await EnsureConnectedAsync(settingsData).ConfigureAwait(false))
            {
                // When no connection can be made the default enum value is returned, which cannot
                // be told apart from a real state with that value.
                return default(UpdateServerConfigurationState);
            }

            var synchronizer = _wsusConnection.CreateSynchronizer();
            return synchronizer.UpdateConfigurationState();
        }

        /// <summary>
        /// Connect to the Wsus site configured on the machine and initialize connection variables
        /// and the view cache.
        /// </summary>
        /// <param name="name">The server name to connect to</param>
        /// <param name="port">The port configured on the WSUS server.</param>
        /// <param name="useSsl">Indicates whether we're using SSL (https) url or not (http).</param>
        /// <returns>An IWsusConnection object.  May be <c>null</c>.</returns>
        private static async Task<IWsusConnection> ConnectToWsusAsync(string name, int port, bool useSsl)
        {
            var wsusServer = default(IUpdateServer);
            var wsusServerConfig = default(IUpdateServerConfiguration);

            try
            {
                // An empty name or any casing of LOCALHOST is treated as the local machine and
                // normalized to "localhost".
                var serverName = string.IsNullOrEmpty(name) ||
                                 string.Equals(name, "LOCALHOST", StringComparison.OrdinalIgnoreCase)
                    ? "localhost"
                    : name;

                // A name that resolves to this machine also counts as local, which allows the
                // default local connection attempt when SSL is off.
                var localServer = string.IsNullOrEmpty(name) ||
                                  string.Equals(name, "LOCALHOST", StringComparison.OrdinalIgnoreCase) ||
                                   name.IsLocalMachine();

                wsusServer = await CurrentServerAsync(port, useSsl, serverName, localServer).ConfigureAwait(false);

                if (wsusServer == null)
                {
                    return null;
                }

                // The configuration is fetched first as a check that the server answers; a null
                // result aborts the connection.
                wsusServerConfig = CurrentServerConfiguration(wsusServer);

                if (wsusServerConfig == null)
                {
                    return null;
                }

                // Initialize the classification map because the parent company
                // names are stored as classifications (not products for companies...)
                var classificationMap = CreateClassificationMap(wsusServer);

                if (classificationMap == null)
                {
                    Logging.WriteLog(Resources.FailedToCreateClassificationMap);

                    return null;
                }

                return new WsusConnection(wsusServer, wsusServerConfig, classificationMap);
            }
            catch (Exception ex)
            {
                if (ex.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(Resources.CouldNotConnectToWsus);
                Logging.WriteLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Creates a dictionary to store the classification name in English for the
        /// sake of comparing with 'en' text in XML files. If the preferred culture can
        /// be used, it is also added.
        /// </summary>
        /// <param name="server">The IUpdateServer object.</param>
        /// <returns>A dictionary containing strings of classification Guids and classification
        /// name in English (always) and if possible, the machine's preferred culture.</returns>
        private static Dictionary<Guid, Tuple<PackageUpdateClassification, string>> CreateClassificationMap(IUpdateServer server)
        {
            // The server's preferred culture is switched to fetch English names, so it is saved
            // here and set back afterwards or in the catch blocks.
            var currentLanguage = server.PreferredCulture;

            // Define our map of classifications to their corresponding UI classification so we can
            // use a friendly name for it
            var classificationMap = new Dictionary<Guid, Tuple<PackageUpdateClassification, string>>();

            try
            {
                CreateEnglishClassificationMap(classificationMap, server);

                // For an English server no second lookup is needed, and the culture is left at
                // "en", its original value.
                if (!String.Equals(
                    currentLanguage,
                    "en",
                    StringComparison.OrdinalIgnoreCase))
                {
                    UpdateClassificationMapForCulture(currentLanguage, classificationMap, server);
                }

                return classificationMap;
            }
            catch (ArgumentOutOfRangeException)
            {
                // This exception is thrown when the language code is wrong, which happens when the
                // machine has never been configured to use foreign languages. Restore the
                // old language code anyway.
                server.PreferredCulture = currentLanguage;
                return classificationMap;
            }
            catch (Exception ex)
            {
                if (ex.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(ex);
                server.PreferredCulture = currentLanguage;
                return null;
            }
        }

        /// <summary>
        /// Creates a dictionary to store the classification name in English for the
        /// sake of comparing with 'en' text in XML files.
        /// </summary>
        /// <param name="classificationMap">The classification map to use as a base (we later augment
        /// it with the user's language).</param>
        /// <param name="server">The IUpdateServer object.</param>
        private static void CreateEnglishClassificationMap(
            IDictionary<Guid, Tuple<PackageUpdateClassification, string>> classificationMap,
            IUpdateServer server)
        {
            // The classifications are returned based on the PreferredCulture on the WSUS machine,
            // so set it to English (default language of the XML files) before
            // we lookup the classification ID so we can capture the English name
            server.PreferredCulture = "en";
            var classifications = server.GetUpdateClassifications();

            foreach (IUpdateClassification classification in classifications)
            {
                // Titles are matched exactly in English; any classification with another title is
                // left out of the map.
                switch (classification.Title)
                {
                    case "Critical Updates":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.Critical, classification.Title);
                            break;
                        }

                    case "Security Updates":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.Security, classification.Title);
                            break;
                        }

                    case "Updates":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.Update, classification.Title);
                            break;
                        }

                    case "Update Rollups":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.UpdateRollup, classification.Title);
                            break;
                        }

                    case "Feature Packs":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.FeaturePack, classification.Title);
                            break;
                        }

                    case "Service Packs":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.ServicePack, classification.Title);
                            break;
                        }

                    case "Tools":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.Tool, classification.Title);
                            break;
                        }

                    case "Hotfixes":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.Hotfix, classification.Title);
                            break;
                        }

                    case "Drivers":
                        {
                            classificationMap[classification.Id] = Tuple.Create(
                                PackageUpdateClassification.Driver, classification.Title);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns the current server.
        /// </summary>
        /// <param name="port">The WSUS port.</param>
        /// <param name="useSsl">Indicates whether we're using SSL (https) url or not (http).</param>
        /// <param name="serverName">The server name.</param>
        /// <param name="wsusIsLocal">Indicates whether WSUS is running locally or not.</param>
        /// <returns>An IUpdateServer object or <c>null</c> if WSUS is not configured or local defaults
        /// were specified.</returns>
        private static async Task<IUpdateServer> CurrentServerAsync(int port, bool useSsl, string serverName, bool wsusIsLocal)
        {
            var wsusServer = default(IUpdateServer);

            // If the server is local and we're not using SSL (https) then use defaults
            // If WSUS is not installed, this throws an exception
            if (useSsl == false && wsusIsLocal)
            {
                try
                {
                    wsusServer = await Task.Run(() => AdminProxy.GetUpdateServer()).ConfigureAwait(false);
                    Logging.WriteLog(Resources.ConnectedUsingDefaults_1, serverName);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            return wsusServer ?? await Task.Run(() => AdminProxy.GetUpdateServer(serverName, useSsl, port)).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the current server configuration.
        /// </summary>
        /// <param name="server">An IUpdateServer object.</param>
        /// <returns>An IUpdateServerConfiguration object.</returns>
        private static IUpdateServerConfiguration CurrentServerConfiguration(IUpdateServer server)
        {
            var configuration = server.GetConfiguration();

            if (configuration == null)
            {
                return null;
            }

            // Only log the first time a connection is made
            if (_onStartup)
            {
                Logging.WriteLog(Resources.ConnectedToWsus_3, server.Version, _wsusClientVersion, VersionMismatch(server) ? Resources.ClientServerVersionMismatch : null);
                _onStartup = false;
            }

            return configuration;
        }

        /// <summary>
        /// Updates classification dictionary with classification's current culture.
        /// </summary>
        /// <param name="savedCulture">The original culture to restore after we're done swapping.</param>
        /// <param name="classificationMap">The classification map to update.</param>
        /// <param name="server">An IUpdateServer object.</param>
        private static void UpdateClassificationMapForCulture(
            string savedCulture,
            IDictionary<Guid, Tuple<PackageUpdateClassification, string>> classificationMap,
            IUpdateServer server)
        {
            server.PreferredCulture = savedCulture;
            var classifications = server.GetUpdateClassifications();

            foreach (IUpdateClassification classification in classifications)
            {
                // Only classifications already mapped from English get a local title; their
                // package type is kept and only the display name is replaced.
                if (!classificationMap.ContainsKey(classification.Id))
                {
                    continue;
                }

                var packageType = classificationMap[classification.Id].Item1;

                classificationMap[classification.Id] = Tuple.Create(packageType, classification.Title);
            }
        }

        /// <summary>
        /// Verifies the specified Wsus server has the same settings
        /// as <see cref="_currentServer"/>.
        /// </summary>
        /// <param name="server">
        /// The Wsus server to compare against.
        /// </param>
        /// <returns>
        /// True if all settings are equal; otherwise false.
        /// </returns>
        private static bool VerifySettingsUnchanged(WsusServer server)
        {
            // Without a current server, the null-conditional comparisons are false for UseSsl and
            // Port, so the settings count as changed.
            return string.Equals(_currentServer?.ServerName, server.ServerName, StringComparison.OrdinalIgnoreCase) &&
                   _currentServer?.UseSsl == server.UseSsl &&
                   _currentServer?.Port == server.Port;
        }

        /// <summary>
        /// Returns true if the server version is less than the client version.
        /// </summary>
        /// <param name="server">The IUpdateServer object.</param>
        /// <returns>True if the server version is less than the client version; otherwise false.</returns>
        private static bool VersionMismatch(IUpdateServer server)
        {
            // Only a server older than the client assembly counts as a mismatch; a newer server
            // does not.
            return server.Version < _wsusClientVersion;
        }
    }
}
