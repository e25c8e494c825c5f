/*
 * Finds portable applications on disk, either across the whole machine or under one start
 * directory, and sorts those matching a known list into installed and outdated lists.
 * DetectPortableApps clears the previous results and starts an AsyncProcessRunner, which runs the
 * file search and matching on a background worker. When the run finishes without cancellation, the
 * completion handler marks the results ready and raises InspectionComplete. Until then both result
 * properties return null, so callers should read them only after that event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.FileSystem
{
    public class PortableAppsDetector : IDisposable
    {
        /// <summary>
        /// Filled by the background worker; on each run an app lands in either this list or the
        /// outdated list, never both.
        /// </summary>
        private readonly List<KnownPortableApp> installedPortableApps;
        private readonly List<KnownPortableApp> knownPortableApps;
        private readonly List<KnownPortableApp> outdatedPortableApps;
        private readonly string searchPattern;
        private readonly string startDirectory;
        private AsyncProcessRunner asyncProcessRunner;
        /// <summary>
        /// Set only by the completion handler of a run that was not cancelled, and reset at the
        /// start of every run.
        /// </summary>
        private bool resultReady;

        /// <summary>
        /// An empty startDirectory makes the worker search the whole machine rather than a single
        /// directory.
        /// </summary>
        public PortableAppsDetector(List<KnownPortableApp> knownPortableApps, string startDirectory = "", string searchPattern = "*.exe")
        {
            this.knownPortableApps = knownPortableApps;
            this.installedPortableApps = new List<KnownPortableApp>();
            this.outdatedPortableApps = new List<KnownPortableApp>();
            this.resultReady = false;
            this.startDirectory = startDirectory;
            this.searchPattern = searchPattern;
        }

        ~PortableAppsDetector()
        {
            Dispose(false);
        }

        public event EventHandler InspectionComplete;

        public List<KnownPortableApp> InstalledPortableApps
        {
            get
            {
                if (resultReady)
                {
                    return this.installedPortableApps;
                }
                // Null means no finished, uncancelled run yet, which is different from an empty
                // list.
                return null;
            }
        }

        public List<KnownPortableApp> OutdatedPortableApps
        {
            get
            {
                if (resultReady)
                {
                    return this.outdatedPortableApps;
                }
                return null;
            }
        }

        /// <summary>
        /// Must follow DetectPortableApps, because that call creates the runner this uses.
        /// </summary>
        public void CancelDetection()
        {
            this.asyncProcessRunner.CancelAsyncProcess();
        }

        public void DetectPortableApps()
        {
            this.resultReady = false;
            // Clearing here keeps matches from an earlier run from mixing with the new ones.
            this.installedPortableApps.Clear();
            this.outdatedPortableApps.Clear();

            this.asyncProcessRunner = new AsyncProcessRunner();
            this.asyncProcessRunner.ProcessToExecute += this.AsyncProcessRunnerProcessToExecute;
            this.asyncProcessRunner.ProcessCompleted += this.AsyncProcessRunnerProcessCompleted;
            this.asyncProcessRunner.StartProcess();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called with false from the finalizer, in which case nothing is released; the runner is
        /// disposed only through an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.asyncProcessRunner?.Dispose();
            }
        }

        private void AsyncProcessRunnerProcessCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            // A cancelled run leaves resultReady false and raises no event, so the properties keep
            // returning null.
            if (!runWorkerCompletedEventArgs.Cancelled)
            {
                this.resultReady = true;
                // The event is raised with null event arguments.
                this.InspectionComplete?.Invoke(this, null);
            }
        }

        private void AsyncProcessRunnerProcessToExecute(object sender, AsyncProcessRunner.BackgroundWorkerEventArgs worker)
        {
            //Worker thread
            var fileOnDiskInspector = new FileOnDiskInspector(worker.BackgroundWorker);
            if (string.IsNullOrEmpty(startDirectory))
            {
                fileOnDiskInspector.SearchMachine(searchPattern);
            }
            else
            {
                fileOnDiskInspector.SearchDirectory(startDirectory, searchPattern);
            }

            // The code treats each key as a file's full path and each value as its bare file name.
            var result = fileOnDiskInspector.ResultsListDictionary;

            //for every portable app check if it is and IN the result if yes, get the version and check if it must be updated
            foreach (KnownPortableApp knownPortableApp in knownPortableApps)
            {
                // cancellation is requested cease immediately
                if (worker.BackgroundWorker.CancellationPending)
                {
                    // Whatever was added to the lists before cancellation stays there.
                    return;
                }

                // check for a certain value
                var portableApp = result.Where(kvp => kvp.Value == knownPortableApp.ExecutableName).
                    ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                if (portableApp.Count > 0)
                {
                    // The keys are copied into an array so that each match can be read by index
                    // together with its value.
                    string[] keys = new string[portableApp.Keys.Count];
                    portableApp.Keys.CopyTo(keys, 0);

                    //check for paths in excess of one
                    for (int i = 0; i < portableApp.Count; i++)
                    {
                        if (ValidatePortableApp(keys[i], portableApp[keys[i]], knownPortableApp))
                        {
                            var portableApplication = new KnownPortableApp();
                            // The new entry keeps the full path of the found executable, not the
                            // bare executable name from the known list.
                            portableApplication.ExecutableName = keys[i];
                            portableApplication.DirectoryName = knownPortableApp.DirectoryName;
                            portableApplication.LatestVersion = knownPortableApp.LatestVersion;
                            portableApplication.IconPath = FetchPortableAppIcon(keys[i], portableApp[keys[i]]);

                            // The version is read from the file at the full path, so each copy
                            // found on disk is judged on its own.
                            if (IsPortableAppOutdated(knownPortableApp, keys[i]))
                            {
                                this.outdatedPortableApps.Add(portableApplication);
                            }
                            else
                            {
                                this.installedPortableApps.Add(portableApplication);
                            }
                        }
                    }
                }  
            }
        }

        private string FetchPortableAppIcon(string pathname, string filename)
        {
            // Strips the file name from the path and appends the icon's relative location, for
            // example C:\Apps\FooPortable\FooPortable.exe with FooPortable.exe gives
            // C:\Apps\FooPortable\App\AppInfo\appicon.ico. Replace removes every occurrence of the
            // backslash and file name, not only the last one.
            return pathname.Replace("\\" + filename, string.Empty) + "\\App\\AppInfo\\appicon.ico";
        }

        /// <summary>
        /// Fetches the file product version info from a exe/dll file.
        /// </summary>
        /// <param name="fullFilePath">
        /// The full file path.
        /// </param>
        /// <returns>
        /// A string from the product version title of the file properties.
        /// </returns>
        private string FetchVersionInfoFromFile(string fullFilePath)
        {
            System.Diagnostics.FileVersionInfo fileVersionInfo;
            try
            {
                fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fullFilePath);
            }
            catch (System.Security.SecurityException)
            {
                // Only a SecurityException is caught here; any other exception from GetVersionInfo
                // reaches the caller.
                fileVersionInfo = null;
            }

            if (fileVersionInfo != null)
            {
                return fileVersionInfo.ProductVersion;
            }
            // The caller treats an empty version as not outdated.
            return string.Empty;
        }

        private bool IsPortableAppOutdated(KnownPortableApp knownPortableApp, string exeFilePath)
        {
            string fileVersion = FetchVersionInfoFromFile(exeFilePath);

            // When either version is missing the app counts as up to date, so it is put in the
            // installed list.
            if (string.IsNullOrEmpty(fileVersion) || string.IsNullOrEmpty(knownPortableApp.LatestVersion))
            {
                return false;
            }

            Version version;
            Version latestVersion;
            // A product version that is not purely numeric, such as one with a text suffix, fails
            // to parse, and the app is then counted as up to date.
            if (!Version.TryParse(fileVersion, out version) || !Version.TryParse(knownPortableApp.LatestVersion, out latestVersion))
            {
                return false;
            }
            // Components are compared in order, so 1.2.3 is older than 1.3 because the minor part
            // 2 is less than 3.
            if (version < latestVersion)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// An app counts as valid only when three things hold: the folder holding the executable
        /// has the known directory name, the file name matches exactly, and a help.html file sits
        /// next to it. For C:\Apps\FooPortable\FooPortable.exe the cleaned path is
        /// C:\Apps\FooPortable and the directory is FooPortable. If the path has no backslash,
        /// LastIndexOf gives -1 and the whole string is used as the directory.
        /// </summary>
        private bool ValidatePortableApp(string pathname, string filename, KnownPortableApp knownPortableApp)
        {
            //check path for the last system variable  (directory name)
            string pathnameClean = pathname.Replace("\\" + filename, string.Empty); //remove filename + extension from the path and get base path

            // get the last index from the path
            int pos = pathnameClean.LastIndexOf("\\", StringComparison.Ordinal);

            // Extract the last directory name from the path.
            string directory = pathnameClean.Substring(pos + 1, pathnameClean.Length - (pos + 1));

            // check if there is a file named help.html
            if (System.IO.File.Exists(pathnameClean + "\\help.html") && directory == knownPortableApp.DirectoryName && filename == knownPortableApp.ExecutableName)
            {
                return true;
            }
            return false;
        }
    }
}
