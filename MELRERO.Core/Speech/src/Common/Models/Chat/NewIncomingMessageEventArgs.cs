using System;

namespace MELRERO.Common.Models.Chat
{
    /// <summary>
    /// Raised by the chat session when a message arrives.
    /// </summary>
    public class NewIncomingMessageEventArgs : EventArgs
    {
        public Message Message { get; set; }
    }
}
