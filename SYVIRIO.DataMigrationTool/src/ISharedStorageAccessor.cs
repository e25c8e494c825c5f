/*
 * Contract for stored settings objects: shared modification metadata, a settings descriptor,
 * binding from WMI properties or tuples, and flattening to a property bag.
 */
using System;
using System.Collections.Generic;
using System.Management;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool
{
    public interface ISharedStorageAccessor
    {
        string InstanceName { get; set; }

         DateTime LastModifiedAt { get; set; }

         string LastModifiedByMachine { get; set; }

         string LastModifiedByUser { get; set; }

         IReadOnlyList<SettingsMetadata> MetadataDescriptor { get; }

         string Name { get; }

         Guid Revision { get; set; }

         void BindProperties(PropertyDataCollection storedProperties);

         void BindProperties(ICollection<Tuple<string, object>> storedProperties);

         IReadOnlyList<KeyValuePair<string, object>> ToPropertyBag();
    }
}
