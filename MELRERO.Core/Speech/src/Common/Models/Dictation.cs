/*
 * A model of one dictation: its language, recognized text, identifier and created and changed
 * times, with no behaviour of its own.
 */
using System;

namespace MELRERO.Common.Models
{
    /// <summary>
    /// One dictation: the recognized text in its language.
    /// </summary>
    public class Dictation
    {
        public Dictation()
        {
        }

        /// <summary>
        /// Sets only Language; Content stays null, DictationId zero, and both times
        /// DateTime.MinValue until the caller assigns them.
        /// </summary>
        public Dictation(Language language)
        {
            Language = language;
        }

        public int DictationId { get; set; }
        public Language Language { get; set; }
        public string Content { get; set; }
        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }
    }
}
