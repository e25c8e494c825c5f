/*
 * Walks a folder tree depth first. Each folder's files go to the callback before its subfolders
 * are entered. A folder whose listing throws an access or I/O error is skipped together with its
 * whole subtree.
 */
using System;
using System.IO;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.FileSystem
{
    /// <summary>
    /// Walks a folder tree and reports every file found; folders that can't be read are skipped.
    /// </summary>
    public static class FindFile
    {
        public class FileFoundEventArgs : EventArgs
        {
            public FileFoundEventArgs(string fullPath)
            {
                FullPath = fullPath;
            }

            public string FullPath { get; }

            public string Name => Path.GetFileName(FullPath);
        }

        public static void AllFilesIn(string folder, Action<FileFoundEventArgs> fileFound)
        {
            string[] files, folders;
            // Both listings are read before any callback runs, so a folder whose subfolder list
            // fails reports none of its files either.
            try
            {
                files = Directory.GetFiles(folder);
                folders = Directory.GetDirectories(folder);
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
            {
                return;
            }
            foreach (string file in files)
            {
                fileFound(new FileFoundEventArgs(file));
            }
            foreach (string sub in folders)
            {
                AllFilesIn(sub, fileFound);
            }
        }
    }
}
