/*
 * Backs a translation screen: a conversation between the default source and target languages,
 * seeded with one sample translation, and a language list. It also holds keypad-style text input
 * that works like the dictation one, and record, stop and play commands. Press appends to a
 * private buffer and mirrors it into Text, and BackSpaceRemoval trims the buffer's last character.
 * RecordPrimaryCommand sets IsUsercontrolGrid to Visible, which reaches bound views through
 * PropertyChanged.
 */
using GalaSoft.MvvmLight.Command;
using MELRERO.Common.Lib;
using MELRERO.Common.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace MELRERO.Core.ViewModel
{
    public class TranslationViewModel : INotifyPropertyChanged
    {
        private System.Windows.Visibility _isUsercontrolGrid = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// The Conversation setter raises no notification, so bindings do not see a replacement
        /// assigned after they first read it.
        /// </summary>
        TranslationConversation _conversation;
        private string _internalNumber;
        private string _text;

        public TranslationViewModel()
        {
            // The conversation must be assigned before the next statement, because that statement
            // reaches Translations through this property.
            Conversation = new TranslationConversation(Lib.Languages.DefaultLanguage, Lib.Languages.DefaultTranslation);
            Conversation.Translations.Add(new Translation()
            {
                SourceLanguage = Lib.Languages.DefaultLanguage,
                TargetLanguage = Lib.Languages.DefaultTranslation,
                Changed = System.DateTime.Now,
                Created = System.DateTime.Now,
                SourceContent = "This is a test",
                TargetContent = "AHS jujsuisn jheeh.",
            });

            Languages = MELRERO.Core.Lib.Languages.List;
            this.RecordPrimaryCommand = new DelegateCommand(this.RecordSourceSpeech);
            this.StopRecordPrimaryCommand = new DelegateCommand(this.StopRecording);
            this.PlayPrimaryCommand = new DelegateCommand(this.PlaySource);
            Press = new RelayCommand<string>(OnPress);
            BackSpaceRemoval = new RelayCommand(OnBackSpaceRemoval);
        }

        public DelegateCommand RecordPrimaryCommand { get; private set; }
        public DelegateCommand StopRecordPrimaryCommand { get; private set; }
        public DelegateCommand PlayPrimaryCommand { get; private set; }
        /// <summary>
        /// Private and set nowhere in this class, so PlaySource reads null unless a setter runs
        /// elsewhere.
        /// </summary>
        private string PrimaryEntry { get; set; }
        public List<Language> Languages { get; set; }
        public string Text
        {
            get { return _text; }
            set
            {
                if (value == _text)
                    return;
                _text = value;
                OnPropertyChanged("Text");
            }
        }
        public RelayCommand<string> Press { get; set; }
        public RelayCommand BackSpaceRemoval { get; set; }
        public RelayCommand Accept { get; set; }
        private void OnPress(string s)
        {
            // Starts from null, which concatenates as empty: "4" then "2" build "42", and Text
            // follows each step.
            _internalNumber = _internalNumber + s;
            _internalNumber.PadRight(10, '_');
            Text = _internalNumber;
        }

        private void OnBackSpaceRemoval()
        {
            // Empty or null input returns early. Otherwise strLen is at least 0, so Remove always
            // drops exactly one final character; for example, "42" becomes "4".
            if (string.IsNullOrEmpty(_internalNumber))
                return;
            var strLen = _internalNumber.Length;
            strLen--;
            if (strLen >= 0)
            {
                _internalNumber = _internalNumber.Remove(strLen);
                Text = _internalNumber;
            }
        }
        public Visibility IsUsercontrolGrid
        {
            get { return _isUsercontrolGrid; }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                _isUsercontrolGrid = value;
                OnPropertyChanged("IsUsercontrolGrid");
            }
        }
        public TranslationConversation Conversation
        {
            get { return _conversation; }
            set { _conversation = value; }
        }
        public void RecordSourceSpeech()
        {
            // Switching to Visible shows whatever the view binds to IsUsercontrolGrid.
            this.IsUsercontrolGrid = Visibility.Visible;
        }
        public void StopRecording()
        {
        }
        public void PlaySource()
        {
            var content = PrimaryEntry;
        }

        #region Notify Property Changed
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when a listener has subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
