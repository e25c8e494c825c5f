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
        UpdateRevisionId Id { get; }
        string Title { get; }
        string Description { get; }
        UpdateType UpdateType { get; }
        PackageUpdateClassification Classification { get; }
        string CompanyTitle { get; }
        StringCollection ProductTitles { get; }
        DateTime CreationDate { get; }
        DateTime ArrivalDate { get; }
        bool IsDeclined { get; }
        bool IsLatestRevision { get; }
        bool IsMetadataOnly { get; }
        UpdateSource UpdateSource { get; }
        StringCollection GetSupportedUpdateLanguages();
        InstallableItemCollection GetInstallableItems();
        void Decline();
        void ExpirePackage();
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
        private readonly SoftwareDistributionPackage _package;

        internal Update(Guid id, int revision, string title, SoftwareDistributionPackage package, string packageXml, bool metadataOnly)
        {
            Id = new UpdateRevisionId(id, revision);
            Title = title;
            _package = package;
            PackageXml = packageXml;
            IsMetadataOnly = metadataOnly;
            ArrivalDate = DateTime.UtcNow;
            CreationDate = package?.CreationDate ?? ArrivalDate;
        }

        /// <summary>The update-services package as it was imported, handed back by ExportPackageMetadata.</summary>
        internal string PackageXml { get; }

        public UpdateRevisionId Id { get; }
        public string Title { get; }
        public string Description => _package?.Description;

        public virtual UpdateType UpdateType => _package == null ? UpdateType.Category
            : _package.PackageUpdateType == PackageUpdateType.Driver ? UpdateType.Driver
            : _package.PackageUpdateType == PackageUpdateType.Detectoid ? UpdateType.Detectoid : UpdateType.Software;

        public PackageUpdateClassification Classification => _package?.PackageUpdateClassification ?? default(PackageUpdateClassification);
        public string CompanyTitle => _package?.VendorName;
        public StringCollection ProductTitles => _package?.ProductNames ?? new StringCollection();
        public DateTime CreationDate { get; }
        public DateTime ArrivalDate { get; }
        public bool IsDeclined { get; private set; }
        public bool IsExpired { get; private set; }
        public bool IsLatestRevision => true;
        public bool IsMetadataOnly { get; }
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

        public void Decline() => IsDeclined = true;

        public void ExpirePackage()
        {
            if (PackageXml == null)
            {
                throw new InvalidOperationException("Only locally published packages can be expired.");
            }
            IsExpired = true;
        }
    }

    internal sealed class UpdateCategory : Update, IUpdateCategory
    {
        private readonly UpdateServer _server;
        private readonly Guid _parentId;

        internal UpdateCategory(UpdateServer server, Guid id, string title, UpdateCategoryType type, Guid parentId)
            : base(id, 1, title, null, null, false)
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
