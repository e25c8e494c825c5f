using System;

namespace MELRERO.Common.Models
{
    /// <summary>
    /// One translated utterance of a conversation; IsSecondarySource marks text spoken in the secondary language.
    /// </summary>
    public class Translation
    {
        public Language SourceLanguage { get; set; }
        public Language TargetLanguage { get; set; }
        public string SourceContent { get; set; }
        public string TargetContent { get; set; }
        public bool IsSecondarySource { get; set; }
        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }
    }
}
