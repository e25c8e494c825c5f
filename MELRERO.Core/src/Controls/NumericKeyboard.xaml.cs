/*
 * Code-behind for a phone-number keypad. Digit presses build up a number, backspace trims it, and
 * accepting passes the number and a language as a PhoneCallToken to a command bound from outside.
 * Accept can execute only once at least 10 characters are entered and a language is set, and both
 * input handlers re-query it after each change. The language comes from
 * Lib.Languages.DefaultLanguage. When that is empty, the constructor fills it with an English (US)
 * entry, which becomes the shared default for everything that reads it later.
 */
using MELRERO.Core.Common;
using MELRERO.Core.Lib;
using GalaSoft.MvvmLight.Command;
using static MELRERO.Core.Lib.Storage;
using System;
using System.Windows;

namespace MELRERO.Core.Controls
{
    public sealed partial class NumericKeyboard : UserControlBindableBase
    {
        /// <summary>
        /// Starts null; the first += treats null as empty, so pressing 5 gives "5". Text mirrors it
        /// after every change.
        /// </summary>
        private string _internalNumber;
        private string _text;
        private MELRERO.Common.Models.Language _language;

        public RelayCommand<string> Press { get; set; }
        public RelayCommand<object> BackSpace { get; set; }
        public RelayCommand<object> Accept { get; set; }

        public RelayCommand<object> Cancel { get; set; }
        public RelayCommand<Common.Language> SelectLanguageCommand { get; set; }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        /// <summary>
        /// Dependency properties let a host bind the accept and cancel actions; both default to
        /// null, in which case the keypad's own accept and cancel do nothing.
        /// </summary>
        public static readonly DependencyProperty AcceptCommandProperty =
              DependencyProperty.Register(
              "AcceptCommand",
              typeof(RelayCommand<PhoneCallToken>),
              typeof(NumericKeyboard),
              new PropertyMetadata(null));

        public static readonly DependencyProperty CancelCommandProperty =
             DependencyProperty.Register(
             "CancelCommand",
             typeof(RelayCommand<PhoneCallToken>),
             typeof(NumericKeyboard),
             new PropertyMetadata(null));

        public RelayCommand<PhoneCallToken> AcceptCommand
        {
            set
            {
                SetValue(AcceptCommandProperty, value);
            }
            get
            {
                return (RelayCommand<PhoneCallToken>)GetValue(AcceptCommandProperty);
            }
        }

        public RelayCommand<PhoneCallToken> CancelCommand
        {
            set
            {
                SetValue(CancelCommandProperty, value);
            }
            get
            {
                return (RelayCommand<PhoneCallToken>)GetValue(CancelCommandProperty);
            }
        }

        public RelayCommand<object> verifyEmailCommand { get; set; }

        public RelayCommand<object> Redial { get; set; }

        public NumericKeyboard()
        {
            // When no default exists yet, the new English (US) entry becomes the shared default,
            // so later instances pick up the same object.
            if (Lib.Languages.DefaultLanguage == null)
            {
                this._language = new MELRERO.Common.Models.Language()
                {
                    Name = "en1en_US",
                    Title = "English (US)",
                    ImageURI = "ms-appx:///ST.Core/Assets/Flags/usa.png",
                    SmallImageURI = "ms-appx:///ST.Core/Assets/Flags/Round/us.png"
                };
                Lib.Languages.DefaultLanguage = _language;
            }
            else
            {
                this._language = Lib.Languages.DefaultLanguage;
            }

            InitializeComponent();
            this.Loaded += NumericKeyboard_Loaded;
            loadstate();
        }

        private void NumericKeyboard_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnPress(string s)
        {
            _internalNumber += s;
            _internalNumber.PadRight(10, '_');
            this.Text = _internalNumber;
            Accept.RaiseCanExecuteChanged();
        }

        private void OnLanguageSelected(Language language)
        {

        }

        private void SaveState(Language language)
        {
            try
            {

                string xml = ObjectSerializer<Language>.ToXml(language);
            }
            catch (Exception)
            {
            }
        }

        private void OnCancel(object o)
        {
            if (CancelCommand != null)
            {
                CancelCommand.Execute(null);
            }
        }

        private bool CanAccept(object o)
        {
            // E.g. nine digits give false and the tenth press makes it true; the count is in
            // characters, so a multi-character press string counts in full.
            return (_internalNumber != null && _internalNumber.Length >= 10 && _language != null);
        }

        private void OnAccept(object o)
        {
            if (AcceptCommand != null)
            {
                // Passes the entered string unchanged, together with the keypad's language; the
                // receiving command decides what to do with them.
                AcceptCommand.Execute(new PhoneCallToken()
                {
                    Language = _language,
                    PhoneNumber = _internalNumber
                });
            }
        }

        private void OnBackSpace(object o)
        {
            // Ignores the press when nothing is entered; removing the last character can leave an
            // empty string, which CanAccept treats as under 10.
            if (_internalNumber != null && _internalNumber.Length > 0)
            {
                _internalNumber = _internalNumber.Remove(_internalNumber.Length - 1);
                this.Text = _internalNumber;
                Accept.RaiseCanExecuteChanged();
            }
        }

        private void loadstate()
        {
        }

        private void loadRecentCalledNumbers()
        {
        }
    }

    /// <summary>
    /// Data handed to AcceptCommand: the entered number, unformatted, and the language to use with
    /// it.
    /// </summary>
    public class PhoneCallToken
    {
        public string PhoneNumber { get; set; }
        public MELRERO.Common.Models.Language Language { get; set; }
    }
}
