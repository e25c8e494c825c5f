/*
 * Models a notification message with short serialized keys: the Name on each DataMember maps
 * readable property names to keys such as "c", "p", "a", "m" and "d". The properties can be
 * renamed, but the Name strings must stay as they are.
 */
using Dalrotia.SoftwareUpdater.Core.Enums;
using System;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base.NotificationMessage
{
    [DataContract]
    public class P
    {
        [DataMember(Name = "action")]
        public string Action { get; set; }
        [DataMember(Name = "a")]
        public int Duration { get; set; }
        [DataMember(Name = "icon")]
        public string Icon { get; set; }
        [DataMember(Name = "m")]
        public string MessageText { get; set; }
        [DataMember(Name = "d")]
        public string NotificationType { get; set; }
    }

    [DataContract]
    public class LauncherNotification
    {
        [DataMember(Name = "c")]
        public string Command { get; set; }
        [DataMember(Name = "p")]
        public P p { get; set; }
    }
}
