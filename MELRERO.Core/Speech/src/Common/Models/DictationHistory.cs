namespace MELRERO.Common.Models
{
    /// <summary>
    /// The dictation history of the signed-in user, shared by the dictation hub and the dictation window.
    /// </summary>
    public class DictationHistory
    {
        private static readonly DictationHistory current = new DictationHistory();

        public static DictationHistory Current
        {
            get { return current; }
        }

        public DictationHistoryCollection Dictations { get; set; } = new DictationHistoryCollection();
    }
}
