using System;
using System.IO;

namespace Dalrotia.SoftwareUpdater.Core.Signature
{
    /// <summary>
    ///     Holds a file open for reading and denies others writing or deleting it, so it cannot be
    ///     swapped between its signature check and its use.
    /// </summary>
    public sealed class FileLockHandle : IDisposable
    {
        private FileStream stream;

        private FileLockHandle(FileStream stream)
        {
            this.stream = stream;
        }

        public static FileLockHandle CreateFileAndSetWithReadAccess(string path)
        {
            return new FileLockHandle(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        public void Release()
        {
            stream?.Dispose();
            stream = null;
        }

        public void Dispose()
        {
            Release();
        }
    }
}
