/*
 * Serializable data for an overlay notification: an EMessageType, a resource id, and title, text
 * and button strings.
 */
using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.WebUI.ResultEntities
{
    using System;

    /// <summary>
    /// Overlay notification
    /// </summary>
    [Serializable]
    public class OverlayNotification
    {
        public EMessageType Type { get; set; }
        public string ResourceId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string Button { get; set; }
    }
}
