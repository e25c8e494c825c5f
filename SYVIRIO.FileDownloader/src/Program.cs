/*
 * Entry point. With no arguments it opens the FileDownload window. Otherwise it parses "manifest
 * [uri] folder" or "updates file folder", runs a Downloader to completion and prints its messages
 * to the console.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.FileDownloader
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // Any argument at all switches from the window to command-line mode.
            if (args.Length == 0)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FileDownload());
            }
            else
            {
                NativeMethods.AttachConsole(-1);
                Console.WriteLine();

                DownloadType downloadType;
                if (string.Compare(args[0], "manifest", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    downloadType = DownloadType.ManifestFiles;
                    if (args.Length < 2)
                    {
                        ShowSyntaxAndExit();
                        return;
                    }
                }
                else if (string.Compare(args[0], "updates", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    downloadType = DownloadType.VendorUpdates;
                    if (args.Length < 3)
                    {
                        ShowSyntaxAndExit();
                        return;
                    }
                }
                else
                {
                    ShowSyntaxAndExit();
                    return;
                }

                string inputSpec;
                string outputSpec;
                // "manifest out" takes the URI from the saved settings, while "manifest uri out"
                // and "updates file out" use args[1] and args[2]. Arguments after the third are
                // ignored.
                if (downloadType == DownloadType.ManifestFiles && args.Length == 2)
                {
                    inputSpec = new SettingsData().ManifestUri.OriginalString;
                    outputSpec = args[1];
                }
                else
                {
                    inputSpec = args[1];
                    outputSpec = args[2];
                }

                Downloader downloader = new Downloader(downloadType, inputSpec, outputSpec);
                // Wait blocks the STA main thread until the download finishes; Task.Run keeps the
                // awaits off this thread. A faulted task is rethrown by Wait as an
                // AggregateException.
                Task.Run(() => StartDownload(downloader)).Wait();

                Exit();
            }
        }

        /// <summary>
        /// The handler is attached only for the duration of this one download.
        /// </summary>
        private static async Task StartDownload(Downloader downloader)
        {
            downloader.ProgressReporter += DownloadProgressHandler;
            await downloader.StartDownload().ConfigureAwait(false);
            downloader.ProgressReporter -= DownloadProgressHandler;
        }

        private static void DownloadProgressHandler(object sender, CatalogEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Message))
            {
                Console.WriteLine(e.Message);
            }
        }

        private static void ShowSyntaxAndExit()
        {
            // The syntax resource receives Environment.NewLine as its first format argument.
            Console.WriteLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.CommandLineSyntax, Environment.NewLine));
            Exit();
        }

        private static void Exit()
        {
            // SendWait sends an Enter keystroke to the active window and waits until it is
            // processed, before Application.Exit is called.
            SendKeys.SendWait("{ENTER}");
            Application.Exit();
        }
    }
}
