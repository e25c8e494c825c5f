/*
 * Event data carrying a catalog message and two flags, fixed at construction, that tell handlers
 * whether to log it and whether to show it in a dialog.
 */
using System;

namespace SYVIRIO.Controllers.Catalog {
    public class CatalogEventArgs : EventArgs {
        public CatalogEventArgs(string message, bool writeLog, bool showDialog) {
            Message = message;
            WriteLog = writeLog;
            ShowDialog = showDialog;
        }

        public string Message { get; }
        public bool ShowDialog { get; }
        public bool WriteLog { get; }
    }
}
