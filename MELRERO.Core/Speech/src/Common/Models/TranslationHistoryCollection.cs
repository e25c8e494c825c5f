using System.Collections.ObjectModel;

namespace MELRERO.Common.Models
{
    /// <summary>
    /// The saved translation conversations, newest first.
    /// </summary>
    public class TranslationHistoryCollection : ObservableCollection<TranslationConversation>
    {
    }
}
