/*
 * Writes a temporary configuration file with an st.data section, then reads and saves
 * DatabaseConfiguration inside separate application domains that load that file. Each callback
 * puts its result in the domain data slot "result", and Run copies it into the static _result. The
 * order read, save, read checks three things: the original values, that the saved file holds no
 * plain connection text, and that the values read afterwards are the saved ones with protection
 * reported.
 */
using System;
using System.IO;
using MELRERO.Data.Configuration;
using Xunit;

namespace MELRERO.Data.Tests
{
    public class DatabaseConfigurationTests
    {
        private const string UserConnection = "Data Source=127.0.0.1;Initial Catalog=Patch;Integrated Security=True";
        private const string ServiceConnection = "Data Source=127.0.0.1;Initial Catalog=Patch;User ID=svc";

        /// <summary>
        /// The configuration is read from the application's configuration file, so each check runs in its own
        /// application domain whose configuration file is one this test writes.
        /// </summary>
        [Fact]
        public void ConnectionStringsAreReadAndSavedProtected()
        {
            string configFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(configFile,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections><sectionGroup name=\"st\">" +
                "<section name=\"st.data\" type=\"MELRERO.Data.Configuration.STDataSection, MELRERO.Data\" /></sectionGroup></configSections>" +
                "<st><st.data commandTimeout=\"30\" userConnection=\"" + UserConnection + "\" serviceConnection=\"" + ServiceConnection + "\" /></st></configuration>");
            try
            {
                Run(configFile, ReadConfiguration);
                // The fields are joined by pipes: user connection, service connection, protected
                // flag, timeout in seconds. The written file is unprotected and has a timeout of
                // 30.
                Assert.Equal(UserConnection + "|" + ServiceConnection + "|False|30", _result);

                // SetConfiguration gets the two connection strings in swapped roles and a
                // 90-second timeout, so the later read can tell the saved values from the original
                // ones.
                Run(configFile, SaveConfiguration);
                string saved = File.ReadAllText(configFile);
                // The saved text carries a DPAPI: marker and no longer holds the plain catalog
                // setting, which shows the strings were written protected.
                Assert.DoesNotContain("Initial Catalog", saved);
                Assert.Contains("DPAPI:", saved);

                Run(configFile, ReadConfiguration);
                Assert.Equal(ServiceConnection + "|" + UserConnection + "|True|90", _result);
            }
            finally
            {
                File.Delete(configFile);
            }
        }

        /// <summary>
        /// Only Run, in the test's own domain, writes this field; the callbacks in the other domain
        /// hand their result back through domain data.
        /// </summary>
        private static string _result;

        private static void Run(string configFile, CrossAppDomainDelegate check)
        {
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile };
            // Each call gets a new domain, so the read after the save loads the rewritten file
            // instead of a section cached by an earlier read.
            AppDomain domain = AppDomain.CreateDomain("configuration", null, setup);
            try
            {
                // DoCallBack runs a static method with no captured state, which is why the checks
                // are static methods that report through SetData.
                domain.DoCallBack(check);
                _result = (string)domain.GetData("result");
            }
            finally
            {
                // Unloading in finally removes the domain even when the callback throws.
                AppDomain.Unload(domain);
            }
        }

        private static void ReadConfiguration()
        {
            AppDomain.CurrentDomain.SetData("result", string.Join("|", DatabaseConfiguration.UserConnection, DatabaseConfiguration.ServiceConnection,
                DatabaseConfiguration.IsProtected, DatabaseConfiguration.CommandTimeout.TotalSeconds));
        }

        private static void SaveConfiguration()
        {
            DatabaseConfiguration.SetConfiguration(TimeSpan.FromSeconds(90), ServiceConnection, UserConnection);
            AppDomain.CurrentDomain.SetData("result", DatabaseConfiguration.UserConnection);
        }
    }
}
