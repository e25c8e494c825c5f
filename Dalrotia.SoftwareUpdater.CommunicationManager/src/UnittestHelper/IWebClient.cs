/*
 * The members mirror the asynchronous file-download API of System.Net.WebClient, including its
 * completion and progress events, so a real client or a test double can implement this interface.
 */
using System;

namespace Dalrotia.SoftwareUpdater.CommunicationManager.UnittestHelper
{
    /// <summary>
    /// Interface to encapsulate a web client.
    /// </summary>
    public interface IWebClient
    {
        event System.ComponentModel.AsyncCompletedEventHandler DownloadFileCompleted;

        event System.Net.DownloadProgressChangedEventHandler DownloadProgressChanged;

        void DownloadFileAsync(Uri address, string fileName);

        bool IsBusy { get; }

        void CancelAsync();
    }
}
