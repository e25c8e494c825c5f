using System;

namespace SYVIRIO.Forms.Settings
{
    /// <summary>
    /// Tells the settings dialog whether the general page's WSUS connection was established.
    /// </summary>
    public class WsusConnectionChangedEventArgs : EventArgs
    {
        public WsusConnectionChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; }
    }
}
