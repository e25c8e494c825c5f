/*
 * Drives the speech app's jobs through the classes behind its screens, with no screen shown. The
 * jobs are dictation records saved and reloaded per user, the dictation keypad, translation
 * through a local server, and the trial check and contact tagging against local XML-RPC replies.
 * The chat roster, presence and conversation lookup run on the shared session. The constructor
 * points the static storage and settings at a new temporary folder and user u1, and Dispose
 * deletes that folder. Each LocalServer's address goes into a static URL setting before the call,
 * and its Requests show what was sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MELRERO.Common.Lib;
using MELRERO.Common.Models;
using MELRERO.Common.Models.Chat;
using MELRERO.Core.Common;
using MELRERO.Core.Lib;
using Languages = MELRERO.Core.Lib.Languages;
using MELRERO.Core.Services;
using MELRERO.Core.ViewModel.Dictation;
using Xunit;

namespace ST.Core.Tests
{
    /// <summary>
    /// The jobs of the speech screens, through the plain classes behind them. The tests share static settings,
    /// so they run one after another.
    /// </summary>
    [Collection("speech")]
    public class SpeechJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder name and
        /// never sees another test's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "st-core-tests-" + Guid.NewGuid().ToString("N"));

        public SpeechJobsTests()
        {
            // These are static, so every test must set them again; otherwise a test would write
            // into the folder that an earlier test's Dispose deleted.
            Storage.Folder = Path.Combine(folder, "store");
            Settings.FilePath = Path.Combine(folder, "settings.json");
            // Reset here because the dictation test switches the user to u2.
            GlobalSettings.UserId = "u1";
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void Dictation_history_saved_by_the_hub_loads_back_for_the_same_user_only()
        {
            var history = new DictationHistoryCollection();
            // Insert at index 0 puts this record first; it is the only record, so Single below
            // would fail if any other record were saved.
            history.Insert(0, new Dictation(Languages.DefaultLanguage) { DictationId = 3, Content = "hello world" });
            Storage.SaveDictationRecords(history);

            var loaded = Storage.LoadDictationRecords();
            Assert.Equal("hello world", loaded.Single().Content);
            // The language comes back with its name, so the saved record keeps the language and
            // not only the text.
            Assert.Equal("en_US", loaded.Single().Language.Name);

            GlobalSettings.UserId = "u2";
            // The same storage folder gives nothing to another user, so records are kept apart by
            // user id.
            Assert.Empty(Storage.LoadDictationRecords());
        }

        [Fact]
        public void Dictation_keypad_builds_and_trims_the_number()
        {
            var viewModel = new DictationViewModel();
            viewModel.Press.Execute("0");
            viewModel.Press.Execute("7");
            viewModel.Press.Execute("1");
            // Presses 0, 7 and 1 give "071", and the backspace drops the last digit, leaving "07".
            // The leading zero is kept, so the text is handled as a string and not as a number.
            viewModel.BackSpaceRemoval.Execute(null);
            Assert.Equal("07", viewModel.Text);
        }

        [Fact]
        public async Task Translation_of_primary_speech_asks_the_server_with_the_pair_codes_and_joins_the_conversation()
        {
            using (var server = new LocalServer("hola"))
            {
                TranslationService.ServiceUrl = server.Url;
                var languages = Languages.List;
                // The index is passed as well as the language, and the request is checked below
                // for the short codes en and es taken from en_US and es_MX.
                int spanish = languages.FindIndex(l => l.Name == "es_MX");
                var conversation = new TranslationConversation();

                var list = await conversation.TranslatePrimarySource("hello", languages[0], languages[spanish], 0, spanish);

                var translation = list.Single();
                Assert.Equal("hola", translation.TargetContent);
                Assert.Equal("hello", translation.SourceContent);
                Assert.Equal("es_MX", translation.TargetLanguage.Name);
                Assert.False(translation.IsSecondarySource);
                Assert.Contains("from=en&to=es", server.Requests.Single());
            }
        }

        /// <summary>
        /// The trial count is worked out from Settings.date, which is stored as text. The status
        /// comes back only through a static event, so the handler is attached for this test alone
        /// and removed in finally.
        /// </summary>
        [Fact]
        public async Task Interpreting_phone_trial_runs_out_after_seven_days()
        {
            string status = null;
            CommonFunctionality.OnGetStatusInterPrephone handler = s => status = s;
            CommonFunctionality.on_GetStatusInterPrephone += handler;
            try
            {
                Settings.date = DateTime.Today.AddDays(-3).ToString();
                // Three days after the stored date, the call gives "4", the days left of seven.
                Assert.Equal("4", await CommonFunctionality.GetDateTimeOfUser("u1"));

                using (var server = new LocalServer("<methodResponse><params><param><value>1168,20</value></param></params></methodResponse>"))
                {
                    AppConstants.infusionsoft_apiUrl = server.Url;
                    // Eight days back is past the seven days, so the status check raises the
                    // expired message through the event.
                    Settings.date = DateTime.Today.AddDays(-8).ToString();
                    await CommonFunctionality.GetInterPrephoneStatus();
                }
                Assert.Equal("InterPrephone Trial Expired", status);
            }
            finally
            {
                CommonFunctionality.on_GetStatusInterPrephone -= handler;
            }
        }

        [Fact]
        public async Task Forgotten_password_tags_the_contact_only_when_the_crm_answers_1()
        {
            using (var server = new LocalServer("<methodResponse><params><param><value><boolean>1</boolean></value></param></params></methodResponse>"))
            {
                AppConstants.infusionsoft_apiUrl = server.Url;
                // A boolean 1 in the reply makes the call return true, and the request carries the
                // contact id as an XML-RPC int.
                Assert.True(await CommonFunctionality.addGroupId("42", "1006"));
                Assert.Contains("<int>42</int>", server.Requests.Single());
            }
            using (var server = new LocalServer("<methodResponse><params><param><value><boolean>0</boolean></value></param></params></methodResponse>"))
            {
                AppConstants.infusionsoft_apiUrl = server.Url;
                // A boolean 0 makes the remove call return false.
                Assert.False(await CommonFunctionality.removeGroupId("42", "1006"));
            }
        }

        [Fact]
        public async Task Chat_roster_adds_a_contact_typed_by_its_network_and_presence_updates_it()
        {
            // The session is static and lasts across tests, so each chat test uses its own Jid,
            // and Single finds only that test's contact.
            var contacts = XmppSession.Session.Contacts;
            await contacts.ProcessContact(new Contact { Jid = "ann@yahoo.chat.example", Name = "Ann", Status = "away" }, XmppContactService.ProcessType.Roster);
            // The presence update carries no Name, but the assertions show that it keeps the
            // roster's name and changes only the status.
            await contacts.ProcessContact(new Contact { Jid = "ann@yahoo.chat.example", Status = "busy" }, XmppContactService.ProcessType.Presence);

            var ann = contacts.AllContacts.Single(c => c.Jid == "ann@yahoo.chat.example");
            // The contact type is taken from the Jid's domain, because the roster entry sets no
            // type.
            Assert.Equal(ContactType.Yahoo, ann.ContactType);
            Assert.Equal("Ann", ann.Name);
            Assert.Equal("busy", ann.Status);
        }

        [Fact]
        public async Task Chat_presence_takes_a_contact_that_goes_offline_out_of_the_online_list()
        {
            var contacts = XmppSession.Session.Contacts;
            await contacts.ProcessContact(new Contact { Jid = "dan@chat.example", Name = "Dan" }, XmppContactService.ProcessType.Roster);
            var dan = contacts.AllContacts.Single(c => c.Jid == "dan@chat.example");
            // Added by hand so that only the offline presence below can remove the contact.
            contacts.OnlineContacts.Add(dan);

            await contacts.ProcessContact(new Contact { Jid = "dan@chat.example", Status = "offline" }, XmppContactService.ProcessType.Presence);

            Assert.DoesNotContain(dan, contacts.OnlineContacts);
        }

        [Fact]
        public void Chat_conversation_is_found_by_the_remote_contact()
        {
            var bob = new Contact { Jid = "bob@chat.example", Name = "Bob" };
            var conversation = new Conversation(bob, Languages.DefaultLanguage, Languages.DefaultTranslation);
            XmppSession.Session.Conversations.AllConversations.Add(conversation);

            // A new Contact object with the same Jid finds the conversation, so the lookup
            // compares Jids and not references. The string overload gives null for an unknown Jid.
            Assert.Same(conversation, XmppSession.Session.Conversations.GetConversation(new Contact { Jid = "bob@chat.example" }));
            Assert.Null(XmppSession.Session.Conversations.GetConversation("nobody@chat.example"));
        }
    }
}
