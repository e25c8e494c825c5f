namespace MELRERO.Common.Models
{
    /// <summary>
    /// The language pair last used on the translation screen, uploaded per user.
    /// </summary>
    public class LanguagePairs
    {
        public Language SourceLanguage { get; set; }
        public Language TargetLanguage { get; set; }
    }
}
