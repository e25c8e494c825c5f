using System;
using System.IO;

namespace SYVIRIO.Forms
{
    /// <summary>Checks and builds the UNC paths that content sources must have.</summary>
    internal static class FileAndFolderUtilities
    {
        /// <summary>Whether the path is \\server\share, with or without folders below the share.</summary>
        public static bool IsValidUncPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !path.StartsWith(@"\\", StringComparison.Ordinal))
                return false;
            string[] parts = path.Substring(2).Split('\\');
            return parts.Length >= 2 && parts[0].Length > 0 && parts[1].Length > 0 &&
                   Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && uri.IsUnc;
        }

        /// <summary>A local path as this machine's administrative share gives it: C:\dir becomes \\machine\C$\dir.</summary>
        public static string ConvertToUnc(string localPath)
        {
            string fullPath = Path.GetFullPath(localPath);
            string root = Path.GetPathRoot(fullPath);
            if (root == null || root.Length < 2 || root[1] != ':')
                return localPath;
            return @"\\" + Environment.MachineName + @"\" + root[0] + "$" + @"\" + fullPath.Substring(root.Length);
        }
    }
}
