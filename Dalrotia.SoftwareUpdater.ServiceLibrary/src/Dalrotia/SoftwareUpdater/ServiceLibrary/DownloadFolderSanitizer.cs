/*
 * Deletes stale downloads from a folder under the common application data directory. Sanitize
 * first runs a FileTrimmer on the product log files. For each immediate subfolder it then deletes
 * files older than 48 hours and removes the subfolder once it is empty, and finally applies the
 * same age rule to files in the root folder. Each step logs or ignores its own errors, so one
 * failure does not stop the others.
 */
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;

namespace Dalrotia.SoftwareUpdater.ServiceLibrary
{
    using System;
    using System.IO;

    internal class DownloadFolderSanitizer
    {
        internal string DownloadFolderFullPath { get; private set; }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly string downloadFolderName = @"Dalrotia\SoftwareUpdater\TempRepository";

        public DownloadFolderSanitizer()
        {
            this.DownloadFolderFullPath = this.GetDownloadFolderPath();
        }

        public DownloadFolderSanitizer(string directoryName)
        {
            this.downloadFolderName = directoryName;
            this.DownloadFolderFullPath = this.GetDownloadFolderPath();
        }

        public void Sanitize()
        {
            Logger.Debug("Sanitizing temp download directory (deleting everything older than 48 hours)");

            try
            {
                // This has its own try, so a trimming failure is logged as a warning and the
                // folder cleanup still runs.
                try
                {
                    var trimmer = new FileTrimmer(0, ProductInfo.FullLogfilePath, "*.log");
                    trimmer.Truncate();
                }
                catch (Exception ex)
                {
                    Logger.Warn("Sanitizer warning:");
                    Logger.Warn(ex.Message);
                    Logger.Warn(ex.StackTrace);

                    // ignore all errors for now... all that this action requires is to be performed while the app still has a lock on the log file
                }

                // Throws if the download folder does not exist; the outer catch then logs the
                // failure and every remaining step is skipped.
                var subDirectories = Directory.GetDirectories(this.DownloadFolderFullPath);

                foreach (var subDirectory in subDirectories)
                {
                    try
                    {
                        string subDirectoryPath = Path.GetFullPath(subDirectory);

                        // Only files directly inside the subfolder are aged out; nested folders
                        // are not searched, so a subfolder that holds another folder is never
                        // removed.
                        this.SanitizeFolder(subDirectory);

                        // if FOLDER is empty then should delete 
                        if (Directory.GetFiles(subDirectoryPath).Length == 0 && Directory.GetDirectories(subDirectoryPath).Length == 0)
                        {
                            // A non-recursive Delete removes only an empty folder; if a file
                            // appears after the check, it throws and the per-subfolder catch
                            // ignores it.
                            new DirectoryInfo(subDirectory).Delete();
                        }
                    }
                    catch (Exception)
                    {
                        // ignore 
                    }
                }

                // Null makes GetFileList fall back to DownloadFolderFullPath, so this pass handles
                // files in the root itself.
                this.SanitizeFolder(null);

                Logger.Debug("Sanitizer complete");
            }
            catch (Exception e)
            {
                Logger.Error("Sanitizer failure:");
                Logger.Error(e.Message);
                Logger.Error(e.StackTrace);
            }
        }

        internal string GetDownloadFolderPath()
        {
            // Path.Combine returns the second part unchanged when it is rooted, so an absolute
            // name passed to the string constructor bypasses the application data folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), this.downloadFolderName);
        }

        internal string[] GetFileList(string folder = null)
        {
            var path = folder ?? this.DownloadFolderFullPath;

            if (!Directory.Exists(path))
            {
                return null;
            }

            return Directory.GetFiles(path);
        }

        internal DateTime? GetCreationDate(string fullFilePath)
        {
            if (!File.Exists(fullFilePath))
            {
                return null;
            }

            return File.GetCreationTime(fullFilePath);
        }

        internal bool DeleteFile(string fullFilePath)
        {
            try
            {
                if (File.Exists(fullFilePath))
                {
                    File.Delete(fullFilePath);
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                Logger.Error("The Sanitizer failed to delete: " + fullFilePath);

                // we don't want to attract errors
                return false;
            }
        }

        internal void SanitizeFolder(string folderPath)
        {
            var filesInDownloadFolder = this.GetFileList(folderPath);

            // Taken once, so every file is judged against the same instant; e.g. a file created 49
            // hours earlier gives 49 > 48 and is deleted, while one exactly 48 hours old is kept.
            var currentDateTime = DateTime.Now;

            foreach (var fileFullPath in filesInDownloadFolder)
            {
                var fileCreationDateTime = this.GetCreationDate(fileFullPath);

                if (fileCreationDateTime != null)
                {
                    TimeSpan timeElapsedSinceFileWasCreated = currentDateTime - fileCreationDateTime.Value;

                    if (timeElapsedSinceFileWasCreated.TotalHours > 48)
                    {
                        this.DeleteFile(fileFullPath);
                        Logger.Debug("Sanitizer: Deleting file " + fileFullPath);
                    }
                }
            }
        }
    }
}
