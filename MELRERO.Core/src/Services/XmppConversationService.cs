/*
 * Keeps the in-memory list of chat conversations for the session and tells data-bound views when
 * the recent list may have changed. The constructor subscribes to the session's new-conversation
 * and new-incoming-message events and answers both with a change notification for
 * RecentConversations, which is recomputed from AllConversations on every read. Lookups by contact
 * or by Jid scan AllConversations under a lock on that collection. SampleData fills the list with
 * five demo conversations drawn from the session's contacts.
 */
using MELRERO.Common.Models.Chat;
using MELRERO.Core.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace MELRERO.Core.Services
{
    /// <summary>
    /// Raises PropertyChanged only for the computed RecentConversations; changes to
    /// AllConversations itself reach bindings through the ObservableCollection's own
    /// collection-change events.
    /// </summary>
    public class XmppConversationService : INotifyPropertyChanged
    {
        /// <summary>
        /// The session is used only to subscribe to its events and is not stored, but the handlers
        /// capture this service, so it stays alive as long as the session holds them.
        /// </summary>
        public XmppConversationService(XmppSession session)
        {
            AllConversations = new ObservableCollection<Conversation>();

            // Neither handler touches AllConversations; raising the name alone makes bindings
            // re-read the computed property and pick up whatever is in the list by then.
            session.OnNewConversation += (object sender, NewConversationEventArgs args) =>
                {
                    NotifyPropertyChanged("RecentConversations");
                };
            // A new message can change which conversations rank in the top ten, so the same
            // notification is raised.
            session.OnNewIncomingMessage += (object sender, NewIncomingMessageEventArgs args) =>
                {
                    NotifyPropertyChanged("RecentConversations");
                };
        }

        public ObservableCollection<Conversation> AllConversations { get; set; }

        /// <summary>
        /// Delegates to the Jid overload, so matching is by Jid alone; a null Contact throws here,
        /// outside that overload's try block.
        /// </summary>
        public Conversation GetConversation(Contact Contact)
        {
            return GetConversation(Contact.Jid);
        }

        /// <summary>
        /// Returns the first conversation whose RemoteContact.Jid equals the given string under
        /// ordinal comparison, or null when none matches. Any exception during the scan, such as
        /// one from a conversation with a null RemoteContact, is caught and also yields null, so
        /// callers get null for both a failure and no match.
        /// </summary>
        public Conversation GetConversation(string Jid)
        {
            lock (AllConversations)
            {
                try
                {
                    // Any followed by First walks the list up to twice; inside the lock, First
                    // finds the match Any has just seen.
                    if (AllConversations.Any(x => x.RemoteContact.Jid == Jid))
                    {
                        return AllConversations.First(x => x.RemoteContact.Jid == Jid);
                    }

                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sorts conversations by the Created time of their LastMessage, newest first, and keeps at
        /// most ten, so with five conversations all five come back. The query is lazy and runs
        /// again on each enumeration.
        /// </summary>
        public IEnumerable<Conversation> RecentConversations { get { return AllConversations.OrderByDescending(conv => conv.LastMessage.Created).Take(10); } }

        /// <summary>
        /// Loads the contact demo data first because each round i reads AllContacts[i] and
        /// AllContacts[i + 1]; with i up to 4, the contact list needs at least six entries.
        /// AllConversations[i] is taken to be the conversation just added, which holds only when
        /// the list starts empty.
        /// </summary>
        public void SampleData()
        {
            XmppSession.Session.Contacts.SampleData();
            for (int i = 0; i < 5; i++)
            {
                AllConversations.Add(new Conversation(XmppSession.Session.Contacts.AllContacts[i], Languages.List[0], Languages.List[21]));
                // Each conversation gets four messages alternating direction: i to i + 1 with
                // Languages.List[0] as source and [21] as target, then i + 1 to i with the pair
                // swapped, repeated once. For i = 2 that is contact 2 to 3, 3 to 2, 2 to 3, 3 to
                // 2.
                AllConversations[i].Messages.Add(new Message()
                        {
                            Changed = DateTime.Now,
                            Created = DateTime.Now,
                            From = XmppSession.Session.Contacts.AllContacts[i],
                            To = XmppSession.Session.Contacts.AllContacts[i + 1],
                            SourceContent = "Outoing Message",
                            TargetContent = "Outoing Message",
                            IsOutgoing = false,
                            SourceLanguage = Languages.List[0],
                            TargetLanguage = Languages.List[21]
                        });
                AllConversations[i].Messages.Add(new Message()
                        {
                            Changed = DateTime.Now,
                            Created = DateTime.Now,
                            From = XmppSession.Session.Contacts.AllContacts[i + 1],
                            To = XmppSession.Session.Contacts.AllContacts[i],
                            SourceContent = "Outoing Message",
                            TargetContent = "Incomming - Lorem ipsum dolor sit amet, vis ne dicat iuvaret apeirian, his eius error scaevola ex, eam decore alterum ad. Amet invidunt ut vis, mea ad dicta luptatum explicari, et sit scripta iuvaret. Fugit quando cu nec. Vel te natum petentium maluisset. Per ut soleat alterum principes, sea ei sale regione tibique, his te novum harum. Qui ne regione gloriatur sententiae.", IsOutgoing = true,
                            SourceLanguage = Languages.List[21],
                            TargetLanguage = Languages.List[0]
                        });
                AllConversations[i].Messages.Add(new Message()
                {
                    Changed = DateTime.Now,
                    Created = DateTime.Now,
                    From = XmppSession.Session.Contacts.AllContacts[i],
                    To = XmppSession.Session.Contacts.AllContacts[i + 1],
                    SourceContent = "Outoing Message",
                    TargetContent = "Outoing Message",
                    IsOutgoing = false,
                    SourceLanguage = Languages.List[0],
                    TargetLanguage = Languages.List[21]
                });
                AllConversations[i].Messages.Add(new Message()
                {
                    Changed = DateTime.Now,
                    Created = DateTime.Now,
                    From = XmppSession.Session.Contacts.AllContacts[i + 1],
                    To = XmppSession.Session.Contacts.AllContacts[i],
                    SourceContent = "Outoing Message",
                    TargetContent = "Incomming - Lorem ipsum dolor sit amet, vis ne dicat iuvaret apeirian, his eius error scaevola ex, eam decore alterum ad. Amet invidunt ut vis, mea ad dicta luptatum explicari, et sit scripta iuvaret. Fugit quando cu nec. Vel te natum petentium maluisset. Per ut soleat alterum principes, sea ei sale regione tibique, his te novum harum. Qui ne regione gloriatur sententiae.",
                    IsOutgoing = true,
                    SourceLanguage = Languages.List[21],
                    TargetLanguage = Languages.List[0]
                });
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers here pass the name explicitly; the CallerMemberName default fills it in only
        /// when called with no argument. Nothing is raised while no handler is attached.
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
