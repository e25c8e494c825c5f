// Stand-in for the SpeechOne client (GarreRex.SpeechOne): the speech server behind it (remote microphone calls,
// interpreted conference calls, transcriptions) can't be had here. The client keeps its own connection state and
// raises the connect, disconnect, call and log events for what the caller did; no server ever sends a transcription.
using System;

namespace GarreRex
{
    public class SpeechOne
    {
        public delegate void ConnectHandler(SpeechOne client, EventArgs e);
        public delegate void DisconnectHandler(SpeechOne client, EventArgs e);
        public delegate void ErrorHandler(SpeechOne client, errorEventArgs e);
        public delegate void TranscriptionHandler(SpeechOne client, transcriptionEventArgs e);
        public delegate void CallEventHandler(SpeechOne client, callEventEventArgs e);
        public delegate void CallControlHandler(SpeechOne client, callControlEventArgs e);
        public delegate void LogHandler(SpeechOne client, string message);

        public event ConnectHandler onConnect;
        public event DisconnectHandler onDisconnect;
        public event ErrorHandler onError;
        public event TranscriptionHandler onTranscription;
        public event CallEventHandler onCallEvent;
        public event CallControlHandler onCallControl;
        public event LogHandler onLogMessage;

        private string user;
        private string password;
        private bool open;

        public SpeechOne()
        {
            remoteMicrophone = new RemoteMicrophone(this);
            intelliConference = new IntelliConference(this);
        }

        public SpeechOne(string user, string password) : this()
        {
            this.user = user;
            this.password = password;
        }

        public RemoteMicrophone remoteMicrophone { get; private set; }
        public IntelliConference intelliConference { get; private set; }

        public bool isOpen() { return open; }

        public void connect() { connect(user, password); }

        public void connect(string user, string password)
        {
            this.user = user;
            this.password = password;
            open = true;
            Log("connected as " + user);
            onConnect?.Invoke(this, EventArgs.Empty);
        }

        public void disconnect()
        {
            if (!open)
                return;
            open = false;
            Log("disconnected");
            onDisconnect?.Invoke(this, EventArgs.Empty);
        }

        internal void Call(string what)
        {
            if (!open)
            {
                onError?.Invoke(this, new errorEventArgs("not connected"));
                return;
            }
            Log(what);
            onCallEvent?.Invoke(this, new callEventEventArgs(what));
        }

        internal void Control(string what)
        {
            Log(what);
            onCallControl?.Invoke(this, new callControlEventArgs(what));
        }

        private void Log(string message) { onLogMessage?.Invoke(this, message); }
    }

    public class RemoteMicrophone
    {
        private readonly SpeechOne client;
        internal RemoteMicrophone(SpeechOne client) { this.client = client; }

        public void dial(string number, string language) { client.Call("dialing " + number + " (" + language + ")"); }
        public void endCall() { client.Call("call ended"); }
        public void changeLanguage(string language) { client.Control("language " + language); }
    }

    public class IntelliConference
    {
        private readonly SpeechOne client;
        internal IntelliConference(SpeechOne client) { this.client = client; }

        public void startConference(string caller, string language, string conference)
        {
            client.Call("conference " + conference + " calling " + caller + " (" + language + ")");
        }

        public void addCaller(string callee, string language) { client.Call("adding " + callee + " (" + language + ")"); }
    }

    public class errorEventArgs : EventArgs
    {
        private readonly string error;
        public errorEventArgs(string error) { this.error = error; }
        public string getError() { return error; }
    }

    public class transcriptionEventArgs : EventArgs
    {
        private readonly string transcription;
        public transcriptionEventArgs(string transcription) { this.transcription = transcription; }
        public string getTranscription() { return transcription; }
    }

    public class callEventEventArgs : EventArgs
    {
        private readonly string callEvent;
        public callEventEventArgs(string callEvent) { this.callEvent = callEvent; }
        public string getEvent() { return callEvent; }
    }

    public class callControlEventArgs : EventArgs
    {
        private readonly string control;
        public callControlEventArgs(string control) { this.control = control; }
        public string getControl() { return control; }
    }
}
