/*
 * Drives a dictation window that records microphone audio at 16 kHz, 16-bit mono into per-take WAV
 * files under an Audio folder. While recording, it streams batches of the same audio in a chunked
 * HTTP POST to a speech-recognition service, then pastes the returned text into whichever
 * application has focus and appends it to the dictation's content. It can also transcribe a chosen
 * WAV file, run a phone-based remote microphone through a SpeechOne client whose transcriptions
 * arrive as events, and play back either the concatenated takes or synthesized speech of the text.
 * Shared flags such as recording, playstart, newdict, bAudio and remotemic link the handlers, and
 * background threads reach the UI through the Dispatcher. On Back or close the dictation goes to
 * the head of the in-memory history, its takes are combined and uploaded to Azure blob storage
 * with a table row linking user and dictation id to the blob, and the Audio folder is emptied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MELRERO.Core.Lib;
using NAudio.Wave;
using System.IO;
using MELRERO.Core.Common;
using MELRERO.Common.Models;
using Microsoft.CSharp;
using MELRERO.Core.ViewModel.Dictation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;
using MELRERO.Common.Lib;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.CSharp.RuntimeBinder;
using System.Net;
using System.Diagnostics;
using VoiceRecorder.Audio;
using MELRERO.Core.Services;
using WpfApplication;
using System.Web.Script.Serialization;
using System.IO.Compression;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;

namespace MELRERO.Core.Views.Dictation
{
    public partial class NewDictation : Window
    {
        /// <summary>
        /// Signatures used to re-invoke completion handlers on the UI thread through
        /// Dispatcher.Invoke; each carries the recognized text or a status word.
        /// </summary>
        private delegate void OnRecognizeCompleted(string status);
        private delegate void OnSaveAudioCompleted(string status);
        private delegate void OnFileStreamCompleted(string status);
        private delegate void CountingTimer(object sender, Exception ex);
        private MELRERO.Core.ViewModel.Dictation.DictationViewModel viewModel;
        /// <summary>
        /// The dictation being built or edited; every recognized phrase is appended to its Content,
        /// and Back or close inserts it at the head of DictationHistory.
        /// </summary>
        public MELRERO.Common.Models.Dictation objDictation;
        /// <summary>
        /// Static, so it is shared by all instances; Button_Call_Click resets it to empty before
        /// dialing.
        /// </summary>
        public static string text;
        private event OnRecognizeCompleted on_RecognitionCompleted;
        private event OnSaveAudioCompleted on_SaveAudioCompleted;
        /// <summary>
        /// Raised by UploadingFile with the first response line, or with null on failure.
        /// On_Browse_Button_Click adds a subscription on every click, so the handler relies on
        /// bEvent to act once per upload.
        /// </summary>
        private event OnFileStreamCompleted on_FileStreamCompleted;
        public List<MELRERO.Common.Models.Language> Languages { get; set; }
        public MELRERO.Common.Models.Language SelectedLang;

        private event CountingTimer oncountingTimer;


        public WaveFileWriter waveFile;
        public WaveIn waveSource = null;
        String waveFileName;
        public string SelLanguage = null;
        /// <summary>
        /// iIndex is the selected language position used to index LanguageCode.ASRCode and TTSCode.
        /// jIndex counts Back and close attempts, so only the first one saves. Lindex seeds
        /// cbDLanguage from cbLanguage.
        /// </summary>
        public int iIndex = 0, jIndex = 0, Lindex = 0;
        /// <summary>
        /// bEvent marks an upload awaiting its result for NewDictation_on_FileStreamCompleted;
        /// bfileaudio makes PlayAudio speak the content after a file transcription.
        /// </summary>
        bool bEvent = false,bfileaudio=false,trialcheck=false;
        public MELRERO.Common.Models.Language lang;
        /// <summary>
        /// recording and stopping gate the start and stop shortcuts. remotemic stops local takes
        /// once the dialpad has opened. CloseButton and BackButton decide what happens after a
        /// save. bAudio records that audio was streamed, so SaveAzure has work. rmic blocks a
        /// second dial while one is pending, bDownload blocks overlapping downloads, and bhighlight
        /// makes PlayAudio speak highlightedText.
        /// </summary>
        bool recording = false, stopping = false, playstop = false,remotemic=false,Connected=false,CloseButton = false,BackButton=false,
            bAudio=false,bmic=false,rmic=false,bDownload=false,bhighlight=false;
        /// <summary>
        /// Win32 message codes sent to the focused control in GetTextFromFocusedControl: text
        /// length, text, and edit selection range.
        /// </summary>
        private const uint WM_GETTEXT = 0x000D;
        private const uint WM_GETTEXTLENGTH = 0x000E;
        private const uint EM_GETSEL = 0x00B0;
        /// <summary>
        /// While playstart is true, ButtonPlay_Click's plain playback branch does not run; taking a
        /// recording sets it and Recognize clears it. newdict is true for a fresh dictation and
        /// false when editing a saved one, which changes the playback, upload and download paths.
        /// </summary>
        bool playstart = true,newdict=true;
        public string ttscode = string.Empty;
        /// <summary>
        /// Selection copied from the foreground application by the Ctrl+F12 or Ctrl+F5 global
        /// shortcuts. While it is non-empty, the next play speaks it instead of the dictation, and
        /// ButtonPlay_Click empties it afterwards.
        /// </summary>
        private string highlightedText = string.Empty;

        /// <summary>
        /// Win32 imports used by GetTextFromFocusedControl to find the focused control inside
        /// another thread's window and read its text and selection.
        /// </summary>
        [DllImport("user32.dll")]
        extern static bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        [DllImport("user32.dll")]
        private static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, StringBuilder lParam);

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint Msg, out int wParam, out int lParam);


        public WaveIn playwaveSource;
        public AudioFileReader audio;
        public IWavePlayer Iplayer;
        /// <summary>
        /// Counts PlaybackStopped events since the last play; ButtonPlay_Click resets it to 0 so
        /// the first stop event tears the player down.
        /// </summary>
        public int iCount = 0;
        public string Audiofilename = null;

        /// <summary>
        /// Global keyboard hook, so the Ctrl+F-key shortcuts reach MyKeyUp while another
        /// application has focus; Back and close stop it.
        /// </summary>
        private UserActivityHook hook;
        /// <summary>
        /// Id stamped onto objDictation: one past the history count for a new dictation, or the
        /// existing id when editing.
        /// </summary>
        private int dictationId;
        private RemoteCall RCall;
        private bool bBottombar;
        private AutoSettings autosettings;
        private GarreRex.SpeechOne speechOneClient;
        private string langCode;
        public string PhoneNumber;
        public Stream AudioStream;
        private WaveFileWriter writer;
        /// <summary>
        /// Buffer that the wave writer fills between network sends; after each batch is copied to
        /// dataStream, a fresh stream replaces it.
        /// </summary>
        private Stream memoryStream;
        /// <summary>
        /// Request body of the chunked recognition POST during a take; GetASRResponse closes it and
        /// then reuses the field for the response stream.
        /// </summary>
        private Stream dataStream;
        private GZipStream zipStream;
        private HttpWebRequest request;
        private CommonFunctionality objCommonFunctionality;
        private WaveBuffer wavebuffer;
        /// <summary>
        /// One-second countdown started with each take; when m_icounter reaches zero the take is
        /// stopped and recognized.
        /// </summary>
        private System.Timers.Timer m_objTimer;
        private int m_icounter;

        /// <summary>
        /// Builds the window for a fresh dictation: newdict keeps its default true, the global hook
        /// is installed, and saved auto-play settings are loaded. Any exception is swallowed, so if
        /// an early step throws, the later steps are skipped silently.
        /// </summary>
        public NewDictation()
        {
            try
            {
                InitializeComponent();
                CommonFunctionality.GetDeskTopAppStatus();
                CommonFunctionality.GetRemoteMicStatus();
                // Remote microphone status changes are shown in lblCallStatus through
                // objCommonFunctionality_on_GetStatusRemoteMic.
                CommonFunctionality.on_GetStatusRemoteMic += new CommonFunctionality.OnGetStatusRemoteMic(objCommonFunctionality_on_GetStatusRemoteMic);

                // A negative stored default falls back to the first language.
                if (Settings.DefaultLang >= 0)
                {
                    cbLanguage.SelectedIndex = Settings.DefaultLang;
                }
                else
                {
                    cbLanguage.SelectedIndex = 0;
                }
                on_RecognitionCompleted += new OnRecognizeCompleted(NewDictation_on_OnRecognizeCompleted);
                AudioStream = new MemoryStream();
                viewModel = DataContext as DictationViewModel;
                RCall = new RemoteCall();
                speechOneClient = new GarreRex.SpeechOne();
                Stop.Content = "Stop";
                this.Languages = Lib.Languages.List;
                this.SelLanguage = Languages[0].Name;
                // The dictation takes the language currently selected in cbLanguage, so
                // SelectedIndex has to be set before this cast.
                lang = (MELRERO.Common.Models.Language)cbLanguage.SelectedItem;
                objDictation = new MELRERO.Common.Models.Dictation(lang);

                this.MouseLeftButtonDown += MouseLeftButton_Click;
                this.MouseRightButtonDown += MouseRightButton_Click;

                autosettings = new AutoSettings();

                // The hook must be started here and stopped on Back or close; MyKeyUp then
                // receives key releases from every application.
                hook = new UserActivityHook();
                hook.Start();
                hook.KeyUp += MyKeyUp;


                PlayStop.Content = "Stop";
                // The new id is one past the number of saved dictations: with 3 in history this
                // dictation gets id 4, which SaveAzure also uses for blob and table keys.
                dictationId = MELRERO.Common.Models.DictationHistory.Current.Dictations.Count;
                dictationId++;
                int i = cbLanguage.SelectedIndex;
                langCode = LanguageCode.ASRCode[i];
                // autosettings is created above before this call, because LoadAutoSettings writes
                // defaults into that instance when no settings file is found.
                LoadAutoSettings();
                SetAutoIcons();
                on_SaveAudioCompleted += NewDictation_on_SaveAudioCompleted;

                // Keeps the remote-microphone language box on the same position as the main box.
                Lindex = cbLanguage.SelectedIndex;
                cbDLanguage.SelectedIndex = Lindex;
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Completion step after OnClickBackButton or OnClickCloseButton; when called from the save
        /// thread it re-invokes itself on the UI thread. On "Success" it hides the saving
        /// indicators and closes the window, first opening DictationHub when Back started the save.
        /// Any other status hides the indicators, reopens DictationHub and closes. CloseButton and
        /// BackButton are reset before closing so a repeated call does nothing further.
        /// </summary>
        private void NewDictation_on_SaveAudioCompleted(string status)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new OnSaveAudioCompleted(NewDictation_on_SaveAudioCompleted), new object[] { status });
                    return;
                }
                if (status == "Success")
                {
                    SaveAudio.Visibility = Visibility.Hidden;
                    SaveAudio1.Visibility = Visibility.Hidden;

                    if (bAudio)
                    {
                        bAudio = false;
                    }
                    if (CloseButton)
                    {
                        CloseButton = false;
                        this.Close();
                    }
                    if (BackButton)
                    {
                        DictationHub window = new DictationHub();
                        window.Show();
                        BackButton = false;
                        this.Close();
                    }
                }
                else
                {
                    SaveAudio.Visibility = Visibility.Hidden;
                    SaveAudio1.Visibility = Visibility.Hidden;

                    if (bAudio)
                    {
                        bAudio = false;
                    }
                    DictationHub window = new DictationHub();
                    window.Show();
                    this.Close();
                }
            }
            catch (Exception)
            {
                CloseButton = false;
                BackButton = false;
                SaveAudio.Visibility = Visibility.Hidden;
                SaveAudio1.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Writes the remote microphone status into the call label, hopping to the UI thread first
        /// when raised from elsewhere.
        /// </summary>
        private void objCommonFunctionality_on_GetStatusRemoteMic(string status)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new CommonFunctionality.OnGetStatusRemoteMic(objCommonFunctionality_on_GetStatusRemoteMic), new object[] { status });
                    return;
                }
                lblCallStatus.Content = status;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Receives the recognition result from GetASRResponse's background thread and re-invokes
        /// itself through the Dispatcher, because the clipboard and controls belong to the UI
        /// thread.
        /// </summary>
        private void NewDictation_on_OnRecognizeCompleted(string data)
        {
            try
            {

                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new OnRecognizeCompleted(NewDictation_on_OnRecognizeCompleted), new object[] { data });
                    return;
                }

                // The text reaches the focused application by putting it on the clipboard and
                // simulating Ctrl+V, which replaces whatever the clipboard held.
                Clipboard.Clear();
                Clipboard.SetDataObject(data);
                System.Windows.Forms.SendKeys.SendWait("^v");
                // Phrases are joined with a single space: Content "hello" plus data "world" gives
                // "hello world"; an empty Content gives " world".
                objDictation.Content = objDictation.Content + " " + data;
                textBox.Text = objDictation.Content;
                gridtimer1.Visibility = Visibility.Hidden;
            }
            catch (Exception)
            {
                // On GetASRResponse's failure path data is null and Clipboard.SetDataObject throws
                // ArgumentNullException, so this branch only hides the waiting indicator.
                gridtimer1.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Handles key releases from the global hook. Ctrl+F10 starts a take unless one is running,
        /// Ctrl+F11 stops one when stopping is set, and Ctrl+F12 or Ctrl+F5 copy the foreground
        /// application's selection and speak it.
        /// </summary>
        private void MyKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                string keys = e.KeyCode.ToString();
                if (keys == "F10" && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (!recording)
                    {
                        btnRecord.Focus();
                        Button_Click_1(null, null);
                    }
                }
                else if (keys == "F11" && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (stopping)
                    {
                        Stop.Focus();
                        ButtonStop_Click(null, null);
                    }
                }
                else if (keys == "F12" && Keyboard.Modifiers == ModifierKeys.Control)
                {

                    // Clearing first means an empty selection leaves the clipboard empty, so
                    // highlightedText becomes empty rather than holding older clipboard text.
                    Clipboard.Clear();
                    System.Windows.Forms.SendKeys.SendWait("^(c)");
                    Exception threadEx = null;
                    // Clipboard access needs an STA thread, so the read runs on a dedicated STA
                    // thread and Join waits for it before playback starts. An exception there is
                    // caught and kept in threadEx instead of escaping the thread.
                    Thread staThread = new Thread(delegate()
                    {
                        try
                        {
                            highlightedText = Clipboard.GetText(TextDataFormat.UnicodeText);
                        }
                        catch (Exception ex)
                        {
                            threadEx = ex;
                        }
                    });
                    staThread.SetApartmentState(ApartmentState.STA);
                    staThread.Start();
                    staThread.Join();
                    // Clearing again removes the copied selection from the clipboard before
                    // ButtonPlay_Click speaks it.
                    Clipboard.Clear();
                    this.ButtonPlay_Click(null, null);
                }
                else if (keys == "F5" && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // Same flow as Ctrl+F12, except that the text is read through GetDataObject
                    // and is empty when no text format is present.
                    Clipboard.Clear();
                    System.Windows.Forms.SendKeys.SendWait("^(c)");
                    Exception threadEx = null;
                    Thread staThread = new Thread(delegate()
                    {
                        try
                        {
                            if (Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
                            {
                                highlightedText = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                            }
                            else
                            {
                                highlightedText = string.Empty;
                            }
                        }
                        catch (Exception ex)
                        {
                            threadEx = ex;
                        }
                    });
                    staThread.SetApartmentState(ApartmentState.STA);
                    staThread.Start();
                    staThread.Join();
                    Clipboard.Clear();
                    this.ButtonPlay_Click(null, null);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Opens a saved dictation for editing: newdict becomes false, the Audio folder is emptied,
        /// and the stored recording is downloaded in the background. Unlike the other constructor,
        /// it also binds the window-local Ctrl+R, Ctrl+S and Ctrl+P shortcuts.
        /// </summary>
        public NewDictation(MELRERO.Common.Models.Dictation Dictation)
        {
            try
            {
                InitializeComponent();
                CommonFunctionality.GetRemoteMicStatus();
                CommonFunctionality.GetDeskTopAppStatus();
                CommonFunctionality.on_GetStatusRemoteMic += new CommonFunctionality.OnGetStatusRemoteMic(objCommonFunctionality_on_GetStatusRemoteMic);
                // Removes takes left in the Audio folder so they are not combined into this
                // dictation's audio.
                ClearDirectory();


                if (Settings.DefaultLang >= 0)
                {
                    cbLanguage.SelectedIndex = Settings.DefaultLang;
                }
                else
                {
                    cbLanguage.SelectedIndex = 0;
                }

                AudioStream = new MemoryStream();
                RCall = new RemoteCall();
                speechOneClient = new GarreRex.SpeechOne();
                Stop.Content = "Stop";
                newdict = false;
                this.Languages = Lib.Languages.List;
                var ii = cbLanguage.SelectedIndex;
                langCode = LanguageCode.ASRCode[ii];
                this.SelLanguage = Languages[0].Name;
                objDictation = new MELRERO.Common.Models.Dictation(Dictation.Language);
                objDictation = Dictation;
                // Plain playback is allowed at once; LoadAudioHistory sets playstart to false
                // again after its download.
                playstart = false;

                on_RecognitionCompleted += new OnRecognizeCompleted(NewDictation_on_OnRecognizeCompleted);
                this.MouseLeftButtonDown += MouseLeftButton_Click;
                this.MouseRightButtonDown += MouseRightButton_Click;
                autosettings = new AutoSettings();
                this.KeyUp += NewDictation_KeyUp;
                PlayStop.Content = "Stop";
                textBox.Text = objDictation.Content;
                // The dictation is taken out of history here because Back and close reinsert it at
                // the head; without this removal it would appear twice.
                if (MELRERO.Common.Models.DictationHistory.Current.Dictations.Contains(Dictation))
                {
                    MELRERO.Common.Models.DictationHistory.Current.Dictations.Remove(Dictation);
                }
                string dictid = objDictation.DictationId.ToString();
                dictationId = objDictation.DictationId;
                // The download runs on its own thread, so the Audio folder may still be empty if
                // Play is pressed straight away; PlayAudio then speaks the text instead.
                Thread bgThread = new Thread(() => LoadAudioHistory(dictid));
                bgThread.Start();
                hook = new UserActivityHook();
                hook.Start();
                hook.KeyUp += MyKeyUp;
                LoadAutoSettings();
                SetAutoIcons();
                Lindex = cbLanguage.SelectedIndex;
                cbDLanguage.SelectedIndex = Lindex;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Shows the auto-play icon when the loaded settings enable auto-play; otherwise the image
        /// is left as it is.
        /// </summary>
        private void SetAutoIcons()
        {
            try
            {
                if (autosettings.AutoPlay)
                {
                    AutoPlayImage.Source = new BitmapImage(new Uri("pack://application:,,,/ST.Core;component/views/AutoPlay.ico"));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Each right click flips bBottombar, showing the bottom bar on one click and hiding it on
        /// the next.
        /// </summary>
        private void MouseRightButton_Click(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.RightButton == Mouse.RightButton)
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
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// A left click hides the bottom bar and clears bBottombar, so the next right click shows
        /// it again.
        /// </summary>
        private void MouseLeftButton_Click(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == Mouse.LeftButton)
                {
                    bBottombar = false;
                    BottomBar.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Starts a recording take. Without the app entitlement it opens the purchase page instead.
        /// It does nothing while a take is running or once the remote microphone dialpad has set
        /// remotemic, and it reports when no capture device exists.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!XmppSession.Session.IsAppEnabled)
                {
                    System.Diagnostics.Process.Start("https://store.example/app/manageCart/addProduct?productId=35&subscriptionPlanId=72");
                }
                else
                {
                    if (!recording && !remotemic)
                    {
                        int count = NAudio.Wave.WaveIn.DeviceCount;
                        if (count > 0)
                        {
                            // recording blocks a second start, stopping enables the stop paths,
                            // and playstart holds off plain playback until Recognize clears it.
                            recording = true;
                            stopping = true;
                            playstart = true;
                            // The recognition language comes from iIndex, which the language boxes
                            // keep in step with the selection.
                            string l = LanguageCode.ASRCode[iIndex];
                            SelLanguage = l;
                            gridtimer.Visibility = Visibility.Visible;
                            waveSource = new NAudio.Wave.WaveIn();
                            // 16 kHz, 16-bit mono is 32000 bytes per second; the playback and
                            // combine paths assume the same format.
                            waveSource.WaveFormat = new NAudio.Wave.WaveFormat(16000, 16, 1);
                            // memoryStream is reused when it already exists. The writer wraps it
                            // in IgnoreDisposeStream, so disposing a writer does not close the
                            // buffer.
                            if (memoryStream == null)
                            {
                                memoryStream = new MemoryStream();
                            }
                            writer = new NAudio.Wave.WaveFileWriter(new NAudio.Utils.IgnoreDisposeStream(memoryStream), waveSource.WaveFormat);

                            waveSource.DataAvailable += new EventHandler<NAudio.Wave.WaveInEventArgs>(waveSource_DataAvailable);
                            string curDir = Directory.GetCurrentDirectory();
                            // The take number is one past the stored counter: with user id "u1"
                            // and counter 4, the file is u15.wav in the Audio folder, and the
                            // counter becomes 5.
                            int dictCount = Settings.dictfilenumber;

                            dictCount++;

                            string f = string.Concat(GlobalSettings.UserId, dictCount, ".wav");
                            curDir += @"\Audio\";
                            var folder = Path.Combine(new string[] { curDir + f });
                            // A leftover file with the same name is deleted first, so the new take
                            // replaces it.
                            if (File.Exists(folder))
                            {
                                File.Delete(folder);
                            }
                            waveFileName = folder;
                            Settings.dictfilenumber = dictCount;
                            // Every buffer is also written to this per-take file, which playback
                            // and SaveAzure later combine.
                            waveFile = new NAudio.Wave.WaveFileWriter(folder, waveSource.WaveFormat);
                            // The chunked POST is opened before StartRecording so that
                            // waveSource_DataAvailable has a request stream to write its first
                            // batch into; the language code goes in as a query value.
                            request = (HttpWebRequest)WebRequest.Create("https://asr-service.example/api/ASR/Post?quality=hq&apikey=<api-key>&lang=" + SelLanguage);
                            request.Method = "POST";
                            request.SendChunked = true;
                            dataStream = request.GetRequestStream();
                            // With 1000 ms ticks, a take stops itself after 50 ticks, about 50
                            // seconds.
                            m_icounter = 50;
                            waveSource.StartRecording();
                            m_objTimer = new System.Timers.Timer();
                            m_objTimer.Interval = 1000;
                            m_objTimer.Start();
                            m_objTimer.Elapsed += m_objTimer_Elapsed;
                        }
                        else
                        {
                            gridtimer.Visibility = Visibility.Hidden;
                            MessageBox.Show("No Audio device connected");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the body runs through the
        /// application Dispatcher before touching controls. Each tick decrements m_icounter and
        /// shows it; at zero the handler performs the same teardown as ButtonStop_Click, resets the
        /// display to 50 and calls Recognize.
        /// </summary>
        private void m_objTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                int count = 0;
                string ss = null;
                if (count == 0)
                {
                    ss = tbTimer.Text;
                    m_icounter--;
                    tbTimer.Text = m_icounter.ToString();
                }
                if (m_icounter == 0)
                {
                    m_objTimer.Stop();
                    stopping = false;
                    waveSource.StopRecording();
                    waveSource.Dispose();
                    waveSource = null;
                    waveFile.Dispose();
                    waveFile = null;
                    gridtimer.Visibility = Visibility.Hidden;
                    gridtimer1.Visibility = Visibility.Visible;
                    tbTimer.Text = "50";
                    Recognize();
                    Stop.Content = "Stop";
                }
            }));
        }
        /// <summary>
        /// Runs on the background thread that Recognize starts. Closing the request stream ends the
        /// chunked upload, after which GetResponse blocks until the service answers, and only the
        /// first line of the body is used. Any failure, including an empty body, passes null to
        /// NewDictation_on_OnRecognizeCompleted.
        /// </summary>
        private void GetASRResponse()
        {
            try
            {
                dataStream.Close();
                WebResponse response = request.GetResponse();
                dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                string str = reader.ReadLine();
                // The first and last characters are dropped: a 7-character line yields the 5
                // characters between them, and a 2-character line yields an empty string. A
                // 1-character line gives a length of -1, so Substring throws and the null path
                // runs.
                int Trimlen = str.Length;
                Trimlen = Trimlen - 2;
                str = str.Substring(1, Trimlen);
                reader.Close();
                dataStream.Close();
                NewDictation_on_OnRecognizeCompleted(str);
            }
            catch (Exception)
            {
                NewDictation_on_OnRecognizeCompleted(null);
            }
        }

        /// <summary>
        /// Called by NAudio for each captured buffer, which goes to the per-take file and to the
        /// in-memory writer. Once memoryStream holds at least 6400 bytes, about 0.2 s at 32000
        /// bytes per second, its whole contents are written to the recognition request stream. A
        /// new buffer and writer then replace the old ones.
        /// </summary>
        private void waveSource_DataAvailable(object sender, WaveInEventArgs e)
        {
            float[] samples = new float[e.BytesRecorded];
            System.Buffer.BlockCopy(e.Buffer, 0, samples, 0, e.BytesRecorded);
            if (waveFile != null)
            {
                waveFile.Write(e.Buffer, 0, e.BytesRecorded);
                // Flushing after each buffer makes NAudio update the file header, so the take file
                // stays readable up to the last buffer.
                waveFile.Flush();
            }
            writer.Write(e.Buffer, 0, e.BytesRecorded);
            IPitchDetector PD = new AutoCorrelator(16000);
            double f = PD.DetectPitch(samples, e.BytesRecorded);
            // The length counts everything the writer has put in the stream, header bytes
            // included, so each batch sent starts with that writer's header.
            if (memoryStream.Length >= 6400)
            {
                Stream audioStream = null;
                try
                {
                    // bAudio tells SaveAzure and OnClickBackButton that audio exists to be saved.
                    bAudio = true;
                    int length = Convert.ToInt32(memoryStream.Length);
                    byte[] bytes = new byte[memoryStream.Length];
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    memoryStream.Read(bytes, 0, length);

                    dataStream.Write(bytes, 0, bytes.Length);
                    memoryStream.Close();
                    memoryStream.Dispose();
                    memoryStream = new MemoryStream();
                    writer = new NAudio.Wave.WaveFileWriter(new NAudio.Utils.IgnoreDisposeStream(memoryStream), waveSource.WaveFormat);
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (audioStream != null)
                    {
                        audioStream.Dispose();
                        audioStream.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Releases the capture device and the take file if they are still held; each field is
        /// nulled, so a second call does nothing.
        /// </summary>
        private void waveSource_RecordingStopped(object sender, NAudio.Wave.StoppedEventArgs e)
        {
            if (waveSource != null)
            {
                waveSource.Dispose();
                waveSource = null;
            }

            if (waveFile != null)
            {
                waveFile.Dispose();
                waveFile = null;
            }
        }
        /// <summary>
        /// Stops a take by hand: ends capture, closes the take file, halts the countdown and hands
        /// off to Recognize. The Ctrl+F11 and Ctrl+S shortcuts call it with null arguments while
        /// stopping is set.
        /// </summary>
        private void ButtonStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Stop.Content == "Stop")
                {
                    stopping = false;
                    // With no take running, waveSource is null; the exception is swallowed before
                    // any state changes.
                    waveSource.StopRecording();
                    waveSource.Dispose();
                    waveSource = null;
                    waveFile.Dispose();
                    waveFile = null;
                    m_objTimer.Stop();
                    tbTimer.Text = "50";
                    gridtimer.Visibility = Visibility.Hidden;
                    // gridtimer1 is the waiting indicator that
                    // NewDictation_on_OnRecognizeCompleted hides once text arrives.
                    gridtimer1.Visibility = Visibility.Visible;
                    Recognize();
                    Stop.Content = "Stop";
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Finishes a take: stamps the dictation id, releases any capture objects still open, and
        /// fetches the result on a separate thread so the network wait does not block the UI.
        /// recording and playstart are cleared so a new take or playback can begin, and with
        /// auto-play on, the take is replayed at once.
        /// </summary>
        public void Recognize()
        {
            try
            {
                objDictation.DictationId = dictationId;
                textBox.Text = objDictation.Content;
                // The timer and Stop paths null these before calling, so these checks serve any
                // other caller.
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
                // GetASRResponse reads the shared request and dataStream fields, so it has to
                // start after the last batch has been written and capture has stopped.
                Thread thread = new Thread(GetASRResponse);
                thread.Start();

                recording = false;
                playstart = false;
                if (autosettings.AutoPlay)
                {
                    // The Task from PlayAudio is not awaited, so Recognize returns while playback
                    // continues.
                    PlayAudio();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Recognizer callback in the RecognizeEngine delegate shape: it moves to the UI thread,
        /// pastes the text into the focused application and appends it to Content, but does not
        /// refresh textBox.
        /// </summary>
        private void engine_On_RecognizeCompleted(object sender, string data, string path)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new RecognizeEngine.OnRecognizeCompleted(engine_On_RecognizeCompleted), new object[] { sender, data, path });
                    return;
                }
                Clipboard.Clear();
                Clipboard.SetDataObject(data);
                System.Windows.Forms.SendKeys.SendWait("^v");
                objDictation.Content = objDictation.Content + " " + data;

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Keeps iIndex, lang, langCode and the second language box in step with the main box;
        /// langCode is what the remote microphone dial and language change use.
        /// </summary>
        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                iIndex = cbLanguage.SelectedIndex;
                lang = (MELRERO.Common.Models.Language)cbLanguage.SelectedItem;
                cbDLanguage.SelectedIndex = iIndex;
                int i = cbLanguage.SelectedIndex;
                langCode = LanguageCode.ASRCode[i];
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// iIndex and langCode are read from cbLanguage, while lang is taken from cbDLanguage.
        /// </summary>
        private void cbRLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                iIndex = cbLanguage.SelectedIndex;
                lang = (MELRERO.Common.Models.Language)cbDLanguage.SelectedItem;
                int i = cbLanguage.SelectedIndex;
                langCode = LanguageCode.ASRCode[i];
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Window-local shortcuts, bound only by the editing constructor: Ctrl+R records unless a
        /// take is running, Ctrl+S stops while stopping is set, and Ctrl+P plays.
        /// </summary>
        private void NewDictation_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.R && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (!recording)
                    {
                        btnRecord.Focus();
                        Button_Click_1(null, null);
                    }
                }
                else if (e.Key == Key.S && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (stopping)
                    {
                        Stop.Focus();
                        ButtonStop_Click(null, null);
                    }
                }
                else if (e.Key == Key.P && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this.ButtonPlay_Click(null, null);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Opens the dialpad, prefilled with the last number used when there is one. Setting
        /// remotemic keeps Button_Click_1 from starting local takes and makes PlayAudio speak the
        /// whole content. Without the microphone entitlement the purchase page opens instead.
        /// </summary>
        private void RemoteMic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (XmppSession.Session.IsmicEnabled)
                {
                    if (!string.IsNullOrEmpty(PhoneNumber))
                    {
                        Dialpad.Visibility = Visibility.Visible;
                        PhNumber.Text = PhoneNumber;
                    }
                    else
                    {
                        PhNumber.Text = string.Empty;
                        Dialpad.Visibility = Visibility.Visible;
                    }
                    remotemic = true;
                    playstart = true;
                }
                else
                {
                    System.Diagnostics.Process.Start("https://store.example/app/manageCart/addProduct?productId=49&subscriptionPlanId=57");
                }
            }
            catch (Exception)
            {
            }
        }
        public void SetStatus(string status)
        {
            lblCallStatus.Content = status;
        }
        /// <summary>
        /// Leaves the window. With content, the dictation is stamped and put at the head of
        /// history, live capture is stopped, and saving runs on an STA thread; because BackButton
        /// is set, the completion step opens DictationHub and closes. Without content it goes
        /// straight back to DictationHub. Both paths disconnect the shared SpeechOne client.
        /// </summary>
        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // jIndex is raised here too, so when the close event follows it sees 2 and does
                // not save a second time.
                jIndex++;
                hook.Stop();
                if (!string.IsNullOrEmpty(objDictation.Content))
                {
                    objDictation.Changed = DateTime.Now;
                    if (!string.IsNullOrEmpty(objDictation.Content))
                    {
                        objDictation.Created = DateTime.Now;
                        if (MELRERO.Common.Models.DictationHistory.Current.Dictations == null)
                        {
                            // A null history collection is replaced with an empty one so the
                            // Insert cannot fail on it.
                            MELRERO.Common.Models.DictationHistory.Current.Dictations = new MELRERO.Common.Models.DictationHistoryCollection();
                        }
                        MELRERO.Common.Models.DictationHistory.Current.Dictations.Insert(0, objDictation);
                    }
                    if (waveSource != null)
                    {
                        string path = Path.GetTempPath();
                        string fullPath = Path.Combine(path + "speech.wav");
                        waveSource.StopRecording();
                        waveSource.Dispose();
                        waveFile.Dispose();
                        File.Delete(fullPath);
                    }
                    // The save runs on an STA thread so that network and file work stay off the UI
                    // thread; the UI is reached through the Dispatcher inside it.
                    Thread myThread = new Thread(OnClickBackButton);
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();
                    BackButton = true;
                    // The current language becomes the default for the next dictation window.
                    Settings.DefaultLang = iIndex;
                    GlobalSettings.speechOneClient.disconnect();
                }
                else
                {
                    hook.Stop();
                    DictationHub window = new DictationHub();
                    window.Show();
                    this.Close();
                    GlobalSettings.speechOneClient.disconnect();
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Saves the dictation with the saving indicator shown, then reports "Success" or "Fail" to
        /// NewDictation_on_SaveAudioCompleted. The indicator goes through the application
        /// Dispatcher because this may run off the UI thread.
        /// </summary>
        private void OnClickCloseButton()
        {
            try
            {
                if (objDictation != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                    {
                        SaveAudio.Visibility = Visibility.Visible;
                    }));

                    SaveToAzure();
                    SaveAutoSettings();
                    NewDictation_on_SaveAudioCompleted("Success");
                }
            }
            catch (Exception)
            {
                NewDictation_on_SaveAudioCompleted("Fail");
            }
        }
        /// <summary>
        /// Save routine for Back, on its STA thread, and for the close event, on the UI thread. The
        /// saving indicator appears only when audio was streamed. SaveToAzure and SaveAutoSettings
        /// run in that order, and "Success" is then reported, which closes the window. SaveToAzure
        /// and SaveAzure show their own errors instead of throwing, so the completion call is
        /// reached even after a failed upload.
        /// </summary>
        private void OnClickBackButton()
        {
            try
            {
                if (objDictation != null)
                {
                    if (bAudio)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                        {
                            SaveAudio.Visibility = Visibility.Visible;
                        }));
                    }
                    SaveToAzure();
                    SaveAutoSettings();
                    NewDictation_on_SaveAudioCompleted("Success");
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Lets the user pick a WAV file and transcribes it on a background thread, using the
        /// language name from cbLanguage. The upload starts even when the dialog is cancelled; the
        /// empty file name then fails inside UploadingFile, which reports null and hides the
        /// indicator.
        /// </summary>
        private void On_Browse_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string filename = string.Empty;
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = "*.wav"; // Required file extension 
                dlg.Filter = "Wave Files (*.wav)|*.wav";// Optional file extensions
                Nullable<bool> result = dlg.ShowDialog();
                // A subscription is added on every click; NewDictation_on_FileStreamCompleted
                // clears bEvent on its first call, so the extra subscriptions do nothing.
                on_FileStreamCompleted += NewDictation_on_FileStreamCompleted;
                if (result == true)
                {
                    filename = dlg.FileName;
                }

                MELRERO.Common.Models.Language languageCode = (MELRERO.Common.Models.Language)cbLanguage.SelectedItem;
                string langcode = languageCode.Name;
                {
                    Thread bgThread = new Thread(() => UploadingFile(filename, langcode));
                    bgThread.Start();
                    StreamAudio.Visibility = Visibility.Visible;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Downloading is offered only for saved dictations (newdict false). bDownload keeps a
        /// second dialog from opening while one is active, and onClickDownload's finally clears it.
        /// </summary>
        private void On_Download_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!newdict && !bDownload)
                {
                    bDownload = true;
                    onClickDownload();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Looks up the table row for this user and dictation id to learn the blob name, then
        /// downloads that blob into the chosen file. When no row exists it shows a message and
        /// returns; the finally block still clears bDownload.
        /// </summary>
        private void onClickDownload()
        {
            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.Filter = "Wave file (*.wav)|*.wav";
                Nullable<bool> result = dlg.ShowDialog();

                if (result == true)
                {
                    String filename = dlg.FileName;
                    var Ids = objDictation.DictationId.ToString();
                    CloudStorageAccount storageAccount = CloudStorageAccount.Parse("DefaultEndpointsProtocol=https;AccountName=dictationstore;AccountKey=<storage-account-key>");
                    CloudTableClient tableClient = storageAccount.CreateCloudTableClient();
                    CloudTable table = tableClient.GetTableReference("dictation");
                    TableOperation retrieveOperation = TableOperation.Retrieve<DictationAzureHistory>(GlobalSettings.UserId, Ids);
                    TableResult retrievedResult = table.Execute(retrieveOperation);

                    if (retrievedResult.Result == null)
                    {
                        MessageBox.Show("Audio Not Exists");
                        return;
                    }

                    string blobName = ((DictationAzureHistory)retrievedResult.Result).filename;

                    CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                    CloudBlockBlob blob = blobClient.GetContainerReference("dictation").GetBlockBlobReference(blobName);
                    string Filename = dlg.FileName;
                    // File.Create truncates any existing file at the chosen path before the blob
                    // is copied in.
                    using (var fileStream = File.Create(Filename))
                    {
                        blob.DownloadToStream(fileStream);
                    }
                    bDownload = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                bDownload = false;
            }
        }
        /// <summary>
        /// UI-thread completion of UploadingFile that acts once per upload, because bEvent is
        /// cleared on the first call. Non-empty text is pasted into the focused application,
        /// appended to Content and mirrored in textBox. bfileaudio then makes the next playback
        /// speak the text.
        /// </summary>
        private void NewDictation_on_FileStreamCompleted(string status)
        {
            try
            {
                if (!this.CheckAccess())
                {
                    this.Dispatcher.Invoke(new OnFileStreamCompleted(NewDictation_on_FileStreamCompleted), new object[] { status });
                    return;
                }
                if (bEvent)
                {
                    bEvent = false;
                    StreamAudio.Visibility = Visibility.Hidden;
                    if (!string.IsNullOrEmpty(status))
                    {
                        Clipboard.Clear();
                        Clipboard.SetDataObject(status);
                        System.Windows.Forms.SendKeys.SendWait("^v");
                        objDictation.Content = objDictation.Content + " " + status;
                        textBox.Text = objDictation.Content;
                        playstart = false;
                        bfileaudio = true;
                    }
                }
            }
            catch (Exception)
            {
                StreamAudio.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Sends a whole WAV file for recognition in one gzip-compressed, chunked POST and raises
        /// on_FileStreamCompleted with the first response line, or with null on any failure. bEvent
        /// is set first so the completion handler accepts the result.
        /// </summary>
        private void UploadingFile(string filename, string langcode)
        {
            try
            {
                {
                    bEvent = true;
                    string responseFileContent = string.Empty;
                    string url = "https://asr-service.example/api/ASR/Post?apikey=<api-key>&lang=" + langcode + "&store=false";

                    HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    myHttpWebRequest.Method = "POST";
                    myHttpWebRequest.SendChunked = true;

                    using (FileStream dariawavefile = File.OpenRead(filename))
                    {
                        byte[] dariadata = new byte[dariawavefile.Length];
                        dariawavefile.Read(dariadata, 0, Convert.ToInt32(dariawavefile.Length));
                        // The file is written in 8320-byte pieces plus a remainder: a 20000-byte
                        // file gives 2 full pieces (16640 bytes) followed by 3360 bytes.
                        int icount = Convert.ToInt32(dariawavefile.Length) / 8320;

                        int iremaining = Convert.ToInt32(dariawavefile.Length) % 8320;
                        int iindex = 0;
                        using (Stream requestStream = myHttpWebRequest.GetRequestStream())
                        {
                            // With leaveOpen true, disposing the GZipStream writes the compressed
                            // trailer without closing requestStream, which the outer using closes
                            // before GetResponse.
                            using (GZipStream zipStream = new GZipStream(requestStream, CompressionMode.Compress, true))
                            {
                                for (int i = 0; i < icount; i++)
                                {
                                    zipStream.Write(dariadata, iindex, 8320);
                                    iindex = iindex + 8320;
                                }
                                zipStream.Write(dariadata, iindex, iremaining);
                            }
                            dariawavefile.Close();
                        }
                    }

                    WebResponse myWebresponse = myHttpWebRequest.GetResponse();
                    Stream myWebresponsestream = myWebresponse.GetResponseStream();
                    StreamReader streamreader = new StreamReader(myWebresponsestream);
                    responseFileContent = streamreader.ReadLine();
                    streamreader.Close();
                    myWebresponsestream.Close();
                    // Raised from this background thread; the handler marshals itself onto the UI
                    // thread.
                    on_FileStreamCompleted(responseFileContent);
                }
            }
            catch (Exception)
            {
                on_FileStreamCompleted(null);
            }
        }
        /// <summary>
        /// Chooses what to play. A non-empty highlight is spoken and then cleared. Otherwise plain
        /// playback starts only when playstart is false, and with the remote microphone active it
        /// plays anyway. recording is set during playback so the record shortcuts do not start a
        /// take, and iCount is reset so PlaybackStopped tears down the player on the first stop.
        /// </summary>
        private async void ButtonPlay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(highlightedText))
                {
                    bhighlight = true;
                    playstart = true;
                    recording = true;
                    iCount = 0;
                    await PlayAudio();
                    highlightedText = string.Empty;
                }
                else if (!playstart)
                {
                    SelLanguage = LanguageCode.TTSCode[iIndex];
                    playstart = true;
                    recording = true;
                    iCount = 0;
                    await PlayAudio();
                }
                else if (remotemic)
                {
                    await PlayAudio();
                }
            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// Asks Player.DictPlayFile to synthesize content in the given language. On false, the
        /// flags are reset and any AudioWav.wav in the working directory is removed. On true, that
        /// file is opened and played, and PlaybackStopped deletes it afterwards.
        /// </summary>
        private async Task PlayTTSAudio(string content, string langcode)
        {
            try
            {
                MELRERO.Core.Lib.Player speechPlayer = new Player();
                bool IsAudioPlayed = await speechPlayer.DictPlayFile(content, langcode);
                if (!IsAudioPlayed)
                {
                    recording = false;
                    playstart = false;
                    bhighlight = false;
                    string curDir = Directory.GetCurrentDirectory();
                    string loadpathForPpt = Path.Combine(new string[] { curDir + @"//AudioWav.wav" });
                    if (File.Exists(loadpathForPpt))
                    {
                        File.Delete(loadpathForPpt);
                    }
                }
                else
                {

                    string curDir = Directory.GetCurrentDirectory();
                    string loadpathForPpt = Path.Combine(new string[] { curDir + @"//AudioWav.wav" });

                    audio = new AudioFileReader(loadpathForPpt);
                    Iplayer = new WaveOut(NAudio.Wave.WaveCallbackInfo.FunctionCallback());
                    Iplayer.Init(audio);
                    Iplayer.Play();
                    // PlaybackStopped is attached after Play; it resets recording, playstart and
                    // bhighlight when playback ends.
                    Iplayer.PlaybackStopped += PlaybackStopped;
                }
            }
            catch (Exception)
            {
                recording = false;
                playstart = false;
                bhighlight = false;
            }
        }
        /// <summary>
        /// Reads the selected text of the control that has keyboard focus in the foreground window.
        /// GetFocus reports focus only within the calling thread's input state, so input is first
        /// attached to the foreground window's thread. The text comes from WM_GETTEXT and the
        /// bounds from EM_GETSEL: with "Hello world" and a selection from 6 to 11, the result is
        /// "world". On an exception, the exception message is returned in place of text.
        /// </summary>
        private string GetTextFromFocusedControl()
        {
            try
            {
                IntPtr winHandle = GetForegroundWindow();
                uint currentThreadId = 0;
                // The return value is the foreground window's thread id; the out value stored in
                // currentThreadId is its process id.
                uint remoteThreadId = GetWindowThreadProcessId(winHandle, out currentThreadId);
                uint appThread = GetCurrentThreadId();
                AttachThreadInput(remoteThreadId, appThread, true);
                IntPtr focusedHandle = GetFocus();
                AttachThreadInput(remoteThreadId, appThread, true);
                System.Text.StringBuilder message = new System.Text.StringBuilder();
                int length = SendMessage(focusedHandle, WM_GETTEXTLENGTH, 0, message);
                System.Text.StringBuilder windowText = new System.Text.StringBuilder(length);
                // Passing length + 1 leaves room for the terminating null that WM_GETTEXT writes.
                SendMessage(focusedHandle, WM_GETTEXT, length + 1, windowText);
                int start, end;
                SendMessage(focusedHandle, EM_GETSEL, out start, out end);
                string str = "";
                if (windowText.ToString() != "")
                {
                    str = windowText.ToString().Substring(start, (end - start));
                }
                return str;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Plays according to state. For a new dictation, the remote-microphone path speaks all of
        /// Content with ttscode, and a highlight or a file transcription is spoken in the
        /// cbLanguage TTS language; otherwise the recorded takes are concatenated and played. For
        /// an edited dictation, a highlight is spoken; otherwise the takes are concatenated, or the
        /// text is spoken when the Audio folder is empty.
        /// </summary>
        public async Task PlayAudio()
        {
            try
            {
                if (newdict)
                {
                    if (remotemic)
                    {
                        string dict = objDictation.Content;
                        await PlayTTSAudio(dict, ttscode);
                    }
                    else if (bhighlight)
                    {
                        int imicLang = cbLanguage.SelectedIndex;
                        string imicLangcode = LanguageCode.TTSCode[imicLang];
                        await PlayTTSAudio(highlightedText, imicLangcode);
                    }
                    else if (bfileaudio)
                    {
                        string finalSTTOutput = objDictation.Content;
                        int dlang = cbLanguage.SelectedIndex;
                        string dict_langcode = LanguageCode.TTSCode[dlang];
                        await PlayTTSAudio(finalSTTOutput, dict_langcode);
                    }
                    else
                    {
                        byte[] readBytes = new byte[1024];
                        string curDir = Directory.GetCurrentDirectory();
                        int dictCount = Settings.dictfilenumber;
                        dictCount++;

                        // The combined file is named from user id and dictation id;
                        // PlaybackStopped deletes the same path after playing.
                        string f = string.Concat(GlobalSettings.UserId, objDictation.DictationId, ".wav");
                        string filepath = Path.Combine(new string[] { curDir + f });
                        if (File.Exists(filepath))
                        {
                            File.Delete(filepath);
                        }

                        // Takes are ordered by last write time so they play back oldest first.
                        var files = new DirectoryInfo(curDir + "//Audio").GetFiles().OrderBy(f2 => f2.LastWriteTime).ToList();
                        // This capture object is not started here; it only supplies the 16 kHz,
                        // 16-bit mono format for the combined writer.
                        WaveInEvent waveOut = new WaveInEvent(); // or WaveOutEvent()
                        waveOut.WaveFormat = new WaveFormat(16000, 16, 1);
                        int iRowIndex = files.Count();
                        string[] file = new string[iRowIndex];
                        for (int s = 0; s < iRowIndex; s++)
                        {
                            var wavtemp = files[s];
                            file[s] = Convert.ToString(wavtemp.FullName);

                        }

                        using (var writer = new WaveFileWriter(filepath, waveOut.WaveFormat))
                        {
                            foreach (string sourceFile in file)
                            {
                                using (var reader = new WaveFileReader(sourceFile))
                                {
                                    int read;
                                    while ((read = reader.Read(readBytes, 0, readBytes.Length)) > 0)
                                    {
                                        writer.WriteData(readBytes, 0, read);
                                    }
                                }
                                // After each take, 1024 zero bytes are written: 512 samples, or 32
                                // ms of silence, between takes at this format.
                                Array.Clear(readBytes, 0, readBytes.Length);
                                writer.WriteData(readBytes, 0, readBytes.Length);
                            }
                        }
                        // The reader opens the file only after the using block has disposed the
                        // writer, which finalises its header.
                        audio = new AudioFileReader(filepath);
                        Iplayer = new WaveOut(NAudio.Wave.WaveCallbackInfo.FunctionCallback());
                        Iplayer.Init(audio);
                        Iplayer.Play();
                        Iplayer.PlaybackStopped += PlaybackStopped;
                    }
                }
                else
                {
                    // Edited dictations use the TTS code for iIndex rather than reading cbLanguage
                    // directly.
                    string languageCode = LanguageCode.TTSCode[iIndex];
                    if (bhighlight)
                    {
                        await PlayTTSAudio(highlightedText, languageCode);
                    }
                    else
                    {
                        byte[] readBytes = new byte[1024];
                        string curDir = Directory.GetCurrentDirectory();
                        int dictCount = Settings.dictfilenumber;
                        dictCount++;

                        string f = string.Concat(GlobalSettings.UserId, objDictation.DictationId, ".wav");
                        string filepath = Path.Combine(new string[] { curDir + f });
                        var files = new DirectoryInfo(curDir + "//Audio").GetFiles().OrderBy(f2 => f2.LastWriteTime).ToList();
                        WaveInEvent waveOut = new WaveInEvent(); // or WaveOutEvent()
                        waveOut.WaveFormat = new WaveFormat(16000, 16, 1);
                        int iRowIndex = files.Count();
                        string[] file = new string[iRowIndex];
                        // With no takes, for example before LoadAudioHistory has finished, the
                        // dictation text is spoken instead.
                        if (iRowIndex == 0)
                        {
                            if (bhighlight)
                            {
                                await PlayTTSAudio(highlightedText, languageCode);
                            }
                            string dicedited = objDictation.Content;
                            await PlayTTSAudio(dicedited, languageCode);
                        }
                        else
                        {

                            for (int s = 0; s < iRowIndex; s++)
                            {
                                var wavtemp = files[s];
                                file[s] = Convert.ToString(wavtemp.FullName);
                            }

                            // Same concatenation as the new-dictation branch, with 32 ms of
                            // silence after each take.
                            using (var writer = new WaveFileWriter(filepath, waveOut.WaveFormat))
                            {
                                foreach (string sourceFile in file)
                                {
                                    using (var reader = new WaveFileReader(sourceFile))
                                    {
                                        int read;
                                        while ((read = reader.Read(readBytes, 0, readBytes.Length)) > 0)
                                        {
                                            writer.WriteData(readBytes, 0, read);
                                        }
                                    }
                                    Array.Clear(readBytes, 0, readBytes.Length);
                                    writer.WriteData(readBytes, 0, readBytes.Length);
                                }
                            }

                            audio = new AudioFileReader(filepath);
                            Iplayer = new WaveOut(NAudio.Wave.WaveCallbackInfo.FunctionCallback());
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
        /// Runs when a WaveOut playback ends. With auto-play on, or on the first stop since
        /// ButtonPlay_Click reset iCount, it disposes the player and reader, clears recording,
        /// playstart and bhighlight, and detaches itself. It then deletes the combined take file
        /// and AudioWav.wav from the working directory, so the next play rebuilds or re-synthesizes
        /// them.
        /// </summary>
        private void PlaybackStopped(object sender, StoppedEventArgs e)
        {
            try
            {
                if (autosettings.AutoPlay)
                {
                    Iplayer.Stop();
                    Iplayer.Dispose();
                    if (audio != null)
                    {
                        audio.Dispose();
                    }
                    recording = false;
                    playstart = false;
                    bhighlight = false;
                    Iplayer.PlaybackStopped -= PlaybackStopped;
                }
                iCount++;
                if (iCount == 1)
                {
                    Iplayer.Stop();
                    Iplayer.Dispose();
                    if (audio != null)
                    {
                        audio.Dispose();
                    }
                    recording = false;
                    playstart = false;
                    bhighlight = false;
                    Iplayer.PlaybackStopped -= PlaybackStopped;
                }
                string curDir = Directory.GetCurrentDirectory();
                string snddictid = GlobalSettings.UserId + objDictation.DictationId + ".wav";
                string picfilepath = Path.Combine(new string[] { curDir + snddictid });
                if (File.Exists(picfilepath))
                {
                    File.Delete(picfilepath);
                }

                string dra = Path.Combine(new string[] { curDir + @"//AudioWav.wav" });
                if (File.Exists(dra))
                {
                    File.Delete(dra);
                }
            }
            catch (Exception)
            {
                recording = false;
                playstart = false;
                bhighlight = false;
            }
        }
        /// <summary>
        /// Stops playback through RecordingBase.StopPlay and clears playstart, playstop and
        /// recording so that playing or recording can start again.
        /// </summary>
        private void ButtonPlayStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.RecordingBase RB = new ViewModel.RecordingBase();
                RB.StopPlay();
                playstart = false;
                playstop = false;
                gridplay.Visibility = Visibility.Hidden;
                recording = false;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Closing handler. jIndex counts Back and close attempts and only the first one saves:
        /// after Back has run, jIndex is 2 here and the save is skipped. With content, the
        /// dictation goes to the head of history and OnClickBackButton runs on the UI thread with
        /// CloseButton set, so its "Success" report closes the window.
        /// </summary>
        private void window_close_event(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                jIndex++;
                hook.Stop();
                GlobalSettings.speechOneClient.disconnect();
                // Hook and client are released before this check, so they are shut down even when
                // no save happens.
                if (jIndex == 1)
                {
                    if (!string.IsNullOrEmpty(objDictation.Content))
                    {
                        objDictation.Changed = DateTime.Now;
                        if (!string.IsNullOrEmpty(objDictation.Content))
                        {
                            objDictation.Created = DateTime.Now;
                            if (MELRERO.Common.Models.DictationHistory.Current.Dictations == null)
                            {
                                MELRERO.Common.Models.DictationHistory.Current.Dictations = new MELRERO.Common.Models.DictationHistoryCollection();
                            }
                            MELRERO.Common.Models.DictationHistory.Current.Dictations.Insert(0, objDictation);
                        }
                        if (waveSource != null)
                        {
                            string path = Path.GetTempPath();
                            string fullPath = Path.Combine(path + "speech.wav");
                            waveSource.StopRecording();
                            waveSource.Dispose();
                            waveFile.Dispose();
                            File.Delete(fullPath);
                        }
                        CloseButton = true;
                        OnClickBackButton();
                        Settings.DefaultLang = iIndex;
                    }
                }
            }
            catch (Exception)
            {
                // On failure the hook is stopped again and the close flag and indicator are reset,
                // so a later close does not act on a stale CloseButton.
                hook.Stop();
                CloseButton = false;
                SaveAudio1.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Uploads the audio through SaveAzure, then writes the whole in-memory history through
        /// Storage.SaveDictationRecords. A failure in either shows a message box instead of
        /// throwing, so callers go on to their completion step.
        /// </summary>
        private void SaveToAzure()
        {
            try
            {
                SaveAzure();
                MELRERO.Core.Lib.Storage.SaveDictationRecords(MELRERO.Common.Models.DictationHistory.Current.Dictations);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Your dictations could not be saved: " + ex.Message, "Dictation", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Hides the dialpad and allows plain playback again; remotemic stays set.
        /// </summary>
        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            Dialpad.Visibility = Visibility.Hidden;
            playstart = false;
        }
        /// <summary>
        /// Toggles auto-play and its icon; the setting is persisted when SaveAutoSettings runs on
        /// Back or close.
        /// </summary>
        private void Auto_Play_Click(object sender, RoutedEventArgs e)
        {
            if (autosettings.AutoPlay)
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
        private void Default_Lang_Click(object sender, RoutedEventArgs e)
        {
            lstLanguages.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Language box for the remote microphone: iIndex and ttscode are set from cbDLanguage, and
        /// the index is then copied to cbLanguage. langCode is read from cbLanguage before that
        /// copy, so it holds the old selection unless the copy raises cbLanguage_SelectionChanged,
        /// which recomputes it.
        /// </summary>
        private void cbPhLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                iIndex = cbDLanguage.SelectedIndex;
                ttscode = LanguageCode.TTSCode[iIndex];
                lang = (MELRERO.Common.Models.Language)cbDLanguage.SelectedItem;
                int i = cbLanguage.SelectedIndex;
                langCode = LanguageCode.ASRCode[i];
                cbLanguage.SelectedIndex = iIndex;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Ends the call and hides the remote-microphone timer grid.
        /// </summary>
        private void ButtonEndCall_Click(object sender, RoutedEventArgs e)
        {
            EndPhoneCall();
            gridtimerRemoteMic.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Ends the remote call when a remote microphone exists, then disconnects the shared
        /// SpeechOne client; errors are ignored.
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
        /// Removes the last digit: "5551234" becomes "555123", and an empty number is left
        /// unchanged.
        /// </summary>
        private void Button_BackSpace_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string Ph = PhNumber.Text;
                int l = Ph.Length;
                if (l > 0)
                {
                    l--;
                    Ph = Ph.Remove(l);
                    PhNumber.Text = Ph;
                }
                Settings.DefaultLang = iIndex;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Checks the number and language, then dials on a background thread; while rmic marks a
        /// pending redial, it only hides the dialpad. langCode is copied before the thread starts,
        /// so later language changes do not affect this call.
        /// </summary>
        private void Button_Call_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!rmic)
                {
                    PhoneNumber = PhNumber.Text;
                    string langcode = langCode;
                    text = string.Empty;
                    objDictation.DictationId = dictationId;

                    if (string.IsNullOrEmpty(PhoneNumber))
                    {
                        MessageBox.Show("Enter valid phone number");
                    }
                    else if (string.IsNullOrEmpty(langcode))
                    {
                        MessageBox.Show("Invalid Language Code");
                    }
                    else
                    {
                        Dialpad.Visibility = Visibility.Hidden;
                        Thread bThread = new Thread(delegate() { ProcessRemoteMic(PhoneNumber, langcode); });
                        bThread.Start();
                    }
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
        /// Looks up the account e-mail for a user id with an HTTP GET, parses the body as JSON and
        /// returns the "email" field of the first element. Any failure, including an empty array,
        /// returns null.
        /// </summary>
        private string GetEmailId(string user)
        {
            try
            {
                string URL = "http://accounts.example/REST/RequestHandler/GetEmailID?key=<api-key>&ujid=" + user;
                HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(URL);
                Request.Method = "GET";
                JavaScriptSerializer ka = new JavaScriptSerializer();
                WebResponse Webresponse = Request.GetResponse();
                StreamReader reader = new StreamReader(Webresponse.GetResponseStream());
                var results = reader.ReadToEnd();

                var items = ka.Deserialize<dynamic>(results);
                return items[0]["email"];
            }
            catch (Exception)
            {
                return null;
            }

        }
        /// <summary>
        /// Connects the shared SpeechOne client and dials. Any earlier connection is dropped, and a
        /// new client is created and stored in GlobalSettings so EndPhoneCall and the close paths
        /// reach it. Handlers are attached before connect so that events raised while connecting
        /// have a handler. The thread then sleeps 10 seconds before remotecall, which dials only if
        /// isOpen reports the connection open.
        /// </summary>
        private void ProcessRemoteMic(string MobNumber, String langcode)
        {
            try
            {
                string phonenumber = MobNumber;
                string language = langcode;
                string Email = GetEmailId(GlobalSettings.UserId);
                String Password = GlobalSettings.Password;
                bmic = true;
                if (GlobalSettings.RemoteMicConnected)
                {
                    GlobalSettings.speechOneClient.disconnect();
                }
                GlobalSettings.speechOneClient = new GarreRex.SpeechOne(Email, Password);
                GlobalSettings.speechOneClient.onConnect += new GarreRex.SpeechOne.ConnectHandler(speechOneClient_onConnect);
                GlobalSettings.speechOneClient.onDisconnect += new GarreRex.SpeechOne.DisconnectHandler(speechOneClient_onDisconnect);
                GlobalSettings.speechOneClient.onLogMessage += new GarreRex.SpeechOne.LogHandler(speechOneClient_onLogMessage);
                GlobalSettings.speechOneClient.onTranscription += new GarreRex.SpeechOne.TranscriptionHandler(speechOneClient_onTranscription);
                GlobalSettings.speechOneClient.onError += new GarreRex.SpeechOne.ErrorHandler(speechOneClient_onError);
                GlobalSettings.speechOneClient.onCallEvent += new GarreRex.SpeechOne.CallEventHandler(speechOneClient_onCallEvent);
                GlobalSettings.speechOneClient.onCallControl += new GarreRex.SpeechOne.CallControlHandler(speechOneClient_onCallControl);
                GlobalSettings.RemoteMicConnected = true;
                GlobalSettings.speechOneClient.connect(Email, Password);
                Thread.Sleep(10000);
                remotecall(phonenumber, language);

            }
            catch(Exception)
            {

            }
        }
        /// <summary>
        /// Shows the call-control text from the client in the status label, hopping to the UI
        /// thread first.
        /// </summary>
        void speechOneClient_onCallControl(GarreRex.SpeechOne client, GarreRex.callControlEventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.CallControlHandler(speechOneClient_onCallControl), new object[] { client, e });
                return;
            }
            lblCallStatus.Content = string.Empty;
            lblCallStatus.Content = "Call Status:" + e.getControl();
        }
        /// <summary>
        /// Shows the call event text from the client in the status label, hopping to the UI thread
        /// first.
        /// </summary>
        void speechOneClient_onCallEvent(GarreRex.SpeechOne client, GarreRex.callEventEventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.CallEventHandler(speechOneClient_onCallEvent), new object[] { client, e });
                return;
            }
            lblCallStatus.Content = string.Empty;
            lblCallStatus.Content = "Call Status:" + e.getEvent();
        }
        void speechOneClient_onError(GarreRex.SpeechOne client, GarreRex.errorEventArgs e)
        {
        }
        /// <summary>
        /// Handles each remote-microphone transcription on the UI thread. The text is decoded,
        /// stripped of NUL padding and newlines, and then either treated as the Tab command or
        /// pasted into the focused application and appended to Content.
        /// </summary>
        void speechOneClient_onTranscription(GarreRex.SpeechOne client, GarreRex.transcriptionEventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.TranscriptionHandler(speechOneClient_onTranscription), new object[] { client, e });
                return;
            }

            Clipboard.Clear();
            string data = e.getTranscription();
            // Each char of the transcription is treated as one UTF-8 byte. Unused slots at the end
            // of the decoded array stay '\0', which the Trim below removes.
            char[] utfcont = DecodeUtf8(data);
            data = new string(utfcont);
            string data1 = data.Trim('\0');
            if (data1.Contains("\n"))
            {
                data1 = data1.Replace("\n", "");
            }
            string command = data1;
            data1 = " " + data1;
            // A transcription of just "Tab", in any letter case, sends a Tab key press instead of
            // text.
            if (command.Equals("Tab", StringComparison.OrdinalIgnoreCase))
            {
                System.Windows.Forms.SendKeys.SendWait("{TAB}");
            }
            else
            {
                Clipboard.SetDataObject(data1);

                System.Windows.Forms.SendKeys.SendWait("^v");

                // data1 already starts with a space, so Content "a" plus transcription "b" becomes
                // "a  b" with two spaces.
                objDictation.Content = objDictation.Content + " " + data1;
                textBox.Text = objDictation.Content;
            }
        }
        void speechOneClient_onLogMessage(GarreRex.SpeechOne client, string message)
        {
        }
        /// <summary>
        /// Shows a disconnected status once the client reports that the connection has closed.
        /// </summary>
        void speechOneClient_onDisconnect(GarreRex.SpeechOne client, EventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new GarreRex.SpeechOne.DisconnectHandler(speechOneClient_onDisconnect), new object[] { client, e });
                return;
            }
            lblCallStatus.Content = string.Empty;
            lblCallStatus.Content = "Call Status:SpeechOne DisConnected";
        }
        void speechOneClient_onConnect(GarreRex.SpeechOne client, EventArgs e)
        {
        }
        /// <summary>
        /// Redials the last number on a background thread unless a dial is already pending (rmic).
        /// </summary>
        private void on_click_redial(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!rmic)
                {
                    Thread bgThread = new Thread(onclickRedial);
                    bgThread.Start();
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
        /// rmic is set first, so further redial clicks are ignored until remotecall clears it. The
        /// dialpad is updated through the Dispatcher because this runs off the UI thread. The
        /// 10-second pause comes before ProcessRemoteMic, which adds its own wait.
        /// </summary>
        private void onclickRedial()
        {
            try
            {
                rmic = true;
                string langcode = langCode;

                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                {
                    PhNumber.Text = PhoneNumber;
                    Dialpad.Visibility = Visibility.Hidden;
                }));

                Thread.Sleep(10000);
                ProcessRemoteMic(PhoneNumber, langcode);

            }
            catch (Exception)
            {
                rmic = false;
            }
        }
        /// <summary>
        /// Dials the number in the given language when the shared client reports open, after
        /// showing a connected status. rmic is cleared after a dial, when the client is not open,
        /// or on an exception, which makes redial available again.
        /// </summary>
        private void remotecall(string ph, string langcode)
        {
            try
            {
                if (GlobalSettings.speechOneClient.isOpen())
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                    {
                        lblCallStatus.Content = string.Empty;
                        lblCallStatus.Content = "Call Status:SpeechOne Connected";
                    }));
                    if (string.IsNullOrEmpty(ph) || string.IsNullOrEmpty(langcode))
                    {
                        MessageBox.Show("Enter Language and Number before dialing number.");
                    }
                    else
                    {
                        var number = ph;
                        var language = langcode;
                        GlobalSettings.speechOneClient.remoteMicrophone.dial(number, language);
                        Thread.Sleep(1000);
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
        /// Changes the remote microphone language through this window's own speechOneClient field,
        /// the one created in the constructor, not the GlobalSettings client that ProcessRemoteMic
        /// connects.
        /// </summary>
        private void ButtonChangeLang_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string l = langCode;
                if (string.IsNullOrEmpty(l))
                {
                    MessageBox.Show("Select a language");
                }
                else
                {
                    if (speechOneClient.isOpen() == true)
                    {
                        speechOneClient.remoteMicrophone.changeLanguage(l);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Concatenates every take in the Audio folder, oldest write first, into one file named
        /// from user id and dictation id, with 1024 zero bytes (32 ms) after each take. SaveAzure
        /// calls it when there is more than one take.
        /// </summary>
        private void CombineWaveFiles()
        {
            try
            {
                if (newdict)
                {
                    byte[] readBytes = new byte[1024];

                    string curDir = Directory.GetCurrentDirectory();
                    string f = string.Concat(GlobalSettings.UserId, objDictation.DictationId, ".wav");
                    string dictFile = Path.Combine(new string[] { curDir + f });
                    var files = new DirectoryInfo(curDir+"//Audio").GetFiles().OrderBy(f2 => f2.LastWriteTime).ToList();
                    int dictCount = Settings.dictfilenumber;
                    dictCount++;
                    WaveInEvent waveOut = new WaveInEvent(); // or WaveOutEvent()
                    waveOut.WaveFormat = new WaveFormat(16000, 16, 1);
                    int iRowIndex = files.Count();
                    string[] file = new string[iRowIndex];
                    for (int s = 0; s < iRowIndex; s++)
                    {
                        var wavtemp = files[s];
                        file[s] = Convert.ToString(wavtemp.FullName);

                    }


                    // Disposing the writer at the end of the using block finalises the header, so
                    // the file is complete when SaveAzure uploads it.
                    using (var writer = new WaveFileWriter(dictFile, waveOut.WaveFormat))
                    {
                        foreach (string sourceFile in file)
                        {
                            using (var reader = new WaveFileReader(sourceFile))
                            {
                                int read;
                                while ((read = reader.Read(readBytes, 0, readBytes.Length)) > 0)
                                {
                                    writer.WriteData(readBytes, 0, read);
                                }
                            }
                            Array.Clear(readBytes, 0, readBytes.Length);
                            writer.WriteData(readBytes, 0, readBytes.Length);
                        }
                    }
                }
                else
                {
                    byte[] readBytes = new byte[1024];

                    string f = string.Concat(GlobalSettings.UserId, objDictation.DictationId, ".wav");
                    string curDir = Directory.GetCurrentDirectory();

                    var dictFile = Path.Combine(new string[] { curDir + f });
                    var files = new DirectoryInfo(curDir+"//Audio").GetFiles().OrderBy(f2 => f2.LastWriteTime).ToList();
                    WaveInEvent waveOut = new WaveInEvent(); // or WaveOutEvent()
                    waveOut.WaveFormat = new WaveFormat(16000, 16, 1);
                    int iRowIndex = files.Count();
                    string[] file = new string[iRowIndex];
                    for (int s = 0; s < iRowIndex; s++)
                    {
                        var wavtemp = files[s];
                        file[s] = Convert.ToString(wavtemp.FullName);

                    }


                    using (var writer = new WaveFileWriter(dictFile, waveOut.WaveFormat))
                    {
                        foreach (string sourceFile in file)
                        {
                            using (var reader = new WaveFileReader(sourceFile))
                            {
                                int read;
                                while ((read = reader.Read(readBytes, 0, readBytes.Length)) > 0)
                                {
                                    writer.WriteData(readBytes, 0, read);
                                }
                            }
                            Array.Clear(readBytes, 0, readBytes.Length);
                            writer.WriteData(readBytes, 0, readBytes.Length);
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// Uploads this dictation's audio to the "dictation" blob container. For a new dictation it
        /// also inserts a table row linking user id and dictation id to the blob name, which
        /// LoadAudioHistory and onClickDownload read back. It returns at once when no audio was
        /// streamed. Afterwards every file in the Audio folder and the uploaded file are deleted.
        /// </summary>
        private void SaveAzure()
        {
            try
            {
                if (!bAudio)
                {
                    bAudio = false;
                    return;
                }

                string curDir = Directory.GetCurrentDirectory();
                string[] files = Directory.GetFiles(curDir+"\\Audio");
                string folder;
                string f7 = string.Empty;


                f7 = string.Concat(GlobalSettings.UserId, objDictation.DictationId, ".wav");

                // Several takes are combined first and dictfilenumber is advanced. A single take
                // is uploaded as it is, still under the dictation-based blob name f7. With no
                // files, files[0] throws and the catch reports the error.
                if (files.Length>1)
                {
                    CombineWaveFiles();
                    int dictFile = Settings.dictfilenumber;
                    dictFile++;
                    Settings.dictfilenumber = dictFile;
                    folder = Path.Combine(new string[] { curDir + f7 });
                }
                else
                {
                    f7 = string.Concat(GlobalSettings.UserId, objDictation.DictationId, ".wav");
                    folder = Path.Combine(new string[] { curDir + f7 });
                    folder = files[0];
                }
                if (File.Exists(folder))
                {
                    CloudStorageAccount storageAccount = CloudStorageAccount.Parse("DefaultEndpointsProtocol=https;AccountName=dictationstore;AccountKey=<storage-account-key>");
                    CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                    CloudBlobContainer blobcontainer = blobClient.GetContainerReference("dictation");
                    CloudTableClient tableClient = storageAccount.CreateCloudTableClient();
                    CloudTable table = tableClient.GetTableReference("dictation");
                    // The container is created if it does not exist, and public access is set to
                    // Off before uploading.
                    blobcontainer.CreateIfNotExists();
                    var permissions = new BlobContainerPermissions();
                    permissions.PublicAccess = BlobContainerPublicAccessType.Off;
                    blobcontainer.SetPermissions(permissions);
                    CloudBlockBlob blob = blobcontainer.GetBlockBlobReference(f7);
                    // An existing blob with the same name is deleted first, so the new recording
                    // replaces it.
                    if (blobcontainer.GetBlockBlobReference(f7).Exists())
                    {
                        blob.Delete();
                    }
                    DictationAzureHistory DictString = new DictationAzureHistory(GlobalSettings.UserId, objDictation.DictationId);
                    using (var fileStream = System.IO.File.OpenRead(folder))
                    {
                        blob.UploadFromStream(fileStream);
                    }
                    // Only a new dictation inserts its row, keyed by user id and dictation id,
                    // which is how onClickDownload and LoadAudioHistory look it up.
                    if (newdict)
                    {
                        string filename = f7;
                        table.CreateIfNotExists();

                        DictString.Ujid = GlobalSettings.UserId;
                        DictString.dictationId = objDictation.DictationId;
                        DictString.filename = filename;
                        filename = "https://dictationstore.blob.example/dictation/" + filename;
                        DictString.filepath = filename;
                        TableOperation operation = TableOperation.Insert(DictString);
                        table.Execute(operation);
                    }
                }
                // Emptying the Audio folder keeps these takes out of the next dictation's combine
                // and upload.
                string[] filePaths = Directory.GetFiles(curDir+"//Audio");
                foreach (string filePath in filePaths) 
                File.Delete(filePath);
                File.Delete(folder);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Your dictation audio could not be saved: " + ex.Message, "Dictation", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Writes autosettings as JSON to a per-user file in the working directory, replacing any
        /// old copy, and passes that file to Storage.SaveDictationAutoSetting. When autosettings is
        /// null no file is written, but the storage call still runs with the path.
        /// </summary>
        private void SaveAutoSettings()
        {
            try
            {
                string curDir = Directory.GetCurrentDirectory();
                string path = curDir + @"//" + GlobalSettings.UserId + "_DictationAutoSettings.json";
                JavaScriptSerializer javaScriptSerialize = new JavaScriptSerializer();
                string currentContext = string.Empty;
                if (autosettings != null)
                {
                    currentContext = javaScriptSerialize.Serialize(autosettings);
                }
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                if (!string.IsNullOrEmpty(currentContext))
                {
                    File.WriteAllText(path, currentContext);
                }
                MELRERO.Core.Lib.Storage.SaveDictationAutoSetting(GlobalSettings.UserId, GlobalSettings.UserId + "_DictationAutoSettings.json", path);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Deletes the local per-user settings file before calling
        /// Storage.LoadDictationAutoSettings, so any file read afterwards was written during that
        /// call. A non-empty file is deserialized into a new AutoSettings; otherwise auto-play and
        /// auto-translate are switched off on the existing instance, which is why both constructors
        /// create autosettings before this runs.
        /// </summary>
        private void LoadAutoSettings()
        {
            try
            {
                string curDir = Directory.GetCurrentDirectory();
                string path = curDir + @"\" + GlobalSettings.UserId + "_DictationAutoSettings.json";
                string currentContext = string.Empty;
                JavaScriptSerializer javaScriptSerialize = new JavaScriptSerializer();
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                MELRERO.Core.Lib.Storage.LoadDictationAutoSettings();
                if (File.Exists(path))
                {
                    currentContext = File.ReadAllText(path);
                }
                if (!string.IsNullOrEmpty(currentContext))
                {
                    autosettings = javaScriptSerialize.Deserialize<AutoSettings>(currentContext);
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
        /// Deletes every file in the Audio folder; if the folder does not exist, the exception is
        /// ignored.
        /// </summary>
        private void ClearDirectory()
        {
            try
            {
                string curDir = Directory.GetCurrentDirectory();
                curDir += "//Audio";
                string[] dir = Directory.GetFiles(curDir);
                foreach (var str in dir)
                {
                    File.Delete(str);
                }
            }
            catch (Exception)
            {
            }
        }
        #region UTF8 Decoding

        /// <summary>
        /// Rebuilds text whose chars each hold one UTF-8 byte. Lead values up to 127 are copied
        /// through; 192 to 223 combine with one continuation byte, and 224 to 239 with two. A
        /// missing or out-of-range continuation, or any other lead value, gives a space, and
        /// continuation positions are consumed even when they are invalid. The array has msg.Length
        /// slots, and trailing slots stay '\0'.
        /// </summary>
        private char[] DecodeUtf8(string msg)
        {
            char[] T = new char[msg.Length];
            int i = 0;
            for (int n = 0; n < msg.Length; n++)
            {
                msg.ElementAt(n);
                long c = msg.ElementAt(n);
                if (c <= 127)
                {
                    var c2 = msg.ElementAt(n);
                    T[i++] = c2;
                }
                else if (192 <= c && c <= 223)
                {
                    long c2 = msg.ElementAtOrDefault(++n); if (128 <= c2 && c2 <= 191)
                    {
                        // Example: chars 0xC3 and 0xA9 give ((0xC3 & 31) << 6) + (0xA9 & 63) = 192
                        // + 41 = 233, which is 'é'.
                        long c3 = ((c & 31) << 6) + (c2 & 63);
                        char c4 = (char)c3;
                        T[i++] = c4;
                    }
                    else
                    {
                        T[i++] = ' ';
                    }
                }
                else if (224 <= c && c <= 239)
                {
                    // ElementAtOrDefault returns '\0' past the end, which fails the range check,
                    // so a truncated sequence becomes a space.
                    long c2 = msg.ElementAtOrDefault(++n);
                    long c3 = msg.ElementAtOrDefault(++n);
                    if (128 <= c2 && c2 <= 191 && 128 <= c3 && c3 <= 191)
                    {
                        // Example: chars 0xE2, 0x82 and 0xAC give (2 << 12) + (2 << 6) + 44 =
                        // 8364, which is U+20AC '€'.
                        long c4 = ((c & 15) << 12) + ((c2 & 63) << 6) + (c3 & 63);
                        char c5 = (char)c4;
                        T[i++] = c5;
                    }
                    else
                    {
                        T[i++] = ' ';
                    }
                }
                else if (224 <= c && c <= 239)
                {
                    long c2 = msg.ElementAt(++n);
                    long c3 = msg.ElementAt(++n);
                    long c4 = msg.ElementAt(++n);
                    if (128 <= c2 && c2 <= 191 && 128 <= c3 && c3 <= 191 && 128 <= c4 && c4 <= 191)
                    {
                        long c5 = ((c & 7) << 18) + ((c2 & 63) << 12) + ((c2 & 63) << 6) + (c4 & 63);
                        char c6 = (char)c5;
                        T[i++] = c6;
                    }
                    else
                    {
                        T[i++] = ' ';
                    }
                }
                else
                {
                    T[i++] = ' ';
                }
            }
            return T;
        }

        #endregion
        /// <summary>
        /// Runs on the editing constructor's background thread. It empties the Audio folder, then
        /// uses the table row for this user and dictation id to find the stored blob and downloads
        /// it into the Audio folder, where PlayAudio and SaveAzure treat it as the first take. When
        /// no row exists, the folder stays empty and playback speaks the text.
        /// </summary>
        private void LoadAudioHistory(string dictId)
        {
            try
            {
                string curDir = Directory.GetCurrentDirectory();
                curDir += "//Audio";
                string[] dir = Directory.GetFiles(curDir);
                foreach (var str in dir)
                {
                    File.Delete(str);
                }

                CloudStorageAccount storageAccount = CloudStorageAccount.Parse("DefaultEndpointsProtocol=https;AccountName=dictationstore;AccountKey=<storage-account-key>");
                CloudTableClient tableClient = storageAccount.CreateCloudTableClient();
                CloudTable table = tableClient.GetTableReference("dictation");
                TableOperation retrieveOperation = TableOperation.Retrieve<DictationAzureHistory>(GlobalSettings.UserId, dictId);
                TableResult retrievedResult = table.Execute(retrieveOperation);
                if (retrievedResult.Result != null)
                {
                    string filename = ((retrievedResult.Result as DictationAzureHistory).filename);
                    CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                    CloudBlockBlob blob = blobClient.GetContainerReference("dictation").GetBlockBlobReference(filename);
                    string Filename =curDir+"//"+ filename;
                    if (File.Exists(Filename))
                    {
                        File.Delete(Filename);
                    }
                    using (var fileStream = File.Create(Filename))
                    {
                        blob.DownloadToStream(fileStream);
                    }
                    // Set after the download so that plain playback is allowed once the stored
                    // audio is in place.
                    playstart = false;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
