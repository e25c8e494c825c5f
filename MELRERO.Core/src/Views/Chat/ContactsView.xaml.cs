using System.Windows;
using System.Windows.Controls;
using MELRERO.Common.Models.Chat;
using MELRERO.Core.Services;

namespace MELRERO.Core.Views.Chat
{
    /// <summary>
    /// Interaction logic for ContactsView.xaml
    /// </summary>
    public partial class ContactsView : Window
    {
        public ContactsView()
        {
            InitializeComponent();
            // The roster of the chat session, filled from the accounts server.
            DataContext = XmppSession.Session.Contacts;
            Loaded += async (s, e) => await XmppSession.Session.Contacts.processNewDbContact();
        }

        #region Event Handler

        /// <summary>
        /// Back closes this window only; no other window is opened here.
        /// </summary>
        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the conversation with the chosen contact, starting one in the default language pair if there is
        /// none yet.
        /// </summary>
        private void Contact_Selected(object sender, SelectionChangedEventArgs e)
        {
            var contact = lstContacts.SelectedItem as Contact;
            if (contact == null)
                return;
            var conversation = XmppSession.Session.Conversations.GetConversation(contact);
            if (conversation == null)
            {
                conversation = new Conversation(contact, Lib.Languages.DefaultLanguage, Lib.Languages.DefaultTranslation);
                XmppSession.Session.Conversations.AllConversations.Add(conversation);
            }
            new ConversationView(conversation).Show();
        }

        #endregion Events
    }
}
