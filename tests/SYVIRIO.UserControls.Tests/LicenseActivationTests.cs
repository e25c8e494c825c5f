/*
 * Tests the licence activation control and its internal controller. The controller is reached
 * through Call, which invokes its non-public static methods by name and argument count. Online
 * activation runs in a second application domain after the Controllers config's ValidationUrl has
 * been rewritten to point at the local RefusingServer. The result comes back through domain data,
 * and in finally the config text is restored and the domain unloaded. The stored-settings test
 * saves settings inside a TestDatabase scope before building the control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using RefusingLicenseServer;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Tests;
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    // The licence activation control's controller (ActivationController): keys taken from pasted text, and an online
    // activation at the activation server that the settings name, the refusing stand-in here.
    public class LicenseActivationTests
    {
        private const string Key = "ABCDE12345FGHIJ67890KLMNO";
        /// <summary>
        /// Looked up by full name in the control's assembly; GetType returns null if the type is
        /// moved or renamed, and every Call then throws.
        /// </summary>
        private static readonly Type Controller = typeof(LicenseActivation).Assembly.GetType("SYVIRIO.UserControls.ActivationController");

        // In an application domain of its own, whose PropertiesController reads the settings pointed at the stand-in.
        [Fact]
        public void OnlineActivationOfAKeyIsRefusedAndNoLicenceKept()
        {
            string configFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYVIRIO.Controllers.dll.config");
            string config = File.ReadAllText(configFile);
            // Constructed with 401, the number the test expects in the error message; the server
            // counts the requests it receives.
            using (var server = new RefusingServer(401))
            {
                var document = new XmlDocument();
                document.LoadXml(config);
                // The file on disk is rewritten, so restoring its original text in finally matters
                // to every later run that reads it.
                document.SelectSingleNode("//setting[@name='ValidationUrl']/value").InnerText = $"{server.Uri}/validation/";
                document.Save(configFile);
                // Same base directory, so ActivateKey runs against the assemblies and the edited
                // config file there.
                AppDomain domain = AppDomain.CreateDomain("configured", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                try
                {
                    domain.DoCallBack(ActivateKey);
                    Assert.Equal(1, server.Requests);
                    // Expected: connection error Unknown, an error message containing 401, and no
                    // licence file written.
                    Assert.Equal($"{LicensingConnectionError.Unknown}|True|False", domain.GetData("result"));
                }
                finally
                {
                    AppDomain.Unload(domain);
                    File.WriteAllText(configFile, config);
                }
            }
        }

        private static void ActivateKey()
        {
            // Deleting first makes File.Exists below report only what this activation wrote;
            // File.Delete does not throw when the file is absent.
            string license = Path.Combine(PropertiesController.ApplicationDataPath, "License");
            File.Delete(license);
            // Blocks on the Task, since DoCallBack takes a void method; the outcome is packed into
            // one string set on the domain, which the test reads back with GetData.
            var result = Call<Task<ActivationResultWithMessage>>("ActivateKeysAsync", (IReadOnlyCollection<string>)new[] { Key }).Result;
            AppDomain.CurrentDomain.SetData("result", $"{result.ConnectionError}|{result.ErrorMessage.Contains("401")}|{File.Exists(license)}");
        }

        /// <summary>
        /// The control opens with the user's settings as the console stores them in the database: a console that runs
        /// disconnected is offered the manual request.
        /// </summary>
        [Fact]
        public async Task TheControlOpensWithTheUsersStoredSettings()
        {
            using (new TestDatabase())
            {
                SettingsData settings = await SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None);
                // Running disconnected is expected to make the control preselect the manual
                // activation method.
                settings.RunDisconnected = true;
                await SettingsDataFactory.SaveSettingsAsync(settings, new WqlConnectionManager(), "localhost", CancellationToken.None);
                bool manual = false;
                Ui.Run(() =>
                {
                    using (var control = new LicenseActivation())
                        manual = ((RadioButton)control.Controls.Find("rbActivationMethodManual", true).Single()).Checked;
                });
                Assert.True(manual);
            }
        }

        [Fact]
        public void PastedTextGivesEachWellFormedKeyOnce()
        {
            // Four inputs: a lower-case dashed key, the same key upper-case with spaces, text that
            // is no key, and a key with '!' as its last character. Expected result: the one
            // normalised key, once.
            var keys = Call<ICollection<string>>("FindKeys", "abcde-12345-fghij-67890-klmno\r\nABCDE 12345 FGHIJ 67890 KLMNO\tnot a key\nABCDE12345FGHIJ67890KLMN!");
            Assert.Equal(new[] { Key }, keys);
        }

        /// <summary>
        /// Takes the first non-public static method with that name and parameter count and invokes
        /// it without an instance; overloads with the same count are not told apart.
        /// </summary>
        private static T Call<T>(string method, params object[] args) =>
            (T)Controller.GetMethods(BindingFlags.Static | BindingFlags.NonPublic).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
    }
}
