/*
 * Runs a one-time deployment from end to end. It builds a distribution package for Acme Tool and
 * publishes it to an update server named under tmp. It then writes the site records that tie the
 * update to content in a deployment package, and saves a Pilot profile with its flags, numbers and
 * collection set. DialogPresenter opens the deploy dialog, and a timer clicks Deploy once a
 * package is selected. A new command session must find exactly one assignment listing the update's
 * CI_ID, and the server and temp folders are then deleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MELRERO.Wsus.Publisher;
using Microsoft.UpdateServices.Administration;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class OnetimeDeployTests
    {
        [Fact]
        public void AnUpdateDeployedOnceIsAssignedToTheProfilesCollection()
        {
            // A package of Acme Tool published to the update-server stand-in; the site knows it, with its content in
            // a deployment package.
            string folder = Path.Combine(Path.GetTempPath(), "deploy-" + Guid.NewGuid().ToString("N"));
            // The name is used as the update server's name and, prefixed with two backslashes, as
            // a folder removed at the end.
            string wsusName = @"tmp\wsus-deploy-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            var sdp = new SoftwareDistributionPackage { Title = "Tool 1.0", VendorName = "Acme" };
            sdp.ProductNames.Add("Tool");
            // The item's source file is setup.exe, which is written next to the package XML in
            // folder, the directory passed to PublishPackage.
            sdp.InstallableItems.Add(new CommandLineItem { OriginalSourceFile = new FileForInstallableItem { FileName = "setup.exe", Size = 5, OriginUri = new Uri("http://downloads.example/setup.exe") } });
            sdp.Save(Path.Combine(folder, "tool.xml"));
            File.WriteAllText(Path.Combine(folder, "setup.exe"), "MZ...");
            IUpdateServer server = AdminProxy.GetUpdateServer(wsusName, true, 8531);
            using (var publisher = new UpdatePublisher(server, Path.Combine(folder, "tool.xml")))
            {
                publisher.PublishPackage(folder, null);
            }

            // Single requires the freshly named server to hold exactly one update: the one just
            // published.
            var update = new WsusUpdate(server.GetUpdates().Cast<IUpdate>().Single(), false);
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            site.SetSiteAndServer("deploy-" + Guid.NewGuid().ToString("N") + ".site.local");
            using (var query = new WqlQuery(site.ServerName))
            {
                // The records chain together by matching keys. CI_ID 16777301 maps to ContentID
                // 501, and package ST100020 holds that same content ID. CI_UniqueID ties the first
                // record to the published update.
                Put(query, "SMS_SoftwareUpdate", ("CI_ID", 16777301u), ("CI_UniqueID", update.UniqueId.ToString()), ("RevisionNumber", 1u));
                Put(query, "SMS_CIToContent", ("CI_ID", 16777301u), ("ContentID", 501u));
                Put(query, "SMS_SoftwareUpdatesPackage", ("PackageID", "ST100020"), ("Name", "Third-party"));
                Put(query, "SMS_PackageToContent", ("PackageID", "ST100020"), ("ContentID", 501u));
            }

            var factory = new SccmCommandsFactory();
            using (var commands = factory.CreateSccmCommands(site))
            {
                var profile = new DeploymentProfile(Guid.Empty, "Pilot", "First ring", null, DateTime.UtcNow);
                // Each listed flag is stored as xsd:boolean false; the numeric options below are
                // stored as xsd:int 0.
                foreach (var flag in new[] { DeploymentProfile.AlertOnFailure, DeploymentProfile.DisableAlert, DeploymentProfile.InstallOutsideOfServiceWindows,
                    DeploymentProfile.RebootOutsideOfServiceWindows, DeploymentProfile.UseUtc, DeploymentProfile.WakeOnLan, DeploymentProfile.DeploymentOptions,
                    DeploymentProfile.DeploymentOptionsDefault, DeploymentProfile.DownloadFromMicrosoft, DeploymentProfile.AllowMetered })
                {
                    profile.SetProperty(flag, "xsd:boolean", "false");
                }

                foreach (var number in new[] { DeploymentProfile.DeploymentType, DeploymentProfile.Notifications, DeploymentProfile.SuppressReboot })
                {
                    profile.SetProperty(number, "xsd:int", "0");
                }

                // The collection ID the profile deploys to.
                profile.SetProperty(DeploymentProfile.CollectionId, "xsd:string", "ST100010");
                commands.AddOrUpdateDeploymentProfile(profile);
            }

            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form deploy = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "OnetimeDeploy" && form.Visible);
                    // The dialog counts as ready only once its package combo has a selection;
                    // until then the tick returns and retries in 200 ms.
                    if (deploy == null || ((ComboBoxEdit)CveDialogTests.Find(deploy, "cmbPackage")).SelectedIndex < 0)
                    {
                        return;
                    }

                    // Stopping first keeps a later tick from clicking Deploy a second time.
                    timer.Stop();
                    ((Button)CveDialogTests.Find(deploy, "btnDeploy")).PerformClick();
                };
                timer.Start();
                DialogPresenter.ShowOnetimeDeploy(new[] { update }, new[] { update }, wsusName, site);
                timer.Dispose();
            });

            using (var commands = factory.CreateSccmCommands(site))
            {
                // 16777301 is the CI_ID written to SMS_SoftwareUpdate above.
                Assert.Equal(new uint[] { 16777301 }, commands.FindAllDeploymentAssignments().Single().AssignedUpdates);
            }

            // Removes the update server's folder, reached as a UNC path from wsusName, and then
            // the temp package folder.
            Directory.Delete(@"\\" + wsusName, true);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Creates one WMI instance of objectClass through the query's connection. It sets each
        /// named property's ObjectValue in order and saves the instance with Put. Values travel as
        /// object, so the instance receives them with their own types, uint or string here.
        /// </summary>
        private static void Put(WqlQuery query, string objectClass, params (string name, object value)[] values)
        {
            var instance = query.Connection.CreateInstance(objectClass);
            foreach (var (name, value) in values)
            {
                instance[name].ObjectValue = value;
            }

            instance.Put();
        }
    }
}
