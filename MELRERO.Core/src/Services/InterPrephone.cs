/*
 * Wraps a GarreRex SpeechOne client for sign-in and conference calls. The constructor wires the
 * client's events, and only the transcription event stores data, in ResponseInterprephone. connect
 * and StartConference both close any open connection before connecting again. StartConference then
 * starts a conference, and AddCaller adds a caller to it. Failures are reported in message boxes.
 */
using GarreRex;

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MELRERO.Core.Services
{
    public class InterPrephone
    {
        public string uname { get; set; }

        public string pwd { get; set; }
        string _responseInterprephone;

        public string ResponseInterprephone
        {
            get { return _responseInterprephone; }
            set { _responseInterprephone = value; }
        }

        /// <summary>
        /// This one client is shared by every method. It is created in the constructor and
        /// reconnected by connect and StartConference.
        /// </summary>
        SpeechOne speechOneClient ;

        public InterPrephone()
        {
            speechOneClient = new SpeechOne();

            // Handlers are attached before any connect call, so events from later connections
            // reach this instance.
            speechOneClient.onConnect += new SpeechOne.ConnectHandler(speechOneClient_onConnect);
            speechOneClient.onDisconnect += new SpeechOne.DisconnectHandler(speechOneClient_onDisconnect);
            speechOneClient.onError += new SpeechOne.ErrorHandler(speechOneClient_onError);
            speechOneClient.onTranscription += new SpeechOne.TranscriptionHandler(speechOneClient_onTranscription);
            speechOneClient.onCallEvent += new SpeechOne.CallEventHandler(speechOneClient_onCallEvent);
            speechOneClient.onCallControl += new SpeechOne.CallControlHandler(speechOneClient_onCallControl);
            speechOneClient.onLogMessage += new SpeechOne.LogHandler(speechOneClient_onLogMessage);
        }
        public void speechOneClient_onCallControl(SpeechOne client, callControlEventArgs e)
        {

        }

        public void speechOneClient_onCallEvent(SpeechOne client, callEventEventArgs e)
        {

        }

        public void speechOneClient_onTranscription(SpeechOne client, transcriptionEventArgs e)
        {
            // Each transcription overwrites the previous one, so readers of ResponseInterprephone
            // see only the latest text.
            _responseInterprephone = (e.getTranscription());

        }

        public void speechOneClient_onError(SpeechOne client, errorEventArgs e)
        {

        }

        public void speechOneClient_onDisconnect(SpeechOne client, EventArgs e)
        {

        }

        public void speechOneClient_onConnect(SpeechOne client, EventArgs e)
        {

        }

        public void speechOneClient_onLogMessage(SpeechOne client, string message)
        {
        }

        public async void connect(string email, string pass)
        {


            // Null or empty credentials only show a message. The client, uname and pwd stay
            // unchanged.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(pass))
            {
                MessageBox.Show("Please enter correct email and password");
            }
            else
            {
                uname = email;
                pwd = pass; 
                                
                // If a connection is already open it is closed first, so the new credentials
                // always start a fresh session.
                if (speechOneClient.isOpen() == false)
                {
                    speechOneClient.connect(uname, pwd);
                }
                else
                {
                    speechOneClient.disconnect();
                    speechOneClient.connect(uname, pwd);
                }
            }

        }

        /// <summary>
        /// The uname and pwd parameters hide the properties, so the credentials saved by connect
        /// are neither used nor updated here.
        /// </summary>
        public async Task StartConference(string callerno, string lang,string confnum, string uname , string pwd)
        {
            try
            {
                if (speechOneClient.isOpen() == false)
                {
                    speechOneClient.connect(uname, pwd);
                    // Thread.Sleep blocks the caller for one second before startConference runs.
                    // With no await, the whole method runs synchronously.
                    System.Threading.Thread.Sleep(1000);
                }
                else
                {
                    speechOneClient.disconnect();
                    speechOneClient.connect(uname, pwd);
                    System.Threading.Thread.Sleep(1000);
                }
                
                speechOneClient.intelliConference.startConference(callerno,lang,confnum);
            }
            catch
            {
                MessageBox.Show("Doesn't got the response from server,please try again");
            }
        }

        public async Task AddCaller(string callieno, string lang) 
        {
            try
            {
                 // This relies on a connection opened earlier by connect or StartConference, since
                 // isOpen is not checked here.
                 speechOneClient.intelliConference.addCaller(callieno, lang);

            }
            catch
            {
                MessageBox.Show("Doesn't got the response from callie side,please try again");
            }
        }
    }
}
