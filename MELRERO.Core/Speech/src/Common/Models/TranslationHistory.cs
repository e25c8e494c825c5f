namespace MELRERO.Common.Models
{
    /// <summary>
    /// The translation history of the signed-in user, shared by the translation hub and window.
    /// </summary>
    public class TranslationHistory
    {
        private static readonly TranslationHistory current = new TranslationHistory();

        public static TranslationHistory Current
        {
            get { return current; }
        }

        public TranslationHistoryCollection Conversations { get; set; } = new TranslationHistoryCollection();
    }
}
