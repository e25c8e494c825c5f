/*
 * Drives a dialer screen: a keypad builds a callee number, Go passes that number to an
 * InterPrephone instance, and Redial checks the number's length. Press, BackSpace and Redial share
 * a can-execute check that turns them off while a progress indicator or popup is visible. Go has
 * no such check. The number lives in both a private buffer and the bound Text property, and
 * BackSpace, Redial and Go reload the buffer from Text before using it. The constructor also
 * starts an asynchronous lookup of the user's own number into CallerNo.
 */
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MELRERO.Common.Models;
using MELRERO.Core.Lib;
using GalaSoft.MvvmLight.Command;
using System;
using MELRERO.Core.Common;
using MELRERO.Core.Services;
using MELRERO.Common.Lib;
using Language = MELRERO.Common.Models.Language;

namespace MELRERO.Core.ViewModel.Interphone
{
    public class InterPhoneViewModel : INotifyPropertyChanged
    {
        #region Variable
        /// <summary>
        /// The number being built: Press appends to it, and BackSpace, Redial and Go first reload
        /// it from Text.
        /// </summary>
        private string _callienumber;
        private bool _isEnable = true;
        /// <summary>
        /// Starts true, so Redial goes on to validation unless this is later set to false.
        /// </summary>
        private bool _isinterprephonePurchased = true;
        /// <summary>
        /// Both visibilities start Collapsed, so the keypad commands are enabled at construction.
        /// </summary>
        private Visibility _isProgress = Visibility.Collapsed;
        private Visibility _isPopupvisible = Visibility.Collapsed;
        private string _text;
        private string _callerno;
        /// <summary>
        /// A single instance serves every Go call made through this view model.
        /// </summary>
        private InterPrephone interphone = new InterPrephone();
        #endregion

        /// <summary>
        /// interphone source and target language
        /// </summary>
        public List<Language> SourceLanguage { get; set; }      //For interphone source and target language
        public List<Language> TargetLanguage { get; set; }
        public List<Country> Country { get; set; }
        public RelayCommand<string> Press { get; set; }
        public RelayCommand<string> Go { get; set; }
        public RelayCommand<object> BackSpace { get; set; }
        public RelayCommand<object> Redial { get; set; }
        public string CallerNo
        {
            get { return _callerno; }
            // SetProperty takes the property name from CallerMemberName, so it notifies "CallerNo"
            // here.
            set { this.SetProperty(ref _callerno, value); }
        }

        public bool IsEnable
        {
            get { return _isEnable; }
            set { this.SetProperty(ref _isEnable, value); }
        }
        
        #region Constructor
        public InterPhoneViewModel()
        {
            SourceLanguage = MELRERO.Core.Lib.Languages.List;
            TargetLanguage = MELRERO.Core.Lib.Languages.List;
            Country = MELRERO.Core.Lib.Languages.CountryList;
            this.Press = new RelayCommand<string>((s) => this.OnPress(s), (param) => this.IsEnabled());
            this.BackSpace = new RelayCommand<object>((param) => this.OnBackSpace(param), (param) => this.IsEnabled());
            this.Redial = new RelayCommand<object>((param) => this.OnRedial(param), (param) => this.IsEnabled());
            // Go has no can-execute delegate, so it stays runnable while the progress indicator or
            // popup is shown.
            this.Go = new RelayCommand<string>((param) => this.OnGo(param));
            // GetCallerNo is async void, so the constructor returns before CallerNo is filled. The
            // view receives the value through PropertyChanged when the lookup completes.
            GetCallerNo();  
        }
        #endregion

        #region Event Handler
        private async void OnGo(string obj)
        {
           // Hiding the popup lets IsEnabled report true again for the keypad commands, unless
           // progress is showing.
           this.IsPopupVisible = Visibility.Collapsed;
            // The number passed to AddCaller is whatever Text holds at the moment Go runs.
            _callienumber = Text;
            await interphone.AddCaller(_callienumber, LanguageCode.ASRCode[5]);
        }
        private void OnRedial(object obj)
        {
            // Returns silently, with no message, when this flag is false.
            if (!IsInterPrePhonePurchased)
                return;
            _callienumber = Text;
            // Setting IsProgress to Visible makes IsEnabled report false for the keypad commands
            // while validation runs.
            IsEnable = false;
            IsProgress = Visibility.Visible;
            ValidateCallieNumber(_callienumber);
            IsProgress = Visibility.Collapsed;
            IsEnable = true;
        }
        public void ValidateCallieNumber(string callienumber)
        {
            try
            {
                // Any string of 10 or more characters passes. Null, empty or shorter input shows a
                // message box and returns; for example, "12345" has length 5 and is rejected.
                if (string.IsNullOrEmpty(callienumber) || callienumber.Length < 10)
                {
                    MessageBox.Show("Please enter valid number");
                    return;
                }
            }
            catch(Exception ex)
            {
               string exp = ex.Message;
            }
          }
        public bool IsInterPrePhonePurchased
        {
            get { return _isinterprephonePurchased; }
            set { this.SetProperty(ref _isinterprephonePurchased, value); }
        }

        private void OnPress(string s)
        {
            // Example: "98" plus "7" gives "987". A null buffer plus "7" gives "7".
            _callienumber = _callienumber + s;
            _callienumber.PadRight(10, '_');
            Text = _callienumber;
        }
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

        private void OnBackSpace(object o)
        {
            // Reloading from Text first makes the deletion apply to whatever Text holds, including
            // a value typed into it directly.
            _callienumber = Text;
            if (!string.IsNullOrEmpty(_callienumber))
                _callienumber = _callienumber.Remove(_callienumber.Length - 1);
            // Pressing an empty string appends nothing but copies the shortened buffer back into
            // Text, so "987" becomes "98" on screen.
            OnPress(string.Empty);
        }
        public async void GetCallerNo()
        {
            CallerNo = await CommonFunctionality.GetPhonenumber(GlobalSettings.UserId);
            if (String.IsNullOrEmpty(CallerNo))
                return;
        }
        private bool IsEnabled()
        {
            // Returns false while either the progress indicator or the popup is visible, and true
            // otherwise.
            if (IsProgress == Visibility.Visible || IsPopupVisible == Visibility.Visible)
                return false;
            return true;
        }
        public Visibility IsProgress
        {
            get { return _isProgress; }
            set { this.SetProperty(ref _isProgress, value); }
        }

        public Visibility IsPopupVisible
        {
            get { return _isPopupvisible; }
            set { this.SetProperty(ref _isPopupvisible, value); }
        }


        #endregion

        #region Notify Property Changed
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Uses object.Equals, which also handles a null storage value, and returns false without
        /// notifying when the value is equal. Otherwise it stores the value, raises PropertyChanged
        /// for the caller's property name and returns true. For example, setting IsEnable from true
        /// to true returns false and raises nothing.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName]string propertyName = null)
        {
            if (object.Equals(storage, value)) return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
