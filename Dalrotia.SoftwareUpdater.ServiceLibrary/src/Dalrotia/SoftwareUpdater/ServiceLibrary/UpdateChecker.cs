/*
 * Finds a signed installer package for a self-update and hands it to a separate helper process
 * that installs it. A package already in the temp repository is reused if its Authenticode
 * signature checks out; otherwise it is deleted, and the update server is asked for a package,
 * which is downloaded and checked the same way. To launch, the helper executable and its NLog
 * files are copied into a working directory, locked, signature-checked and started with the
 * package path. Both entry points first get the package and then refuse to launch while
 * GlobalSemaphoreHelper reports the application as busy.
 */
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Licensing;
using Dalrotia.SoftwareUpdater.Core.Signature;
using Dalrotia.SoftwareUpdater.Core.UpdateBridge;
using Dalrotia.SoftwareUpdater.Core.Utils;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace Dalrotia.SoftwareUpdater.ServiceLibrary
{
    class UpdateChecker
    {
        /// <summary>
        /// Raised with Running just before the download and with Finished after it succeeds; a
        /// failed download raises no Finished event.
        /// </summary>
        internal event EventHandler<EJobState> DownloadStateChanged;
        internal string GetSelfUpdateInstallPackage(SwuLicenseStatus licenseStatus)
        {
            // Serializes callers on this instance, because the local check, the delete and the
            // download all use the same fixed package path.
            lock (selfUpdateDownload)
            {
                string updatePackagePath = CheckForLocalUpdatePackage();

                // A leftover package whose signature fails is removed, so the server download
                // below writes a fresh file at that path.
                if (updatePackagePath != null && !CheckValidFileSignature(updatePackagePath))
                {
                    File.Delete(updatePackagePath);
                    updatePackagePath = null;
                }

                if (updatePackagePath == null)
                {
                    updatePackagePath = CheckForServerUpdatePackage(licenseStatus);
                }

                // Null here means that neither a valid local file nor a valid download was
                // produced.
                if (updatePackagePath == null)
                {
                    Logger.Info($"No server SWU installation package found");
                    return null;
                }

                return updatePackagePath;
            }
        }

        internal bool ExecuteSelfUpdate(string updatePackagePath)
        {
            // The three out values are all null unless every copy succeeded.
            CopyUpdateHelper(out string updateHelperPath, out string nlogDependencyPath, out string nlogConfigPath);
            if (updateHelperPath == null || nlogDependencyPath == null || nlogConfigPath == null)
            {
                return false;
            }

            // Both handles stay open from the signature check through the launch, so the checked
            // files are the ones that are started.
            using (FileLockHandle updateHelperLock = FileLockHandle.CreateFileAndSetWithReadAccess(updateHelperPath))
            using (FileLockHandle nlogLock = FileLockHandle.CreateFileAndSetWithReadAccess(nlogDependencyPath))
            {
                if (!CheckValidFileSignature(updateHelperPath) || !CheckValidFileSignature(nlogDependencyPath))
                {
                    updateHelperLock.Release();
                    nlogLock.Release();
                    // Better delete our exe and dll, so there is no chance that a malicious exe gets executed at system startup
                    try
                    {
                        File.Delete(updateHelperPath);
                        File.Delete(nlogDependencyPath);
                        File.Delete(nlogConfigPath);
                    }
                    catch (Exception e) { Logger.Error(e); }
                    return false;
                }

                // The return value only reports whether the process started, not whether the
                // install succeeded.
                return LaunchUpdateHelper(updateHelperPath, updatePackagePath);
            }
        }

        internal bool CheckAndStartSelfUpdate(SwuLicenseStatus licenseStatus)
        {
            // The package is fetched before the busy check, so a busy application still leaves a
            // downloaded package for the next call to reuse.
            string updatePackagePath = GetSelfUpdateInstallPackage(licenseStatus);
            if (string.IsNullOrWhiteSpace(updatePackagePath))
            {
                return false;
            }

            if (GlobalSemaphoreHelper.IsBusy())
            {
                Logger.Info("Application busy. Not possible to update now");
                return false;
            }

            return ExecuteSelfUpdate(updatePackagePath);
        }

        /// <summary>
        /// Returns 0 when there is no package or the helper was launched, 1 when the application is
        /// still busy, and -1 when the launch failed.
        /// </summary>
        internal int UserTriggeredSelfUpdate(SwuLicenseStatus licenseStatus, Boolean waitForClosing)
        {

            string updatePackagePath = GetSelfUpdateInstallPackage(licenseStatus);
            if (string.IsNullOrWhiteSpace(updatePackagePath))
            {
                // no new package
                return 0;
            }

            //+ USBU-1121
            if (waitForClosing)
            {
                //wait up to 12 s for the app to close
                for (int i = 0; (GlobalSemaphoreHelper.IsBusy()) && (i < 60); i++)
                {
                    // 60 polls of 200 ms give the 12-second limit; the loop stops early as soon as
                    // the application is no longer busy.
                    System.Threading.Thread.Sleep(200);
                }
            }
            //- USBU-1121

            if (GlobalSemaphoreHelper.IsBusy())
            {
                Logger.Info("Application busy. Not possible to update now");
                return 1;
            }

            //start the update
            if (!ExecuteSelfUpdate(updatePackagePath))
            {
                // update failed
                return -1;
            }

            //no error
            return 0;
        }

        /// <summary>
        /// Both branches return the verifier's result unchanged and differ only in how it is
        /// logged.
        /// </summary>
        internal bool CheckValidFileSignature(string filePath)
        {
            bool signValid = new AuthenticodeVerifier().VerifyDalrotiaSignature(filePath);
            if (signValid)
            {
                Logger.Info($"Signature check successful [{filePath}]");
                return signValid;
            }
            else
            {
                Logger.Error($"Signature check failed [{filePath}]");
                return signValid;
            }
        }

        internal bool LaunchUpdateHelper(string executablepath, string msipath)
        {
            // Add quotes to msi file in case we have whitespaces in it's path
            if (executablepath == null || msipath == null)
            {
                Logger.Error("UpdateHelper launch error: invalid parameters");
                return false;
            }

            // Example: a package at C:\My Temp\pkg.msi on channel X gives the arguments "C:\My
            // Temp\pkg.msi" X, so the space does not split the path.
            string quotedmsipath = "\"" + msipath + "\"";
            string arguments = $"{quotedmsipath} {Helper.GetDeployChannel()}";
            // Disposing the Process object releases only its handle, and the started helper keeps
            // running after this method returns.
            using (Process p = new Process())
            {
                Logger.Debug("UpdateHelper launch info: {0} - {1}", executablepath, arguments);
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.ErrorDialog = false;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.FileName = executablepath;
                p.StartInfo.Arguments = arguments;
                p.StartInfo.LoadUserProfile = false;
                p.EnableRaisingEvents = true;

                try
                {
                    // A start failure is logged and reported as false rather than thrown.
                    p.Start();
                }
                catch (Exception e)
                {
                    Logger.Error("UpdateHelper launch error : " + e.Message);
                    return false;
                }
                Logger.Info("UpdateHelper launched {0}", p.Id);
                return true;
            }
        }

        internal void CopyUpdateHelper(out string updatehelperPath, out string nlogPath, out string nlogConfigPath)
        {
            // Nulling the outs first means that every early return or exception leaves all three
            // null, which ExecuteSelfUpdate treats as failure.
            updatehelperPath = null;
            nlogPath = null;
            nlogConfigPath = null;

            string pathTemp = ProductInfo.FullUpdateHelperWorkingPath;
            if (!Directory.Exists(pathTemp))
            {
                Logger.Debug("Creating directory {0}", pathTemp);
                try
                {
                    Directory.CreateDirectory(pathTemp);
                }
                catch (Exception ex)
                {
                    Logger.Error("Fail to copy update helper tool to working directory: " + ex.Message);
                    return;
                }
            }
            else
            {
                Logger.Debug("Using existing directory {0}", pathTemp);
            }

            string SourceUpdateHelperPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, updateHelperName);
            string SourceNlogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nlogDependencyName);
            // The optional source NLogFile.config is copied under the target name NLog.config.
            string SourceNlogConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nlogFileConfigurationName); // NLog.config is optional
            string TargetUpdateHelperPath = Path.Combine(pathTemp, updateHelperName);
            string TargetNlogPath = Path.Combine(pathTemp, nlogDependencyName);
            string TargetNlogConfigPath = Path.Combine(pathTemp, nlogConfigurationName);

            try
            {
                Logger.Debug("Copy update helper tool to working directory: {0} - {1}", SourceUpdateHelperPath, TargetUpdateHelperPath);
                // Overwrite is true, so copies from earlier updates are replaced.
                File.Copy(SourceUpdateHelperPath, TargetUpdateHelperPath, true);
                File.Copy(SourceNlogPath, TargetNlogPath, true);
                if (File.Exists(SourceNlogConfigPath))    // NLog.config is optional
                {
                    File.Copy(SourceNlogConfigPath, TargetNlogConfigPath, true);
                }
                // The outs are set only after all copies succeed, so a failure on NLog.dll also
                // leaves the helper path null.
                updatehelperPath = TargetUpdateHelperPath;
                nlogPath = TargetNlogPath;
                // The config path is returned even when the optional config file was not copied.
                nlogConfigPath = TargetNlogConfigPath;
            }
            catch (Exception ex)
            {
                Logger.Error("Fail to copy update helper tool to working directory: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns null on an empty response, a server error or a missing Server or Filename, so
        /// callers that get a non-null response can use Result.Server and Result.Filename directly.
        /// </summary>
        internal UpdateBridgeResponse GetUpdatePackageInfo(SwuLicenseStatus licenseStatus)
        {
            //+USEOS-197

            // create an Update Bridge instance
            UpdateBridge updateBridge = new UpdateBridge(null);

            // search for updates
            UpdateBridgeResponse updateResponse = updateBridge.CheckForUpdate(licenseStatus);

            // check Response
            if (updateResponse == null)
            {
                Logger.Error("Server Response empty");
                return null;
            }
            if (updateResponse.Error != null)
            {
                // Error code -32001 is logged at Info level and every other code at Error level;
                // both still return null.
                if (updateResponse.Error.Code == -32001)     //+USBU-356
                {
                    Logger.Info("Server Response: {0} [{1}]", updateResponse.Error.Message, updateResponse.Error.Code);
                }
                else
                {
                    Logger.Error("Server Response: {0} [{1}]", updateResponse.Error.Message, updateResponse.Error.Code);
                }
                return null;
            }
            if (updateResponse.Result == null || updateResponse.Result.Server == null || updateResponse.Result.Filename == null)
            {
                Logger.Error("Server Response incomplete");
                return null;
            }

            return updateResponse;
            //-USEOS-197
        }

        internal string CheckForServerUpdatePackage(SwuLicenseStatus licenseStatus)
        {
            // get update response
            UpdateBridgeResponse updateResponse = GetUpdatePackageInfo(licenseStatus);
            if (updateResponse == null)
            {
                return null;
            }

            // build url and destination file path
            string url = updateResponse.Result.Server + updateResponse.Result.Filename;
            string dest = GetUpdatePackagePath();
            // Called before DownloadFile writes to dest.
            ProductInfo.CheckAndCreateTempRepositoryPathSecure();

            // download package
            Logger.Debug($"Downloading update package from: {url}");
            try
            {
                DownloadStateChanged?.Invoke(this, Core.Enums.EJobState.Running);
                using (WebClient wc = new WebClient())
                {
                    // Writes to the same fixed path that CheckForLocalUpdatePackage looks at,
                    // replacing any file already there.
                    wc.DownloadFile(url, dest);                 //+USDKU-57v2
                }
                DownloadStateChanged?.Invoke(this, Core.Enums.EJobState.Finished);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return null;
            }

            // A download whose signature fails is deleted, so it is not found as a local package
            // on the next call.
            if (!CheckValidFileSignature(dest))
            {
                try
                {
                    File.Delete(dest);
                }
                catch (Exception e) { Logger.Error(e); }
                return null;
            }
            Logger.Info("Got SWU installation package from server");

            return dest;
        }

        internal string CheckForLocalUpdatePackage()
        {
            // Only checks that the file exists; the caller checks the signature.
            string localPackagePath = GetUpdatePackagePath();
            if (File.Exists(localPackagePath))
            {
                Logger.Info("Found a local SWU installation package");
                return localPackagePath;
            }
            Logger.Info("No local SWU installation package found");
            return null;
        }

        internal string GetUpdatePackagePath()
        {
            return Path.Combine(ProductInfo.FullTempRepositoryPath, downloadPakckageName);
        }

        /// <summary>
        /// An instance field, so calls are serialized only within one UpdateChecker.
        /// </summary>
        private readonly object selfUpdateDownload = new object();
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The names are resolved against the application base directory for the source and the
        /// helper working path for the target.
        /// </summary>
        private readonly string updateHelperName = "Dalrotia.SoftwareUpdater.UpdateHelper.exe";
        private readonly string nlogDependencyName = "NLog.dll";
        private readonly string nlogConfigurationName = "NLog.config";
        private readonly string nlogFileConfigurationName = "NLogFile.config";
        /// <summary>
        /// A fixed file name, so each download overwrites the previous one and the local check
        /// always looks in one place.
        /// </summary>
        private readonly string downloadPakckageName = "DalrotiaSoftwareUpdater.msi";
    }
}
