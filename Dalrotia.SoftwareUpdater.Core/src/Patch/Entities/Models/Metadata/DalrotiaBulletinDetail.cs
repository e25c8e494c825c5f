/*
 * Plain data of one changed bulletin, listed in MetadataResults.ChangedBulletinDetails.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata
{
    /// <summary>A bulletin changed in the catalog.</summary>
    public class DalrotiaBulletinDetail
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public string BulletinPage { get; set; }
        public DateTime DatePosted { get; set; }
        public DateTime DateRevised { get; set; }
        /// <summary>
        /// XmlSerializer cannot handle an interface-typed member such as IReadOnlyList, so this
        /// member is skipped and left null after XML deserialization.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyList<Guid> Patches { get; set; }
    }
}
