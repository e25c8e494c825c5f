using System;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A site synchronisation status raised by <see cref="SccmCommands.SyncStatus"/>; status 1001 tells the receiver to
    /// reload its categories.
    /// </summary>
    public sealed class SyncStatusEventArgs : EventArgs
    {
        public SyncStatusEventArgs(int status, string message)
        {
            Status = status;
            Message = message;
        }

        public int Status { get; }

        public string Message { get; }
    }
}
