// Stand-in for the update server admin API's updates and categories: what the server keeps of each package or
// category published to it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Microsoft.UpdateServices.Administration
{
    public enum UpdateSource { MicrosoftUpdate, Other }

    public enum UpdateCategoryType { Company, ProductFamily, Product }

    public enum PublicationState { Published, Expired }

    public enum UpdateRelationship
    {
        UpdatesBundledByThisUpdate, UpdatesThatBundleThisUpdate, UpdatesSupersededByThisUpdate, UpdatesThatSupersedeThisUpdate,
        UpdatesSupersedingThisUpdate = UpdatesThatSupersedeThisUpdate
    }

    public class UpdateRevisionId
    {
        public UpdateRevisionId()
        {
        }

        public UpdateRevisionId(Guid updateId) : this(updateId, 0)
        {
        }

        public UpdateRevisionId(Guid updateId, int revisionNumber)
        {
            UpdateId = updateId;
            RevisionNumber = revisionNumber;
        }

        public Guid UpdateId { get; set; }
        public int RevisionNumber { get; set; }

        public override string ToString() => UpdateId + "/" + RevisionNumber;
    }

    public class InstallableItemCollection : List<InstallableItem>
    {
    }

    public interface IUpdate
    {
        IUpdateServer UpdateServer { get; }
        UpdateRevisionId Id { get; }
        string Title { get; }
        string Description { get; }
        UpdateType UpdateType { get; }
        PackageUpdateClassification Classification { get; }
        Guid UpdateClassificationId { get; }
        string UpdateClassificationTitle { get; }
        StringCollection CompanyTitles { get; }
        StringCollection ProductTitles { get; }
        StringCollection KnowledgebaseArticles { get; }
        StringCollection SecurityBulletins { get; }
        UriCollection AdditionalInformationUrls { get; }
        MsrcSeverity MsrcSeverity { get; }
        UpdateState State { get; }
        PublicationState PublicationState { get; }
        DateTime CreationDate { get; }
        DateTime ArrivalDate { get; }
        bool IsApproved { get; }
        bool IsDeclined { get; }
        bool IsLocallyPublished { get; }
        bool IsSuperseded { get; }
        bool HasSupersededUpdates { get; }
        UpdateSource UpdateSource { get; }
        StringCollection GetSupportedUpdateLanguages();
        InstallableItemCollection GetInstallableItems();
        UpdateCollection GetRelatedUpdates(UpdateRelationship relationship);
    }

    public class UriCollection : List<Uri>
    {
    }

    public interface IUpdateCategory
    {
        Guid Id { get; }
        string Title { get; }
        UpdateCategoryType Type { get; }
        UpdateSource UpdateSource { get; }
        IUpdateCategory GetParentUpdateCategory();
    }

    public interface IUpdateClassification
    {
        Guid Id { get; }
        string Title { get; }
    }

    internal class Update : IUpdate
    {
        private readonly UpdateServices.Internal.BaseApi.UpdateServicesPackage _package;
        private readonly UpdateServer _server;

        internal Update(UpdateServer server, Guid id, int revision, string title, UpdateServices.Internal.BaseApi.UpdateServicesPackage package, string packageXml)
        {
            _server = server;
            Id = new UpdateRevisionId(id, revision);
            Title = title;
            _package = package;
            PackageXml = packageXml;
            ArrivalDate = DateTime.UtcNow;
            CreationDate = package?.CreationDate ?? ArrivalDate;
        }

        /// <summary>The update-services package as it was imported, handed back by ExportPackageMetadata.</summary>
        internal string PackageXml { get; }

        public IUpdateServer UpdateServer => _server;
        public UpdateRevisionId Id { get; }
        public string Title { get; }
        public string Description => _package?.Description;

        public virtual UpdateType UpdateType => _package == null ? UpdateType.Category
            : _package.PackageUpdateType == PackageUpdateType.Driver ? UpdateType.Driver
            : _package.PackageUpdateType == PackageUpdateType.Detectoid ? UpdateType.Detectoid : UpdateType.Software;

        public PackageUpdateClassification Classification => _package?.PackageUpdateClassification ?? default(PackageUpdateClassification);
        public Guid UpdateClassificationId => _server.Classifications.First(c => c.Title == Classification.ToString()).Id;
        public string UpdateClassificationTitle => Classification.ToString();
        public StringCollection CompanyTitles => Strings(_package?.VendorName);
        public StringCollection ProductTitles => _package?.ProductNames ?? new StringCollection();
        public StringCollection KnowledgebaseArticles => Strings(_package?.KnowledgebaseArticleId);
        public StringCollection SecurityBulletins => Strings(_package?.SecurityBulletinId);

        public UriCollection AdditionalInformationUrls
        {
            get
            {
                var urls = new UriCollection();
                if (_package != null) urls.AddRange(_package.AdditionalInformationUrls.Cast<string>().Select(u => new Uri(u)));
                return urls;
            }
        }

        public MsrcSeverity MsrcSeverity => _package == null ? MsrcSeverity.Unspecified
            : (MsrcSeverity)Enum.Parse(typeof(MsrcSeverity), _package.SecurityRating == SecurityRating.None ? "Unspecified" : _package.SecurityRating.ToString());

        /// <summary>No client computers report to the stand-in server, so the state of an update on them is unknown.</summary>
        public UpdateState State => UpdateState.Unknown;

        public PublicationState PublicationState { get; internal set; }
        public DateTime CreationDate { get; }
        public DateTime ArrivalDate { get; }
        public bool IsApproved { get; internal set; }
        /// <summary>
        /// IsDeclined is fixed at false in this stub, and no update here can be declined, unlike
        /// the update server API, where an update reports true once an administrator declines it.
        /// </summary>
        public bool IsDeclined => false;
        public bool IsLocallyPublished => PackageXml != null;
        public bool IsSuperseded => GetRelatedUpdates(UpdateRelationship.UpdatesThatSupersedeThisUpdate).Count > 0;
        public bool HasSupersededUpdates => _package != null && _package.SupersededPackages.Count > 0;
        /// <summary>
        /// UpdateSource is fixed at Other for every update and category in this stub, unlike the
        /// update server API, where updates and categories synchronized from Microsoft Update
        /// report MicrosoftUpdate.
        /// </summary>
        public UpdateSource UpdateSource => UpdateSource.Other;

        public StringCollection GetSupportedUpdateLanguages()
        {
            var languages = new StringCollection();
            var items = _package?.InstallableItems.SelectMany(i => i.Languages).Distinct().ToArray() ?? new string[0];
            languages.AddRange(items.Length == 0 ? new[] { "all" } : items);
            return languages;
        }

        public InstallableItemCollection GetInstallableItems()
        {
            var items = new InstallableItemCollection();
            if (_package != null) items.AddRange(_package.InstallableItems);
            return items;
        }

        public UpdateCollection GetRelatedUpdates(UpdateRelationship relationship)
        {
            var related = new UpdateCollection();
            lock (_server.Updates)
            {
                var others = _server.Updates.Values.Where(u => u != this && u._package != null).ToList();
                switch (relationship)
                {
                    case UpdateRelationship.UpdatesBundledByThisUpdate:
                        related.AddRange(others.Where(u => _package != null && _package.BundledPackages.Contains(u.Id.UpdateId)));
                        break;
                    case UpdateRelationship.UpdatesThatBundleThisUpdate:
                        related.AddRange(others.Where(u => u._package.BundledPackages.Contains(Id.UpdateId)));
                        break;
                    case UpdateRelationship.UpdatesSupersededByThisUpdate:
                        related.AddRange(others.Where(u => _package != null && _package.SupersededPackages.Contains(u.Id.UpdateId)));
                        break;
                    default:
                        related.AddRange(others.Where(u => u._package.SupersededPackages.Contains(Id.UpdateId)));
                        break;
                }
            }
            return related;
        }

        private static StringCollection Strings(string value)
        {
            var strings = new StringCollection();
            if (!string.IsNullOrEmpty(value)) strings.Add(value);
            return strings;
        }
    }

    internal sealed class UpdateCategory : Update, IUpdateCategory
    {
        private readonly UpdateServer _server;
        private readonly Guid _parentId;

        internal UpdateCategory(UpdateServer server, Guid id, string title, UpdateCategoryType type, Guid parentId)
            : base(server, id, 1, title, null, null)
        {
            _server = server;
            Type = type;
            _parentId = parentId;
        }

        Guid IUpdateCategory.Id => Id.UpdateId;
        public UpdateCategoryType Type { get; }
        public override UpdateType UpdateType => UpdateType.Category;

        public IUpdateCategory GetParentUpdateCategory()
        {
            return _parentId == Guid.Empty ? null : (IUpdateCategory)_server.GetUpdate(new UpdateRevisionId(_parentId));
        }
    }

    internal sealed class UpdateClassification : IUpdateClassification
    {
        internal UpdateClassification(PackageUpdateClassification classification)
        {
            Title = classification.ToString();
            Id = Microsoft.UpdateServices.Internal.ClassFactory.NameToGuid("classification:" + Title);
        }

        public Guid Id { get; }
        public string Title { get; }
    }
}
