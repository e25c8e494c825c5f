/*
 * Shrinks each file that matches a pattern in one directory down to its last targetFileSize bytes
 * once it has reached that size. The constructor reads the file list once, so files created later
 * are not seen. Truncate walks that list. It skips files that are smaller than the target or that
 * cannot be opened exclusively, and rewrites each remaining file in place with its own tail. An
 * error on one file is logged and the loop moves on to the next.
 */
using System;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public class FileTrimmer
    {
        /// <summary>
        /// Used when the constructor received zero: 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        private const int DefaultFileSize = 5 * 1024 * 1024; //5MB is app log standard

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays null when directory.IsEmpty() was true; the Length check in Truncate then throws,
        /// and the outer catch logs that at Info level.
        /// </summary>
        private readonly string[] filesInDirectory;
        private int targetFileSize;

        public FileTrimmer(int sizeInBytes, string directory, string pattern)
        {
            targetFileSize = sizeInBytes;

            if (!directory.IsEmpty())
                filesInDirectory = Directory.GetFiles(directory, pattern);
        }

        public void Truncate()
        {
            try
            {
                if (filesInDirectory.Length == 0)
                    return;

                if (targetFileSize == 0)
                    targetFileSize = DefaultFileSize;

                foreach (var file in filesInDirectory)
                    try
                    {
                        var fileInfo = new FileInfo(file);
                        // Only smaller files are skipped, so a file exactly at the target size is
                        // still rewritten.
                        if (fileInfo.Length < targetFileSize)
                            continue;

                        if (IsFileInUse(fileInfo))
                            continue;

                        using (var stream = new MemoryStream(targetFileSize))
                        {
                            using (var fstream = new FileStream(file, FileMode.Open, FileAccess.ReadWrite))
                            {
                                // Seeks targetFileSize bytes back from the end and buffers that
                                // tail. It then cuts the file to that length and writes the tail
                                // back from offset 0. Example: a 7 MB file with a 5 MB target
                                // keeps only its last 5 MB.
                                fstream.Seek(-targetFileSize, SeekOrigin.End);
                                var msg = new byte[targetFileSize];
                                fstream.Read(msg, 0, targetFileSize);
                                stream.Write(msg, 0, targetFileSize);
                                stream.Position = 0;
                                fstream.SetLength(targetFileSize);
                                fstream.Position = 0;
                                stream.CopyTo(fstream);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
            }
            catch (Exception ex)
            {
                Logger.Info(ex);
            }
        }

        /// <summary>
        /// Reports the file as in use when an exclusive read open (FileShare.None) raises
        /// IOException. Other exceptions, such as access denial, propagate to the per-file catch in
        /// Truncate.
        /// </summary>
        protected virtual bool IsFileInUse(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                stream?.Close();
            }
            return false;
        }
    }
}
