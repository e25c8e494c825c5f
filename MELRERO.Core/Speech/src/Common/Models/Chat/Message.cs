/*
 * Carries one chat message: sender and recipient, its text in the source language and in the
 * target language, its direction, and when it was created and changed.
 */
using System;

namespace MELRERO.Common.Models.Chat
{
    /// <summary>
    /// One chat message with its translation.
    /// </summary>
    public class Message
    {
        public Contact From { get; set; }
        public Contact To { get; set; }
        public string SourceContent { get; set; }
        public string TargetContent { get; set; }
        public Language SourceLanguage { get; set; }
        public Language TargetLanguage { get; set; }
        public bool IsOutgoing { get; set; }
        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }
    }
}
