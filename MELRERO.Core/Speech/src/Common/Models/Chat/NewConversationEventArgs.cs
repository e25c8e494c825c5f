using System;

namespace MELRERO.Common.Models.Chat
{
    /// <summary>
    /// Raised by the chat session when a conversation starts.
    /// </summary>
    public class NewConversationEventArgs : EventArgs
    {
        public Conversation Conversation { get; set; }
    }
}
