using System;
using System.Xml.Serialization;

using Microsoft.UpdateServices.Administration;

using MELRERO.Core;

namespace MELRERO.Wsus.Publisher
{
    /// <summary>
    /// Holds update metadata, as well as content information for a file that is to be downloaded.
    /// </summary>
    [Serializable]
    public sealed class DownloadItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadItem"/> class.
        /// </summary>
        public DownloadItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadItem"/> class.
        /// </summary>
        public DownloadItem(PackageInfo package, string status) {
          Argument.NotNull(package, "package");
          this.CatalogId = package.CatalogId;
          this.PackageId = package.PackageId;
          // The cache key prefers the original update id, so revisions of one update share a cache
          // entry; when there is no original id (Guid.Empty) the package id is used instead.
          this.CacheId = package.OriginalUpdateId == Guid.Empty ? package.PackageId : package.OriginalUpdateId;
          this.Title = package.Title;
          this.Status = status;
        }

        public Guid CacheId { get; set; }
        public Guid? CatalogId { get; set; }
        public string Digest { get; set; }
        public string FileName { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// Excluded from XML because Uri has no parameterless constructor; the string Source
        /// property carries the value instead.
        /// </summary>
        [XmlIgnore]
        public Uri OriginUri { get; set; }

        public Guid PackageId { get; set; }
        public long Size { get; set; }

        /// <summary>
        /// The source URI. Needed for serialization.
        /// </summary>
        public string Source
        {
            get {
                return OriginUri?.OriginalString;
            }
            set {
                // Throws when value is null or is not an absolute URI, so a serialized Source must
                // hold a full address.
                OriginUri = new Uri(value);
            }
        }

        /// <summary>
        /// Status is runtime-only and is not written to or restored from the XML file.
        /// </summary>
        [XmlIgnore]
        public string Status { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Copies digest, name, date, origin and size from the server's file entry so that the
        /// download can later be checked against them.
        /// </summary>
        public void SetFileDetails(FileForInstallableItem fileForInstallableItem) {
          Argument.NotNull(fileForInstallableItem, "fileForInstallableItem");
          this.Digest = fileForInstallableItem.Digest;
          this.FileName = fileForInstallableItem.FileName;
          this.Modified = fileForInstallableItem.Modified;
          this.OriginUri = fileForInstallableItem.OriginUri;
          this.Size = fileForInstallableItem.Size;
        }
    }
}
