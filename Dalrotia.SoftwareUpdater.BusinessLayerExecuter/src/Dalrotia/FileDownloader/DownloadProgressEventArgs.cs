/*
 * Progress of the running download in bytes received.
 */
using System;

namespace Dalrotia.FileDownloader
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public long BytesReceived { get; set; }
        public long TotalBytesToReceive { get; set; }
    }
}
