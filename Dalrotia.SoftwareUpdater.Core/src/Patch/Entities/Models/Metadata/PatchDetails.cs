/*
 * Details of one patch as MetadataResults and PatchDetailsResults carry them, with one
 * LanguageDownloadInfo per language it downloads in.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>Details of a patch and its downloads per language.</summary>
    public class PatchDetails
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsDownloadable { get; set; }
        public string KBNumber { get; set; }
        public int PatchType { get; set; }
        /// <summary>
        /// Skipped by XmlSerializer, which cannot handle an interface-typed list; it stays null
        /// after deserialization.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyList<string> CveIds { get; set; }
        public bool IsSignedByVendor { get; set; }
        public DateTime DateReleased { get; set; }
        public LanguageDownloadInfo[] LanguageDownloads { get; set; }
    }
}
