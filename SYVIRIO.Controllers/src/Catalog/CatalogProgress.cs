/*
 * Carries one immutable progress message with two flags, set only through the internal
 * constructor. UpdatesCatalogDownloader.Report copies all three values into a CatalogEventArgs.
 */
namespace SYVIRIO.Controllers.Catalog
{
    using System.ComponentModel;

    public sealed class CatalogProgress
    {
        internal CatalogProgress(
            [Localizable(true)] string message,
            bool writeLog,
            bool showDialog)
        {
            this.Message = message;
            this.WriteLog = writeLog;
            this.ShowDialog = showDialog;
        }

        public string Message { get; }

        public bool ShowDialog { get; }

        public bool WriteLog { get; }
    }
}
