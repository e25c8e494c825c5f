using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrotia.SoftwareUpdater.BusinessLayer;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Products;
using Microsoft.Win32;
using Xunit;

namespace Dalrotia.SoftwareUpdater.WebUI.Tests
{
    public class MainViewUcTests
    {
        private static Page Page => Page.Instance;

        // Loading the control starts the engine with the custom:// scheme, loads default.html into ChromBrowser and hands
        // page script the object "external" (ScriptApiDefault); without the service the page shows the error state.
        // Each external.x that the page and its script call is a name the browser binds.
        [Fact]
        public void Loading_shows_default_html_and_page_script_reaches_ScriptApiDefault()
        {
            Assert.StartsWith("custom://WebViews/default.html", Page.Browser.Address.Replace('\\', '/'));
            Assert.Contains("javascript/main.js", Page.Browser.Source);
            Assert.Equal("ExternalSetErrorState(1)", Page.ServiceCheck);

            var table = (string)Page.Call("getCoreStringTableAsJson", "en-US", "global");
            Assert.Contains("\"global.titel.error\"", table);

            string script;
            using (var stream = typeof(MainViewUc).Assembly.GetManifestResourceStream("Dalrotia.SoftwareUpdater.WebUI.javascript.main.js"))
                script = new System.IO.StreamReader(stream).ReadToEnd();
            var called = Regex.Matches(Page.Browser.Source + script, @"external\.(\w+)\(").Cast<Match>().Select(m => m.Groups[1].Value).Distinct();
            // What CefSharp binds of the registered object with no options: public instance methods, camel-cased.
            var bound = typeof(ScriptApis.ScriptApiDefault).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .Where(m => !m.IsSpecialName).Select(m => char.ToLowerInvariant(m.Name[0]) + m.Name.Substring(1));
            Assert.Empty(called.Except(bound));
            Assert.Contains("scanApplications", called);
        }

        // The scan runs in the layer's executer; the patch engine stand-in refuses its licence, so the scan ends failed, with
        // the registry's applications in the layer's cache. What a scan's successful end runs (OnScanDone) then sends the
        // page the outdated count and the applications the scan manages (a browser, by its name).
        [Fact]
        public void Scan_shows_its_progress_and_ends_in_the_error_state_when_the_engine_refuses()
        {
            var name = "Firefox " + Guid.NewGuid().ToString("N");
            var key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + name;
            using (var entry = Registry.LocalMachine.CreateSubKey(key))
            {
                entry.SetValue("DisplayName", name);
                entry.SetValue("DisplayVersion", "1.0");
                entry.SetValue("UninstallString", "setup.exe");
            }
            var from = Page.ScriptCount;
            Page.Call("setScanOverService", false);
            Assert.True((bool)Page.Call("scanApplications", false));
            Page.WaitForScript(from, "ExternalSetProgress(100)");
            Assert.Equal("ExternalSetErrorState(1)", Page.WaitForScript(from, "ExternalSetErrorState"));
            Registry.LocalMachine.DeleteSubKey(key);
            // The overview at the page's start counts the managed applications in the cache.
            Assert.DoesNotContain("\"CountOfManagedProducts\":0,", (string)Page.Call("getLastScanInfo", false));

            from = Page.ScriptCount;
            Page.Call("onScanDone", false);
            Assert.Equal("ExternalUpdateGlobalApplicationState(0)", Page.WaitForScript(from, "ExternalUpdateGlobalApplicationState"));
            Assert.Contains(name, Page.WaitForScript(from, "ExternalShowOutdatedProducts"));
        }

        // The page's download command hands its job to RegsiterDownloadNotifications; here the job runs in the layer's
        // executer (as the service runs it), from a file on this machine. Its progress and end reach the product's row.
        [Fact]
        public void Download_progress_and_end_reach_the_products_row()
        {
            var id = "test-" + Guid.NewGuid().ToString("N");
            var file = Path.Combine(Path.GetTempPath(), id);
            File.WriteAllBytes(file, new byte[100000]);
            var info = new ProductInstallInfo
            {
                DownloadMethod = DownloadMethod.Automatic, Url = new Uri(file).AbsoluteUri, InstallParameter = id + ".exe",
                PackageId = "1", Language = "1033", DownloadSize = 100000
            };
            var product = new Product { DisplayName = id, UniqueId = id, InstallInfos = new List<ProductInstallInfo> { info } };
            var from = Page.ScriptCount;
            var job = new Layer().DownloadProductAsync(null, false, product, null, false);
            Page.Call("regsiterDownloadNotifications", job);
            job.StartJob();

            Assert.Contains("\"progress\":", Page.WaitForScript(from, "ExternalSetProductActionState({\"id\":\"" + id + "\",\"state\":2"));
            Page.WaitForScript(from, "ExternalSetProductActionState({\"id\":\"" + id + "\",\"state\":4 })");
            File.Delete(file);
            File.Delete(info.LocalPath);
        }

