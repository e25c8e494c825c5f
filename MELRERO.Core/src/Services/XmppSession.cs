/*
 * Holds one process-wide chat session, built lazily on first access to Session, that owns the
 * contact and conversation services and the current user, along with feature flags, trial settings
 * and UI text read by other screens. The constructor creates the contact service before the
 * conversation service and hands each this instance, which lets the conversation service subscribe
 * to the new-conversation and new-incoming-message events. AuthenticateAsync shows a login view in
 * a popup and resumes only once that view reports completion. CurrentUser changes are pushed to
 * bindings, and the derived CurrentUserHasJid is announced with them.
 */
using MELRERO.Common.Models.Chat;
using System;
using System.Linq;
using System.Threading.Tasks;
using agsXMPP;
using MELRERO.Common.Models;
using MELRERO.Core.Views.Chat;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.ComponentModel;
using MELRERO.Core.Lib;
using System.Windows.Controls;
using MELRERO.Core.Common;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace MELRERO.Core.Services
{
    public class XmppSession : INotifyPropertyChanged
    {
        #region Public Variables

        /// <summary>
        /// As const values these are copied into any assembly compiled against them, so changing
        /// one means rebuilding those callers too.
        /// </summary>
        public const string XMPP_HOSTNAME = "chat.example";
        public const string XMPP_FB_HOSTNAME = "facebook.chat.example";
        public const string XMPP_GMAIL_HOSTNAME = "gtalk.chat.example";
        public const string XMPP_YAHOO_HOSTNAME = "yahoo.chat.example";
        public const string XMPP_AIM_HOSTNAME = "aim.chat.example";

        bool _AppTrial = false;
        bool _FirstLogin = false;
        bool _remotemicTrialPro = false;
        string _mictrialdays = "";
        string _interphonetrialdays = "";
        public int cursorPosiotion;
        public bool IsPrimaryFocus;
        public bool isSecondaryfocus;
        public XmppSession.CallingPage IsMicCalledScreen { get; set; }
        public XmppSession.ASRCallingPage IsASRCalledScreen { get; set; }

        public bool AppTrial
        {
            get { return _AppTrial; }
            set { _AppTrial = value; }
        }
        public bool FirstLogin
        {
            get { return _FirstLogin; }
            set { _FirstLogin = value; }
        }
        public string MicTrialDays
        {
            get { return _mictrialdays; }
            set { _mictrialdays = value; }
        }
        public string InterPrephoneTrialDays
        {
            get { return _interphonetrialdays; }
            set { _interphonetrialdays = value; }
        }

        public bool RemotemicTrial
        {
            get { return _remotemicTrialPro; }
            set { _remotemicTrialPro = value; }
        }

        public string serverMessage = "";
        #endregion

        #region Private Variables
        string _RemoteMicPaymentURL = "https://shop.example/app/manageCart/addProduct?productId=49&subscriptionPlanId=57";

        bool _isAppEnabled = true;
        bool _isInterPrephoneEnabled = true;
        bool _ismicEnabled = true;
        MELRERO.Core.Common.Language _userLangauge = new MELRERO.Core.Common.Language();
        
        Contact _currentUser;
        #endregion

        #region Events
        /// <summary>
        /// The conversation service subscribes to both to refresh its recent list.
        /// </summary>
        public event EventHandler<NewConversationEventArgs> OnNewConversation;
        public event EventHandler<NewIncomingMessageEventArgs> OnNewIncomingMessage;
        #endregion

        #region Static Singleton Instance
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode runs the private constructor once even
        /// when several threads read Session together; every later read returns that same instance.
        /// </summary>
        private static readonly Lazy<XmppSession> session = new Lazy<XmppSession>(() => new XmppSession());

        /// <summary>
        /// Both services receive this instance directly because Session has no value until this
        /// constructor returns; reading Session from inside either service constructor would
        /// re-enter the Lazy factory, which throws InvalidOperationException.
        /// </summary>
        private XmppSession()
        {
            Contacts = new XmppContactService(this);
            Conversations = new XmppConversationService(this);
        }

        public static XmppSession Session
        {
            get
            {
                return session.Value;
            }
        }
        #endregion

        #region Public Properties
        public XmppClientConnection Client { get; set; }
        
        public XmppContactService Contacts { get; set; }
        public XmppConversationService Conversations { get; set; }
        public RemoteMic RemotmicSetings { get; set; }

        /// <summary>
        /// A single static instance shared by every caller, so changes made to its properties are
        /// seen everywhere.
        /// </summary>
        public static Contact RELAY_CONTACT = new Contact() { Name = "ttyrelay", Jid = "ttyrelay@chat.example", ContactType = ContactType.MobileReplay };
        string cacheString;
        string passwordHash;
        string saltString;

        /// <summary>
        /// Unlike CurrentUser, assigning here raises no PropertyChanged, so bound views are not
        /// told of the change.
        /// </summary>
        public MELRERO.Core.Common.Language userLanguage
        {
            get
            {
                return _userLangauge;
            }
            set
            {
                _userLangauge = value;

            }
        }

        public Contact CurrentUser
        {
            get
            {
                return _currentUser;
            }

            // No equality check is made, so assigning the same user still notifies.
            // CurrentUserHasJid is announced too because it is derived from this value and has no
            // setter of its own to raise it.
            set
            {
                _currentUser = value;

                NotifyPropertyChanged("CurrentUser");
                NotifyPropertyChanged("CurrentUserHasJid");

            }
        }

        /// <summary>
        /// False when there is no user or when the Jid is null, empty or only whitespace.
        /// </summary>
        public bool CurrentUserHasJid
        {
            get
            {
                if (CurrentUser == null)
                    return false;
                else
                    return !string.IsNullOrWhiteSpace(CurrentUser.Jid);
            }
        }

        public async Task AuthenticateAsync()
        {
            await AuthenticationDialog();
        }

        /// <summary>
        /// Shows AuthenticationView in an open Popup and waits on a TaskCompletionSource that the
        /// view's OnComplete event completes; the int result is only a signal. TrySetResult lets
        /// OnComplete fire more than once without throwing. If OnComplete never fires, the task
        /// never finishes and the popup stays open.
        /// </summary>
        private async Task AuthenticationDialog()
        {
            // Popup and the view are WPF elements, so this has to run on an STA thread, normally
            // the UI thread.
            var popup = new Popup();
            popup.HorizontalAlignment = HorizontalAlignment.Stretch;
            popup.VerticalAlignment = VerticalAlignment.Stretch;

            var tcs = new TaskCompletionSource<int>();

            var authView = new AuthenticationView();
            authView.OnComplete += (s, e) => tcs.TrySetResult(1);
            popup.Child = authView;
            popup.IsOpen = true;

            // When started from the UI thread, the continuation resumes on that captured context,
            // so the popup is closed on the thread that opened it.
            await tcs.Task;
            popup.IsOpen = false;
        }

        /// <summary>
        /// These flags start as true, and their setters raise no PropertyChanged.
        /// </summary>
        public bool IsAppEnabled
        {
            get
            {
                return _isAppEnabled;
            }
            set
            {
                
                _isAppEnabled = value;
            }
        }

        public bool IsInterPrephoneEnabled
        {
            get
            {
                return _isInterPrephoneEnabled;
            }
            set
            {

                _isInterPrephoneEnabled = value;
            }
        }

        public bool IsmicEnabled
        {
            get
            {
                return _ismicEnabled;
            }
            set
            {

                _ismicEnabled = value;
            }
        }
        /// <summary>
        /// Has only a getter, so the value stays the one the field was initialized with.
        /// </summary>
        public string RemoteMicPaymentURL
        {
            get
            {
                return _RemoteMicPaymentURL;
            }

        }
        string _cash = "0";

        string _hash = "";

        string _key = "";

        string _uuid;

        string _salt = "";

        bool _isCallingPage = false;

        public enum CallingPage
        {
            Hubpage,Dictation,Translation
        };
        public enum ASRCallingPage
        {
            Conversation, Dictation, Translation
        };

        /// <summary>
        /// Returns the same fixed text on every read, independent of userLanguage.
        /// </summary>
        public string PopupMessageForCAll
        {
            get {
                return "Please dial the phone number you wish to use as your remote Microphone e.g. 0123456789 and select your lanuage then press Call. You will then recieve a call on that device, answer it and begin talking. Everything that you speak will be displayed in the app and also spoken back to you for verification. If you do not want the verification to speak back to you, press 5 to turn it off and as you take a pause from speaking the text will display on the screen. If you are in a class room or meeting you can leave your phone on the desk and transcribe or translate the entire meeting with Verification mode off. If you want to copy the text to another app just highlight, right click and select copy. ";
            
            }
        }
        
        #endregion

        #region Private Methods
        
        private static string defaultUserImage = "../Assets/Chat/defaultcontactimage.png";
        #endregion

        
        private void Client_OnConnected(object sender, EventArgs e)
        {
        }

        private void Client_OnDisconnected(object sender, EventArgs e)
        {
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached; CurrentUser's setter passes
        /// its names explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
