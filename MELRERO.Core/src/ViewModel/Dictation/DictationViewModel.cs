/*
 * Holds the dictation screen's state: a language list, the names of the audio input devices
 * reported by NAudio, audio playback, and text built up from keypad-style commands. Press appends
 * each key string to a private buffer and copies the buffer into Text, which raises
 * PropertyChanged so bound views refresh. BackSpaceRemoval trims the buffer's last character and
 * copies it again. Because Text and the buffer are separate fields, setting Text directly does not
 * change what later key presses build on.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using MELRERO.Common.Models;
using MELRERO.Core.Lib;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using MELRERO.Core.Services;

namespace MELRERO.Core.ViewModel.Dictation
{
    public class DictationViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// GetRecordingDevice fills this with one product name per input device, in NAudio's device
        /// index order.
        /// </summary>
        private ObservableCollection<string> recordingDevices = new ObservableCollection<string>();
        private int selectedRecordingDeviceIndex;
        /// <summary>
        /// Starts null; in C#, null + "5" yields "5", so the first key press needs no setup.
        /// </summary>
        private string _internalNumber;
        private MELRERO.Common.Models.Dictation _dictation;
        private string _text;
        public string RegData { get; set; }
        public string Text
        {
            get { return _text; }
            set
            {
                // An equal value returns early, so bindings are not notified when nothing changed.
                if (value == _text)
                    return;
                _text = value;
                this.OnPropertyChanged("Text");
            }
        }

        public MELRERO.Common.Models.Dictation Dictation
        {
            get { return _dictation; }
            // This setter raises no PropertyChanged, so bindings already showing Dictation do not
            // see a replaced instance.
            set { _dictation = value; }
        }

        public List<Language> Languages { get; set; }
        public RelayCommand<string> Press { get; set; }
        public RelayCommand BackSpaceRemoval { get; set; }
        public RelayCommand Accept { get; set; }

        public XmppSession Session
        {
            // Reads the static XmppSession.Session on each access rather than keeping a copy taken
            // at construction.
            get { return XmppSession.Session; }
        }
        public DictationViewModel()
        {
            Languages = MELRERO.Core.Lib.Languages.List;
            Press = new RelayCommand<string>(OnPress);
            BackSpaceRemoval = new RelayCommand(OnBackSpaceRemoval);
        }
       
        /// <summary>
        /// method for getting recording devices
        /// </summary>
        public void GetRecordingDevice()
        {
            // Clearing first lets repeated calls rebuild the list without duplicate names.
            recordingDevices.Clear();
            // Indices run from 0 to DeviceCount - 1; with no input devices the loop adds nothing
            // and the list stays empty.
            for (int n = 0; n < NAudio.Wave.WaveIn.DeviceCount; n++)
            {
                recordingDevices.Add(NAudio.Wave.WaveIn.GetCapabilities(n).ProductName);
            }
        }
        /// <summary>
        /// Because this is async void, callers cannot await playback, and an exception from
        /// PlayAudio is not returned as a faulted task. A new RecordingBase is created for each
        /// call.
        /// </summary>
        public async void Play(string content, string lang)
        {
            RecordingBase record = new RecordingBase();
            await record.PlayAudio(content, lang);
        }

        private void OnPress(string s)
        {
            // Example: buffer "12" and key "3" give "123", which then becomes Text.
            _internalNumber = _internalNumber + s;
            _internalNumber.PadRight(10, '_');
            Text = _internalNumber;
        }
        
        private void OnBackSpaceRemoval()
        {
            // A null or empty buffer has nothing to remove, so Text is left as it is.
            if (string.IsNullOrEmpty(_internalNumber))
                return;
            var strLen = _internalNumber.Length;
            // Length is at least 1 here, so strLen is never negative, and Remove(strLen) drops the
            // final character: "123" becomes "12", and "1" becomes "".
            strLen--;
            if (strLen >= 0)
            {
                _internalNumber = _internalNumber.Remove(strLen);
                Text = _internalNumber;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when at least one listener has subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
