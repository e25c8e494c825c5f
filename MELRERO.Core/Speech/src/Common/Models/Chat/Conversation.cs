/*
 * Groups one remote contact's messages with the language each side uses. The message collection
 * notifies bound lists as messages are added.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace MELRERO.Common.Models.Chat
{
    /// <summary>
    /// A chat with one remote contact, each side in its own language.
    /// </summary>
    public class Conversation
    {
        public Conversation(Contact remoteContact, Language localLanguage, Language remoteLanguage)
        {
            RemoteContact = remoteContact;
            LocalLanguage = localLanguage;
            RemoteLanguage = remoteLanguage;
            // Messages starts empty, so LastMessage returns null until the first message is added.
            Messages = new ObservableCollection<Message>();
        }

        public Contact RemoteContact { get; set; }
        public Language LocalLanguage { get; set; }
        public Language RemoteLanguage { get; set; }
        public ObservableCollection<Message> Messages { get; set; }

        public Message LastMessage
        {
            // LastOrDefault picks the most recently added item, since the collection keeps
            // insertion order.
            get { return Messages.LastOrDefault(); }
        }
    }
}
