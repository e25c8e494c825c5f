using System.IO;
using Dalrotia.SoftwareUpdater.Core.Base;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    /// <summary>
    ///     Writes files that users may read but not change: the service writes them, a client asks
    ///     the service to (SaveSecure).
    /// </summary>
    public static class FileSecurityExtension
    {
        /// <summary>
        ///     Writes or appends the content and leaves the file read-only.
        /// </summary>
        public static void WriteFileAsReadOnly(string path, string content, bool appendOnly)
        {
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            if (File.Exists(path))
            {
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
            }
            if (appendOnly)
            {
                File.AppendAllText(path, content);
            }
            else
            {
                File.WriteAllText(path, content);
            }
            File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
        }

        /// <summary>
        ///     Has the service write the file; returns the service's result, -1 without a service.
        /// </summary>
        public static int SaveSecure(this ServiceWrapper service, string path, string content, bool appendOnly, bool saveNow)
        {
            var instance = Instance.GetSafeServiceInstance(service);
            if (instance == null)
            {
                return -1;
            }
            return instance.AddContentToFileAndSaveSecure(path, content, appendOnly, saveNow);
        }
    }
}
