/*
 * Shows one conversation in a window titled with the remote contact's name and lists that
 * conversation's messages.
 */
using System.Windows;
using System.Windows.Controls;
using MELRERO.Common.Models.Chat;

namespace MELRERO.Core.Views.Chat
{
    /// <summary>
    /// Interaction logic for ConversationView.xaml
    /// </summary>
    public partial class ConversationView : Window
    {
        public ConversationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls the parameterless constructor first, so the XAML is loaded before Title and
        /// ItemsSource are set.
        /// </summary>
        public ConversationView(Conversation conversation) : this()
        {
            Title = conversation.RemoteContact.Name;
            ConversationHolder.ItemsSource = conversation.Messages;
        }
    }
}
