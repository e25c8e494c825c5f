/*
 * Exposes the translation history to a hub view and tracks which entry is selected. SelectedIndex
 * uses -1 for no selection, and its setter keeps IsItemSelected in step. Every setter raises
 * PropertyChanged through a CallerMemberName helper, whether or not the value changed. A private
 * static helper builds two sample conversations, each holding three translations between two
 * entries of the shared language list.
 */
using MELRERO.Common.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MELRERO.Core.ViewModel
{
    internal class TranslationHubViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The field initializer reads TranslationHistory.Current once per instance; if a different
        /// object is later assigned to Current, this view model keeps the old reference until
        /// History is set.
        /// </summary>
        private TranslationHistory _history = TranslationHistory.Current;
        /// <summary>
        /// -1 means no selection, which matches the initial false of _isItemSelected.
        /// </summary>
        private int _selectedIndex = -1;
        private bool _isItemSelected = false;
        public TranslationHubViewModel()
        {
        }

        public TranslationHistory History
        {
            get { return _history; }
            set
            {
                // Notifies even when the same value is assigned, since no comparison is made
                // first.
                _history = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsItemSelected
        {
            get { return _isItemSelected; }
            set
            {
                _isItemSelected = value;
                NotifyPropertyChanged();
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                // Only exactly -1 counts as no selection. Any other value, including other
                // negatives, sets IsItemSelected to true: 3 gives true and -1 gives false.
                // IsItemSelected's notification fires before SelectedIndex's.
                if (value == -1)
                    IsItemSelected = false;
                else
                    IsItemSelected = true;
                NotifyPropertyChanged();
            }
        }

        #region "Raise property changed event when required."

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property. Copying the handler to a
        /// local means a subscriber leaving between the null check and the call cannot cause a null
        /// invocation.
        /// </summary>
        internal void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion


        private static TranslationHistoryCollection SampleTranslationHistory()
        {
            var history = new TranslationHistoryCollection();

            // Runs twice, so the result holds two conversations of three translations each.
            for (int i = 0; i < 2; i++)
            {
                // Indexes 0 and 21 require Languages.List to hold at least 22 entries; otherwise
                // the indexer throws ArgumentOutOfRangeException.
                var conversation = new TranslationConversation(MELRERO.Core.Lib.Languages.List[0], MELRERO.Core.Lib.Languages.List[21])
                {
                    Created = System.DateTime.Now,
                    Changed = System.DateTime.Now
                };

                conversation.Translations.Add(new Translation()
                {
                    Created = System.DateTime.Now,
                    SourceContent = "Lorem ipsum",
                    TargetContent = "facilisis blandit.",
                    SourceLanguage = conversation.PrimaryLanguage,
                    TargetLanguage = conversation.SecondaryLanguage,
                });

                // Only this second translation sets IsSecondarySource; the other two leave it at
                // its default.
                conversation.Translations.Add(new Translation()
                {
                    Created = System.DateTime.Now,
                    SourceContent = "Lorem ipsum dolor ",
                    TargetContent = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Sed nibh urna, dapibus eget erat non, sollicitudin scelerisque est. Vestibulum erat risus, hendrerit in fermentum id, laoreet at urna. Aenean ultrices enim ante, nec ultricies nisi imperdiet vitae. Fusce iaculis purus vel pellentesque vulputate. Duis eu augue libero. Ut facilisis blandit.",
                    SourceLanguage = conversation.PrimaryLanguage,
                    TargetLanguage = conversation.SecondaryLanguage,
                    IsSecondarySource = true
                });
                conversation.Translations.Add(new Translation()
                {
                    Created = System.DateTime.Now,
                    SourceContent = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Sed nibh urna, dapibus eget erat non, sollicitudin scelerisque est. Vestibulum erat risus, hendrerit in fermentum id, laoreet at urna. Aenean ultrices enim ante, nec ultricies nisi imperdiet vitae. Fusce iaculis purus vel pellentesque vulputate. Duis eu augue libero. Ut facilisis blandit.",
                    TargetContent = "eu augue libero. Ut facilisis blandit.",
                    SourceLanguage = conversation.PrimaryLanguage,
                    TargetLanguage = conversation.SecondaryLanguage,
                });
                history.Add(conversation);
            }
            return history;
        }
    }
}
