/*
 * Tells listeners how one download ended, with its source, target path and size.
 */
using System;

namespace Dalrotia.FileDownloader
{
    public class DownloadCompletedEventArgs : EventArgs
    {
        public CompletedState State { get; set; }
        public Exception Error { get; set; }
        public Uri FileSource { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Size of the finished file on disk on success; otherwise the last figure that progress
        /// reported.
        /// </summary>
        public long BytesTotal { get; set; }
    }
}
