using System;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// A request to add a published update to a software update group once the site has synchronized it.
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

        public Guid UpdateId { get; set; }

        public string GroupName { get; set; }

        public uint GroupId { get; set; }

        public string VendorName { get; set; }

        public string ProductName { get; set; }

        public DateTime PublishedTime { get; set; }

        /// <summary>
        /// Set once the update is in the group, or its group is gone; not stored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Removed { get; set; }
    }
}
