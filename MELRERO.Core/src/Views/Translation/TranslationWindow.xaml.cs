/*
 * Runs a WPF window that translates between the languages chosen in the Primary and Secondary
 * selectors. Input comes from the local microphone, a dialled remote microphone, an uploaded WAV
 * file or the two text boxes, and each translation is added to the shared TransConversation and
 * can be spoken back; highlighted text from other windows can also be translated and spoken.
 * Microphone audio is captured with NAudio at 16 kHz mono and streamed in small blocks into an
 * open chunked HTTP POST while recording. Stop or a 50-second countdown closes that stream, and a
 * worker thread then reads the recognition reply. Worker threads, timers and SpeechOne callbacks
 * return to the UI thread through the Dispatcher, and boolean fields such as recording, playstart,
 * play, bmic and rmic decide which recording, playback or dialling may start. On close the
 * conversation goes back to the front of TranslationHistory, and the history, the auto switches
 * and the language pair are saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MELRERO.Core.Common;
using MELRERO.Core.ViewModel;
using MELRERO.Common.Models;
using MELRERO.Common.Lib;
using System.Net;
using System.Diagnostics;
using MELRERO.Core.Lib;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Web;
using System.Windows.Media.Imaging;

using NAudio.Wave;
using System.Timers;
using Microsoft.WindowsAzure.Storage.Auth;
using VoiceRecorder.Audio;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Windows.Input;
using MELRERO.Core.Services;
using WpfApplication;
using Language = MELRERO.Common.Models.Language;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Views.Translation
{
    public partial class TranslationWindow : Window
    {
        #region Variables
        /// <summary>
        /// Shared translation client, used by the two TextChanged handlers for live translation
        /// while typing. The other paths create their own TranslationService or translate through a
        /// TranslationConversation.
        /// </summary>
        MELRERO.Common.Lib.TranslationService abc = new MELRERO.Common.Lib.TranslationService();
        private delegate void OnFileStreamCompleted(string status);
        /// <summary>
        /// Raised by UploadingFile on its worker thread with the first reply line, or with null on
        /// failure. On_Browse_Button_Click subscribes the handler before each upload, and the
        /// handler removes itself after one reply.
        /// </summary>
        private event OnFileStreamCompleted on_FileStreamCompleted;
        private delegate void OnRecognizeCompleted(string data);
        /// <summary>
        /// Completion signals for the two recognition paths. The handlers below marshal to the UI
        /// thread themselves, so they can be called from the recognition worker threads.
        /// </summary>
        private event OnRecognizeCompleted on_RecognitionCompletedPrimary;
        private event OnRecognizeCompleted on_RecognitionCompletedSecondary;
        private ViewModel.TranslationViewModel viewModel;

        /// <summary>
        /// Static, so recording file names keep counting up across every window opened in the
        /// process. It is the numeric suffix in UserId + transnumber + ".wav".
        /// </summary>
        private static int transnumber = 0;
        /// <summary>
        /// The conversation this window shows, adds to and saves on close. Because it is static,
        /// each constructor call replaces it for every instance.
        /// </summary>
        private static TranslationConversation TransConversation;
        /// <summary>
        /// Scratch conversation, created again for each translation call. Only the first
        /// Translation it returns is copied into TransConversation.
        /// </summary>
        private TranslationConversation Conversation;
        /// <summary>
        /// Its PlayFile result decides whether a play path opens TranslationAudio/AudioWav.wav for
        /// playback or resets its flags.
        /// </summary>
        private Lib.Player player;

        /// <summary>
        /// Local WAV copy of the current recording. waveSource_DataAvailable writes to it, and the
        /// stop paths dispose it, which closes the file.
        /// </summary>
        public WaveFileWriter waveFile;
        /// <summary>
        /// Microphone capture shared by both sides. The stop paths dispose it and set it back to
        /// null.
        /// </summary>
        public WaveIn waveSource;
        /// <summary>
        /// Reader and output device of the current playback. PlaybackStopped disposes both, and the
        /// next playback creates new ones.
        /// </summary>
        public AudioFileReader audio;
        public IWavePlayer Iplayer;
        /// <summary>
        /// Language codes for the two sides. The record handlers store ASR codes here, and the
        /// TextChanged handlers overwrite them with TTS codes.
        /// </summary>
        public string SelPrimaryLanguage;
        public string SelSecondaryLanguage;
        string waveFileName;
        /// <summary>
        /// Text copied from the foreground selection by Ctrl+F12 or Ctrl+F5. Secondary_Play_Click
        /// speaks a translation of it.
        /// </summary>
        string highlightedText;
        /// <summary>
        /// Which text box the user last typed in. Each TextChanged handler clears the other flag,
        /// so its own programmatic update of the opposite box does not translate back.
        /// </summary>
        bool primarytextfocus = false;
        bool secondarytextfocus = false;

        /// <summary>
        /// Set by UploadingFile before its reply is handled. NewDictation_on_FileStreamCompleted
        /// only pastes and translates while it is true.
        /// </summary>
        bool bEvent = false;
        /// <summary>
        /// Secondary selector index. The initial 21 matches the fallback Secondary.SelectedIndex
        /// used when Settings.SecondaryLang is negative. The constructors overwrite it from the
        /// selector.
        /// </summary>
        int jIndex = 21;
        /// <summary>
        /// Primary selector index. cbPrimaryLanguage_SelectionChanged keeps it current, and it
        /// indexes the LanguageCode tables for the primary side.
        /// </summary>
        private int iIndex;
        /// <summary>
        /// Index picked in cbDLanguage. Dialling copies it into Primary.SelectedIndex.
        /// </summary>
        int kIndex;      //RemoteMic 
        /// <summary>
        /// Position the reopened conversation had in TranslationHistory before it was removed, or
        /// -1 when it was not there. The parameterless constructor leaves it at 0.
        /// </summary>
        private int transIndex;
        /// <summary>
        /// Counts PlaybackStopped calls since the last playback started, so cleanup runs only on
        /// the first one. Every play path resets it to 0.
        /// </summary>
        private Int32 iCount = 0;
        /// <summary>
        /// Number of close attempts. window_close_event inserts the conversation and starts
        /// SaveToAzure only when the count is exactly 1, which leaves that work to
        /// Back_Button_Click when Back is used.
        /// </summary>
        private Int32 iCounter = 0;
        /// <summary>
        /// Gate for playback. It is cleared before PlayFile and set again only when PlayFile fails
        /// or PlaybackStopped runs, so a second request made meanwhile is dropped.
        /// </summary>
        private bool play = true;
        private bool bBottombar = false;
        /// <summary>
        /// Set when the secondary box gains focus and cleared when dialling. While it is set,
        /// focusing either box switches the remote microphone language.
        /// </summary>
        private bool bchangelang = false;
        /// <summary>
        /// recording blocks new recordings. stopping lets Ctrl+F11 stop a recording and is set only
        /// by the primary recorder. playstart blocks the play buttons while a recording or playback
        /// is running.
        /// </summary>
        bool recording = false;
        bool stopping = false;
        bool recognize = false;
        bool playstart = false;
        bool playstop = false;
        /// <summary>
        /// True while the dial pad is in use for the remote microphone. The record buttons do
        /// nothing then.
        /// </summary>
        bool bmic = false;
        /// <summary>
        /// Language name for the remote microphone, taken from cbChangeLanguage or cbDLanguage. It
        /// starts as en_US, so dialling passes its check without a selection.
        /// </summary>
        string langCode = "en_US";
        /// <summary>
        /// Blocks a second highlighted-text playback until PlaybackStopped clears it.
        /// </summary>
        bool bhighlight = false;
        /// <summary>
        /// Keyboard hook that feeds MyKeyUp. Back and close stop it.
        /// </summary>
        private UserActivityHook hook;
        public RemoteCall Rcall;
        /// <summary>
        /// AutoPlay and AutoTranslate switches. LoadAutoSettings fills them from the per-user JSON
        /// file, and SaveToAzure writes them back.
        /// </summary>
        AutoSettings autosettings;
        /// <summary>
        /// The constructors create this instance, while the remote-microphone code works with
        /// GlobalSettings.speechOneClient.
        /// </summary>
        GarreRex.SpeechOne speechOneClient = null;
        public Language lang;
        public static string text;
        public string PhoneNumber;
        /// <summary>
        /// Request and open upload stream of the recording in progress. A record click opens them,
        /// waveSource_DataAvailable writes into dataStream, and the recognize thread closes it to
        /// end the upload.
        /// </summary>
        Stream dataStream;
        HttpWebRequest request;
        /// <summary>
        /// Staging buffer for audio not yet sent. Once it holds 6400 bytes it is flushed to
        /// dataStream and replaced by a new buffer.
        /// </summary>
        private Stream memoryStream;
        private WaveFileWriter writer;
        private string m_email;
        private string m_password;
        /// <summary>
        /// One-second countdown timers for the primary and secondary recordings. m_iTimer1 and
        /// m_iTimer2 hold the seconds left and start at 50.
        /// </summary>
        private System.Timers.Timer m_objTimer1;
        private System.Timers.Timer m_objTimer2;
        private int m_iTimer1;
        private int m_iTimer2; 
        /// <summary>
        /// True while ProcessRemoteMic is connecting and dialling. The call and redial buttons then
        /// only hide the dial pad.
        /// </summary>
        bool rmic = false;
        #endregion
        /// <summary>
        /// Builds a window with an empty conversation. The selectors come from Settings, falling
        /// back to 0 and 21 when a stored index is negative. LoadAutoSettings must run after
        /// autosettings is created, because its fallback writes into that object, and SetAutoIcons
        /// must run after it. iIndex and jIndex are read back from the selectors, and cbDLanguage
        /// starts on the primary index. Any exception leaves the window partly set up with no
        /// message.
        /// </summary>
        public TranslationWindow()
        {
            try
            {
                InitializeComponent();
                CommonFunctionality.GetRemoteMicStatus();
                CommonFunctionality.GetDeskTopAppStatus();
                // Remote-mic status text reaches lblCallLog through this handler, which marshals
                // to the UI thread itself.
                CommonFunctionality.on_GetStatusRemoteMic += new CommonFunctionality.OnGetStatusRemoteMic(CommonFunctionality_on_GetStatusRemoteMic);
                if (Settings.PrimaryLang >= 0)
                {
                    Primary.SelectedIndex = Settings.PrimaryLang;
                }
                else
                {
                    Primary.SelectedIndex = 0;
                }
                if (Settings.SecondaryLang >= 0)
                {
                    Secondary.SelectedIndex = Settings.SecondaryLang;
                }
                else
                {
                    Secondary.SelectedIndex = 21;
                }

                Rcall = new RemoteCall();
                autosettings = new AutoSettings();
                LoadAutoSettings();
                SetAutoIcons();

                // Only this constructor sets these shared flags. The conversation constructor
                // leaves them as they were.
                GlobalSettings.bTransMic = true;
                GlobalSettings.bDictMic = false;

                // The as-cast gives null instead of throwing when the DataContext is not a
                // TranslationViewModel.
                viewModel = DataContext as ViewModel.TranslationViewModel;
                this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(MouseLeftButton_Click);
                this.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(MouseRightButton_Click);
                hook = new UserActivityHook();
                hook.Start();
                hook.KeyUp += new System.Windows.Forms.KeyEventHandler(MyKeyUp);
                // A fresh conversation replaces the static one, so a window opened this way starts
                // empty.
                TransConversation = new TranslationConversation();
                player = new Lib.Player();

                Stop.Content = "Stop";
                Stop1.Content = "Stop";
                speechOneClient = new GarreRex.SpeechOne();
                iIndex = Primary.SelectedIndex;
                jIndex = Secondary.SelectedIndex;
 
                cbDLanguage.SelectedIndex = iIndex;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Shows remote-mic status text. When it is raised from another thread, it re-invokes
        /// itself synchronously on the Dispatcher and returns; the completion and speechOneClient
        /// handlers below use the same pattern.
        /// </summary>
        private void CommonFunctionality_on_GetStatusRemoteMic(string status)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new CommonFunctionality.OnGetStatusRemoteMic(CommonFunctionality_on_GetStatusRemoteMic), status);
                    return;
                }

                lblCallLog.Content = status;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Finishes a secondary recording. It translates the recognised text from the secondary
        /// language, hides both countdown grids, shows Stop1 again and clears recording and
        /// playstart so another recording or playback can start. A null or empty result skips
        /// translation. The catch does the same reset, so an exception does not leave the controls
        /// blocked.
        /// </summary>
        private void TranslationWindow_on_RecognitionCompletedSecondary(string data)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new OnRecognizeCompleted(TranslationWindow_on_RecognitionCompletedSecondary), data);
                    return;
                }


                if (!string.IsNullOrEmpty(data))
                {
                    TranslateSecondary(data);
                }
                gridtimer1.Visibility = Visibility.Hidden;
                gridtimer.Visibility = Visibility.Hidden;
                Stop1.Visibility = Visibility.Visible;
                recording = false;
                playstart = false;
            }
            catch (Exception)
            {
                gridtimer.Visibility = Visibility.Hidden;
                gridtimer1.Visibility = Visibility.Hidden;
                Stop1.Visibility = Visibility.Visible;
                recording = false;
                playstart = false;
            }
        }
        /// <summary>
        /// Primary counterpart of TranslationWindow_on_RecognitionCompletedSecondary. It translates
        /// with TranslatePrimary, hides only gridtimer and shows Stop.
        /// </summary>
        private void TranslationWindow_on_RecognitionCompletedPrimary(string data)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new OnRecognizeCompleted(TranslationWindow_on_RecognitionCompletedPrimary), data);
                    return;
                }

                if (!string.IsNullOrEmpty(data))
                {
                    TranslatePrimary(data);
                }
                gridtimer.Visibility = Visibility.Hidden;
                Stop.Visibility = Visibility.Visible;
                recording = false;
                playstart = false;
            }
            catch (Exception)
            {
                gridtimer.Visibility = Visibility.Hidden;
                Stop.Visibility = Visibility.Visible;
                recording = false;
                playstart = false;
            }
        }
        /// <summary>
        /// Handles keys reported by the hook. Keyboard.Modifiers is compared for equality, so each
        /// shortcut needs Control alone. Ctrl+F10 starts a primary recording unless one is running,
        /// and Ctrl+F11 stops it while stopping is set. Ctrl+F12 and Ctrl+F5 copy the current
        /// selection and speak a translation of it.
        /// </summary>
        private void MyKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // KeyCode.ToString() gives enum names such as "F10", which the string comparisons
                // below match.
                string Key = e.KeyCode.ToString();
                if (Key == "F10")
                {
                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
                    {
                        if (!recording)
                        {
                            PrimaryRecord.Focus();
                            // Null sender and arguments are passed because Primary_Record_Click
                            // reads neither.
                            Primary_Record_Click(null, null);
                        }
                    }
                }
                if (Key == "F11")
                {
                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
                    {
                        if (stopping)
                        {
                            Stop.Focus();
                            primary_ButtonStop_Click(null, null);
                        }
                    }
                }

                if (Key == "F12")
                {
                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
                    {
                        // Clearing first means the read below gets an empty string rather than old
                        // clipboard text when the simulated Ctrl+C copies nothing.
                        System.Windows.Clipboard.Clear();
                        // SendWait sends Ctrl+C to the active window and waits until it is
                        // processed, so the selection is on the clipboard before it is read.
                        System.Windows.Forms.SendKeys.SendWait("^(c)");
                        Exception threadEx = null;
                        // The WPF clipboard needs a single-threaded apartment. The read therefore
                        // runs on a dedicated STA thread, which is joined before the text is used.
                        Thread staThread = new Thread(
                        delegate ()
                        {
                            try
                            {
                                highlightedText = System.Windows.Clipboard.GetText(System.Windows.TextDataFormat.UnicodeText);
                            }
                            catch (Exception ex)
                            {
                                threadEx = ex;
                            }
                        });
                        staThread.SetApartmentState(ApartmentState.STA);
                        staThread.Start();
                        staThread.Join();
                        // Removes the copied selection from the clipboard once it has been read
                        // into highlightedText.
                        System.Windows.Clipboard.Clear();
                        Secondary_Play_Click(null, null);
                    }
                }
                if (Key == "F5")
                {
                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
                    {
                        // Same copy-and-speak sequence as Ctrl+F12.
                        System.Windows.Clipboard.Clear();
                        System.Windows.Forms.SendKeys.SendWait("^(c)");
                        Exception threadEx = null;
                        Thread staThread = new Thread(
                        delegate ()
                        {
                            try
                            {
                                highlightedText = System.Windows.Clipboard.GetText(System.Windows.TextDataFormat.UnicodeText);
                            }
                            catch (Exception ex)
                            {
                                threadEx = ex;
                            }
                        });
                        staThread.SetApartmentState(ApartmentState.STA);
                        staThread.Start();
                        staThread.Join();
                        System.Windows.Clipboard.Clear();
                        Secondary_Play_Click(null, null);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Lets the user pick a WAV file and sends it for recognition on a worker thread, showing
        /// StreamAudio until the reply handler hides it. The handler is attached before the thread
        /// starts. If the dialog is cancelled, filename stays empty, so UploadingFile cannot open
        /// it and reports null, and the handler then only hides StreamAudio.
        /// </summary>
        private void On_Browse_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string filename = string.Empty;
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = "*.wav";
                dlg.Filter = "Wave Files (*.wav)|*.wav";

                Nullable<bool> result = dlg.ShowDialog();
                on_FileStreamCompleted += new OnFileStreamCompleted(NewDictation_on_FileStreamCompleted);

                if (result == true)
                {
                    filename = dlg.FileName;
                }

                Thread thr = new Thread(delegate ()
                {
                    UploadingFile(filename);
                });
                thr.Start();
                StreamAudio.Visibility = Visibility.Visible;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uploads a whole WAV file as one gzip-compressed chunked POST in the primary language. It
        /// raises on_FileStreamCompleted with the first reply line, or with null on any failure. It
        /// runs on a worker thread, so it reads the primary selector index through a synchronous
        /// Dispatcher.Invoke.
        /// </summary>
        private void UploadingFile(string filename)
        {
            try
            {
                bEvent = true;
                int lang = 0;
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate ()
                {
                    lang = Primary.SelectedIndex;
                }));
                // LanguageCode.ASRCode is indexed by selector position, so its order has to match
                // the Primary list.
                string lang1 = LanguageCode.ASRCode[lang];
                string result = string.Empty;
                string url = "https://speech-api.example/api/ASR/Post?apikey=YOUR_API_KEY&lang=" + lang1 + "&store=false";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.SendChunked = true;
                using (var fileStream = File.OpenRead(filename))
                {
                        // The file is read fully into memory and then written in blocks of 8 *
                        // 1040 = 8320 bytes, plus a remainder. For a 20,000-byte file, blockCount
                        // is 2 (16,640 bytes) and numBytes is 3,360, written from offset x =
                        // 16,640.
                        byte[] data = new byte[fileStream.Length];
                        fileStream.Read(data, 0, Convert.ToInt32(fileStream.Length));
                        var blockCount = Convert.ToInt32(fileStream.Length) / (8 * 1040);
                        var numBytes = Convert.ToInt32(fileStream.Length) % (8 * 1040);
                        int x = 0;
                        // The gzip stream is created with leaveOpen set to true, so disposing it
                        // writes the compressed trailer without closing requestStream. The outer
                        // using then closes requestStream, which ends the upload before
                        // GetResponse.
                        using (Stream requestStream = request.GetRequestStream())
                        using (GZipStream gzip = new GZipStream(requestStream, CompressionMode.Compress, true))
                        {
                            for (int i = 0; i < blockCount; i++)
                            {
                                gzip.Write(data, x, 8 * 1040);
                                x = x + (8 * 1040);
                            }
                            gzip.Write(data, x, numBytes);
                        
                        fileStream.Close();
                    }
                }

                // GetResponse blocks until the service answers. Only the first line is kept, and
                // unlike the recognize methods it is not trimmed at either end.
                WebResponse response = request.GetResponse();
                Stream dataStream = response.GetResponseStream();
                StreamReader reader1 = new StreamReader(dataStream);
                result = reader1.ReadLine();
                reader1.Close();
                dataStream.Close();
                on_FileStreamCompleted(result);
            }
            catch (Exception)
            {
                on_FileStreamCompleted(null);
            }
        }
        /// <summary>
        /// Handles an upload result on the UI thread. A non-empty text is put on the clipboard,
        /// pasted with Ctrl+V into the active window and then translated as primary-language text.
        /// The handler unsubscribes itself, so the next browse adds the only subscription.
        /// </summary>
        private void NewDictation_on_FileStreamCompleted(string status)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new OnFileStreamCompleted(NewDictation_on_FileStreamCompleted), status);
                    return;
                }
                if (bEvent)
                {
                    StreamAudio.Visibility = Visibility.Hidden;
                    if (!string.IsNullOrEmpty(status))
                    {
                        System.Windows.Clipboard.Clear();
                        System.Windows.Clipboard.SetDataObject(status);
                        System.Windows.Forms.SendKeys.SendWait("^v");
                        TranslatePrimary(status);
                    }
                }
                else
                {
                    StreamAudio.Visibility = Visibility.Hidden;
                }
                on_FileStreamCompleted -= NewDictation_on_FileStreamCompleted;
            }
            catch (Exception)
            {
                StreamAudio.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Reopens an existing conversation. It differs from the parameterless constructor in four
        /// ways: it removes the conversation from TranslationHistory and keeps its index in
        /// transIndex, binds ConversationHolder to it, scrolls to its end, and leaves the
        /// GlobalSettings microphone flags unchanged. Closing puts it back at the front if it has
        /// translations.
        /// </summary>
        public TranslationWindow(TranslationConversation conversation)
        {
            try
            {
                InitializeComponent();
                CommonFunctionality.GetRemoteMicStatus();
                CommonFunctionality.GetDeskTopAppStatus();
                CommonFunctionality.on_GetStatusRemoteMic += new CommonFunctionality.OnGetStatusRemoteMic(CommonFunctionality_on_GetStatusRemoteMic);
                if (Settings.PrimaryLang >= 0)
                {
                    Primary.SelectedIndex = Settings.PrimaryLang;
                }
                else
                {
                    Primary.SelectedIndex = 0;
                }
                if (Settings.SecondaryLang >= 0)
                {
                    Secondary.SelectedIndex = Settings.SecondaryLang;
                }
                else
                {
                    Secondary.SelectedIndex = 21;
                }
                Rcall = new RemoteCall();
                autosettings = new AutoSettings();
                LoadAutoSettings();
                SetAutoIcons();
                viewModel = DataContext as ViewModel.TranslationViewModel;
                this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(MouseLeftButton_Click);
                this.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(MouseRightButton_Click);
                hook = new UserActivityHook();
                hook.Start();
                hook.KeyUp += new System.Windows.Forms.KeyEventHandler(MyKeyUp);
                transIndex = TranslationHistory.Current.Conversations.IndexOf(conversation);
                if (transIndex >= 0)
                {
                    // Removing it here and inserting it at index 0 on close moves a reopened
                    // conversation to the top of the history.
                    TranslationHistory.Current.Conversations.RemoveAt(transIndex);
                }
                TransConversation = new TranslationConversation();
                TransConversation = conversation;
                ConversationHolder.DataContext = TransConversation;
                ConversationHolder.ScrollToBottom();
                player = new Lib.Player();

                Stop.Content = "Stop";
                Stop1.Content = "Stop";
                speechOneClient = new GarreRex.SpeechOne();
                iIndex = Primary.SelectedIndex;
                jIndex = Secondary.SelectedIndex;

                cbDLanguage.SelectedIndex = iIndex;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Leaves for TranslationHub. iCounter is raised before Close, so window_close_event, if it
        /// runs during Close, sees a count above 1 and leaves the history insert and the save to
        /// this method. The save thread is created early but started only after the conversation is
        /// inserted, so SaveToAzure writes the updated history.
        /// </summary>
        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                iCounter++;
                Close();
                if (hook != null)
                {
                    hook.Stop();
                }
                Thread thr = new Thread(SaveToAzure);

                TransConversation.Changed = DateTime.Now;
                // Empty conversations are not put back into the history.
                if (TransConversation.Translations.Count > 0)
                {
                    if (transIndex == 0)
                    {
                        TransConversation.Created = DateTime.Now;
                        TranslationHistory.Current.Conversations.Insert(0, TransConversation);

                    }
                    else
                    {
                        TransConversation.Created = DateTime.Now;
                            TranslationHistory.Current.Conversations.Insert(0, TransConversation);
                        
                    }
                }
                // The current selector indices become the values both constructors read next time.
                Settings.PrimaryLang = iIndex;
                Settings.SecondaryLang = jIndex;
                if (GlobalSettings.speechOneClient != null)
                {
                    // Disconnects any remote-microphone session before the hub opens.
                    GlobalSettings.speechOneClient.disconnect();
                }
                thr.Start();
                TranslationHub tran = new TranslationHub();
                tran.Show();
            }
            catch (Exception)
            {
                hook.Stop();
            }
        }
        /// <summary>
        /// Runs when the window closes. It stops the hook and saves the language pair. The history
        /// insert and SaveToAzure run only when iCounter is 1, which is the case when the window is
        /// closed directly rather than through Back. The log, transcription, error and call
        /// handlers are then removed from the shared client, and its session is disconnected.
        /// </summary>
        private void window_close_event(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                iCounter++;
                hook.Stop();
                Thread thr = new Thread(SaveToAzure);
                // This runs on every close, including one started by Back, so the selected
                // language pair is uploaded either way.
                SaveTranslationPairs();
                if (iCounter == 1)
                {
                    TransConversation.Changed = DateTime.Now;
                    if (TransConversation.Translations.Count > 0)
                    {
                        if (transIndex == 0)
                        {
                            TransConversation.Created = DateTime.Now;
                            TranslationHistory.Current.Conversations.Insert(0, TransConversation);

                        }
                        else
                        {
                            TransConversation.Created = DateTime.Now;
                                TranslationHistory.Current.Conversations.Insert(0, TransConversation);
                            
                        }
                    }

                    thr.Start();
                }
                Settings.PrimaryLang = iIndex;
                Settings.SecondaryLang = jIndex;
                if (GlobalSettings.speechOneClient != null)
                {
                    GlobalSettings.speechOneClient.onConnect += new GarreRex.SpeechOne.ConnectHandler(speechOneClient_onConnect);
                    GlobalSettings.speechOneClient.onDisconnect += new GarreRex.SpeechOne.DisconnectHandler(speechOneClient_onDisconnect);
                    GlobalSettings.speechOneClient.onLogMessage -= new GarreRex.SpeechOne.LogHandler(speechOneClient_onLogMessage);
                    GlobalSettings.speechOneClient.onTranscription -= new GarreRex.SpeechOne.TranscriptionHandler(speechOneClient_onTranscription);
                    GlobalSettings.speechOneClient.onError -= new GarreRex.SpeechOne.ErrorHandler(speechOneClient_onError);
                    GlobalSettings.speechOneClient.onCallEvent -= new GarreRex.SpeechOne.CallEventHandler(speechOneClient_onCallEvent);
                    GlobalSettings.speechOneClient.onCallControl -= new GarreRex.SpeechOne.CallControlHandler(speechOneClient_onCallControl);
                    GlobalSettings.speechOneClient.disconnect();
                }
            }
            catch (Exception)
            {
                hook.Stop();
            }
        }

        /// <summary>
        /// Speaks the primary-language side of the latest translation with the TTS code for iIndex.
        /// That side is TargetContent when the secondary side was the source, and SourceContent
        /// otherwise. playstart and recording stay set until PlaybackStopped or a PlayFile failure
        /// clears them. With no last translation, the resulting exception is caught and both flags
        /// are cleared.
        /// </summary>
        private async void Primary_Play_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!playstart)
                {
                    playstart = true;
                    recording = true;
                    MELRERO.Common.Models.Translation lastTranslation = TransConversation.LastTranslation;
                    string content;
                    if (lastTranslation.IsSecondarySource)
                    {
                        content = TransConversation.LastTranslation.TargetContent;
                    }
                    else
                    {
                        content = TransConversation.LastTranslation.SourceContent;
                    }
                    string language = LanguageCode.TTSCode[iIndex];
                    if (!string.IsNullOrEmpty(content))
                    {
                        if (play)
                        {
                            play = false;
                            iCount = 0;
                            // PlayFile prepares the audio. When it returns true, the shared
                            // AudioWav.wav is opened and played through WaveOut; when it returns
                            // false, the flags are cleared at once.
                            bool result = await player.PlayFile(content, language);
                            if (!result)
                            {
                                play = true;
                                recording = false;
                                playstart = false;
                            }
                            else
                            {
                                // Path.Combine with a single argument returns that string as it
                                // is, so the path is the current directory followed by the
                                // literal.
                                string path = Directory.GetCurrentDirectory();
                                string objfile = Path.Combine(path + "//TranslationAudio//AudioWav.wav");
                                audio = new AudioFileReader(objfile);
                                Iplayer = new WaveOut(WaveCallbackInfo.FunctionCallback());
                                Iplayer.Init(audio);

                                Iplayer.Play();
                                // PlaybackStopped is attached right after Play and does all the
                                // cleanup for this playback.
                                Iplayer.PlaybackStopped += PlaybackStopped;
                            }
                        }
                        
                    }
                }
            }
            catch (Exception)
            {
                recording = false;
                playstart = false;
            }
        }

        /// <summary>
        /// Cleans up after any playback started by the play paths. iCount lets the body run only
        /// for the first stop event after the count was reset, so the same objects are not disposed
        /// twice. The reader is disposed before the shared AudioWav.wav is deleted, because an open
        /// file cannot be deleted. play, recording, playstart and bhighlight are cleared so the
        /// next playback or recording can start.
        /// </summary>
        private void PlaybackStopped(object sender, StoppedEventArgs e)
        {
            iCount = iCount + 1;
            if (iCount == 1)
            {
                Iplayer.Stop();
                Iplayer.Dispose();
                audio.Dispose();
                play = true;
                recording = false;
                playstart = false;
                bhighlight = false;
                string path = Directory.GetCurrentDirectory();
                string objfile = Path.Combine(path + "//TranslationAudio//AudioWav.wav");
                // Deleting the file leaves no stale AudioWav.wav for a later play path to open.
                if (File.Exists(@objfile))
                {
                    File.Delete(objfile);
                }

                Iplayer.PlaybackStopped -= PlaybackStopped;
            }
        }

        /// <summary>
        /// Handles two requests. First, if highlightedText is set and no highlight playback is
        /// running, it translates that text into the primary TTS language and plays the result.
        /// Then, unless playstart is set, it speaks the secondary side of the latest translation
        /// with the jIndex TTS code. After a highlight playback has started, play is false, so the
        /// second part sets its flags but starts nothing, and PlaybackStopped clears them.
        /// </summary>
        private async void Secondary_Play_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(highlightedText) && !bhighlight)
                {
                    bhighlight = true;
                    string language = LanguageCode.TTSCode[iIndex];
                    if (!string.IsNullOrEmpty(highlightedText))
                    {
                        if (play)
                        {
                            play = false;
                            iCount = 0;
                            MELRERO.Common.Lib.TranslationService obj = new MELRERO.Common.Lib.TranslationService();
                            // Translate is called with an empty source code and the primary TTS
                            // code. Its result, not the copied text, is what PlayFile speaks.
                            string url = await obj.Translate(highlightedText, "", language, true);
                            bool result = await player.PlayFile(url, language);
                            if (!result)
                            {
                                play = true;
                                recording = false;
                                playstart = false;
                                bhighlight = false;
                            }
                            else
                            {
                                string path = Directory.GetCurrentDirectory();
                                string objfile1 = Path.Combine(path + "//TranslationAudio//AudioWav.wav");
                                audio = new AudioFileReader(objfile1);
                                Iplayer = new WaveOut(WaveCallbackInfo.FunctionCallback());
                                Iplayer.Init(audio);

                                Iplayer.Play();
                                Iplayer.PlaybackStopped += PlaybackStopped;
                            }
                        }
                       
                    }
                }
                // Mirror of Primary_Play_Click for the other side. Here the secondary side is
                // SourceContent when the secondary side was the source, and TargetContent
                // otherwise.
                if (!playstart)
                {
                    playstart = true;
                    recording = true;
                    MELRERO.Common.Models.Translation lastTranslation = TransConversation.LastTranslation;
                    string content;
                    if (lastTranslation.IsSecondarySource)
                    {
                        content = TransConversation.LastTranslation.SourceContent;
                    }
                    else
                    {
                        content = TransConversation.LastTranslation.TargetContent;
                    }
                    string language = LanguageCode.TTSCode[jIndex];
                    if (!string.IsNullOrEmpty(content))
                    {
                        if (play)
                        {
                            play = false;
                            iCount = 0;
                            bool result = await player.PlayFile(content, language);
                            if (!result)
                            {
                                play = true;
                                recording = false;
                                playstart = false;
                            }
                            else
                            {
                                string path = Directory.GetCurrentDirectory();
                                string objfile = Path.Combine(path + "//TranslationAudio//AudioWav.wav");
                                audio = new AudioFileReader(objfile);
                                Iplayer = new WaveOut(WaveCallbackInfo.FunctionCallback());
                                Iplayer.Init(audio);

                                Iplayer.Play();
                                Iplayer.PlaybackStopped += PlaybackStopped;
                            }
                        }
                    } 
                }
            }
            catch (Exception)
            {
                recording = false;
                playstart = false;
            }
        }

        /// <summary>
        /// Stops a primary recording and starts recognition. It acts only while the button shows
        /// the "Stop" text set in the constructors. Capture is stopped and the local WAV writer
        /// disposed on the UI thread before PrimaryRecognize runs on a new thread, where closing
        /// dataStream ends the upload. Stop stays hidden until the completion handler shows it
        /// again, and the countdown in m_objTimer_Elapsed1 runs the same steps.
        /// </summary>
        private void primary_ButtonStop_Click(object sender, RoutedEventArgs e)
        {
            if (Stop.Content == "Stop")
            {
                if (m_objTimer1 != null)
                {
                    m_objTimer1.Stop();
                }
                tbTimer.Text = "";
                stopping = false;
                if (waveSource != null)
                {
                    waveSource.StopRecording();
                    waveSource.Dispose();
                    waveSource = null;
                }
                if (waveFile != null)
                {
                    waveFile.Dispose();
                    waveFile = null;
                }

                Stop.Visibility = Visibility.Hidden;
                on_RecognitionCompletedPrimary += new OnRecognizeCompleted(TranslationWindow_on_RecognitionCompletedPrimary);
                Thread thr = new Thread(PrimaryRecognize);
                thr.Start();
            }
        }

        /// <summary>
        /// Secondary counterpart of primary_ButtonStop_Click. It leaves stopping alone, because
        /// only the primary recorder sets that flag.
        /// </summary>
        private void Secondary_ButtonStop_Click(object sender, RoutedEventArgs e)
        {

            if (Stop1.Content == "Stop")
            {
                if (m_objTimer2 != null)
                {
                    m_objTimer2.Stop();
                }
                tbTimer1.Text = "";
                if (waveSource != null)
                {
                    waveSource.StopRecording();
                    waveSource.Dispose();
                    waveSource = null;
                }
                if (waveFile != null)
                {
                    waveFile.Dispose();
                    waveFile = null;
                }

                Stop1.Visibility = Visibility.Hidden;
                on_RecognitionCompletedSecondary += new OnRecognizeCompleted(TranslationWindow_on_RecognitionCompletedSecondary);
                Thread thr = new Thread(SecondaryRecognize);
                thr.Start();
            }
        }
        /// <summary>
        /// Secondary counterpart of PrimaryRecognize. It closes the upload, waits for the reply,
        /// trims it the same way and reports the result, or null, to the secondary completion
        /// handler.
        /// </summary>
        public void SecondaryRecognize()
        {
            try
            {
                dataStream.Close();
                WebResponse response = request.GetResponse();
                dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string result = reader.ReadLine();
                int length = result.Length;
                length = length - 2;
                result = result.Substring(1, length);
                reader.Close();
                dataStream.Close();
                TranslationWindow_on_RecognitionCompletedSecondary(result);
            }
            catch (Exception)
            {
                TranslationWindow_on_RecognitionCompletedSecondary(null);
            }
        }
        /// <summary>
        /// Ends a primary recording's upload and reports the recognised text, or null on any
        /// failure, to TranslationWindow_on_RecognitionCompletedPrimary, which moves the work back
        /// to the UI thread.
        /// </summary>
        public void PrimaryRecognize()
        {
            try
            {
                // Closing the request stream ends the chunked upload that started with the
                // recording. GetResponse then blocks until the speech service answers. That is why
                // this runs on its own thread. Only the first line of the reply is used.
                dataStream.Close();
                WebResponse response = request.GetResponse();
                dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string result = reader.ReadLine();
                // Drops the first and last character of the reply line. A 7-character line holding
                // hello in double quotes becomes hello through Substring(1, 5). A 2-character line
                // becomes empty, which skips translation. A shorter or null line throws, and the
                // catch reports null.
                int length = result.Length;
                length = length - 2;
                result = result.Substring(1, length);
                reader.Close();
                dataStream.Close();
                TranslationWindow_on_RecognitionCompletedPrimary(result);
            }
            catch (Exception)
            {
                TranslationWindow_on_RecognitionCompletedPrimary(null);
            }
        }
        /// <summary>
        /// Keeps iIndex and the dial-language selector in line with Primary. cbDLanguage can still
        /// be null when this fires while InitializeComponent builds the controls, which is why it
        /// is checked. cbLanguage_SelectionChanged sets Primary to the same index, and re-setting
        /// an unchanged SelectedIndex raises no new event, so the two handlers do not loop.
        /// </summary>
        private void cbPrimaryLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            iIndex = Primary.SelectedIndex;
            if (cbDLanguage != null)
            {
                cbDLanguage.SelectedIndex = iIndex;
            }
        }
        /// <summary>
        /// jIndex follows the secondary selector and is stored in Settings.SecondaryLang on close.
        /// </summary>
        private void cbSecondaryLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            jIndex = Secondary.SelectedIndex;
        }
        /// <summary>
        /// Completion handler for a RecognizeEngine. It translates the text as primary, detaches
        /// itself from the engine passed as sender so each subscription handles one result, and
        /// resets the primary recording controls and flags.
        /// </summary>
        private void engine_On_RecognizeCompleted_Primary(object sender, string data, string path)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new RecognizeEngine.OnRecognizeCompleted(engine_On_RecognizeCompleted_Primary), sender, data, path);
                    return;
                }

                TranslatePrimary(data);
                RecognizeEngine engine = (RecognizeEngine)sender;
                engine.On_RecognizeCompleted -= engine_On_RecognizeCompleted_Primary;
                gridtimer.Visibility = Visibility.Hidden;
                Stop.Visibility = Visibility.Visible;
                recording = false;
                playstart = false;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Secondary counterpart of engine_On_RecognizeCompleted_Primary. It translates as
        /// secondary, detaches itself and restores gridtimer1 and Stop1.
        /// </summary>
        private void engine_On_RecognizeCompleted_Secondary(object sender, string data, string path)
        {

            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new RecognizeEngine.OnRecognizeCompleted(engine_On_RecognizeCompleted_Secondary), sender, data, path);
                    return;
                }
                TranslateSecondary(data);
                RecognizeEngine engine = (RecognizeEngine)sender;
                engine.On_RecognizeCompleted -= engine_On_RecognizeCompleted_Secondary;
                gridtimer1.Visibility = Visibility.Hidden;
                Stop1.Visibility = Visibility.Visible;             
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Translates text in the secondary language into the primary one. The first Translation
        /// from a scratch conversation is added to TransConversation, and its target is copied to
        /// the clipboard. ConversationHolder is bound again and scrolled so the new entry shows.
        /// With AutoPlay on, the target is spoken with the iIndex TTS code, since the primary side
        /// is the target here. As an async void method, callers continue before it finishes, and an
        /// empty result list or any failure is swallowed.
        /// </summary>
        public async void TranslateSecondary(string data)
        {
            try
            {
                Conversation = new TranslationConversation();
                Language PrimaryLanguage = Primary.SelectedItem as Language;
                Language SecondaryLanguage = Secondary.SelectedItem as Language;
                ObservableCollection<MELRERO.Common.Models.Translation> list = await Conversation.TranslateSecondarySource(data, PrimaryLanguage, SecondaryLanguage,iIndex,jIndex);
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetDataObject(list[0].TargetContent);
                TransConversation.Translations.Add(list[0]);
                ConversationHolder.DataContext = TransConversation;
                ConversationHolder.ScrollToBottom();
                if (autosettings.AutoPlay)
                {
                    string language = LanguageCode.TTSCode[iIndex];
                    PlayAudio(list[0].TargetContent, language);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Primary-to-secondary counterpart of TranslateSecondary. Auto-play uses the jIndex TTS
        /// code.
        /// </summary>
        public async void TranslatePrimary(string data)
        {
            try
            {
                Conversation = new TranslationConversation();
                Language PrimaryLanguage = Primary.SelectedItem as Language;
                Language SecondaryLanguage = Secondary.SelectedItem as Language;
                ObservableCollection<MELRERO.Common.Models.Translation> list = await Conversation.TranslatePrimarySource(data, PrimaryLanguage, SecondaryLanguage,iIndex,jIndex);
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetDataObject(list[0].TargetContent);
                TransConversation.Translations.Add(list[0]);
                ConversationHolder.DataContext = TransConversation;
                ConversationHolder.ScrollToBottom();
                if (autosettings.AutoPlay)
                {
                    string language = LanguageCode.TTSCode[jIndex];
                    PlayAudio(list[0].TargetContent, language);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Plays content for the auto-play paths. It uses the same PlayFile, AudioWav.wav and
        /// PlaybackStopped sequence as the play buttons but does not set playstart when starting.
        /// If another playback has cleared play, the request is dropped rather than queued.
        /// </summary>
        private async void PlayAudio(string content, string language)
        {
            try
            {
                MELRERO.Common.Models.Translation lastTranslation = TransConversation.LastTranslation;

                if (!string.IsNullOrEmpty(content))
                {
                    if (play)
                    {
                        play = false;
                        iCount = 0;
                        bool result = await player.PlayFile(content, language);
                        if (!result)
                        {
                            play = true;
                            recording = false;
                            playstart = false;
                        }
                        else
                        {
                            string path = Directory.GetCurrentDirectory();
                            string objfile = System.IO.Path.Combine(path + "//TranslationAudio//AudioWav.wav");
                            audio = new AudioFileReader(objfile);
                            Iplayer = new WaveOut(WaveCallbackInfo.FunctionCallback());
                            Iplayer.Init(audio);

                            Iplayer.Play();
                            Iplayer.PlaybackStopped += PlaybackStopped;
                        }
                    }
                    
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Starts a primary recording that streams to the speech service while it is captured.
        /// Without IsAppEnabled it opens the store page and closes the window instead. While
        /// recording, or while the dial pad holds the microphone (bmic), it does nothing. Audio is
        /// 16 kHz, 16-bit mono, so 32,000 bytes per second. It goes to a local WAV file and,
        /// through waveSource_DataAvailable, into dataStream.
        /// </summary>
        private void Primary_Record_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!XmppSession.Session.IsAppEnabled)
                {
                    System.Diagnostics.Process.Start("https://store.example/app/manageCart/addProduct?productId=35&subscriptionPlanId=72");
                    Close();
                }
                else if (!recording && !bmic)
                {
                    int waveInDevices = WaveIn.DeviceCount;
                    if (waveInDevices > 0)
                    {
                        recording = true;
                        stopping = true;
                        // stopping lets Ctrl+F11 stop this recording, and playstart blocks both
                        // play buttons until recognition finishes.
                        playstart = true;
                        Txb_PrimaryEntry.Text = "";
                        Txb_SecondaryEntry.Text = "";
                        gridtimer.Visibility = Visibility.Visible;
                        waveSource = new WaveIn();
                        waveSource.WaveFormat = new NAudio.Wave.WaveFormat(16000, 16, 1);
                        // The staging buffer outlives a recording and is created only on first
                        // use; a new writer is placed over it each time. IgnoreDisposeStream keeps
                        // the writer from closing the buffer.
                        if (memoryStream == null)
                        {
                            memoryStream = new MemoryStream();
                        }
                        writer = new WaveFileWriter(new NAudio.Utils.IgnoreDisposeStream(memoryStream), waveSource.WaveFormat);
                        waveSource.DataAvailable += new EventHandler<WaveInEventArgs>(waveSource_DataAvailable);

                          string path = Directory.GetCurrentDirectory();
                          // The file name is the user id followed by the running number. For
                          // example, user id abc with transnumber 3 gives
                          // TranslationAudio\abc3.wav under the current directory. Any existing
                          // file with that name is deleted first.
                          transnumber++;
                          string strFilePath = GlobalSettings.UserId+ transnumber + ".wav";
                          path = path + "\\TranslationAudio\\";
                          string objfile = System.IO.Path.Combine(path + strFilePath);
                          // 50 one-second ticks, so the recording stops itself after about 50
                          // seconds if Stop is not pressed.
                          m_iTimer1 = 50;
                          if (File.Exists(@objfile))
                          {
                              File.Delete(@objfile);
                          }
                          waveFileName = objfile;
                        waveFile = new WaveFileWriter(objfile, waveSource.WaveFormat);
                        // ASRCode is indexed by the primary selector position, the same table
                        // UploadingFile uses.
                        SelPrimaryLanguage = LanguageCode.ASRCode[iIndex];
                        request = (HttpWebRequest)WebRequest.Create("https://speech-api.example/api/ASR/Post?quality=hq&apikey=YOUR_API_KEY&lang=" + SelPrimaryLanguage);
                        request.Method = "POST";
                        // Chunked sending lets the body be written while recording goes on,
                        // without knowing its length in advance.
                        request.SendChunked = true;
                        // The request stream is opened before StartRecording, so the first
                        // captured buffer already has a stream to go to.
                        dataStream = request.GetRequestStream();
                        waveSource.StartRecording();
                        // System.Timers.Timer raises Elapsed on a thread-pool thread, so the
                        // handler goes through the Dispatcher to update the controls.
                        m_objTimer1 = new System.Timers.Timer();
                        m_objTimer1.Interval = 1000;
                        m_objTimer1.Start();
                        m_objTimer1.Elapsed += new System.Timers.ElapsedEventHandler(m_objTimer_Elapsed1);
                       

                    }
                    else
                    {
                        // With no input device nothing has been opened, and the countdown is
                        // hidden and Stop shown so the controls stay usable.
                        gridtimer.Visibility = Visibility.Hidden;
                        Stop.Visibility = Visibility.Visible;
                        System.Windows.MessageBox.Show("No Audio device connected");
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Counts the primary recording down once per second on the UI thread and shows the seconds
        /// left. When m_iTimer1 reaches 0, 50 ticks after starting at 50, it runs the same
        /// stop-and-recognize steps as primary_ButtonStop_Click without checking the Stop button
        /// text.
        /// </summary>
        private void m_objTimer_Elapsed1(object sender, ElapsedEventArgs e)
        {

            
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                {

                  m_iTimer1 = m_iTimer1 - 1;
                   tbTimer.Text = m_iTimer1.ToString();
                   if (m_iTimer1 == 0)
                   {
                       m_objTimer1.Stop();

                       stopping = false;
                       if (waveSource != null)
                       {
                           waveSource.StopRecording();
                           waveSource.Dispose();
                           waveSource = null;
                       }
                       if (waveFile != null)
                       {
                           waveFile.Dispose();
                           waveFile = null;
                       }
                       tbTimer.Text = "";
                       Stop.Visibility = Visibility.Hidden;
                       on_RecognitionCompletedPrimary += new OnRecognizeCompleted(TranslationWindow_on_RecognitionCompletedPrimary);
                       Thread thr = new Thread(PrimaryRecognize);
                       thr.Start();
                   }
                }));
            }

        /// <summary>
        /// Secondary counterpart of Primary_Record_Click, using gridtimer1, m_objTimer2 and the ASR
        /// code for jIndex. It does not set stopping, so Ctrl+F11 is not tied to this recording.
        /// Its catch also clears recording and playstart.
        /// </summary>
        private void Secondary_Record_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!XmppSession.Session.IsAppEnabled)
                {
                    System.Diagnostics.Process.Start("https://store.example/app/manageCart/addProduct?productId=35&subscriptionPlanId=72");
                    Close();
                }
                else if (!recording && !bmic)
                {
                    int waveInDevices = WaveIn.DeviceCount;
                    if (waveInDevices > 0)
                    {
                        recording = true;
                        playstart = true;
                        Txb_PrimaryEntry.Text = "";
                        Txb_SecondaryEntry.Text = "";
                        gridtimer1.Visibility = Visibility.Visible;
                        waveSource = new WaveIn();
                        waveSource.WaveFormat = new NAudio.Wave.WaveFormat(16000, 16, 1);
                        if (memoryStream == null)
                        {
                            memoryStream = new MemoryStream();
                        }
                        writer = new WaveFileWriter(new NAudio.Utils.IgnoreDisposeStream(memoryStream), waveSource.WaveFormat);
                        waveSource.DataAvailable += new EventHandler<WaveInEventArgs>(waveSource_DataAvailable);
 
                          string path = Directory.GetCurrentDirectory();
                            transnumber++;
                          string strFilePath = GlobalSettings.UserId+ transnumber + ".wav";
                        path = path + "\\TranslationAudio\\";
                        string objfile = System.IO.Path.Combine(path + strFilePath);
                          if (File.Exists(@objfile))
                          {
                              File.Delete(@objfile);
                          }
                          waveFileName = objfile;
                        waveFile = new WaveFileWriter(objfile, waveSource.WaveFormat);
                        SelSecondaryLanguage = LanguageCode.ASRCode[jIndex];
                        request = (HttpWebRequest)WebRequest.Create("https://speech-api.example/api/ASR/Post?quality=hq&apikey=YOUR_API_KEY&lang=" + SelSecondaryLanguage);
                        request.Method = "POST";
                        request.SendChunked = true;
                        dataStream = request.GetRequestStream();
                        waveSource.StartRecording();
                        m_iTimer2 = 50;
                        m_objTimer2 = new System.Timers.Timer();
                        m_objTimer2.Interval = 1000;
                        m_objTimer2.Start();
                        m_objTimer2.Elapsed += new System.Timers.ElapsedEventHandler(m_objTimer_Elapsed2);

                    }
                    else
                    {
                        gridtimer1.Visibility = Visibility.Hidden;
                        Stop1.Visibility = Visibility.Visible;
                        System.Windows.MessageBox.Show("No Audio device connected");
                        return;
                    }

                }
            }
            catch (Exception)
            {
                recording = false;
                playstart = false;
            }
        }
        /// <summary>
        /// Secondary countdown. When m_iTimer2 reaches 0 it stops capture, disposes the local
        /// writer, hides Stop1 and starts SecondaryRecognize, as Secondary_ButtonStop_Click does.
        /// </summary>
        private void m_objTimer_Elapsed2(object sender, ElapsedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                {

                    m_iTimer2 = m_iTimer2 - 1;
                    tbTimer1.Text = m_iTimer2.ToString();
                    if (m_iTimer2 == 0)
                    {
                        m_objTimer2.Stop();

                        waveSource.StopRecording();
                        waveSource.Dispose();
                        waveSource = null;
                        waveFile.Dispose();
                        waveFile = null;
                        tbTimer1.Text = "";
                        Stop1.Visibility = Visibility.Hidden;
                        on_RecognitionCompletedSecondary += new OnRecognizeCompleted(TranslationWindow_on_RecognitionCompletedSecondary);
                        Thread thr = new Thread(SecondaryRecognize);
                        thr.Start();
                    }
                }));
        }
        /// <summary>
        /// NAudio calls this with each captured buffer. Every buffer is written to the local WAV
        /// file and flushed at once, so the file on disk keeps up with the capture. The same bytes
        /// are also added to the staging writer over memoryStream for the upload below.
        /// </summary>
        private void waveSource_DataAvailable(object sender, WaveInEventArgs e)
        {
            if (waveFile != null)
            {
                waveFile.Write(e.Buffer, 0, e.BytesRecorded);
                waveFile.Flush();
            }
            writer.Write(e.Buffer, 0, e.BytesRecorded);
            // At 6400 bytes, about a fifth of a second at 32,000 bytes per second, the whole
            // staging buffer is copied into the request stream, and a fresh buffer and writer take
            // its place. If the write throws, the buffer is kept and sent with the next flush.
            if (memoryStream.Length >= 6400)
            {
                Stream ms = null;
                try
                {
                    int count = Convert.ToInt32(memoryStream.Length);
                    byte[] data = new byte[memoryStream.Length];
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    memoryStream.Read(data, 0, count);
                    dataStream.Write(data, 0, data.Length);
                    memoryStream.Close();
                    memoryStream.Dispose();
                    memoryStream = new MemoryStream();
                    writer = new WaveFileWriter(new NAudio.Utils.IgnoreDisposeStream(memoryStream), waveSource.WaveFormat);

                }
                catch (Exception)
                {
                }
                finally
                {
                    if (ms != null)
                    {
                        ms.Dispose();
                        ms.Close();
                    }
                }

            }

        }
        /// <summary>
        /// Live translation while typing in the primary box with AutoTranslate on. Clearing
        /// secondarytextfocus first means the programmatic update of the secondary box does not
        /// translate back, and it stays cleared until that box gains focus again. The TTS code
        /// table supplies the language codes here.
        /// </summary>
        private async void Txb_PrimaryEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (primarytextfocus && autosettings.AutoTranslate)
            {
                secondarytextfocus = false;
                SelPrimaryLanguage = LanguageCode.TTSCode[iIndex];
                SelSecondaryLanguage = LanguageCode.TTSCode[jIndex];
                Txb_SecondaryEntry.Text = await abc.Translate(Txb_PrimaryEntry.Text, SelPrimaryLanguage, SelSecondaryLanguage, true);
            }
        }
        /// <summary>
        /// Right click toggles the bottom bar, and MouseLeftButton_Click hides it.
        /// </summary>
        void MouseRightButton_Click(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.RightButton == System.Windows.Input.Mouse.RightButton)
            {
                if (!bBottombar)
                {
                    bBottombar = true;
                    BottomBar.Visibility = Visibility.Visible;
                }
                else
                {
                    bBottombar = false;
                    BottomBar.Visibility = Visibility.Hidden;
                }
            }
        }
        void MouseLeftButton_Click(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.Mouse.LeftButton)
            {
                bBottombar = false;
                BottomBar.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Secondary counterpart of Txb_PrimaryEntry_TextChanged. It translates from the secondary
        /// code to the primary one into the primary box.
        /// </summary>
        private async void Txb_SecondaryEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (secondarytextfocus && autosettings.AutoTranslate)
            {
                primarytextfocus = false;
                SelPrimaryLanguage = LanguageCode.TTSCode[iIndex];
                SelSecondaryLanguage = LanguageCode.TTSCode[jIndex];
                Txb_PrimaryEntry.Text = await abc.Translate(Txb_SecondaryEntry.Text, SelSecondaryLanguage, SelPrimaryLanguage, true);
            }
        }
        /// <summary>
        /// Marks the secondary box as focused and turns on bchangelang. From then on, focusing
        /// either box switches an open SpeechOne session to that box's language, using the selected
        /// Language's Name.
        /// </summary>
        private void Txb_SecondaryEntry_GotFocus(object sender, RoutedEventArgs e)
        {
            secondarytextfocus = true;
            bchangelang = true;
            Language lang = Secondary.SelectedItem as Language;
            string langCode = lang.Name;
            if (bchangelang)
                if (GlobalSettings.speechOneClient != null)
                    if (GlobalSettings.speechOneClient.isOpen())
                    {
                        GlobalSettings.speechOneClient.remoteMicrophone.changeLanguage(langCode);
                    }
        }
        /// <summary>
        /// Switches the remote microphone to the primary language only if the secondary box has
        /// been focused since the last dial, because dialling clears bchangelang.
        /// </summary>
        private void Txb_PrimaryEntry_GotFocus(object sender, RoutedEventArgs e)
        {
            primarytextfocus = true;
            Language lang = Primary.SelectedItem as Language;
            string langCode = lang.Name;
            if (bchangelang)
                if (GlobalSettings.speechOneClient != null)
                    if (GlobalSettings.speechOneClient.isOpen())
                    {
                        GlobalSettings.speechOneClient.remoteMicrophone.changeLanguage(langCode);
                    }
        }
        /// <summary>
        /// The text is read before TranslatePrimary starts. Since TranslatePrimary is async void,
        /// the boxes are cleared while it is still running, which does not affect the captured
        /// string.
        /// </summary>
        private void Primary_Translate_Click(object sender, RoutedEventArgs e)
        {
            string data = Txb_PrimaryEntry.Text;
            TranslatePrimary(data);
            Txb_PrimaryEntry.Text = "";
            Txb_SecondaryEntry.Text = "";
        }
        private void Secondary_Translate_Click(object sender, RoutedEventArgs e)
        {
            string data = Txb_SecondaryEntry.Text;
            TranslateSecondary(data);
            Txb_PrimaryEntry.Text = "";
            Txb_SecondaryEntry.Text = "";
        }
        /// <summary>
        /// Changes images only for switches that are on. For switches that are off, the images set
        /// in XAML remain.
        /// </summary>
        private void SetAutoIcons()
        {
            if (autosettings.AutoPlay == true)
            {
                AutoPlayImage.Source = new BitmapImage(new Uri("pack://application:,,,/ST.Core;component/views/AutoPlay.ico"));
            }
            if (autosettings.AutoTranslate == true)
            {
                AutoTranslateImage.Source = new BitmapImage(new Uri("pack://application:,,,/ST.Core;component/views/Translate.jpg"));
            }
        }
        /// <summary>
        /// Toggles AutoPlay and its icon. The new value is saved by SaveToAzure on close.
        /// </summary>
        private void Auto_Play_Click(object sender, RoutedEventArgs e)
        {
            if (autosettings.AutoPlay == true)
            {
                autosettings.AutoPlay = false;
                AutoPlayImage.Source = new BitmapImage(new Uri("pack://application:,,,/ST.Core;component/views/Play.jpg"));
            }
            else
            {
                autosettings.AutoPlay = true;
                AutoPlayImage.Source = new BitmapImage(new Uri("pack://application:,,,/ST.Core;component/views/AutoPlay.ico"));
            }
        }
        private void Auto_Translate_Click(object sender, RoutedEventArgs e)
        {
            if (autosettings.AutoTranslate == true)
            {
                autosettings.AutoTranslate = false;
                AutoTranslateImage.Source = new BitmapImage(new Uri("pack://application:,,,/ST.Core;component/views/AutoTranslate.ico"));
            }
            else
            {
                autosettings.AutoTranslate = true;
                AutoTranslateImage.Source = new BitmapImage(new Uri("pack://application:,,,/ST.Core;component/views/Translate.jpg"));
            }
        }
        /// <summary>
        /// Asks Lib.Storage to load the translation auto settings, then fills autosettings from the
        /// per-user file UserId_TranslationAutoSettings.json in the current directory. With no file
        /// or an empty one, both switches are set to false on the existing object, so autosettings
        /// must already exist. Invalid JSON throws inside the try and leaves autosettings as it
        /// was.
        /// </summary>
        private void LoadAutoSettings()
        {
            try
            {
                Lib.Storage.LoadTranslationAutoSettings();
                string strResponse = string.Empty;
                string path = Directory.GetCurrentDirectory();
                string objfile = path + "\\" + GlobalSettings.UserId + "_TranslationAutoSettings.json";
                var jsonSerialiser = new JavaScriptSerializer();
                if (System.IO.File.Exists(objfile))
                {
                    strResponse = System.IO.File.ReadAllText(objfile);
                }
                if (!string.IsNullOrEmpty(strResponse))
                {
                    autosettings = jsonSerialiser.Deserialize<AutoSettings>(strResponse);
                }
                else
                {
                    autosettings.AutoPlay = false;
                    autosettings.AutoTranslate = false;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Looks up the e-mail for a user id with a blocking GET and returns the email field of the
        /// first element of the JSON array reply. Any failure, including a reply of another shape,
        /// returns null.
        /// </summary>
        private string GetEmailId(string user)
        {
            try
            {
                string url = "http://directory-service.example/REST/RequestHandler/GetEmailID?key=YOUR_DIRECTORY_KEY&ujid=" + user;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                var jsonSerialiser = new JavaScriptSerializer();

                WebResponse response = request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());
                var json = reader.ReadToEnd();

                dynamic mailId = jsonSerialiser.Deserialize<Object>(json);
                // JavaScriptSerializer turns a JSON array into an object array and each JSON
                // object into a string-keyed dictionary, which this dynamic indexing depends on.
                return mailId[0]["email"];
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Runs on its own thread after the window closes. It saves the history through
        /// Lib.Storage, writes autosettings to the per-user JSON file that LoadAutoSettings reads,
        /// and uploads that file. It then deletes every file in TranslationAudio, which removes the
        /// recordings. A failure at any step skips the steps after it.
        /// </summary>
        private void SaveToAzure()
        {
            try
            {
                string path = Directory.GetCurrentDirectory();
                Lib.Storage.SaveTranslationHistory(TranslationHistory.Current.Conversations);
                var jsonSerialiser = new JavaScriptSerializer();
                string languagePrimary = jsonSerialiser.Serialize(autosettings);
                string Filelocation = string.Empty;
                if (!string.IsNullOrEmpty(languagePrimary))
                {
                    Filelocation = path + "\\" + GlobalSettings.UserId + "_TranslationAutoSettings.json";
                    File.WriteAllText(Filelocation, languagePrimary);

                }
                Lib.Storage.SaveTranslationAutoSettings(GlobalSettings.UserId, GlobalSettings.UserId + "_TranslationAutoSettings.json", Filelocation);
                path = path + "\\" + "TranslationAudio";
                string[] files = System.IO.Directory.GetFiles(path);
                foreach (string file in files)
                {
                    System.IO.File.Delete(file);
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Opens the dial pad for the remote microphone, filled in with the last number used;
        /// without IsmicEnabled it opens the store page instead. bmic blocks local recording until
        /// the call is ended or the dial pad is cancelled.
        /// </summary>
        private void Remote_Mic_Click(object sender, RoutedEventArgs e)
        {
            if (!XmppSession.Session.IsmicEnabled)
            {
                System.Diagnostics.Process.Start("https://store.example/app/manageCart/addProduct?productId=49&subscriptionPlanId=57");
            }
            else
            {
                if (!string.IsNullOrEmpty(PhoneNumber))
                {
                    PhNumber.Text = PhoneNumber;
                }
                else
                {
                    PhNumber.Text = string.Empty;
                }
                bmic = true;
                Dialpad.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Ends the call through Rcall and gives the microphone back to local recording by clearing
        /// bmic.
        /// </summary>
        private void ButtonEndCall_Click(object sender, RoutedEventArgs e)
        {
            if (Rcall != null)
            {
                Rcall.EndCall();
            }
            bmic = false;
            gridtimerRemoteMic.Visibility = Visibility.Hidden;
        }
        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            bmic = false;
            Dialpad.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Checks the number and the remote-microphone language, hides the dial pad, and connects
        /// and dials on a worker thread, since ProcessRemoteMic blocks for over ten seconds. Both
        /// values are copied into locals first, so later changes to the fields do not affect the
        /// call being set up.
        /// </summary>
        private void Button_Call_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PhoneNumber = PhNumber.Text;
                string langCode = this.langCode;
                text = string.Empty;
                if (string.IsNullOrEmpty(PhoneNumber))
                {
                    System.Windows.MessageBox.Show("Enter valid phone number");
                    return;
                }
                if (string.IsNullOrEmpty(langCode))
                {
                    System.Windows.MessageBox.Show("Invalid Language Code");
                    return;
                }

                Dialpad.Visibility = Visibility.Hidden;
                string number = PhoneNumber;
                Thread thr = new Thread(delegate ()
                {
                    ProcessRemoteMic(number, langCode);
                });
                thr.Start();
            }
            catch (Exception)
            {
            }
        }
        private void cbRLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void ButtonPhoneEndCall_Click(object sender, RoutedEventArgs e)
        {
            EndPhoneCall();
            bmic = false;
            gridtimerRemoteMic.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Hangs up the remote microphone if there is one, then disconnects the shared SpeechOne
        /// client. Errors are swallowed.
        /// </summary>
        public void EndPhoneCall()
        {
            try
            {
                if (GlobalSettings.speechOneClient != null)
                {
                    if (GlobalSettings.speechOneClient.remoteMicrophone != null)
                    {
                        GlobalSettings.speechOneClient.remoteMicrophone.endCall();
                    }
                    GlobalSettings.speechOneClient.disconnect();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Removes the last character, so "123" becomes "12". An empty field is left as it is.
        /// </summary>
        private void Button_BackSpace_Click(object sender, RoutedEventArgs e)
        {
            string phone = PhNumber.Text;
            var length = phone.Length;
            if (length > 0)
            {
                length = length - 1;
                phone = phone.Remove(length);
                PhNumber.Text = phone;
            }
        }

        /// <summary>
        /// Copies the whole conversation as text. Each translation becomes a block: a line break,
        /// the source language title and content, the target language title and content, and a
        /// final line break. An empty conversation copies an empty string.
        /// </summary>
        private void On_Copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sourcedata = "";
                if (TransConversation != null)
                {
                    for (int i = 0; i < TransConversation.Translations.Count; i++)
                    {
                        string SourceData = Environment.NewLine + TransConversation.Translations[i].SourceLanguage.Title +
                                 ": " + TransConversation.Translations[i].SourceContent + Environment.NewLine
                                 + TransConversation.Translations[i].TargetLanguage.Title + ": " + TransConversation.Translations[i].TargetContent +
                                 Environment.NewLine;
                                sourcedata = sourcedata + SourceData;
                    }
                }
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetDataObject(sourcedata);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Call button of the dial pad. While a connect is in progress (rmic), it only hides the
        /// dial pad. Otherwise it clears bchangelang so focusing the boxes no longer changes the
        /// call language, focuses the primary box, makes kIndex the primary language and connects
        /// on a worker thread. The lambda reads the PhoneNumber field when the thread runs, whereas
        /// Button_Call_Click copies it first.
        /// </summary>
        private void Button_PhoneCall_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!rmic)
                {
                    bchangelang = false;
                    PhoneNumber = PhNumber.Text;
                    string language = langCode;
                    if (string.IsNullOrEmpty(PhoneNumber))
                    {
                        System.Windows.MessageBox.Show("Enter valid phone number");
                        return;
                    }
                    if (string.IsNullOrEmpty(language))
                    {
                        System.Windows.MessageBox.Show("Invalid Language Code");
                        return;
                    }
                    Dialpad.Visibility = Visibility.Hidden;
                    Txb_PrimaryEntry.Focus();
                    Primary.SelectedIndex = kIndex;
                    Thread thr = new Thread(delegate ()
                    {
                        ProcessRemoteMic(PhoneNumber, language);
                    });
                    thr.Start();

                }
                else
                {
                    Dialpad.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets up a fresh SpeechOne session and dials, blocking its worker thread. rmic is set for
        /// the whole attempt and cleared by remotecall or on failure. The e-mail comes from
        /// GetEmailId and the password from GlobalSettings. An existing session is disconnected
        /// first, and the new client gets this window's handlers before connect is called.
        /// </summary>
        private void ProcessRemoteMic(string MobNumber, string langcode)
        {

            try
            {
                rmic = true;
                string ph = MobNumber;
                string langCode = langcode;
                string email = GetEmailId(MELRERO.Common.Lib.GlobalSettings.UserId);
                string password;
                password = MELRERO.Common.Lib.GlobalSettings.Password;
                m_email = email;
                m_password = password;
                if (MELRERO.Common.Lib.GlobalSettings.RemoteMicConnected)
                {
                    MELRERO.Common.Lib.GlobalSettings.speechOneClient.disconnect();
                }
                MELRERO.Common.Lib.GlobalSettings.speechOneClient = new GarreRex.SpeechOne(email, password);
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.onConnect += new GarreRex.SpeechOne.ConnectHandler(speechOneClient_onConnect);
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.onDisconnect += new GarreRex.SpeechOne.DisconnectHandler(speechOneClient_onDisconnect);
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.onLogMessage += new GarreRex.SpeechOne.LogHandler(speechOneClient_onLogMessage);
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.onTranscription += new GarreRex.SpeechOne.TranscriptionHandler(speechOneClient_onTranscription);
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.onError += new GarreRex.SpeechOne.ErrorHandler(speechOneClient_onError);
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.onCallEvent += new GarreRex.SpeechOne.CallEventHandler(speechOneClient_onCallEvent);
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.onCallControl += new GarreRex.SpeechOne.CallControlHandler(speechOneClient_onCallControl);
                // RemoteMicConnected is set before connect is called, so the next attempt
                // disconnects this client even if connecting did not succeed.
                MELRERO.Common.Lib.GlobalSettings.RemoteMicConnected = true;
                MELRERO.Common.Lib.GlobalSettings.speechOneClient.connect(email, password);
                // Gives the connection ten seconds before remotecall checks isOpen. If the session
                // is not open by then, nothing is dialled.
                System.Threading.Thread.Sleep(10000);
                remotecall(ph, langCode);
            }

            catch (Exception)
            {
                rmic = false;
            }
        }

        /// <summary>
        /// Handles recognised speech from the remote microphone on the UI thread. The text passes
        /// through DecodeUtf8, and the trailing '\0' it leaves is trimmed. An utterance that is
        /// just "Tab", ignoring case and line breaks, sends a Tab key press. Any other non-empty
        /// text is translated as secondary speech when the secondary box has focus and as primary
        /// speech otherwise. The translation task is not awaited.
        /// </summary>
        private void speechOneClient_onTranscription(GarreRex.SpeechOne client, GarreRex.transcriptionEventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.TranscriptionHandler(speechOneClient_onTranscription), client, e);
                return;
            }
            text = e.getTranscription();
            string converted = text;
            char[] decoded = DecodeUtf8(converted);
            converted = new string(decoded);
            // DecodeUtf8 returns an array as long as its input. When multi-byte sequences shorten
            // the text, the unused tail stays '\0', which this trim removes; a 3-char input that
            // decodes to 2 chars ends with one '\0'.
            string str = converted.Trim('\0');
            string str3 = str;
            if(str3.Contains("\n"))
            {
                // Line breaks are removed only for the Tab check; the text that is translated
                // keeps them.
                str3 = str3.Replace("\n", "");
            }
            // Tab is sent as a key press to the active window instead of being translated.
            if (str3.Equals("Tab", StringComparison.OrdinalIgnoreCase))
            {
                System.Windows.Forms.SendKeys.SendWait("{TAB}");
            }
            else
            {
                if (!string.IsNullOrEmpty(str))
                {
                    Language PrimaryLanguage = Primary.SelectedItem as Language;
                    Language SecondaryLanguage = Secondary.SelectedItem as Language;
                    if (Txb_PrimaryEntry.IsFocused == true)
                    {
                        TranslateRemoteSpeechPrimary(str, PrimaryLanguage, SecondaryLanguage);
                    }
                    else if (Txb_SecondaryEntry.IsFocused == true)
                    {
                        TranslateRemoteSpeechSecondary(str, PrimaryLanguage, SecondaryLanguage);
                    }
                    else
                    {
                        TranslateRemoteSpeechPrimary(str, PrimaryLanguage, SecondaryLanguage);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds text whose chars each hold one UTF-8 byte value. A char below 0x80 is copied as
        /// it is. A lead byte from 0xC0 to 0xDF takes one continuation byte, and one from 0xE0 to
        /// 0xEF takes two; continuation bytes must lie between 0x80 and 0xBF. A bad sequence or any
        /// other lead byte becomes a space, and the output position moves once per decoded
        /// character.
        /// </summary>
        private char[] DecodeUtf8(string msg)
        {
            // since it is utf-8, the max number of characters required to
            // represent is the number of bytes in the string
            char[] decoded = new char[msg.Length];

            int dest_pos = 0;
            for (int src_pos = 0; src_pos < msg.Length; ++src_pos, ++dest_pos)
            {
                // Each char's numeric value is treated as one byte of the UTF-8 data.
                int temp = msg.ElementAt(src_pos);

                // ASCII char, no conversion required
                if (temp <= 0x7F)
                {
                    decoded[dest_pos] = msg.ElementAt(src_pos);
                }

                // 2 byte character
                else if (0xC0 <= temp && temp <= 0xDF)
                {
                    // skip to the next char because we stop at the last byte
                    long second_byte = msg.ElementAtOrDefault(++src_pos);

                    // Example: 0xC3 followed by 0xA9 gives ((0xC3 & 0x1F) << 6) + (0xA9 & 0x3F) =
                    // 0xC0 + 0x29 = 0xE9.
                    if ((0x80 <= second_byte && second_byte <= 0xBF))
                    {
                        long raw =
                            ((temp & 0x1F) << 6)
                            + (second_byte & 0x3F);
                        char c = (char)raw;
                        decoded[dest_pos] = c;
                    }
                    else
                    {
                        //bad byte
                        decoded[dest_pos] = ' ';
                    }
                }

                // 3 byte character
                else if (0xE0 <= temp && temp <= 0xEF)
                {
                    // skip to the next char because we stop at the last byte
                    long second_byte = msg.ElementAtOrDefault(++src_pos);
                    // Past the end, ElementAtOrDefault gives '\0', value 0, which fails the range
                    // check below, so a truncated sequence becomes a space rather than an
                    // exception.
                    long third_byte = msg.ElementAtOrDefault(++src_pos);

                    if ((0x80 <= second_byte && second_byte <= 0xBF)
                        && (0x80 <= third_byte && third_byte <= 0xBF))
                    {
                        // Example: 0xE2 0x82 0xAC gives (0x2 << 12) + (0x02 << 6) + 0x2C = 0x2000
                        // + 0x80 + 0x2C = 0x20AC.
                        long raw =
                            ((temp & 0x0F) << 12)
                            + ((second_byte & 0x3F) << 6)
                            + (third_byte & 0x3F);
                        char c = (char)raw;
                        decoded[dest_pos] = c;
                    }
                    else
                    {
                        //bad bytes
                        decoded[dest_pos] = ' ';
                    }
                }

                // 4 byte character
                else if (0xE0 <= temp && temp <= 0xEF)
                {
                    // skip to the next char because we stop at the last byte
                    long second_byte = msg.ElementAt(++src_pos);
                    long third_byte = msg.ElementAt(++src_pos);
                    long forth_byte = msg.ElementAt(++src_pos);

                    if (
                        (0x80 <= second_byte && second_byte <= 0xBF)
                        && (0x80 <= third_byte && third_byte <= 0xBF)
                        && (0x80 <= forth_byte && forth_byte <= 0xBF))
                    {
                        long raw =
                            ((temp & 0x07) << 18)
                            + ((second_byte & 0x3F) << 12)
                            + ((second_byte & 0x3F) << 6)
                            + (forth_byte & 0x3F);
                        char c = (char)raw;
                        decoded[dest_pos] = c;
                    }
                    else
                    {
                        //bad bytes
                        decoded[dest_pos] = ' ';
                    }
                }

                else
                {
                    // invalid utf8 byte sequence
                    decoded[dest_pos] = ' ';
                }
            }
            return decoded;
        }
        private void speechOneClient_onError(GarreRex.SpeechOne client, GarreRex.errorEventArgs e)
        {
        }
        private void speechOneClient_onLogMessage(GarreRex.SpeechOne client, string message)
        {
        }
        /// <summary>
        /// Shows the disconnect in lblCallLog after moving to the UI thread.
        /// </summary>
        private void speechOneClient_onDisconnect(GarreRex.SpeechOne client, EventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.DisconnectHandler(speechOneClient_onDisconnect), client, e);
                return;
            }
            lblCallLog.Content = string.Empty;
            lblCallLog.Content = "Call Status:SpeechOne DisConnected";
        }
        private void speechOneClient_onConnect(GarreRex.SpeechOne client, EventArgs e)
        {
        }
        /// <summary>
        /// Shows the call control text reported by the client in lblCallLog.
        /// speechOneClient_onCallEvent below does the same for call events.
        /// </summary>
        private void speechOneClient_onCallControl(GarreRex.SpeechOne client, GarreRex.callControlEventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.CallControlHandler(speechOneClient_onCallControl), client, e);
                return;
            }
            lblCallLog.Content = string.Empty;

            lblCallLog.Content = "Call Status:" + e.getControl();

            
        }
        private void speechOneClient_onCallEvent(GarreRex.SpeechOne client, GarreRex.callEventEventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.CallEventHandler(speechOneClient_onCallEvent), client, e);
                return;
            }
            lblCallLog.Content = string.Empty;

            lblCallLog.Content = "Call Status:" + e.getEvent();

            
        }
        /// <summary>
        /// Same steps as TranslatePrimary, except that the Language objects are passed in, read on
        /// the UI thread by the transcription handler, and the method returns a Task.
        /// </summary>
        private async Task TranslateRemoteSpeechPrimary(string content, Language PrimaryLanguage, Language SecondaryLanguage)
        {
            try
            {
                Conversation = new TranslationConversation();
                ObservableCollection<MELRERO.Common.Models.Translation> list = await Conversation.TranslatePrimarySource(content, PrimaryLanguage,SecondaryLanguage,iIndex,jIndex);
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetDataObject(list[0].TargetContent);
                TransConversation.Translations.Add(list[0]);
                ConversationHolder.DataContext = TransConversation;
                ConversationHolder.ScrollToBottom();
                if (autosettings.AutoPlay)
                {
                    string language = LanguageCode.TTSCode[jIndex];
                    PlayAudio(list[0].TargetContent, language);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Same steps as TranslateSecondary, with the Language objects passed in by the
        /// transcription handler.
        /// </summary>
        private async Task TranslateRemoteSpeechSecondary(string content, Language PrimaryLanguage, Language SecondaryLanguage)
        {
            try
            {
                Conversation = new TranslationConversation();
                ObservableCollection<MELRERO.Common.Models.Translation> list = await Conversation.TranslateSecondarySource(content, PrimaryLanguage, SecondaryLanguage,iIndex,jIndex);
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetDataObject(list[0].TargetContent);
                TransConversation.Translations.Add(list[0]);
                ConversationHolder.DataContext = TransConversation;
                ConversationHolder.ScrollToBottom();
                if (autosettings.AutoPlay)
                {
                    string language = LanguageCode.TTSCode[iIndex];
                    PlayAudio(list[0].TargetContent, language);
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Redials the last number on a worker thread unless a connect is already in progress, in
        /// which case it only hides the dial pad.
        /// </summary>
        private void on_click_redial(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!rmic)
                {
                    Thread thr = new Thread(OnClickRedial);
                    thr.Start();
                   
                }
                else
                {
                    Dialpad.Visibility = Visibility.Hidden;
                }

            }
            catch (Exception)
            {
            }

        }
    
        /// <summary>
        /// Redial on a worker thread. langCode is read first. The synchronous Dispatcher.Invoke
        /// then restores the number, hides the dial pad, focuses the primary box, makes kIndex the
        /// primary language and clears bchangelang. After a one-second pause, ProcessRemoteMic
        /// connects and dials PhoneNumber.
        /// </summary>
        private void OnClickRedial()
        {
            try
            {
                string language = langCode;
                System.Windows.Application.Current.Dispatcher.Invoke(
                  DispatcherPriority.Normal, new Action(
                      delegate()
                      {
                          PhNumber.Text = PhoneNumber;
                          Dialpad.Visibility = Visibility.Hidden;
                          Txb_PrimaryEntry.Focus();
                          Primary.SelectedIndex = kIndex;
                          bchangelang = false;
                      }));

                System.Threading.Thread.Sleep(1000);
                ProcessRemoteMic(PhoneNumber, language);
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Dials through the shared client when its session is open. It runs on ProcessRemoteMic's
        /// worker thread, so the status label is updated through the application Dispatcher. rmic
        /// is cleared one second after dial returns, or at once when the session is not open or an
        /// exception occurs.
        /// </summary>
        private void remotecall(string ph, string langcode)
        {
            try
            {
                if (MELRERO.Common.Lib.GlobalSettings.speechOneClient.isOpen())
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                    {
                        {
                            lblCallLog.Content = string.Empty;
                            lblCallLog.Content = "Call Status:SpeechOne Connected";
                           
                        }
                    }));
                    if (String.IsNullOrEmpty(ph) || String.IsNullOrEmpty(langcode))
                    {
                        System.Windows.MessageBox.Show("Enter Language and Number before dialing number.");
                    }
                    else
                    {

                        string phNumber = ph;
                        string langCode = langcode;
                        MELRERO.Common.Lib.GlobalSettings.speechOneClient.remoteMicrophone.dial(phNumber, langCode);
                        System.Threading.Thread.Sleep(1000);
                        rmic = false;
                    }
                }
                else
                {
                    rmic = false;
                }
            }
            catch (Exception)
            {
                rmic = false;
            }
        }
        /// <summary>
        /// The remote-microphone language is the selected Language's Name. A null selection throws
        /// inside the try and keeps the previous langCode.
        /// </summary>
        private void cbChangeLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                lang = cbChangeLanguage.SelectedItem as Language;

                langCode = lang.Name;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Choosing a dial language also makes it the primary language. kIndex and langCode are
        /// stored, and Primary moves to the same index, which updates iIndex through
        /// cbPrimaryLanguage_SelectionChanged.
        /// </summary>
        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                kIndex = cbDLanguage.SelectedIndex;
                lang = cbDLanguage.SelectedItem as Language;

                langCode = lang.Name;
                Primary.SelectedIndex = kIndex;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Switches an open remote-microphone session to langCode. Without a language it only shows
        /// a message.
        /// </summary>
        private void ButtonChangeLang_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                string langCode = this.langCode;
                if (string.IsNullOrEmpty(langCode))
                {
                    System.Windows.MessageBox.Show("Select a language");
                    return;
                }
                if (GlobalSettings.speechOneClient != null && GlobalSettings.speechOneClient.isOpen())
                {
                    GlobalSettings.speechOneClient.remoteMicrophone.changeLanguage(langCode);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Saves the selected primary and secondary Language as LanguagePairs JSON in a file named
        /// UserId_LanguagePair, with no extension, in the current directory, and uploads it through
        /// Lib.Storage. The old file is deleted first. If serialization yields nothing, neither the
        /// write nor the upload happens.
        /// </summary>
        private void SaveTranslationPairs()
        {
            try
            {

                LanguagePairs language = new LanguagePairs();
                language.SourceLanguage = Primary.SelectedItem as Language;
                language.TargetLanguage = Secondary.SelectedItem as Language;
                var jsonSerialiser = new JavaScriptSerializer();
                string languagePrimary = jsonSerialiser.Serialize(language);
                string path = Directory.GetCurrentDirectory();
                string FileLocation = path + "\\" + GlobalSettings.UserId + "_LanguagePair";
                if (System.IO.File.Exists(FileLocation))
                {
                    System.IO.File.Delete(FileLocation);
                }
                if (!string.IsNullOrEmpty(languagePrimary))
                {
                    System.IO.File.WriteAllText(FileLocation, languagePrimary);
                   Lib.Storage.UploadTranslationPairs(GlobalSettings.UserId, GlobalSettings.UserId + "_LanguagePair", FileLocation);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
