/*
 * Each test drives the activation tool in-process through Harness. Silent switches go to
 * Harness.Main, and forms are built, filled and clicked through their private fields and handlers
 * on Harness's UI thread. The licence server's request count and Harness.Log grow over the whole
 * run, so tests read both first and judge only the difference. Dialogs that would block a handler
 * are answered by timers armed before the handler is called. The one test that writes a licence
 * file deletes it in finally, because several others require that none exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using MELRERO.Licensing.Common;
using MELRERO.Licensing.Serialization.V8;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Tests;
using SYVIRIO.UserControls.STControls;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace SYVIRIO.Activation.Tests
{
    // Each job of the activation tool, through the tool's own start, forms and controllers, against the refusing
    // licence server: every activation ends at the refusal or rejection, and no licence is kept.
    public class ActivationTests
    {
        /// <summary>
        /// A fixed test key, used both as the key to activate and as the key expected back in files
        /// and list items.
        /// </summary>
        private const string Key = "ABCDE12345FGHIJ67890KLMNO";
        private static readonly string Desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

        private static string LicensePath => Harness.LicensePath;

        [Fact]
        public void SilentTrialIsRefusedByTheActivationServer()
        {
            // Counts taken before the run. The assertions compare against them, since both values
            // keep growing across tests.
            int requests = Harness.LicenseServer.Requests, logged = Harness.Log.Count;
            Harness.Main("-ACTIVATETRIAL");
            Assert.Equal(requests + 1, Harness.LicenseServer.Requests);
            // Skip keeps only the lines logged by this run, and the server refuses with 401, so
            // that code must appear.
            Assert.Contains(Harness.Log.Skip(logged), line => line.Contains("401"));
            Assert.False(File.Exists(LicensePath));
        }

        [Fact]
        public void SilentKeyActivationIsRefusedByTheActivationServer()
        {
            int requests = Harness.LicenseServer.Requests, logged = Harness.Log.Count;
            Harness.Main("-ACTIVATE", Key, "KLMNO67890FGHIJ12345ABCDE");
            Assert.Equal(requests + 1, Harness.LicenseServer.Requests);
            Assert.Contains(Harness.Log.Skip(logged), line => line.Contains(nameof(LicensingException)) && line.Contains("401"));
            Assert.False(File.Exists(LicensePath));
        }

        [Fact]
        public void OnlineKeyActivationFromTheFormIsRefused()
        {
            int requests = Harness.LicenseServer.Requests;
            string status = null;
            // Created outside the UI action so that its ActivationState can still be checked after
            // the form is disposed.
            STActivationItem item = STActivationItem.Create(Key);
            using (new TestDatabase())
                Harness.Run(() =>
                {
                    using (var form = new STActivationForm())
                    {
                        // Shown, the form reads the user's settings from the database.
                        form.Show();
                        // Apply is not pressed until the form's private settings field has been
                        // filled from the test database.
                        Harness.WaitUntil(() => Harness.Get<SettingsData>(form, "_settingsData") != null);
                        Harness.Get<STLicenseActivationView>(form, "uxActivationView").AddOrUpdate(item);
                        // Invokes the private click handler with the form as sender, as a real
                        // click would.
                        Harness.Call(form, "BtnApplyClick", form, EventArgs.Empty);
                        STLabel label = Harness.Get<STLabel>(form, "lblStatus");
                        // The status is set asynchronously, so the wait pumps messages until it
                        // shows. The wait gives up after 60 seconds, and an empty status then
                        // fails the assertion below.
                        Harness.WaitUntil(() => !string.IsNullOrWhiteSpace(label.Text));
                        status = label.Text;
                    }
                });
            Assert.Equal(requests + 1, Harness.LicenseServer.Requests);
            // The 401 refusal is shown to the user as the server-unavailable message, and the item
            // ends in the Error state.
            Assert.Equal(Resources.ErrorServerUnavailable, status);
            Assert.Equal(STActivationState.Error, item.ActivationState);
            Assert.False(File.Exists(LicensePath));
        }

        [Fact]
        public void AnEmptyKeyFieldAddsNoKey()
        {
            Harness.Run(() =>
            {
                using (var form = new STActivationForm())
                {
                    // The form is never shown and txtKey is left empty, so adding must be refused.
                    Harness.Call(form, "BtnAddToList", form, EventArgs.Empty);
                    // The refusal is reported through the error provider on the key box, not
                    // through a dialog.
                    Assert.Equal(Resources.KeyMalformed, Harness.Get<DXErrorProvider>(form, "errorProvider").GetError(Harness.Get<STTextBox>(form, "txtKey")));
                    Assert.Empty(Harness.Get<STLicenseActivationView>(form, "uxActivationView").Items);
                }
            });
        }

        [Fact]
        public void OfflineRequestFilesAreWrittenOnTheDesktopForTheListedKeys()
        {
            // CreateDirectory does nothing when the folder already exists, so the test also works
            // on an account without a desktop folder.
            Directory.CreateDirectory(Desktop);
            string request = Path.Combine(Desktop, "LicenseInfo.xml");
            // Removes a file left by an earlier run so that the check below reads this run's
            // output. File.Delete does nothing when the file is missing.
            File.Delete(request);
            var texts = new List<string>();
            Harness.Run(() =>
            {
                using (var form = new STActivationForm())
                {
                    Harness.Get<STLicenseActivationView>(form, "uxActivationView").AddOrUpdate(STActivationItem.Create(Key));
                    // Armed before the handler because the confirmation the handler opens is modal
                    // and blocks the call until this timer clicks OK. Its control texts land in
                    // texts.
                    Harness.AnswerDialog("License:", "OK", texts);
                    Harness.Call(form, "BtnCreateRequestClick", form, EventArgs.Empty);
                }
            });
            Assert.Contains(Key, File.ReadAllText(request));
            Assert.True(File.Exists(Path.Combine(Desktop, "DisconnectedLicenseInfo.txt")));
            // The confirmation must point the user to either the manual-activation address or the
            // licence email address.
            Assert.Contains(texts, text => text.Contains(Branding.Branded.ManualActivationUri.AbsoluteUri) || text.Contains(Branding.Branded.UpdateLicenseEmailAddress));
        }

        [Fact]
        public void AnImportedLicenceFileWithoutAValidSignatureIsRejected()
        {
            Directory.CreateDirectory(Desktop);
            // A response for the key whose licence carries arbitrary capability and validation
            // bytes, so it holds no valid signature.
            var response = new ActivateResponse
            {
                ActivationKeys = new[] { new ActivationKeyInfoDto { ActivationKey = Key } },
                License = new LicenseDto { ActivationKey = Key, Capabilities = new byte[] { 1, 2, 3 }, Validation = new byte[] { 4, 5, 6 } }
            };
            using (FileStream file = File.Create(Path.Combine(Desktop, "PatchLicense.xml")))
                new DataContractSerializer(typeof(ActivateResponse)).WriteObject(file, response);

            var texts = new List<string>();
            Harness.Run(() =>
            {
                using (var form = new STActivationForm())
                {
                    // Both dialogs are armed before the handler. The open dialog is answered with
                    // Open and its texts are discarded; the rejection message is then collected
                    // into texts.
                    Harness.AnswerDialog(Resources.OpenLicenseInfo, "Open", new List<string>());
                    Harness.AnswerDialog(Resources.InvalidManualActivationFile, "OK", texts);
                    Harness.Call(form, "BtnSelectRequestFile", form, EventArgs.Empty);
                }
            });
            Assert.Contains(Resources.InvalidManualActivationFile, texts);
            Assert.False(File.Exists(LicensePath));
        }

        [Fact]
        public void TheLicenceServiceRefusesTheSignInAndTheCredentialIsForgotten()
        {
            int requests = Harness.LicenseServer.Requests, logged = Harness.Log.Count;
            var statuses = new List<string>();
            Harness.Run(() =>
            {
                using (var form = new LeaActivationForm())
                {
                    Harness.Get<STTextBox>(form, "txtUserName").Text = "admin@example.org";
                    Harness.Get<STPasswordBox>(form, "pbPassword").SetPassword("secret");
                    STLabel label = Harness.Get<STLabel>(form, "lblStatus");
                    // Every status shown is kept, since a later refresh can overwrite the login
                    // failure before the assertion runs.
                    label.TextChanged += (s, e) => statuses.Add(label.Text);
                    Harness.Call(form, "BtnRefreshEntitlementsClick", form, EventArgs.Empty);
                    // The sign-in asks the service, and then refreshes the seats once more.
                    Harness.WaitUntil(() => Harness.Log.Skip(logged).Count(line => line.Contains("LeaException")) >= 2);
                }
            });
            // Only more requests than before are required, since both the sign-in and the later
            // refresh reach the server.
            Assert.True(Harness.LicenseServer.Requests > requests);
            Assert.Contains(Resources.InvalidLogin, statuses);
            // After the refusal, no credential may stay stored under the licence-service
            // credential name.
            Assert.False(CredentialController.TryLoadCredential(SccmLeaClient.LeaCredentialName, null, out _));
        }

        [Fact]
        public void WithoutTheDatabaseApplySaysThatActivationNeedsIt()
        {
            var databaseMessage = new List<string>();
            Harness.Run(() =>
            {
                // Not shown, so the user's settings were never read, as when the database is not there.
                using (var form = new LeaActivationForm())
                using (Harness.AnswerDialog(Resources.ActivationRequiresDatabase, "OK", databaseMessage))
                {
                    Harness.Call(form, "BtnApplyClick", form, EventArgs.Empty);
                    // The handler is async, so messages are pumped until the dialog has been
                    // answered. Disposing the timer afterwards keeps it from clicking a dialog in
                    // a later test.
                    Harness.WaitUntil(() => databaseMessage.Count > 0);
                }
            });
            Assert.NotEmpty(databaseMessage);
        }

        /// <summary>
        /// The start opens the key form for a kept licence, with the user's settings as the console stores them in
        /// the database.
        /// </summary>
        [Fact]
        public async Task TheStartOpensTheKeyFormForAKeptLicenceWhoseKeysDoNotValidate()
        {
            Directory.CreateDirectory(PropertiesController.ApplicationDataPath);
            // A kept licence whose key state is recorded as Success, with one-byte capability and
            // validation arrays.
            var kept = new LicenseContainer(new STLicense(new STActivationKey(Key), new byte[] { 1 }, new byte[] { 2 }),
                new ActivationKeyStateSet(new[] { new ActivationKeyState(Key, null, ErrorNumber.Success) }));
            using (FileStream file = File.Create(LicensePath))
                kept.Serialize(file);
            // The finally deletes the licence file so that later tests, which require that no
            // licence exists, are not affected.
            try
            {
                using (new TestDatabase())
                {
                    SettingsData stored = await SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None);
                    // RunDisconnected is set and saved here so that the assertion below can find
                    // this saved value on the form.
                    stored.RunDisconnected = true;
                    await SettingsDataFactory.SaveSettingsAsync(stored, new WqlConnectionManager(), "localhost", CancellationToken.None);
                    string state = null;
                    bool? runDisconnected = null;
                    var databaseMessage = new List<string>();
                    Harness.Run(() =>
                    {
                        // The tool runs on this thread inside Harness.Main, so the form is
                        // inspected from a timer that ticks every 100 ms while Main runs.
                        var timer = new Timer { Interval = 100 };
                        timer.Tick += (s, e) =>
                        {
                            STActivationForm form = Application.OpenForms.OfType<STActivationForm>().FirstOrDefault();
                            var items = form == null ? null : Harness.Get<STLicenseActivationView>(form, "uxActivationView").Items;
                            SettingsData settings = form == null ? null : Harness.Get<SettingsData>(form, "_settingsData");
                            // Ticks keep waiting until the form lists a key and either its
                            // settings are read or the database dialog has been answered (&& binds
                            // before ||). In the second case the test goes on and fails at the
                            // assertions instead of hanging until Run's two-minute timeout.
                            if (items == null || items.Count == 0 || settings == null && databaseMessage.Count == 0)
                                return;
                            timer.Dispose();
                            // Key and state go into one string so one assertion checks both.
                            // Single also requires exactly one listed item.
                            state = $"{items.Single().Key} {items.Single().ActivationState}";
                            runDisconnected = settings?.RunDisconnected;
                            // Clicking Close ends the form so that Harness.Main can return.
                            Harness.Get<STSimpleButton>(form, "btnClose").PerformClick();
                        };
                        timer.Start();
                        // Were the database not there, the key form would say that activation needs it.
                        using (Harness.AnswerDialog(Resources.ActivationRequiresDatabase, "OK", databaseMessage))
                            Harness.Main();
                    });
                    Assert.Equal($"{Key} {STActivationState.Error}", state);
                    Assert.Empty(databaseMessage);
                    Assert.True(runDisconnected);
                }
            }
            finally
            {
                File.Delete(LicensePath);
            }
        }
    }
}