        // What a driver scan's successful end runs (the scan itself runs only in the service) sends the page the driver list.
        [Fact]
        public void Driver_scan_end_shows_the_driver_list()
        {
            var from = Page.ScriptCount;
            Page.Call("onDriverScanDone", false);
            Assert.StartsWith("ExternalShowDrivers({\"Items\":[]", Page.WaitForScript(from, "ExternalShowDrivers"));
        }

        [Fact]
        public void Lists_reach_the_page()
        {
            var from = Page.ScriptCount;
            Page.Call("getListOfOutdatedApplicationsAsync");
            Page.WaitForScript(from, "ExternalShowOutdatedProducts");
            Page.Call("getListOfAllDrivers");
            Assert.Equal("ExternalShowDrivers([])", Page.WaitForScript(from, "ExternalShowDrivers"));
            Page.Call("getListOfApplicationsAsync");
            Page.WaitForScript(from, "ExternalShowManagedProducts");
        }

        // Removing a product the user did not install writes a diary entry, which the activity list then shows.
        [Fact]
        public void Removing_a_product_is_announced_and_written_to_the_diary()
        {
            var name = "Removed by test " + System.Guid.NewGuid().ToString("N");
            var from = Page.ScriptCount;
            Page.Call("sendProductCommand", "remove", "{\"DisplayName\":\"" + name + "\",\"DisplayVersion\":\"1.0\",\"UniqueId\":\"test-1\",\"Guid\":\"test-1\"}");
            Assert.Contains("global.rescanAfterDeinstallation", Page.WaitForScript(from, "ExternalDisplayTimedText"));

            Assert.True((bool)Page.Call("getListOfDiaryEntries"));
            Assert.Contains(name, Page.WaitForScript(from, "ExternalShowDiary"));
        }

        // Updating is for the paid version: the free version starts no job.
        [Fact]
        public void Free_version_starts_no_update()
        {
            var from = Page.ScriptCount;
            Page.Call("sendProductCommand", "update", "{\"DisplayName\":\"Outdated\",\"UniqueId\":\"test-2\",\"Guid\":\"test-2\"}");
            Page.Call("sendProductUpdateAllCommand", "[{\"DisplayName\":\"Outdated\",\"UniqueId\":\"test-2\",\"Guid\":\"test-2\"}]");
            System.Threading.Thread.Sleep(1000);
            Assert.DoesNotContain(Page.ScriptsFrom(from), s => s.Contains("test-2") || s.StartsWith("ExternalDisplayTimedText"));
        }

        [Fact]
        public void Licence_code_in_a_wrong_form_is_refused()
        {
            var callback = new PageCallback();
            Page.Call("activateOTC", "ABCD-EFGH", callback);
            Assert.Equal(false, callback.Answer());
            Assert.False((bool)Page.Call("isProVersion"));
        }

        [Fact]
        public void Settings_are_kept_and_an_unknown_language_falls_back_to_english()
        {
            Page.Call("setAutoUpdateSetting", 1, "1-52");
            Assert.Equal(1, Page.Call("getAutoUpdateMode"));
            Assert.Equal("en-US", Page.Call("changeLanguageSetting", "de-DE"));
            Assert.Equal("en-US", Page.Call("getCurrentLanguage"));
        }

        // Windows Update is read through the layer's WinUpdate (the Windows Update Agent stand-in: disabled).
        [Fact]
        public void Windows_update_state_is_read()
        {
            Assert.False((bool)Page.Call("getWindowsUpdateState"));
        }

        [Fact]
        public void Window_actions_reach_the_main_window()
        {
            Page.Call("mouseDownEvent");
            Page.WaitForWindowCall("MoveMe");
            Page.Call("minimizeApplication");
            Page.WaitForWindowCall("MinimizeMe");
            Page.Call("closeApplication");
            Page.WaitForWindowCall("CloseMe");
        }
    }
}
