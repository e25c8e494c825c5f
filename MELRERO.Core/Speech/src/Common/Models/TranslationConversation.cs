using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MELRERO.Common.Lib;

namespace MELRERO.Common.Models
{
    /// <summary>
    /// A translation conversation between a primary and a secondary language, as the translation screen and its
    /// history show it.
    /// </summary>
    public class TranslationConversation
    {
        public TranslationConversation()
        {
            Translations = new ObservableCollection<Translation>();
        }

        public TranslationConversation(Language primaryLanguage, Language secondaryLanguage) : this()
        {
            PrimaryLanguage = primaryLanguage;
            SecondaryLanguage = secondaryLanguage;
        }

        public Language PrimaryLanguage { get; set; }
        public Language SecondaryLanguage { get; set; }
        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }
        public ObservableCollection<Translation> Translations { get; set; }

        public Translation LastTranslation
        {
            get { return Translations.LastOrDefault(); }
        }

        /// <summary>
        /// Translates text spoken in the primary language (list index <paramref name="primaryIndex"/>) into the
        /// secondary one and adds it to this conversation; returns the conversation's translations.
        /// </summary>
        public Task<ObservableCollection<Translation>> TranslatePrimarySource(string text, Language primary, Language secondary, int primaryIndex, int secondaryIndex)
        {
            return Translate(text, primary, secondary, LanguageCode.TTSCode[primaryIndex], LanguageCode.TTSCode[secondaryIndex], false);
        }

        /// <summary>
        /// Translates text spoken in the secondary language into the primary one.
        /// </summary>
        public Task<ObservableCollection<Translation>> TranslateSecondarySource(string text, Language primary, Language secondary, int primaryIndex, int secondaryIndex)
        {
            return Translate(text, secondary, primary, LanguageCode.TTSCode[secondaryIndex], LanguageCode.TTSCode[primaryIndex], true);
        }

        private async Task<ObservableCollection<Translation>> Translate(string text, Language source, Language target, string from, string to, bool secondarySource)
        {
            string translated = await new TranslationService().Translate(text, from, to, true);
            Translations.Add(new Translation()
            {
                SourceLanguage = source,
                TargetLanguage = target,
                SourceContent = text,
                TargetContent = translated,
                IsSecondarySource = secondarySource,
                Created = DateTime.Now,
                Changed = DateTime.Now
            });
            Changed = DateTime.Now;
            return Translations;
        }
    }
}
