/*
 * Serializable timed notification with the Type, ResourceId, Text and Time fields of the JSON
 * format described on DisplayTimedNotification, plus a UniqueId.
 */
using Dalrotia.SoftwareUpdater.Core.Enums;
using System;

namespace Dalrotia.SoftwareUpdater.WebUI.ResultEntities
{
    /// <summary>
    /// Toast notification
    /// </summary>
    [Serializable]
    public class TimedNotification
    {
        public EMessageType Type { get; set; }
        public string ResourceId { get; set; }
        public string Text { get; set; }
        public string UniqueId { get; set; }
        public int Time { get; set; }
    }
}
