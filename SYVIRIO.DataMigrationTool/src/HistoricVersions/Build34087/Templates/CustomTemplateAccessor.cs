/*
 * Storage accessor for a custom update template. It keeps the template as an XML string in
 * CustomTemplateSerialized, keyed by the template's id, together with the shared metadata handled
 * by CommonMetadataExtensions. The constructors stamp fresh metadata. BindProperties restores
 * state from a System.Management property collection, and ToPropertyBag flattens it back into
 * name/value pairs that match _propertyMetadata. The file also defines TemplateAssignment, a
 * mutable pair of an update id and a template id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Diagnostics.SymbolStore;
using System.Globalization;
using System.IO;
using System.Management;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34087.Templates
{
    public sealed class CustomTemplateAccessor : ISharedStorageAccessor
    {
        private const string ClassName = "CustomTemplate";
        /// <summary>
        /// Lists the eight stored properties and their types. LastModifiedAt is typed string
        /// because the property bag writes it as an "o"-formatted string.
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
                new SettingsMetadata("CustomTemplateSerialized", typeof(string)),
            };

        public CustomTemplateAccessor(SYVIRIO.Controllers.UpdateTemplate.UpdateTemplate customTemplate)
        {
            Argument.NotNull(customTemplate, nameof(customTemplate));
            // Id comes from the template's TemplateId, so InstanceName, the key, is that id as a
            // string.
            Id = customTemplate.TemplateId;
            CustomTemplateSerialized = Serialize(customTemplate);
            // Metadata is stamped after serialization, giving every new accessor a fresh Revision
            // and the current user, machine and UTC time.
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Leaves Id as Guid.Empty and CustomTemplateSerialized null until setters or
        /// BindProperties fill them; metadata is still stamped.
        /// </summary>
        public CustomTemplateAccessor()
        {
            this.UpdateCommonMetaData();
        }

        public DateTime LastModifiedAt { get; set; }

        public string LastModifiedByMachine { get; set; }

        public string LastModifiedByUser { get; set; }

        [NotMapped]
        public IReadOnlyList<SettingsMetadata> MetadataDescriptor => _propertyMetadata;

        /// <summary>
        /// The key is derived from Id and the setter discards its value, so the key changes only
        /// through Id.
        /// </summary>
        [Key]
        public string InstanceName { get => Id.ToString(); set { } }

        public string Name { get => ClassName; }

        public Guid Revision { get; set; }

        /// <summary>
        /// Common metadata is bound first, then Id and the payload. A missing Id makes the unboxing
        /// cast to Guid throw NullReferenceException, and a missing payload leaves
        /// CustomTemplateSerialized null.
        /// </summary>
        public void BindProperties(PropertyDataCollection storedProperties)
        {
            Argument.NotNull(storedProperties, nameof(storedProperties));
            var propertiesByName = CommonMetadataExtensions.CreateStoredPropertiesDictionary(storedProperties);

            this.SetCommonMetaDataValues(propertiesByName);
            Id = (Guid)CommonMetadataExtensions.GetSettingValue(propertiesByName, "Id", null);
            CustomTemplateSerialized = (string)CommonMetadataExtensions.GetSettingValue(propertiesByName, "CustomTemplateSerialized", null);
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
            // The result holds the six common fields first, then Id and the serialized template.
            var result = this.CreateCommonMetadataPropertyBag();

            result.Add(new KeyValuePair<string, object>("Id", Id));
            result.Add(new KeyValuePair<string, object>("CustomTemplateSerialized", CustomTemplateSerialized));
            return result;
        }

        public string CustomTemplateSerialized { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Setting XmlResolver to null stops the reader from resolving external resources while
        /// parsing. The serializer throws InvalidOperationException if the XML does not match T.
        /// </summary>
        public static T Deserialize<T>(string data)
        {
            var serializer = new XmlSerializer(typeof(T));
            T result;
            using (var stringReader = new StringReader(data))
            using (var xr = XmlReader.Create(stringReader, new XmlReaderSettings { XmlResolver = null }))
            {
                result = (T)serializer.Deserialize(xr);
            }

            return result;
        }

        public static string Serialize<T>(T typeToSerialize)
        {
            // Uses the runtime type rather than T, so a derived instance keeps all of its fields.
            // A null argument throws NullReferenceException at GetType.
            var serializer = new XmlSerializer(typeToSerialize.GetType());
            string invokeSerializerSerializeResult;
            // The invariant culture keeps number and date text independent of the machine locale;
            // because output goes through a StringWriter, the XML declaration states utf-16
            // encoding.
            using (var writer = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, typeToSerialize);
                invokeSerializerSerializeResult = writer.ToString();
            }

            return invokeSerializerSerializeResult;
        }
    }

    /// <summary>
    /// A plain pair of ids. The constructor takes the update id first, then the template id.
    /// </summary>
    public class TemplateAssignment
    {
        private Guid _templateId;
        private Guid _updateId;

        public TemplateAssignment(Guid updateId, Guid templateId)
        {
            _updateId = updateId;
            _templateId = templateId;
        }

        public Guid TemplateId
        {
            get { return _templateId; }
            set { _templateId = value; }
        }

        public Guid UpdateId
        {
            get { return _updateId; }
            set { _updateId = value; }
        }
    }
}
