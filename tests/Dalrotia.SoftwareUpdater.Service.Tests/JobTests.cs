/*
 * Runs the updater's jobs end to end and checks what each leaves behind. A test builds its input,
 * either a product whose installer URL points at the host's local HTTP server or an uninstall key
 * in the registry, then starts a job through host.Layer, Executer.Instance or host.Service and
 * waits for it to end. It then checks the job's state, type and result, and side effects such as a
 * file named after the installer with ".ran" appended or a request the host recorded. All tests
 * share the host, the Executer singleton, ProductSettings, the registry and the patch folder.
 * Guid-based names keep one test's products, keys and job ids apart from another's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dalrotia.SoftwareUpdater.BusinessLayerExecuter;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Products;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Microsoft.Win32;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Service.Tests
{
    /// <summary>
    /// The jobs of the service host: through 001's Layer on the executer (delegateToService false), and the
    /// service-only ones through 010's service as its host calls it.
    /// </summary>
    [Collection("updater")]
    public class JobTests
    {
        /// <summary>
        /// The shared host supplies the server address, the installer bytes and path, the Layer and
        /// Service entry points, and the record of requests that Forget clears and Requested
        /// checks.
        /// </summary>
        private readonly UpdaterHost host;

        public JobTests(UpdaterHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Each product gets a unique name, and its installer file name is derived from it. For
        /// example, "app-" plus 32 hex digits gives InstallParameter "app-….exe", and tests look
        /// for Path.Combine(CalvavexPatchesPath, InstallParameter) + ".ran". DownloadSize is set to
        /// the served installer's length so that it matches what the server sends.
        /// </summary>
        private Product NewProduct()
        {
            var name = "app-" + Guid.NewGuid().ToString("N");
            var info = new ProductInstallInfo
            {
                DownloadMethod = DownloadMethod.Automatic, Url = host.Address + "setup.exe", InstallParameter = name + ".exe",
                PackageId = "1", Language = "1033", DownloadSize = host.Installer.Length
            };
            return new Product { DisplayName = name, InstallInfos = new List<ProductInstallInfo> { info } };
        }

        /// <summary>Starts a job that the service made and waits for its end.</summary>
        private IJobObject EndOfServiceJob(string jobId)
        {
            // The Completed handler is attached before StartJob so that a job which ends quickly
            // can't finish before anyone is listening; the test fails after 60 seconds.
            var job = Executer.Instance.GetJob(jobId);
            var ended = new ManualResetEventSlim();
            job.Completed += j => ended.Set();
            Assert.True(host.Service.StartJob(jobId));
            Assert.True(ended.Wait(60000), "the job did not end");
            return job;
        }

        /// <summary>Asks twice for a job under one id before its start: the second gets the waiting job, which runs once.</summary>
        private void SecondRequestRunsTheJobOnce(Func<string, string> request)
        {
            // Both requests must return the caller's id. The counter is attached to the job the
            // first request made, so the second request must reuse that job rather than add one.
            var id = "again-" + Guid.NewGuid().ToString("N");
            var ends = 0;
            Assert.Equal(id, request(id));
            Executer.Instance.GetJob(id).Completed += j => Interlocked.Increment(ref ends);
            Assert.Equal(id, request(id));
            Assert.True(Executer.Instance.StartJob(id));

            Assert.True(SpinWait.SpinUntil(() => ends > 0, 60000), "the job did not end");
            // Once the job has ended, a further 2-second wait fails the test if Completed fires a
            // second time.
            Assert.False(SpinWait.SpinUntil(() => ends > 1, 2000), "the job ran twice");
        }

        [Fact]
        public void ApplicationsFoundByTheScanAreListed()
        {
            var name = "Firefox " + Guid.NewGuid().ToString("N");
            // The key goes under the machine-wide uninstall list, with the host's installer
            // standing as the uninstall command, so the scan treats it as an installed program.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + name))
            {
                key.SetValue("DisplayName", name);
                key.SetValue("DisplayVersion", "1.0");
                key.SetValue("UninstallString", host.InstallerPath);
            }
            UpdaterHost.End(host.Layer.ScanListOfApplicationsAsync(null, false, false));

            var end = UpdaterHost.End(host.Layer.ListOfInstalledApplicationsAsync(null, false, EApplicationTypes.Installed));

            // The key is removed before the asserts so that a failing assert doesn't leave a stray
            // program for later listings.
            Registry.LocalMachine.DeleteSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + name);
            Assert.Equal((int)EJobState.Finished, end.State.StateValue);
            Assert.Contains((IEnumerable<Product>)end.Result, p => p.DisplayName == name);
            // The window's list of updatable applications: the registry collector manages a browser by its name.
            Assert.Contains(host.Layer.ListOfInstalledApplications(EApplicationTypes.Updatable), p => p.DisplayName == name);
        }

        // A program in both the 64-bit and the 32-bit uninstall view (on Mono one key answers for both) is listed once.
        [Fact]
        public void ProgramInBothRegistryViewsIsListedOnce()
        {
            var name = "Both views " + Guid.NewGuid().ToString("N");
            var path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + name;
            // The same key is written through both registry views, so on Windows the program
            // appears twice and the collector must merge it.
            foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view).CreateSubKey(path))
                {
                    key.SetValue("DisplayName", name);
                    key.SetValue("DisplayVersion", "1.0");
                    key.SetValue("UninstallString", host.InstallerPath);
                }

            var listed = new Inspector.Collectors.Registry.InstalledApplication(string.Empty).GetInstalledPrograms(true);

            // Passing false means a missing key doesn't throw, which matters where one key serves
            // both views and the second delete finds nothing.
            foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view).DeleteSubKey(path, false);
            Assert.Single(listed, p => p.DisplayName == name);
        }

        [Fact]
        public void SecondListingUnderAWaitingJobsIdRunsItOnce()
        {
            SecondRequestRunsTheJobOnce(id => Executer.Instance.ListOfInstalledApplicationsAsync(id, null, EApplicationTypes.Installed, true, -1));
        }

        [Fact]
        public void InstalledDriversAreListed()
        {
            var job = EndOfServiceJob(host.Service.ListOfInstalledDriversAsync(null, EApplicationTypes.Installed, -1));

            // Jobs taken from Executer expose EJobState directly, while the layer's ends carry it
            // as an int in StateValue.
            Assert.Equal(EJobState.Finished, job.State);
            Assert.NotNull(((IJobObjectResult<IEnumerable<Product>>)job).Result);
        }

        [Fact]
        public void ApplicationScanEndsWithTheEnginesRefusal()
        {
            // With no licence the scan is expected to fail at the Scan step, with the engine's
            // licence message passed through.
            var end = UpdaterHost.End(host.Layer.ScanListOfApplicationsAsync(null, false, false));

            Assert.Equal((int)EJobState.Failed, end.State.StateValue);
            Assert.Equal((int)EJobType.Scan, end.State.CurrentJobTypeValue);
            Assert.Contains("licence could not be validated", end.State.ErrorMessage);
        }

        [Fact]
        public void DriverScanFindsNoUpdateWithoutWindowsUpdate()
        {
            var job = EndOfServiceJob(host.Service.ScanListOfDriversAsync(null, -1));

            Assert.Equal(EJobState.Finished, job.State);
            // Assert.All also passes on an empty driver list; the test only requires that no
            // listed driver is flagged outdated.
            Assert.All(Executer.Instance.ListOfInstalledDrivers(EApplicationTypes.Installed), p => Assert.False(p.IsOutDated));
        }

        [Fact]
        public void SecondDriverScanUnderAWaitingJobsIdRunsItOnce()
        {
            SecondRequestRunsTheJobOnce(id => Executer.Instance.ScanInstalledDriversAsync(id, null, true, -1, null));
        }

        [Fact]
        public void ProductIsDownloadedIntoThePatchFolder()
        {
            var end = UpdaterHost.End(host.Layer.DownloadProductAsync(null, false, NewProduct(), null, false));

            Assert.Equal((int)EJobState.Finished, end.State.StateValue);
            var info = ((IEnumerable<ProductInstallInfo>)end.Result).Single();
            Assert.StartsWith(ProductInfo.CalvavexPatchesPath, info.LocalPath);
            Assert.Equal(host.Installer, File.ReadAllBytes(info.LocalPath));
        }

        [Fact]
        public void DownloadedInstallerIsRunFromTheInstallQueue()
        {
            var product = NewProduct();
            // Pointing LocalPath at the existing installer means the job only has to install. The
            // old marker is deleted first so that an earlier run can't make the check pass.
            product.InstallInfos[0].LocalPath = host.InstallerPath;
            File.Delete(host.InstallerPath + ".ran");

            var end = UpdaterHost.End(host.Layer.InstallProductAsync(null, false, product, true));

            Assert.Equal((int)EJobState.Finished, end.State.StateValue);
            Assert.True(File.Exists(host.InstallerPath + ".ran"), "the installer did not run");
        }

        [Fact]
        public void UpdateDownloadsThenInstalls()
        {
            // Forget clears earlier requests for the installer, so Requested only sees this test's
            // download.
            host.Forget("/setup.exe");
            var product = NewProduct();
            var end = UpdaterHost.End(host.Layer.DownloadProductAndInstallAsync(null, false, product, null, false));

            Assert.Equal((int)EJobState.Finished, end.State.StateValue);
            Assert.Equal((int)EJobType.InstallApplication, end.State.CurrentJobTypeValue);
            Assert.True(host.Requested("/setup.exe"));
            Assert.True(File.Exists(Path.Combine(ProductInfo.CalvavexPatchesPath, product.InstallInfos[0].InstallParameter) + ".ran"), "the downloaded installer did not run");
        }

        // Under the caller's own id the update's download and install children run under ids of their own.
        [Fact]
        public void UpdateUnderTheCallersIdDownloadsThenInstalls()
        {
            var product = NewProduct();
            var end = UpdaterHost.End(host.Layer.DownloadProductAndInstallAsync("update-" + product.DisplayName, false, product, null, false));

            Assert.Equal((int)EJobState.Finished, end.State.StateValue);
            Assert.True(File.Exists(Path.Combine(ProductInfo.CalvavexPatchesPath, product.InstallInfos[0].InstallParameter) + ".ran"), "the downloaded installer did not run");
        }

        // The service's automatic update of several products under one caller id updates each of them.
        [Fact]
        public void AutomaticUpdateUnderOneIdUpdatesEachProduct()
        {
            var products = new List<Product> { NewProduct(), NewProduct() };

            // The call isn't awaited; the test polls for up to 60 seconds until every product's
            // installer has left its marker.
            Executer.Instance.BeginUpdateApplicationsAsync("auto-update-" + Guid.NewGuid().ToString("N"), null, products, true, true, -1);

            Assert.True(SpinWait.SpinUntil(() => products.All(p => File.Exists(Path.Combine(ProductInfo.CalvavexPatchesPath, p.InstallInfos[0].InstallParameter) + ".ran")), 60000),
                "a product's installer did not run");
        }

        [Fact]
        public void RemovalRunsTheUninstallCommand()
        {
            var product = NewProduct();
            // The uninstall command is the host's installer, so running it leaves the same ".ran"
            // marker that the assert looks for.
            product.UninstallString = host.InstallerPath;
            File.Delete(host.InstallerPath + ".ran");

            var end = UpdaterHost.End(host.Layer.ChangeProductAsync(null, false, product, EProductModficationType.Uninstall, true));

            Assert.Equal((int)EJobState.Finished, end.State.StateValue);
            Assert.Equal((int)EJobType.UninstallApplication, end.State.CurrentJobTypeValue);
            Assert.True(File.Exists(host.InstallerPath + ".ran"), "the uninstaller did not run");
        }

        [Fact]
        public void WaitingJobIsListed()
        {
            // The job is never started, so it stays Pending; it is canceled at the end so it
            // doesn't linger in the executer's list.
            var job = host.Layer.DownloadProductAsync(null, false, NewProduct(), null, false);

            var listed = host.Layer.GetAllJobs(false, false).Single(j => j.Id == job.JobId);
            Assert.Equal((int)EJobType.DownloadApplication, listed.JobType);
            Assert.Equal((int)EJobState.Pending, listed.StateValue);
            host.Layer.Cancel(job.JobId);
        }

        [Fact]
        public void CanceledJobEndsCanceled()
        {
            host.Forget("/setup.exe");
            var job = host.Layer.DownloadProductAsync(null, false, NewProduct(), null, false);
            // Replacing StartExecuter makes the job be canceled where it would otherwise be
            // started; Cancel returns true while the executer still knows the job.
            job.StartExecuter = id => Assert.True(host.Layer.Cancel(id));

            Assert.Equal((int)EJobState.Canceled, UpdaterHost.End(job).State.StateValue);
            // The executer drops an ended job from its list just after the end is reported.
            Assert.True(SpinWait.SpinUntil(() => !host.Layer.Cancel(job.JobId), 5000));
            // The job's task waits up to a second for its start: past it, the canceled job downloads nothing.
            Assert.False(host.Requested("/setup.exe", 30));
        }

        [Fact]
        public void FinishedJobsResultIsHandedOutWithItsType()
        {
            // beyond starts as "" rather than null, so Assert.Null proves that asking for result
            // index 1 returned null instead of never running.
            string result = null, type = null, beyond = "";
            var ended = new ManualResetEventSlim();
            var jobId = Executer.Instance.ListOfInstalledDriversAsync(null, p =>
            {
                // The callback receives every state change; only an ended job's result is read.
                if (!JobObject.JobEnded(p.StateValue)) return;
                result = host.Service.GetSerializedJobResult(p.Id, 0);
                beyond = host.Service.GetSerializedJobResult(p.Id, 1);
                type = host.Service.GetSerializedJobResultType(p.Id);
                ended.Set();
            }, EApplicationTypes.Installed, true, -1);
            Executer.Instance.StartJob(jobId);

            Assert.True(ended.Wait(60000));
            Assert.Equal(typeof(IEnumerable<Product>).ToString(), type);
            // The result string must deserialize, under the reported type name, back into a
            // product list.
            Assert.IsAssignableFrom<IEnumerable<Product>>(Helper.DeserializeObject(result, type));
            Assert.Null(beyond);
        }

        [Fact]
        public void ConfigurationDownloadFetchesTheManifest()
        {
            ProductSettings.Instance.SaveQuameniaPingsPerDay(0);
            host.Forget("/manifest.xml");
            // As on a new machine: the download makes the data folder.
            if (Directory.Exists(ProductInfo.CalvavexFolderPath)) Directory.Delete(ProductInfo.CalvavexFolderPath, true);

            host.Service.DownloadConfigFileAsync();

            Assert.True(host.Requested("/manifest.xml"));
        }

        [Fact]
        public void NewVersionCheckAsksTheUpdateServer()
        {
            host.Forget("/update");
            // The host records each request as its path followed by its body, so this prefix
            // checks the JSON-RPC method sent to the update server.
            Assert.True(host.Service.ServerUpdatePackageAvailable());
            Assert.True(host.Requested("/update {\"jsonrpc\":\"2.0\",\"id\":1,\"method\":\"checkForUpdate\""));
        }

        [Fact]
        public void WithoutTheLauncherTheLicenceIsFree()
        {
            Assert.Equal(LicenseTypes.Free, host.Service.RetrieveLicenseInformation().LicenseType);
            Assert.Equal(0, host.Service.GetLicenseRemainingHours());
        }

        [Fact]
        public void OneTimeCodeActivationIsRefused()
        {
            // Both entry points must refuse a malformed code as well as a well-formed one.
            Assert.False(host.Layer.ActivateOtc("not a code"));
            Assert.False(host.Service.ActivateOtc("ABCDE-FGHIJ-KLMNO-PQRST-UVWXY"));
        }

        [Fact]
        public void SchedulersRoundChecksForAnUpdateAndNotesTheDay()
        {
            // The scheduler is reached through its private field by reflection, so renaming that
            // field or its Start method breaks this test.
            var scheduler = typeof(ServiceLibrary.SoftwareUpdater).GetField("scheduler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Service);
            // Clearing the noted day makes the check at the end prove that this round wrote
            // today's day of year.
            ProductSettings.Instance.Setting.HeartBeatNotice = 0;
            // As on a new machine: the package download makes the temporary repository.
            if (Directory.Exists(ProductInfo.FullTempRepositoryPath)) Directory.Delete(ProductInfo.FullTempRepositoryPath, true);

            scheduler.GetType().GetMethod("Start").Invoke(scheduler, new object[] { 0 });

            Assert.True(host.Requested("/DalrotiaSoftwareUpdater.msi"));
            Assert.Equal(DateTime.Now.DayOfYear, ProductSettings.Instance.Setting.HeartBeatNotice);
        }
    }
}
