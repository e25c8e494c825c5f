// Stand-in for the update server's internal publishing model: the update-services package (a software distribution
// package with what the server adds when it is published) and the server-side view of an installable item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Microsoft.UpdateServices.Administration;

namespace Microsoft.UpdateServices.Internal.BaseApi
{
    public class UpdateServicesPackage : SoftwareDistributionPackage
    {
        public UpdateServicesPackage()
        {
        }

        public UpdateServicesPackage(string uspFile) : base(uspFile)
        {
        }

        public int RevisionNumber { get; set; }
        public Guid PublisherId { get; set; }
        public long MinDownloadSize { get; set; }
        public long MaxDownloadSize { get; set; }
        public bool MetadataOnly { get; set; }
        public string CompatibleProtocolVersion { get; set; } = "1.0";
        public List<Guid> ProductCategoryUpdateIds { get; } = new List<Guid>();
        public List<string> BundleLanguages { get; } = new List<string>();
        public List<UpdateRevisionId> BundledUpdateIds { get; } = new List<UpdateRevisionId>();

        public void SaveAsUpdateServicesPackage(string uspFile)
        {
            Write(true).Save(uspFile);
        }

        internal static UpdateServicesPackage FromXml(string uspXml)
        {
            var package = new UpdateServicesPackage();
            package.Read(XDocument.Parse(uspXml).Root);
            return package;
        }

        internal override void ReadMore(XElement root)
        {
            RevisionNumber = (int?)root.Attribute("RevisionNumber") ?? 0;
            PublisherId = (Guid?)root.Attribute("PublisherID") ?? Guid.Empty;
            MinDownloadSize = (long?)root.Attribute("MinDownloadSize") ?? 0;
            MaxDownloadSize = (long?)root.Attribute("MaxDownloadSize") ?? 0;
            MetadataOnly = (bool?)root.Attribute("MetadataOnly") ?? false;
            CompatibleProtocolVersion = (string)root.Attribute("CompatibleProtocolVersion") ?? "1.0";
            var elements = root.Elements().ToList();
            ProductCategoryUpdateIds.AddRange(elements.Where(e => e.Name.LocalName == "ProductCategoryID").Select(e => new Guid(e.Value)));
            BundleLanguages.AddRange(elements.Where(e => e.Name.LocalName == "BundleLanguage").Select(e => e.Value));
            BundledUpdateIds.AddRange(elements.Where(e => e.Name.LocalName == "BundledUpdate")
                .Select(e => new UpdateRevisionId((Guid)e.Attribute("UpdateID"), (int)e.Attribute("RevisionNumber"))));
        }

        internal override void WriteMore(XElement root)
        {
            var ns = root.Name.Namespace;
            root.Add(new XAttribute("RevisionNumber", RevisionNumber), new XAttribute("PublisherID", PublisherId),
                new XAttribute("MinDownloadSize", MinDownloadSize), new XAttribute("MaxDownloadSize", MaxDownloadSize),
                new XAttribute("MetadataOnly", MetadataOnly), new XAttribute("CompatibleProtocolVersion", CompatibleProtocolVersion));
            root.Add(ProductCategoryUpdateIds.Select(id => new XElement(ns + "ProductCategoryID", id)));
            root.Add(BundleLanguages.Select(language => new XElement(ns + "BundleLanguage", language)));
            root.Add(BundledUpdateIds.Select(id => new XElement(ns + "BundledUpdate",
                new XAttribute("UpdateID", id.UpdateId), new XAttribute("RevisionNumber", id.RevisionNumber))));
        }
    }

    public class UpdateServicesPackageWithServerInformation : UpdateServicesPackage
    {
        public UpdateServicesPackageWithServerInformation(string uspFile) : base(uspFile)
        {
        }
    }

    /// <summary>A view of an item's server-side parts: each instance reads and writes the item itself.</summary>
    public class InstallableItemWithServerInformation
    {
        private readonly InstallableItem _item;

        public InstallableItemWithServerInformation(InstallableItem item)
        {
            _item = item ?? throw new ArgumentNullException(nameof(item));
        }

        public string InstallationPointDirectory
        {
            get => _item.InstallationPointDirectory;
            set => _item.InstallationPointDirectory = value;
        }

        public IList<FileForInstallableItem> ServerSpecificFilesInformation => _item.ServerFiles;
    }
}
