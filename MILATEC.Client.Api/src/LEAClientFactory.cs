/*
 * Builds one cached client API object from a table that maps component keys to assembly-qualified
 * type names. The static constructor fills the table with defaults. Configure lets callers replace
 * the type names of keys already present. CreateClientAPI registers every entry with
 * ComponentRegistration, creates the six instances the LEAClientApi constructor needs and caches
 * the result. A Configure call therefore takes effect only on the next rebuild, which happens when
 * no object is cached yet or ComponentRegistration reports it is not registered.
 */
namespace MILATEC.Client.Api
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using ILS.Common.Configuration;
    using ILS.Common.Logging;
    using MILATEC.Server.Api;
    using MILATEC.Client.Api.NodeLock;

    /// <summary>
    /// Defines the <see cref="LEAClientFactory" />.
    /// </summary>
    public static class LEAClientFactory
    {
        /// <summary>
        /// Defines the _components.
        /// </summary>
        private static readonly Dictionary<string, string> _components;

        /// <summary>
        /// Defines the Assembly.
        /// </summary>
        private const string Assembly = "MILATEC.Client.Api";

        /// <summary>
        /// Defines the _theApi.
        /// </summary>
        private static ILEAClientApi _theApi = null;

        /// <summary>
        /// Initializes static members of the <see cref="LEAClientFactory"/> class.
        /// </summary>
        static LEAClientFactory()
        {
            // The default comparer is case-sensitive, so Configure matches keys exactly; for
            // example "Logger" would not replace "logger".
            _components = new Dictionary<string, string>();

            _components.Add("logger", "ILS.Common.Logging.LoggerFacade, ILS.Common");
            // The defaults point at this assembly's own types, e.g.
            // "MILATEC.Client.Api.NodeLock.DeviceControl,MILATEC.Client.Api".
            _components.Add("deviceSignature", string.Format(CultureInfo.InvariantCulture, "{0}.NodeLock.DeviceControl,{0}", Assembly));
            _components.Add("macSignature", string.Format(CultureInfo.InvariantCulture, "{0}.NodeLock.MacAddress,{0}", Assembly));
            _components.Add("machineSignature", string.Format(CultureInfo.InvariantCulture, "{0}.NodeLock.Machine,{0}", Assembly));
            _components.Add("machineIdentity", string.Format(CultureInfo.InvariantCulture, "{0}.NodeLock.MachineIdentity,{0}", Assembly));
            _components.Add("storage", string.Format(CultureInfo.InvariantCulture, "{0}.WindowsStorage,{0}", Assembly));
            _components.Add("verification", string.Format(CultureInfo.InvariantCulture, "{0}.Verification,{0}", Assembly));
            _components.Add("credentials", string.Format(CultureInfo.InvariantCulture, "{0}.WindowsSecureCredentials,{0}", Assembly));
            _components.Add("storeConfiguration", string.Format(CultureInfo.InvariantCulture, "{0}.StorageConfigurationProvider,{0}", Assembly));
            // Every key added here is read by its literal name in RegisterComponents or
            // CreateClientAPI, so removing or renaming one makes that indexer throw
            // KeyNotFoundException.
            _components.Add("serverApi", "MILATEC.Server.Api.LicenseServerApi,MILATEC.Server.Api");
        }

        /// <summary>
        /// The Configure.
        /// </summary>
        /// <param name="components">The components<see cref="Dictionary{System.String, System.String}"/>.</param>
        public static void Configure(Dictionary<string, string> components)
        {
            // A null dictionary throws MissingFieldException through CheckForNull, while an empty
            // one leaves every default in place.
            LEAClientUtility.CheckForNull(components, nameof(components) + Properties.Resources.ParameterIsRequired);

            foreach (KeyValuePair<string,string> item in components)
            {
                // Unknown keys are skipped silently, so a misspelt key keeps the default rather
                // than adding an entry nobody reads.
                if (_components.ContainsKey(item.Key))
                {
                    _components[item.Key] = item.Value;
                }
            }
        }

        /// <summary>
        /// The RegisterComponents.
        /// </summary>
        private static void RegisterComponents()
        {
            // Reset runs before the ten registrations and Build runs after them, so the order of
            // these calls must be kept.
            ComponentRegistration.Reset();
            ComponentRegistration.RegisterComponent<ILogger>(_components["logger"]);
            ComponentRegistration.RegisterComponent<IDriveSignature>(_components["deviceSignature"]);
            ComponentRegistration.RegisterComponent<INetworkSignature>(_components["macSignature"]);
            ComponentRegistration.RegisterComponent<IMachineSignature>(_components["machineSignature"]);
            ComponentRegistration.RegisterComponent<IMachineIdentity>(_components["machineIdentity"]);
            ComponentRegistration.RegisterComponent<IStorageConfigurationProvider>(_components["storeConfiguration"]);
            ComponentRegistration.RegisterComponent<IStorageStrategy>(_components["storage"]);
            ComponentRegistration.RegisterComponent<IVerification>(_components["verification"]);
            ComponentRegistration.RegisterComponent<ISecureCredentials>(_components["credentials"]);
            ComponentRegistration.RegisterComponent<ILicenseServerApi>(_components["serverApi"]);
            ComponentRegistration.Build();
        }

        /// <summary>
        /// The CreateClientAPI.
        /// </summary>
        /// <returns>The <see cref="ILEAClientApi"/>.</returns>
        public static ILEAClientApi CreateClientAPI()
        {
            // Without a rebuild, the same instance is returned on every call, even if Configure
            // was called after it was built.
            if (_theApi == null || ComponentRegistration.Registered == false)
            {
                RegisterComponents();
                // The same table entries are used for both registration and creation;
                // deviceSignature, macSignature, machineSignature and storeConfiguration are only
                // registered here, never created directly.
                var storage = ComponentRegistration.CreateInstance<IStorageStrategy>(_components["storage"]);
                var machineId = ComponentRegistration.CreateInstance<IMachineIdentity>(_components["machineIdentity"]);
                var verification = ComponentRegistration.CreateInstance<IVerification>(_components["verification"]);
                var logger = ComponentRegistration.CreateInstance<ILogger>(_components["logger"]);
                var secCreds = ComponentRegistration.CreateInstance<ISecureCredentials>(_components["credentials"]);
                var api = ComponentRegistration.CreateInstance<ILicenseServerApi>(_components["serverApi"]);

                _theApi = new LEAClientApi(api, storage, machineId, logger, secCreds, verification);
            }

            return _theApi;
        }
    }
}
