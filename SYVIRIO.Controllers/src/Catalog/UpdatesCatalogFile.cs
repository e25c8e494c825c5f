/*
 * Imports a downloaded catalog cab. MakeIndexAndArchive optionally checks the cab's signature,
 * extracts its catalog XML next to it and collects every SoftwareDistributionPackage element. It
 * compares each package with the entry of the same id in the archive left by the previous import,
 * then rewrites that archive with one entry per package plus an index file. ReadPreviousPackages
 * must run before WriteArchive, because WriteArchive deletes the old archive. ParseUpdatesCatalog
 * and GetSdpXml later read archives back: the first returns all packages, the second one package's
 * XML.
 */
namespace SYVIRIO.Controllers.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    using MELRERO.Core;
    using MELRERO.Wsus.Publisher;
    using SYVIRIO.Controllers.Settings;

    /// <summary>
    /// The imported form of a third-party catalog: its cab's catalog XML (a SystemsManagementCatalog
    /// of SoftwareDistributionPackage elements) taken apart into an archive (the catalog's zip) that
    /// holds one entry per package, named by its id, and an index of the packages with their import
    /// state.
    /// </summary>
    internal sealed class UpdatesCatalogFile
    {
        /// <summary>
        /// Name under which the index is stored in the archive; ParseUpdatesCatalog skips it by
        /// this name, ignoring case.
        /// </summary>
        private const string IndexEntryName = "index.xml";
        private readonly UpdatesCatalog _updatesCatalog;
        /// <summary>
        /// Only changes the wording of the import log line.
        /// </summary>
        private readonly bool _isUpdate;
        private readonly SettingsData _settingsData;
        private readonly IProgress<DownloadProgress> _progress;

        internal UpdatesCatalogFile(UpdatesCatalog updatesCatalog, bool isUpdate, SettingsData settingsData, IProgress<DownloadProgress> progress)
        {
            Argument.NotNull(updatesCatalog, nameof(updatesCatalog));
            _updatesCatalog = updatesCatalog;
            _isUpdate = isUpdate;
            _settingsData = settingsData;
            _progress = progress;
        }

        /// <summary>
        /// The package's SDP XML as the catalog's archive holds it; empty when there is none.
        /// </summary>
        internal static string GetSdpXml(Guid catalogId, Guid updateId)
        {
            var zipFilePath = Path.Combine(PropertiesController.DataFilesLocation, catalogId.ToString("D", CultureInfo.InvariantCulture) + ".zip");
            if (!File.Exists(zipFilePath))
            {
                // A missing archive and a missing entry both give an empty string, so callers
                // can't tell them apart.
                return string.Empty;
            }

            using (var archive = ZipFile.OpenRead(zipFilePath))
            {
                var entry = archive.GetEntry(updateId.ToString("D", CultureInfo.InvariantCulture) + ".xml");
                return entry == null ? string.Empty : ReadEntry(entry);
            }
        }

        /// <summary>
        /// The packages of an imported catalog, marked with the catalog they come from.
        /// </summary>
        internal static IReadOnlyCollection<PackageInfo> ParseUpdatesCatalog(UpdatesCatalog updatesCatalog)
        {
            Argument.NotNull(updatesCatalog, nameof(updatesCatalog));
            var packages = new List<PackageInfo>();
            using (var archive = ZipFile.OpenRead(updatesCatalog.ZipFilePath))
            {
                // Every entry other than the index is parsed as a package, whatever its name.
                foreach (var entry in archive.Entries.Where(item => !string.Equals(item.Name, IndexEntryName, StringComparison.OrdinalIgnoreCase)))
                {
                    var sdpXml = ReadEntry(entry);
                    packages.Add(new PackageInfo(PackageParser.CreateSoftwareDistributionPackage(sdpXml))
                    {
                        XmlFragment = sdpXml,
                        CatalogId = updatesCatalog.Id,
                        CatalogName = updatesCatalog.Name,
                    });
                }
            }

            return packages;
        }

        /// <summary>
        /// Takes the catalog XML out of the downloaded cab, writes each package into a new archive
        /// with the index, and records the import. With enforceCertificateCheck, only a cab whose
        /// signature is trusted is imported. False when nothing could be imported.
        /// </summary>
        internal bool MakeIndexAndArchive(bool enforceCertificateCheck, CancellationToken cancellationToken)
        {
            // Anything but Success from the trust check stops the import before anything is
            // extracted.
            if (enforceCertificateCheck && _updatesCatalog.CabFilePath.WinVerifyTrust() != WinVerifyTrustResult.Success)
            {
                Logging.WriteLog(Properties.Resources.SignatureNotValid_2, _updatesCatalog.CabFilePath, _updatesCatalog.CabFilePath.WinVerifyTrust().ToFriendlyString());
                return false;
            }

            var folder = Path.GetDirectoryName(_updatesCatalog.CabFilePath);
            // Without a configured file name, the XML is named after the cab; for example,
            // vendor.cab gives vendor.xml.
            var xmlName = string.IsNullOrEmpty(_updatesCatalog.FileName) ? Path.GetFileNameWithoutExtension(_updatesCatalog.CabFileName) + ".xml" : _updatesCatalog.FileName;
            // Fails on a nonzero native result, or when the expected XML did not appear in the
            // cab's folder.
            if (NativeMethods.ExtractFilesWithType(Path.GetFullPath(_updatesCatalog.CabFilePath), xmlName, Path.GetFullPath(folder), "cab", out _) != 0
                || !File.Exists(Path.Combine(folder, xmlName)))
            {
                Logging.WriteLog(Properties.Resources.FileNotFound_1, xmlName);
                return false;
            }

            List<XElement> packages;
            try
            {
                // Matches on local name, so package elements are found at any depth and under any
                // namespace.
                packages = XDocument.Load(Path.Combine(folder, xmlName))
                    .Descendants()
                    .Where(element => element.Name.LocalName == "SoftwareDistributionPackage")
                    .ToList();
            }
            catch (XmlException e)
            {
                Logging.WriteLog(e);
                return false;
            }

            // Read now, before WriteArchive deletes the archive these entries come from.
            var previous = ReadPreviousPackages();
            var items = new List<(string Xml, ImportItem Item)>();
            foreach (var element in packages)
            {
                // Cancellation throws between packages; the archive has not been touched yet, so
                // the previous one stays intact.
                cancellationToken.ThrowIfCancellationRequested();
                // Serialized without formatting, which is the same text WriteArchive stores, so an
                // untouched package compares equal on the next import.
                var xml = element.ToString(SaveOptions.DisableFormatting);
                var package = new PackageInfo(PackageParser.CreateSoftwareDistributionPackage(xml)) { XmlFragment = xml, CatalogId = _updatesCatalog.Id, CatalogName = _updatesCatalog.Name };
                // New when the id was not in the previous archive, Unchanged when the XML text is
                // ordinally identical, Revised otherwise.
                var state = !previous.TryGetValue(package.PackageId, out var previousXml) ? ImportState.New
                    : string.Equals(previousXml, xml, StringComparison.Ordinal) ? ImportState.Unchanged : ImportState.Revised;
                items.Add((xml, new ImportItem(package, state)));
                // Integer percent of packages handled: the 3rd of 4 reports 3 * 100 / 4 = 75, and
                // the last always reports 100.
                _progress?.Report(new DownloadProgress(_updatesCatalog.OriginUri) { ProgressPercentage = items.Count * 100 / packages.Count });
            }

            // No package elements were found, so the previous archive and LastImported are left as
            // they were.
            if (items.Count == 0)
            {
                Logging.WriteLog(Properties.Resources.InvalidUpdatesCatalogsFormat);
                return false;
            }

            WriteArchive(items);
            // Records the catalog's last known update date, or the current UTC time when there is
            // none, together with the cab's digest, byte length and package count.
            _updatesCatalog.LastImported = new CatalogFileInfo(_updatesCatalog.LastKnownUpdate?.Date ?? DateTime.UtcNow, DigestOf(_updatesCatalog.CabFilePath), new FileInfo(_updatesCatalog.CabFilePath).Length, items.Count);
            Logging.WriteLog(
                Properties.Resources.ImportingUpdates_2,
                _updatesCatalog.Name,
                string.Format(CultureInfo.CurrentCulture, "{0}: {1} new, {2} revised, {3} unchanged", _isUpdate ? "update" : "import", items.Count(i => i.Item.State == ImportState.New), items.Count(i => i.Item.State == ImportState.Revised), items.Count(i => i.Item.State == ImportState.Unchanged)));
            return true;
        }

        /// <summary>
        /// StreamReader detects a byte-order mark and otherwise reads UTF-8.
        /// </summary>
        private static string ReadEntry(ZipArchiveEntry entry)
        {
            using (var reader = new StreamReader(entry.Open()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>The SHA-1 digest of the file, in base64, as the manifest gives catalogs' digests.</summary>
        private static string DigestOf(string filePath)
        {
            // A SHA-1 hash is 20 bytes, which Base64 turns into 28 characters.
            using (var sha1 = SHA1.Create())
            using (var stream = File.OpenRead(filePath))
            {
                return Convert.ToBase64String(sha1.ComputeHash(stream));
            }
        }

        /// <summary>The packages of the archive that an earlier import left, by id.</summary>
        private Dictionary<Guid, string> ReadPreviousPackages()
        {
            var previous = new Dictionary<Guid, string>();
            if (!File.Exists(_updatesCatalog.ZipFilePath))
            {
                return previous;
            }

            using (var archive = ZipFile.OpenRead(_updatesCatalog.ZipFilePath))
            {
                foreach (var entry in archive.Entries)
                {
                    // Only entries named by a Guid count, so the index entry is skipped; a
                    // repeated id keeps its last entry.
                    if (Guid.TryParse(Path.GetFileNameWithoutExtension(entry.Name), out var id))
                    {
                        previous[id] = ReadEntry(entry);
                    }
                }
            }

            return previous;
        }

        /// <summary>Writes the archive anew: one entry per package, and the index.</summary>
        private void WriteArchive(IReadOnlyCollection<(string Xml, ImportItem Item)> items)
        {
            // File.Delete does not throw for a missing file but does for a missing folder, so the
            // folder is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(_updatesCatalog.ZipFilePath));
            File.Delete(_updatesCatalog.ZipFilePath);
            using (var archive = ZipFile.Open(_updatesCatalog.ZipFilePath, ZipArchiveMode.Create))
            {
                // The index root carries the catalog id; each package element below it gets its
                // id, import state name and title, with an empty title when none is set.
                var index = new XElement("index", new XAttribute("catalog", _updatesCatalog.Id.ToString("D", CultureInfo.InvariantCulture)));
                foreach (var (xml, item) in items)
                {
                    var name = item.Package.PackageId.ToString("D", CultureInfo.InvariantCulture);
                    // Each entry's writer is closed before the next CreateEntry, because an
                    // archive being created allows only one open entry at a time.
                    using (var writer = new StreamWriter(archive.CreateEntry(name + ".xml").Open()))
                    {
                        writer.Write(xml);
                    }

                    index.Add(new XElement("package", new XAttribute("id", name), new XAttribute("state", item.State), new XAttribute("title", item.Package.Title ?? string.Empty)));
                }

                // The index is saved as a file at IndexFilePath and then copied into the archive,
                // so it exists both on disk and inside the zip.
                index.Save(_updatesCatalog.IndexFilePath);
                archive.CreateEntryFromFile(_updatesCatalog.IndexFilePath, IndexEntryName);
            }
        }
    }
}
