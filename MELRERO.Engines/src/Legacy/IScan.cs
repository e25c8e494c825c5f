/*
 * Describes one disposable scan, identified by a Guid, that runs synchronously or through the
 * Begin/End asynchronous pattern and can be cancelled, paused and resumed. Its events report
 * progress at scan, entity and item level, each starting with the scan's Guid.
 */
using System;
using MELRERO.Core;

namespace MELRERO.Engines.Legacy
{
    public interface IScan : IDisposable
    {
        event EventHandler<GenericEventArgs<Guid>> ScanStarted;
        event EventHandler<GenericEventArgs<Guid>> ScanCompleted;
        event EventHandler<GenericEventArgs<Guid, MessageType, string>> ScanMessage;
        event EventHandler<GenericEventArgs<Guid, float>> ScanPercentComplete;
        event EventHandler<GenericEventArgs<Guid, string>> EntityStarted;
        event EventHandler<GenericEventArgs<Guid, string, byte[], bool>> EntityCompleted;
        event EventHandler<GenericEventArgs<Guid, string, MessageType, string>> EntityMessage;
        event EventHandler<GenericEventArgs<Guid, string, string>> ItemStarted;
        event EventHandler<GenericEventArgs<Guid, string, string>> ItemCompleted;
        event EventHandler<GenericEventArgs<Guid, string, string, MessageType, string>> ItemMessage;

        Guid Id { get; }
        ScanState State { get; }

        void Scan();
        /// <summary>
        /// Under the asynchronous pattern, the IAsyncResult returned here is passed to EndScan to
        /// finish the call.
        /// </summary>
        IAsyncResult BeginScan(AsyncCallback callback, object asyncState);
        void EndScan(IAsyncResult asyncResult);

        void Cancel();
        void Pause();
        void ResumeScan();
        void Pause(int seconds);
    }
}
