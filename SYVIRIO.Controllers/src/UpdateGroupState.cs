using System;
using System.Xml.Serialization;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A request to add a published update to a software update group once the update server has synchronized it.
    /// </summary>
    public sealed class UpdateGroupState
    {
        public UpdateGroupState()
        {
        }

        public UpdateGroupState(Guid updateId, string groupName, uint groupId, string vendorName, string productName, DateTime publishedTime)
        {
            UpdateId = updateId;
            GroupName = groupName;
            GroupId = groupId;
            VendorName = vendorName;
            ProductName = productName;
            PublishedTime = publishedTime;
        }

        public uint GroupId { get; set; }

        public string GroupName { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// When the update was published, in UTC.
        /// </summary>
        public DateTime PublishedTime { get; set; }

        /// <summary>
        /// Set once the request is handled or dropped, in memory only.
        /// </summary>
        [XmlIgnore]
        public bool Removed { get; set; }

        /// <summary>
        /// Set when the published update is superseded, in memory only.
        /// </summary>
        [XmlIgnore]
        public bool Superseded { get; set; }

        public Guid UpdateId { get; set; }

        public string VendorName { get; set; }
    }
}
