/*
 * Plain data of one changed patch, listed in MetadataResults.ChangedPatchesDetails.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>A patch changed in the catalog.</summary>
    public class DalrotiaPatchDetail93
    {
        /// <summary>
        /// XmlSerializer cannot build an interface-typed list, and without this attribute creating
        /// the serializer for this type would throw. The list stays null after deserialization.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyList<string> CveIds { get; set; }
        public DateTime DateReleased { get; set; }
        public DateTime DateUpdated { get; set; }
        public string InformationalComment { get; set; }
        public bool IsDeployable { get; set; }
        public bool IsDownloadable { get; set; }
        public bool IsSignedByVendor { get; set; }
        public string KBNumber { get; set; }
        public string Name { get; set; }
        public int PatchType { get; set; }
        /// <summary>
        /// Kept out of XML serialization for the same reason as CveIds, so it is never filled from
        /// XML.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyList<Guid> ReplacementPatches { get; set; }
        public int Severity { get; set; }
        public Guid Uid { get; set; }
        public bool Uninstallable { get; set; }
    }
}
