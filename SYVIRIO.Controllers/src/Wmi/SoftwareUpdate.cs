using System;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// An update as a member of a software update group.
    /// </summary>
    public sealed class SoftwareUpdate
    {
        public SoftwareUpdate(uint groupId, uint smsId, Guid updateId)
        {
            GroupId = groupId;
            SmsId = smsId;
            UpdateId = updateId;
        }

        public uint GroupId { get; }

        public uint SmsId { get; }

        public Guid UpdateId { get; }
    }
}
