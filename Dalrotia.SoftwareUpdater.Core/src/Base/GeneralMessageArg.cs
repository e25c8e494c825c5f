/*
 * Event data for a general message: a message code and type, optional literal text, text and title
 * ids, and an arbitrary attached object.
 */
using Dalrotia.SoftwareUpdater.Core.Enums;
using System;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class GeneralMessageArg : EventArgs
    {
        public EMessage Message { get; set; }
        public string MessageText { get; set; }
        public string MessageTextId { get; set; }
        public string MessageTitelId { get; set; }
        public EMessageType MessageType { get; set; }
        public object MessageObject { get; set; }
    }
}
