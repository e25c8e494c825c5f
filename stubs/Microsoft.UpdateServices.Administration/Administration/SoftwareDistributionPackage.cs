// Stand-in for the update server admin API's software distribution package (SDP): the package's properties, its
// installable items and their files, loaded from and saved to a plain SDP XML file. The server-side parts (install
// folder and stored files of each item) are written too when the package is saved as an update-services package.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.UpdateServices.Administration
{
    public class PrerequisiteGroup
    {
        public PrerequisiteGroup()
        {
        }

        public PrerequisiteGroup(IEnumerable<Guid> ids)
        {
            Ids.AddRange(ids);
        }

        public List<Guid> Ids { get; } = new List<Guid>();
    }

    public class SoftwareDistributionPackage
    {
        internal const string Namespace = "http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/SoftwareDistributionPackage.xsd";

        private string _currentLanguage;

        public SoftwareDistributionPackage()
        {
            PackageId = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
        }

        public SoftwareDistributionPackage(string sdpFile)
        {
            XDocument document;
            using (var reader = XmlReader.Create(sdpFile, new XmlReaderSettings { XmlResolver = null }))
            {
                document = XDocument.Load(reader);
            }
            Read(document.Root);
        }

        public Guid PackageId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Language { get; set; } = "en";

        /// <summary>The language whose title and description are shown; the default language unless another is chosen.</summary>
        public string CurrentLanguage
        {
            get => _currentLanguage ?? DefaultLanguage;
            set => _currentLanguage = value;
        }

        public string DefaultLanguage
        {
            get => Language;
            set => Language = value;
        }
        public string VendorName { get; set; }
        public StringCollection ProductNames { get; } = new StringCollection();
        public DateTime CreationDate { get; set; }
        public PackageUpdateType PackageUpdateType { get; set; }
        public PackageUpdateClassification PackageUpdateClassification { get; set; }
        public SecurityRating SecurityRating { get; set; }
        public string SecurityBulletinId { get; set; }
        public string KnowledgebaseArticleId { get; set; }
        public Uri SupportUrl { get; set; }
        public StringCollection CommonVulnerabilitiesIds { get; } = new StringCollection();
        public UriCollection AdditionalInformationUrls { get; } = new UriCollection();
        public string IsInstallable { get; set; }
        public string IsInstalled { get; set; }
        public List<PrerequisiteGroup> Prerequisites { get; } = new List<PrerequisiteGroup>();
        public List<Guid> BundledPackages { get; } = new List<Guid>();
        public List<Guid> SupersededPackages { get; } = new List<Guid>();
        public List<InstallableItem> InstallableItems { get; } = new List<InstallableItem>();

        /// <summary>
        /// Checks what a package needs before it can be published: an id, a title, and for each installable item an
        /// origin file with a name; throws InvalidDataException naming the first fault.
        /// </summary>
        public void Verify()
        {
            if (PackageId == Guid.Empty) throw new InvalidDataException("The package has no id.");
            if (string.IsNullOrWhiteSpace(Title)) throw new InvalidDataException("The package has no title.");
            foreach (var item in InstallableItems)
            {
                if (string.IsNullOrWhiteSpace(item.OriginalSourceFile?.FileName))
                {
                    throw new InvalidDataException("The installable item " + item.Id + " has no origin file.");
                }
            }
        }

        public void Save(string sdpFile)
        {
            Write(false).Save(sdpFile);
        }

        internal virtual void ReadMore(XElement root)
        {
        }

        internal virtual void WriteMore(XElement root)
        {
        }

        /// <summary>
        /// The XML written here has a layout of its own: title, language and the other package
        /// properties sit directly under the root, and each item's kind is a Kind attribute holding
        /// its class name. The update server's admin API instead nests them in Properties,
        /// LocalizedProperties and per-kind installer elements. Files written by that API are
        /// therefore not read back correctly by Read, and files written here do not follow that
        /// API's schema.
        /// </summary>
        internal XDocument Write(bool withServerInformation)
        {
            XNamespace ns = Namespace;
            var root = new XElement(ns + "SoftwareDistributionPackage",
                new XAttribute(XNamespace.Xmlns + "smc", Namespace),
                new XAttribute("PackageID", PackageId),
                new XAttribute("CreationDate", CreationDate.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture)),
                new XAttribute("PackageUpdateType", PackageUpdateType),
                new XAttribute("PackageUpdateClassification", PackageUpdateClassification),
                new XAttribute("SecurityRating", SecurityRating),
                new XElement(ns + "Title", Title),
                new XElement(ns + "Language", Language));
            Add(root, "Description", Description);
            Add(root, "VendorName", VendorName);
            Add(root, "SecurityBulletinID", SecurityBulletinId);
            Add(root, "KBArticleID", KnowledgebaseArticleId);
            Add(root, "SupportURL", SupportUrl?.OriginalString);
            Add(root, "IsInstallable", IsInstallable);
            Add(root, "IsInstalled", IsInstalled);
            foreach (var name in ProductNames) Add(root, "ProductName", name);
            foreach (var id in CommonVulnerabilitiesIds) Add(root, "CVEID", id);
            foreach (var url in AdditionalInformationUrls) Add(root, "AdditionalInformationURL", url.OriginalString);
            foreach (var group in Prerequisites)
            {
                root.Add(new XElement(ns + "AtLeastOne", group.Ids.Select(id => new XElement(ns + "UpdateID", id))));
            }
            foreach (var id in BundledPackages) Add(root, "BundledPackage", id.ToString());
            foreach (var id in SupersededPackages) Add(root, "SupersededPackage", id.ToString());
            foreach (var item in InstallableItems)
            {
                root.Add(WriteItem(ns, item, withServerInformation));
            }
            WriteMore(root);
            return new XDocument(root);
        }

        private static void Add(XElement parent, string name, string value)
        {
            if (value != null)
            {
                parent.Add(new XElement(parent.Name.Namespace + name, value));
            }
        }

        private static XElement WriteFile(XNamespace ns, string name, FileForInstallableItem file)
        {
            var element = new XElement(ns + name,
                new XAttribute("Size", file.Size),
                new XAttribute("Modified", file.Modified.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture)));
            if (file.FileName != null) element.Add(new XAttribute("FileName", file.FileName));
            if (file.Digest != null) element.Add(new XAttribute("Digest", file.Digest));
            if (file.AdditionalDigest != null) element.Add(new XAttribute("AdditionalDigest", file.AdditionalDigest));
            if (file.OriginUri != null) element.Add(new XAttribute("OriginUri", file.OriginUri.OriginalString));
            return element;
        }

        private static XElement WriteItem(XNamespace ns, InstallableItem item, bool withServerInformation)
        {
            var element = new XElement(ns + "InstallableItem", new XAttribute("ID", item.Id), new XAttribute("Kind", item.GetType().Name),
                new XAttribute("Impact", item.InstallBehavior.Impact), new XAttribute("RebootBehavior", item.InstallBehavior.RebootBehavior));
            Add(element, "IsInstallable", item.IsInstallableApplicabilityRule);
            Add(element, "IsInstalled", item.IsInstalledApplicabilityRule);
            foreach (var language in item.Languages) Add(element, "Language", language);
            if (item.OriginalSourceFile != null)
            {
                element.Add(WriteFile(ns, "OriginFile", item.OriginalSourceFile));
            }
            switch (item)
            {
                case CommandLineItem commandLine:
                    element.Add(new XAttribute("Arguments", commandLine.Arguments ?? ""));
                    foreach (var code in commandLine.ReturnCodes)
                    {
                        element.Add(new XElement(ns + "ReturnCode", new XAttribute("Code", code.ReturnCodeValue),
                            new XAttribute("Result", code.InstallationResult), new XAttribute("Reboot", code.IsRebootRequired)));
                    }
                    break;
                case WindowsInstallerItem msi:
                    Add(element, "InstallCommandLine", msi.InstallCommandLine);
                    break;
                case WindowsInstallerPatchItem msp:
                    Add(element, "InstallCommandLine", msp.InstallCommandLine);
                    Add(element, "MspFileName", msp.WindowsInstallerPatchFileName);
                    break;
                case WindowsDriverItem driver:
                    foreach (var metadata in driver.DriverMetadata) Add(element, "WindowsDriverMetaData", metadata);
                    break;
            }
            if (withServerInformation)
            {
                Add(element, "InstallationPointDirectory", item.InstallationPointDirectory);
                foreach (var file in item.ServerFiles)
                {
                    element.Add(WriteFile(ns, "ServerFile", file));
                }
            }
            return element;
        }

        private static string Text(XElement parent, string name)
        {
            return parent.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
        }

        private static IEnumerable<XElement> All(XElement parent, string name)
        {
            return parent.Elements().Where(e => e.Name.LocalName == name);
        }

        private static T Enum<T>(XElement element, string name) where T : struct
        {
            var value = (string)element.Attribute(name);
            return value == null ? default(T) : (T)System.Enum.Parse(typeof(T), value);
        }

        private static FileForInstallableItem ReadFile(XElement element)
        {
            var origin = (string)element.Attribute("OriginUri");
            return new FileForInstallableItem
            {
                FileName = (string)element.Attribute("FileName"),
                Digest = (string)element.Attribute("Digest"),
                AdditionalDigest = (string)element.Attribute("AdditionalDigest"),
                Size = (long?)element.Attribute("Size") ?? 0,
                Modified = ((DateTime?)element.Attribute("Modified"))?.ToUniversalTime() ?? default(DateTime),
                OriginUri = origin == null ? null : new Uri(origin),
            };
        }

        private static InstallableItem ReadItem(XElement element)
        {
            InstallableItem item;
            switch ((string)element.Attribute("Kind"))
            {
                case nameof(CommandLineItem):
                    var commandLine = new CommandLineItem { Arguments = (string)element.Attribute("Arguments") };
                    foreach (var code in All(element, "ReturnCode"))
                    {
                        commandLine.ReturnCodes.Add(new ReturnCode
                        {
                            ReturnCodeValue = (int)code.Attribute("Code"),
                            InstallationResult = Enum<InstallationResult>(code, "Result"),
                            IsRebootRequired = (bool)code.Attribute("Reboot"),
                        });
                    }
                    item = commandLine;
                    break;
                case nameof(WindowsInstallerItem):
                    item = new WindowsInstallerItem { InstallCommandLine = Text(element, "InstallCommandLine") };
                    break;
                case nameof(WindowsInstallerPatchItem):
                    item = new WindowsInstallerPatchItem
                    {
                        InstallCommandLine = Text(element, "InstallCommandLine"),
                        WindowsInstallerPatchFileName = Text(element, "MspFileName"),
                    };
                    break;
                case nameof(WindowsDriverItem):
                    var driver = new WindowsDriverItem();
                    foreach (var metadata in All(element, "WindowsDriverMetaData")) driver.DriverMetadata.Add(metadata.Value);
                    item = driver;
                    break;
                default:
                    item = new InstallableItem();
                    break;
            }
            item.Id = (Guid)element.Attribute("ID");
            item.InstallBehavior.Impact = Enum<InstallationImpact>(element, "Impact");
            item.InstallBehavior.RebootBehavior = Enum<RebootBehavior>(element, "RebootBehavior");
            item.IsInstallableApplicabilityRule = Text(element, "IsInstallable");
            item.IsInstalledApplicabilityRule = Text(element, "IsInstalled");
            foreach (var language in All(element, "Language")) item.Languages.Add(language.Value);
            var origin = All(element, "OriginFile").FirstOrDefault();
            if (origin != null)
            {
                item.OriginalSourceFile = ReadFile(origin);
            }
            item.InstallationPointDirectory = Text(element, "InstallationPointDirectory");
            item.ServerFiles.AddRange(All(element, "ServerFile").Select(ReadFile));
            return item;
        }

        internal void Read(XElement root)
        {
            if (root == null || root.Name.LocalName != "SoftwareDistributionPackage")
            {
                throw new InvalidDataException("Not a software distribution package.");
            }
            PackageId = (Guid)root.Attribute("PackageID");
            CreationDate = ((DateTime?)root.Attribute("CreationDate"))?.ToUniversalTime() ?? DateTime.UtcNow;
            PackageUpdateType = Enum<PackageUpdateType>(root, "PackageUpdateType");
            PackageUpdateClassification = Enum<PackageUpdateClassification>(root, "PackageUpdateClassification");
            SecurityRating = Enum<SecurityRating>(root, "SecurityRating");
            Title = Text(root, "Title");
            Language = Text(root, "Language") ?? "en";
            Description = Text(root, "Description");
            VendorName = Text(root, "VendorName");
            SecurityBulletinId = Text(root, "SecurityBulletinID");
            KnowledgebaseArticleId = Text(root, "KBArticleID");
            var supportUrl = Text(root, "SupportURL");
            SupportUrl = supportUrl == null ? null : new Uri(supportUrl);
            IsInstallable = Text(root, "IsInstallable");
            IsInstalled = Text(root, "IsInstalled");
            foreach (var e in All(root, "ProductName")) ProductNames.Add(e.Value);
            foreach (var e in All(root, "CVEID")) CommonVulnerabilitiesIds.Add(e.Value);
            foreach (var e in All(root, "AdditionalInformationURL")) AdditionalInformationUrls.Add(new Uri(e.Value));
            foreach (var e in All(root, "AtLeastOne")) Prerequisites.Add(new PrerequisiteGroup(All(e, "UpdateID").Select(i => new Guid(i.Value))));
            BundledPackages.AddRange(All(root, "BundledPackage").Select(e => new Guid(e.Value)));
            SupersededPackages.AddRange(All(root, "SupersededPackage").Select(e => new Guid(e.Value)));
            InstallableItems.AddRange(All(root, "InstallableItem").Select(ReadItem));
            ReadMore(root);
        }
    }
}
