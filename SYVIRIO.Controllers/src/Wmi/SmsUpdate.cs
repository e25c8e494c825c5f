using System;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// A WSUS update as the site knows it (SMS_SoftwareUpdate): its SMS id (CI_ID) and WSUS id (CI_UniqueID).
    /// </summary>
    public sealed class SmsUpdate
    {
        public SmsUpdate(uint smsId, Guid updateId, uint revisionNumber)
        {
            SmsId = smsId;
            UpdateId = updateId;
            RevisionNumber = revisionNumber;
        }

        public uint SmsId { get; }

        public Guid UpdateId { get; }

        public uint RevisionNumber { get; }
    }
}
