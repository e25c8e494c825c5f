using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A row of the sideload dialog: a package whose installer the user supplies by hand, the file it
    /// needs, and once a supplied file matches the package's digest, where that file is.
    /// </summary>
    public sealed class SideloadItem : INotifyPropertyChanged
    {
        private readonly SettingsData _settingsData;
        private string _status;

        internal SideloadItem(PackageInfo package, SettingsData settingsData, bool downloaded, string status)
        {
            Argument.NotNull(package, nameof(package));

            Package = package;
            _settingsData = settingsData;
            Downloaded = downloaded;
            _status = status;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Patch => Package.Title;

        public string File => Package.InstallationFile?.FileName ?? string.Empty;

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }

        public string DownloadUri => Package.InstallationFile?.OriginUri ?? string.Empty;

        public PackageInfo Package { get; }

        /// <summary>
        /// Whether the local source already holds the file, checked against its digest.
        /// </summary>
        public bool Downloaded { get; }

        /// <summary>
        /// The SHA-1 digest the package gives for its file; empty when it gives none.
        /// </summary>
        public byte[] DigestBytes => string.IsNullOrEmpty(Package.InstallationFile?.Digest)
            ? Array.Empty<byte>()
            : Convert.FromBase64String(Package.InstallationFile.Digest);

        /// <summary>
        /// The supplied file that matched the digest; null until one does. Internal, so that the dialog's grid makes no
        /// column of it.
        /// </summary>
        internal string SourcePath { get; set; }

        /// <summary>
        /// Copies the matched file into the local source folder under the name the package gives,
        /// where the publisher's downloader looks for it.
        /// </summary>
        public Task CopyToLocalSourceAsync()
        {
            if (SourcePath == null)
            {
                throw new InvalidOperationException(Properties.Resources.SideloadFileNotVerified);
            }

            string target = Path.Combine(_settingsData.LocalSourceFolder, File);
            return Task.Run(() =>
            {
                Directory.CreateDirectory(_settingsData.LocalSourceFolder);
                System.IO.File.Copy(SourcePath, target, overwrite: true);
            });
        }
    }
}
