using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Matches installer files that the user supplies to the packages that need them, by the SHA-1
    /// digest each package gives for its file.
    /// </summary>
    public sealed class SideloadController
    {
        private readonly IList<PackageInfo> _packages;
        private readonly SettingsData _settingsData;
        private readonly ConcurrentDictionary<string, string> _filesByDigest = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);

        public SideloadController(IList<PackageInfo> packages, SettingsData settingsData)
        {
            Argument.NotNull(packages, nameof(packages));
            Argument.NotNull(settingsData, nameof(settingsData));

            _packages = packages;
            _settingsData = settingsData;
        }

        /// <summary>
        /// One row for each package that names an installer file; with a usable local source, a
        /// package whose file is already there with its digest counts as downloaded.
        /// </summary>
        public BindingList<SideloadItem> MakeSideloadItemList(bool useLocalSource)
        {
            var items = new BindingList<SideloadItem>();
            foreach (PackageInfo package in _packages.Where(package => !string.IsNullOrEmpty(package.InstallationFile?.FileName)))
            {
                bool downloaded = useLocalSource && IsInLocalSource(package.InstallationFile);
                items.Add(new SideloadItem(package, _settingsData, downloaded,
                    downloaded ? Properties.Resources.SideloadAlreadyInLocalSource : Properties.Resources.SideloadFileNeeded));
            }

            return items;
        }

        /// <summary>
        /// Computes the digest of each file, to be matched by <see cref="LookupAndAssignFile"/>.
        /// </summary>
        public Task CalculateFileHashesAsync(IReadOnlyCollection<string> files, CancellationToken cancellationToken)
        {
            Argument.NotNull(files, nameof(files));

            return Task.Run(() =>
            {
                foreach (string file in files)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    _filesByDigest[Digest(file)] = file;
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Gives the item the supplied file whose digest is the package's.
        /// </summary>
        /// <returns><c>true</c> when such a file was supplied.</returns>
        public bool LookupAndAssignFile(SideloadItem item)
        {
            Argument.NotNull(item, nameof(item));

            string digest = item.Package.InstallationFile?.Digest;
            if (string.IsNullOrEmpty(digest) || !_filesByDigest.TryGetValue(digest, out string path))
            {
                return false;
            }

            item.SourcePath = path;
            return true;
        }

        private bool IsInLocalSource(InstallationFile file)
        {
            string path = Path.Combine(_settingsData.LocalSourceFolder, file.FileName);
            return File.Exists(path) && string.Equals(Digest(path), file.Digest, StringComparison.Ordinal);
        }

        private static string Digest(string path)
        {
            using (var sha1 = SHA1.Create())
            using (var stream = File.OpenRead(path))
            {
                return Convert.ToBase64String(sha1.ComputeHash(stream));
            }
        }
    }
}
