/*
 * Storage accessor for a single template assignment. It holds the update id as Id, which also
 * serves as the key, along with the assigned TemplateId and the shared metadata. Both constructors
 * stamp metadata through UpdateCommonMetaData. BindProperties restores the values from a
 * System.Management property collection, and ToPropertyBag emits the six common fields followed by
 * Id and TemplateId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Diagnostics.SymbolStore;
using System.Management;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Templates
{
    public sealed class TemplateAssignmentAccessor : ISharedStorageAccessor
    {
        private const string ClassName = "TemplateAssignment";
        private Guid _id;
        private DateTime _lastModifiedAt;
        private string _lastModifiedByMachine;
        private string _lastModifiedByUser;
        private Guid _revision;
        private Guid _templateId;

        /// <summary>
        /// Both ids stay Guid.Empty until they are set or bound; metadata is still stamped.
        /// </summary>
        public TemplateAssignmentAccessor()
        {
            this.UpdateCommonMetaData();
        }

        public TemplateAssignmentAccessor(TemplateAssignment templateAssignment)
        {
            Argument.NotNull(templateAssignment, nameof(templateAssignment));
            // Keyed by UpdateId rather than TemplateId, so each update id maps to exactly one row
            // key.
            _id = templateAssignment.UpdateId;
            _templateId = templateAssignment.TemplateId;
            this.UpdateCommonMetaData();
        }

        public DateTime LastModifiedAt
        {
            get { return _lastModifiedAt; }
            set { _lastModifiedAt = value; }
        }

        public string LastModifiedByMachine
        {
            get { return _lastModifiedByMachine; }
            set { _lastModifiedByMachine = value; }
        }

        public string LastModifiedByUser
        {
            get { return _lastModifiedByUser; }
            set { _lastModifiedByUser = value; }
        }

        public IReadOnlyList<SettingsMetadata> MetadataDescriptor => _propertyMetadata;

        [Key]
        public string InstanceName { get => _id.ToString(); set { } }

        public string Name { get => ClassName; }

        public Guid Revision
        {
            get { return _revision; }
            set { _revision = value; }
        }

        /// <summary>
        /// Common metadata is bound first. A missing Id or TemplateId makes the unboxing cast to
        /// Guid throw NullReferenceException.
        /// </summary>
        public void BindProperties(PropertyDataCollection storedProperties)
        {
            Argument.NotNull(storedProperties, nameof(storedProperties));
            var propertiesByName = CommonMetadataExtensions.CreateStoredPropertiesDictionary(storedProperties);

            this.SetCommonMetaDataValues(propertiesByName);
            Id = (Guid)CommonMetadataExtensions.GetSettingValue(propertiesByName, "Id", null);
            TemplateId = (Guid)CommonMetadataExtensions.GetSettingValue(propertiesByName, "TemplateId", null);
        }

        /// <summary>
        /// Only the PropertyDataCollection overload is supported; this overload always throws.
        /// </summary>
        public void BindProperties(ICollection<Tuple<string, object>> storedProperties)
        {
            throw new NotSupportedException();
        }

        public IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag()
        {
            var result = this.CreateCommonMetadataPropertyBag();

            result.Add(new KeyValuePair<string, object>("Id", Id));
            result.Add(new KeyValuePair<string, object>("TemplateId", TemplateId));
            return result;
        }

        /// <summary>
        /// Describes the eight stored properties. Id and TemplateId are typed Guid, and the other
        /// properties are typed string.
        /// </summary>
        [NotMapped]
        private static readonly IReadOnlyList<SettingsMetadata> _propertyMetadata =
            new List<SettingsMetadata>
            {
                new SettingsMetadata("Id", typeof(Guid)),
                new SettingsMetadata("InstanceName", typeof(string)),
                new SettingsMetadata("LastModifiedByUser", typeof(string)),
                new SettingsMetadata("LastModifiedByMachine", typeof(string)),
                new SettingsMetadata("LastModifiedAt", typeof(string)),
                new SettingsMetadata("Name", typeof(string)),
                new SettingsMetadata("Revision", typeof(string)),
                new SettingsMetadata("TemplateId", typeof(Guid)),
            };

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid TemplateId
        {
            get { return _templateId; }
            set { _templateId = value; }
        }
    }
}
