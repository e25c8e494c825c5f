using System.Collections.ObjectModel;

namespace MELRERO.Common.Models
{
    /// <summary>
    /// The saved dictations, newest first.
    /// </summary>
    public class DictationHistoryCollection : ObservableCollection<Dictation>
    {
    }
}
