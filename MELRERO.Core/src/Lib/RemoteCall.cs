/*
 * Places a phone call through the SpeechOne client's remote microphone and keeps the latest
 * transcription in responsestring. ProcessRemoteMic creates the client, wires its events to the
 * private handlers, connects, waits a second and dials through remotecall. EndCall hangs up and
 * disconnects. It only has an effect after ProcessRemoteMic has created the client.
 */
using NAudio.Wave;
using System;
using System.Threading;
using GarreRex;

namespace MELRERO.Core.Lib
{
    public class RemoteCall
    {

        private SpeechOne speechOneClient;
        private bool connected;
        private bool authenticated;

        /// <summary>
        /// Each transcription event overwrites this, so it holds only the newest text. It stays
        /// empty until the first event arrives.
        /// </summary>
        public string responsestring = string.Empty;


        public RemoteCall()
        {

        }
        
     
        
        public string ProcessRemoteMic(string MobNumber, string langcode)
        {
            try
            {
                string MobNumber1 = MobNumber;
                string langcode1 = langcode;
               
                string username = "user@example.com";
                string password = "YOUR_PASSWORD";

                speechOneClient = new SpeechOne(username, password);
                speechOneClient.onConnect += new SpeechOne.ConnectHandler(speechOneClient_onConnect);
                speechOneClient.onDisconnect += new SpeechOne.DisconnectHandler(speechOneClient_onDisconnect);
                speechOneClient.onLogMessage += new SpeechOne.LogHandler(speechOneClient_onLogMessage);
                speechOneClient.onTranscription += new SpeechOne.TranscriptionHandler(speechOneClient_onTranscription);

                speechOneClient.connect();

               
                // remotecall dials only when isOpen() is true. This pause gives the connection
                // time to open. If it is still closed, nothing is dialed.
                Thread.Sleep(1000);

                string returnstring2 = remotecall(MobNumber1, langcode1);


                // Returns null once remotecall has run, whatever it returned. Only an exception
                // gives text back, namely its message.
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        

        public void EndCall()
        {
            // If no client exists yet, nothing happens. Otherwise any call on the remote
            // microphone is ended before the connection closes.
            if (speechOneClient != null)
            {
                if (speechOneClient.remoteMicrophone != null)
                {
                    speechOneClient.remoteMicrophone.endCall();

                }
                speechOneClient.disconnect();
            }
        }

        void speechOneClient_onTranscription(SpeechOne client, transcriptionEventArgs e)
        {
            responsestring = e.getTranscription();
           
        }
        void speechOneClient_onLogMessage(SpeechOne client, string message)
        {
        }

        /// <summary>
        /// Clears both flags when the connection drops. onConnect sets only connected.
        /// </summary>
        void speechOneClient_onDisconnect(SpeechOne client, System.EventArgs e)
        {
            authenticated = false;
            connected = false;

        }
        void speechOneClient_onConnect(SpeechOne client, System.EventArgs e)
        {

            connected = true;


        }

        /// <summary>
        /// Returns a prompt when either argument is null or empty, and an empty string otherwise.
        /// The arguments are checked only after the open check passes.
        /// </summary>
        string remotecall(string ph,string langcode)
        {

            if (speechOneClient.isOpen())
            {
                if (string.IsNullOrEmpty(ph) || string.IsNullOrEmpty(langcode))
                {
                    return "Please enter Language and Number before dialing number.";
                }
               
                string phonenumber = ph;
                string langCode = langcode;
                
            
                speechOneClient.remoteMicrophone.dial(phonenumber, langCode);
                Thread.Sleep(1000);




               
                return "";
            }
            return "";
        }
        /// <summary>
        /// Connects if closed, or closes and reopens an open connection. Returns false if any step
        /// throws.
        /// </summary>
        bool Connect()
        {
            try
            {
                if (!speechOneClient.isOpen())
                {
                    speechOneClient.connect();
                    return true;
                }
                else
                {
                    speechOneClient.disconnect();
                    speechOneClient.connect();
                  
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        
    }
}
