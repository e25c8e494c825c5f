/*
 * Collects the full paths of files whose extension is exactly ".exe", either across every fixed
 * drive or under one start directory, and exposes them as an array or as a path-to-file-name
 * dictionary. Both searches feed FindFile.AllFilesIn a callback that appends matches to the shared
 * resultList. The extension test is case-sensitive, so "setup.EXE" is not collected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.FileSystem
{
    public class FileOnDiskInspector
    {
        /// <summary>
        /// Filled by the search methods. SearchMachine clears it first, while SearchDirectory
        /// appends to whatever is already there.
        /// </summary>
        private readonly List<string> resultList;
        private readonly BackgroundWorker worker;

        public FileOnDiskInspector(BackgroundWorker worker = null)
        {
            resultList = new List<string>();
            this.worker = worker;
        }

        public string[] ResultListPlain => resultList.ToArray();

        public Dictionary<string, string> ResultsListDictionary
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();

                foreach (string path in resultList)
                {
                    // For "C:\Tools\app.exe" the last backslash is at index 8, so the value is
                    // "app.exe". A path with no backslash gives -1, which keeps the whole path.
                    var lastPathIndeBackSlash = path.LastIndexOf(@"\", StringComparison.Ordinal);
                    var onlyAppName = path.Substring(lastPathIndeBackSlash + 1, path.Length - (lastPathIndeBackSlash + 1));
                    // A path that is in the list twice gives a single entry.
                    result[path] = onlyAppName;
                }

                return result;
            }
        }

        public void SearchMachine(string pattern)
        {
            resultList.Clear();
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                // Cancellation is checked only between drives, so a drive already being walked is
                // finished first.
                if (worker != null && worker.CancellationPending)
                    return;

                if (d.DriveType != DriveType.Fixed) continue;

                FindFile.AllFilesIn(d.RootDirectory.FullName, a =>
                {
                    if (Path.GetExtension(a.FullPath) == ".exe")
                        resultList.Add(a.FullPath);
                });


            }
        }

        public void SearchDirectory(string startPath, string pattern)
        {
            // If AllFilesIn throws either of these, the walk stops, and paths already added stay
            // in the list.
            try
            {
                FindFile.AllFilesIn(startPath, a =>
                {
                    if (Path.GetExtension(a.FullPath) == ".exe")
                        resultList.Add(a.FullPath);
                });
            }
            catch (UnauthorizedAccessException) { }
            catch (DirectoryNotFoundException) { }
        }
    }
}
