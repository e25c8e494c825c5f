/*
 * Hosts a call window that signs in to a speech client, starts a conference with the dialled
 * number, and adds a second caller on request. The constructor looks up the user's email, attaches
 * every client callback and connects. The Call and Redial clicks strip formatting from the number
 * and start the conference, but only when the session is enabled or one trial call per day is
 * still unused; otherwise they open a store page. Client callbacks arrive off the UI thread and
 * are re-invoked through the Dispatcher before they write to the status text. Closing the window
 * disconnects the client.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MELRERO.Core.ViewModel;
using MELRERO.Common.Lib;
using MELRERO.Common.Models;
using static MELRERO.Core.Services.XmppSession;
using MELRERO.Core.ViewModel.Interphone;
using System.Windows.Threading;
using System.Net;
using System.Web.Script.Serialization;
using MELRERO.Core.Common;

namespace MELRERO.Core.Views.Interprephone
{
    /// <summary>
    /// Interaction logic for InterPhone.xaml
    /// </summary>
    public partial class InterPhone : Window
    {
        /// <summary>
        /// Taken from the DataContext set in XAML; the `as` cast leaves it null if that context is
        /// any other type.
        /// </summary>
        InterPhoneViewModel viewModel;
        string _callienumber;
        /// <summary>
        /// Created and connected in the constructor and disconnected in the Closing handler, so it
        /// lives exactly as long as the window.
        /// </summary>
        GarreRex.SpeechOne speechOneClient;

        public InterPhone()
        {
            this.InitializeComponent();
            this.viewModel = this.DataContext as InterPhoneViewModel;
            // Subscribed before GetInterPrephoneStatus runs, so any status that call raises
            // reaches the status text.
            CommonFunctionality.on_GetStatusInterPrephone += CommonFunctionality_on_GetStatusInterPrephone;

            DateTime CurrentDate = System.DateTime.Now;
            // Compares full timestamps, so any time after the last trial call clears the counter
            // when the window opens. The click handlers then compare only calendar dates.
            if (CurrentDate > Settings.TrialPrevDate)
            {
                Settings.TrialCounter = 0;
            }

            CommonFunctionality.GetInterPrephoneStatus();
            speechOneClient = new GarreRex.SpeechOne();
            Country.SelectedIndex = 70;
            // Blocks on an HTTP lookup. It yields null if that lookup fails, and the null is then
            // passed on as the user name.
            string user = this.GetEmailId(GlobalSettings.UserId);
            string pass = GlobalSettings.Password;
            speechOneClient = new GarreRex.SpeechOne(user, pass);
            // All handlers are attached before connect, so events raised while connecting are not
            // lost.
            speechOneClient.onConnect += new GarreRex.SpeechOne.ConnectHandler(speechOneClient_onConnect);

            speechOneClient.onDisconnect += new GarreRex.SpeechOne.DisconnectHandler(speechOneClient_onDisconnect);
            speechOneClient.onLogMessage += new GarreRex.SpeechOne.LogHandler(speechOneClient_onLogMessage);
            speechOneClient.onTranscription += new GarreRex.SpeechOne.TranscriptionHandler(speechOneClient_onTranscription);
            speechOneClient.onError += new GarreRex.SpeechOne.ErrorHandler(speechOneClient_onError);
            speechOneClient.onCallEvent += new GarreRex.SpeechOne.CallEventHandler(speechOneClient_onCallEvent);
            speechOneClient.onCallControl += new GarreRex.SpeechOne.CallControlHandler(speechOneClient_onCallControl);

            speechOneClient.connect(user, pass);
           
        }

        private void CommonFunctionality_on_GetStatusInterPrephone(string status)
        {
            try
            {
                // WPF controls may only be touched on their owning thread. When this runs
                // elsewhere, it re-runs itself synchronously on the UI thread and returns, so the
                // text is set exactly once.
                if (!CheckAccess())
                {
                    Dispatcher.Invoke(new CommonFunctionality.OnGetStatusInterPrephone(this.CommonFunctionality_on_GetStatusInterPrephone), new object[] { status });
                    return;
                }
                InterPrephoneStatus.Text = status;
            }
            catch (Exception ex)
            {

            }


        }
        private void speechOneClient_onCallControl(GarreRex.SpeechOne client, GarreRex.callControlEventArgs e)
        {
            // Same marshalling pattern as the status handler: run again on the UI thread, then
            // return.
            if (!CheckAccess())
            {
                Dispatcher.Invoke(new GarreRex.SpeechOne.CallControlHandler(this.speechOneClient_onCallControl), new object[] { client, e });
                return;
            }
            // The control string from the client replaces whatever status was shown before.
            InterPrephoneStatus.Text = e.getControl();
        }

        private void speechOneClient_onCallEvent(GarreRex.SpeechOne client, GarreRex.callEventEventArgs e)
        {
            if (!CheckAccess())
            {
                Dispatcher.Invoke(new GarreRex.SpeechOne.CallEventHandler(this.speechOneClient_onCallEvent), new object[] { client, e });
                return;
            }
            InterPrephoneStatus.Text = e.getEvent();
        }

        private void speechOneClient_onError(GarreRex.SpeechOne client, GarreRex.errorEventArgs e)
        {
            //Callback for errors emitted by the SpeechOne Client
        }

        private bool CheckTrialExpired()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private void speechOneClient_onTranscription(GarreRex.SpeechOne client, GarreRex.transcriptionEventArgs e)
        {

            // Marshals to the UI thread, but once there it writes nothing.
            if (!CheckAccess())
            {
                Dispatcher.Invoke(new GarreRex.SpeechOne.TranscriptionHandler(this.speechOneClient_onTranscription), new object[] { client, e });
            }
        }

        private void speechOneClient_onLogMessage(GarreRex.SpeechOne client, string message)
        {
            //Do Nothing!
        }

        private void speechOneClient_onDisconnect(GarreRex.SpeechOne client, EventArgs e)
        {
            if (!CheckAccess())
            {
                Dispatcher.Invoke(new GarreRex.SpeechOne.DisconnectHandler(this.speechOneClient_onDisconnect), new object[] { client, e });
                return;
            }
            // Fixed text shown in place of the last call event or status.
            InterPrephoneStatus.Text = "SpeechOne DisConnected";
        }

        private void speechOneClient_onConnect(GarreRex.SpeechOne client, EventArgs e)
        {
            
        }

        private void onclick_backbutton(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Behaves exactly like Call_Click, taking the same three branches.
        /// </summary>
        private async void on_click_Redial(object sender, RoutedEventArgs e)
        {
            
            // Enabled sessions call without limit. Trial users get one call per calendar day.
            // Everyone else is sent to the store page.
            if (MELRERO.Core.Services.XmppSession.Session.IsInterPrephoneEnabled)
            {
                _callienumber = viewModel.Text;
                var user = this.GetEmailId(GlobalSettings.UserId);
                viewModel.ValidateCallieNumber(_callienumber);
                string caller = viewModel.CallerNo;
                int index = SourceLanguage.SelectedIndex;
                // TTSCode must stay index-aligned with the SourceLanguage items, because the
                // selected position is used directly as the array index.
                string lang = LanguageCode.TTSCode[index];
                string unikey = this.GetUnikey(user);

                // Removes phone formatting, for example "(555) 123-4567" becomes "5551234567".
                // Other characters such as "+" or "." are kept.
                caller = caller.Replace("(", "");
                caller = caller.Replace(")", "");
                caller = caller.Replace("-", "");
                caller = caller.Replace(" ", "");

                await StartConference(lang, caller,unikey);
            }
            else if (Settings.InterPrephoneTrial == 1)
            {
                
                DateTime CurrentDate = System.DateTime.Now.Date;

                // Example: after a trial call on day D, another click on day D opens the store
                // page. On D+1, with the counter at 0, the call goes ahead.
                if (CurrentDate > Settings.TrialPrevDate.Date && Settings.TrialCounter == 0)
                {
                    _callienumber = viewModel.Text;
                    var user = this.GetEmailId(GlobalSettings.UserId);
                    viewModel.ValidateCallieNumber(_callienumber);
                    string caller = viewModel.CallerNo;
                    int index = SourceLanguage.SelectedIndex;
                    string lang = LanguageCode.TTSCode[index];
                    string unikey = this.GetUnikey(user);

                    caller = caller.Replace("(", "");
                    caller = caller.Replace(")", "");
                    caller = caller.Replace("-", "");
                    caller = caller.Replace(" ", "");

                    await StartConference(lang, caller, unikey);
                    // Recorded after StartConference returns, which also happens when the client
                    // was not open or the start threw. Such attempts still use up the day's trial.
                    Settings.TrialCounter =1;
                    Settings.TrialPrevDate = System.DateTime.Now;
                }
                else
                {
                    // Process.Start with a URL hands it to the system's default handler, normally
                    // the browser.
                    Process.Start("Https://store.example/app/manageCart/addProduct?productId=8&subscriptionPlanId=20");
                }

            }
            else
            {
                Process.Start("Https://store.example/app/manageCart/addProduct?productId=8&subscriptionPlanId=20");
            }

        }
        private async void Call_Click(object sender, RoutedEventArgs e)
        {

            // Same three-way gate and number clean-up as on_click_Redial; only the handler name
            // differs.
            if (MELRERO.Core.Services.XmppSession.Session.IsInterPrephoneEnabled)
            {
                _callienumber = viewModel.Text;
                var user = this.GetEmailId(GlobalSettings.UserId);
                viewModel.ValidateCallieNumber(_callienumber);
                string caller = viewModel.CallerNo;
                int index = SourceLanguage.SelectedIndex;
                string lang = LanguageCode.TTSCode[index];
                string unikey = this.GetUnikey(user);

                caller = caller.Replace("(", "");
                caller = caller.Replace(")", "");
                caller = caller.Replace("-","");
                caller = caller.Replace(" ", "");
                
                await StartConference(lang, caller, unikey);
            }
            else if (Settings.InterPrephoneTrial == 1)
            {

                DateTime CurrentDate = System.DateTime.Now.Date;

                if (CurrentDate > Settings.TrialPrevDate.Date && Settings.TrialCounter == 0)
                {
                    _callienumber = viewModel.Text;
                    var user = this.GetEmailId(GlobalSettings.UserId);
                    viewModel.ValidateCallieNumber(_callienumber);
                    string caller = viewModel.CallerNo;
                    int index = SourceLanguage.SelectedIndex;
                    string lang = LanguageCode.TTSCode[index];
                    string unikey = this.GetUnikey(user);

                    caller = caller.Replace("(", "");
                    caller = caller.Replace(")", "");
                    caller = caller.Replace("-", "");
                    caller = caller.Replace(" ", "");

                    await StartConference(lang, caller, unikey);
                    Settings.TrialCounter = 1;
                    Settings.TrialPrevDate = System.DateTime.Now;
                }
                else
                {
                    Process.Start("Https://store.example/app/manageCart/addProduct?productId=8&subscriptionPlanId=20");
                }

            }
            else
            {
                Process.Start("Https://store.example/app/manageCart/addProduct?productId=8&subscriptionPlanId=20");
            }

        }

        /// <summary>
        /// Starts the conference only while the client reports an open connection. Otherwise it
        /// returns silently and the notification stays hidden. Any exception from the client
        /// becomes a retry message box.
        /// </summary>
        private async System.Threading.Tasks.Task StartConference(string lang, string caller, string unikey)
        {
            try
            {
                if (speechOneClient.isOpen())
                {
                    speechOneClient.intelliConference.startConference(caller, lang, unikey);
                    // Reveals the notification that On_Go_Click hides again when the second caller
                    // is added.
                    Notification.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Doesn't got the response from server,please try again");
            }
        }


        private void window_close_event(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs from the window's Closing event, so the client session ends whichever way the
            // window closes, including the back button's Close call.
            speechOneClient.disconnect();
        }

        private void On_Go_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Notification.Visibility = Visibility.Hidden;
                // The direct cast throws if nothing is selected, and the empty catch below then
                // swallows it, so nothing is dialled.
                MELRERO.Common.Models.Country country = ((MELRERO.Common.Models.Country)Country.SelectedItem);
                String code = country.code;
                // Example: a country code "+44" and typed text "7700900123" give "447700900123".
                // The typed text is appended as is, without the formatting clean-up the Call path
                // applies.
                code = code.Replace("+", "");
                int index = TargetLanguage.SelectedIndex;
                code = code + viewModel.Text;
                // ASRCode must stay index-aligned with the TargetLanguage items, just as TTSCode
                // is with SourceLanguage.
                string lang = LanguageCode.ASRCode[index];
                speechOneClient.intelliConference.addCaller(code, lang);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Performs a synchronous GET on the calling thread, which is the UI thread from the
        /// constructor and the click handlers. It returns the "email" field of the first element of
        /// the JSON array response. Any failure, such as a network error, an empty array or a
        /// missing field, returns null.
        /// </summary>
        private string GetEmailId(string user)
        {
            try
            {
                string url = "http://api.example/REST/RequestHandler/GetEmailID?key=YOUR_API_KEY&ujid=" + user;
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpWebRequest.Method = "GET";

                JavaScriptSerializer js = new JavaScriptSerializer();
                // GetResponse blocks until the server answers or the request times out, and the
                // window is unresponsive meanwhile.
                WebResponse httpResponse = httpWebRequest.GetResponse();
                StreamReader httpResponseStream = new StreamReader(httpResponse.GetResponseStream());
                String response = httpResponseStream.ReadToEnd();
                // Deserialize<dynamic> turns a JSON array into an object array and each object
                // into a string-keyed dictionary, so obj[0]["email"] indexes both.
                dynamic obj = js.Deserialize<dynamic>(response);
                return obj[0]["email"];

            }
            catch (Exception ex)
            {
                return null;
            }
           
        }

        /// <summary>
        /// Same request pattern as GetEmailId, reading the "unikey" field instead. Failures return
        /// an empty string rather than null, so StartConference receives "" as the key.
        /// </summary>
        private string GetUnikey(string email)
        {
            try
            {
                // When GetEmailId returned null, the concatenation leaves the email parameter
                // empty rather than throwing.
                string url = "http://api.example/REST/RequestHandler/GetUnikey?key=YOUR_UNIKEY_API_KEY&email=" + email;
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                httpWebRequest.Method = "GET";

                JavaScriptSerializer js = new JavaScriptSerializer();
                WebResponse httpResponse = httpWebRequest.GetResponse();
                StreamReader httpResponseStream = new StreamReader(httpResponse.GetResponseStream());
                String response = httpResponseStream.ReadToEnd();
                dynamic obj = js.Deserialize<dynamic>(response);
                return obj[0]["unikey"];
            }
            catch (Exception ex)
            {
                return "";
            }

        }
    }
}
