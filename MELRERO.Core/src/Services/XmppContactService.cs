/*
 * Keeps the chat contact list in two observable collections, one with all contacts and one with
 * the online subset, and exposes grouped, sorted views of them for binding. ProcessContact is the
 * entry point for roster and presence updates. It classifies a contact by its JID suffix, merges
 * it into an existing entry matched by JID or adds it, keeps the online subset in step, and pushes
 * the updated contact into open conversations. E-mail addresses come from an HTTP lookup keyed by
 * the JID's local part, and avatar URLs are built from an MD5 hash of that address or of the JID.
 * A timer-driven pass fills in missing addresses in batches, and SampleData and
 * processNewDbContact fill the lists from random or fetched data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MELRERO.Common;
using MELRERO.Common.Models;
using MELRERO.Common.Models.Chat;
using System.Windows.Threading;
using System.Net.Http;
using Newtonsoft.Json;
using MELRERO.Core.Views.Chat;

namespace MELRERO.Core.Services
{
    /// <summary>
    /// Raises PropertyChanged so that bindings on the grouped views, which are plain queries and
    /// not observable, read them again after the underlying collections change.
    /// </summary>
    public class XmppContactService : INotifyPropertyChanged
    {
        /// <summary>
        /// Debounce timer: the first collection change starts it and its tick stops it, so a burst
        /// of changes yields one pair of notifications.
        /// </summary>
        private DispatcherTimer dTimer;
        /// <summary>
        /// Drives the periodic pass that looks up e-mail and avatar for XMPP contacts whose address
        /// is still null.
        /// </summary>
        private DispatcherTimer externalDataTimer;
        /// <summary>
        /// Static, so every instance and every SampleData call draws from one random sequence.
        /// </summary>
        private static readonly Random _rnd = new Random();
        /// <summary>
        /// Selects which fields ProcessContact copies onto an existing contact: Roster takes names,
        /// phone, group and image, and Presence takes online state and status.
        /// </summary>
        public enum ProcessType { Roster, Presence }
        /// <summary>
        /// SampleData picks display names from this pool at random. Picks can repeat, so the JID
        /// appends the loop index to keep each one distinct.
        /// </summary>
        readonly string[] _names = new[] { "Garland Zeh", "Georgie Koeppel", "Terisa Schilling", "Mable Freel", "Isis Sellars", "Antony Gargiulo", "Evia Roussel", "Ona Snelling", "Kelsi Mickle", "Laila Buckler", "Hailey Derrow", "Alida Brisson", "Lenora Dann", "Jolie Curto", "Shantelle Reddin", "Zetta Mccaskey", "Rubi Sterling", "Kory Elkins", "Pat Wafford", "Lowell Cansler", "Rufus Bettis", "Dennis Yoshimoto", "Laronda Masse", "Marquetta Dampier", "Hortencia Wease", "Shawnna Allman", "Lashawn Heer", "Ossie Drury", "Marquetta Dampier", "Piedad Ascencio", "Sophia Boulter", "Adolph Ohler", "Agnus Dona", "Tena Wiseman", "Mendy Bhakta", "Iona Evans", "Theda Demaris", "Kittie Ackerman", "Adah Mends", "Georgianna Pinard", "Olga Wooldridge", "Jennie Bently", "Willia Bresler" };
        /// <summary>
        /// Relative image paths that SampleData assigns as avatars.
        /// </summary>
        readonly string[] _urls = new[] { "../Assets/Chat/Samples/sample01@chat.example.png", "../Assets/Chat/Samples/sample02@chat.example.png", "../Assets/Chat/Samples/sample03@chat.example.png", "../Assets/Chat/Samples/sample04@chat.example.png", "../Assets/Chat/Samples/sample05@chat.example.png", "../Assets/Chat/Samples/sample06@chat.example.png", "../Assets/Chat/Samples/sample07@chat.example.png", "../Assets/Chat/Samples/sample08@chat.example.png", "../Assets/Chat/Samples/sample09@chat.example.png", "../Assets/Chat/Samples/sample10@chat.example.png", "../Assets/Chat/Samples/sample11@chat.example.png" };
        /// <summary>
        /// Master list, keyed by Jid in ProcessContact, which adds each new JID once.
        /// </summary>
        public ObservableCollection<Contact> AllContacts { get; set; }
        /// <summary>
        /// Holds the same Contact instances as AllContacts, not copies, so an edit made through
        /// either list shows in both.
        /// </summary>
        public ObservableCollection<Contact> OnlineContacts { get; set; }
        /// <summary>
        /// Starts with both collections empty.
        /// </summary>
        public XmppContactService(XmppSession session)
        {
            AllContacts = new ObservableCollection<Contact>();
            OnlineContacts = new ObservableCollection<Contact>();
        }

        /// <summary>
        /// Rebuilt on every read. Contacts are sorted by group, then status, then name before
        /// grouping, so groups come out in group-key order and each group keeps the
        /// status-then-name order inside.
        /// </summary>
        public IEnumerable<IGrouping<string, Contact>> GroupedContacts
        {
            get
            {
                return from act in AllContacts
                       orderby act.GroupBy, act.Status, act.Name
                       group act by act.GroupBy into grp
                       select grp;
            }
        }

        /// <summary>
        /// Same query as GroupedContacts, run over the online subset only.
        /// </summary>
        public IEnumerable<IGrouping<string, Contact>> GroupedOnlineContacts
        {
            get
            {
                return from act in OnlineContacts
                       orderby act.GroupBy, act.Status, act.Name
                       group act by act.GroupBy into grp
                       select grp;
            }
        }

        /// <summary>
        /// Groups by Source while still sorting by GroupBy first. Groups therefore appear in the
        /// order their first member reaches in that sort, and members stay ordered by group, status
        /// and name within each source.
        /// </summary>
        public IEnumerable<IGrouping<string, Contact>> GroupedBySourceContacts
        {
            get
            {
                return from act in AllContacts
                       orderby act.GroupBy, act.Status, act.Name
                       group act by act.Source into grp
                       select grp;
            }
        }

        /// <summary>
        /// Source grouping of the online subset, with the same ordering as GroupedBySourceContacts.
        /// </summary>
        public IEnumerable<IGrouping<string, Contact>> GroupedBySourceOnlineContacts
        {
            get
            {
                return from act in OnlineContacts
                       orderby act.GroupBy, act.Status, act.Name
                       group act by act.Source into grp
                       select grp;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name only when no name is passed. Callers
        /// here pass explicit names because they signal changes to other properties.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Builds a 250-pixel Gravatar URL from a lowercase MD5 hex hash. If the email is blank and
        /// the JID ends with the local chat domain, the JID is hashed and an identicon is requested
        /// as the fallback image. In every other case the email argument is hashed as given.
        /// </summary>
        public string GetAvatar(string email, string jid)
        {
            string avatarUrl = string.Empty;
            if (string.IsNullOrWhiteSpace(email) && jid.EndsWith("@chat.example"))
            {
                avatarUrl = string.Format("http://www.gravatar.com/avatar/{0}?d=identicon&s=250", ComputeMD5(jid));
            }
            else
            {
                avatarUrl = string.Format("http://www.gravatar.com/avatar/{0}?&s=250", ComputeMD5(email));
            }
            return avatarUrl;
        }

        /// <summary>
        /// Looks up an e-mail over HTTP using only the JID's local part, so user@host sends user.
        /// The body is returned as the address unless it is the sentinel -1. That sentinel and any
        /// non-success status both give an empty string, while network errors propagate to the
        /// caller.
        /// </summary>
        public async Task<string> GetEmail(string Jid)
        {
            string returnEmail;

            string emailurl = "https://accounts.example/flex/getemailult?user={0}";
            string emailstr = string.Format(emailurl, Jid.Split('@')[0]);
            var httpClient = new System.Net.Http.HttpClient();
            var response = await httpClient.GetAsync(emailstr);
            if (response.IsSuccessStatusCode)
            {
                string lemail = await response.Content.ReadAsStringAsync();
                if (lemail != "-1")
                {
                    returnEmail = lemail;
                }
                else
                {
                    returnEmail = string.Empty;
                }
            }
            else
            {
                returnEmail = string.Empty;
            }

            return returnEmail;
        }
        /// <summary>
        /// The UTF-8 bytes hash to 16 bytes. BitConverter writes them as 47 characters of
        /// dash-separated uppercase pairs, so removing the dashes and lowercasing gives the
        /// 32-character hex form that Gravatar expects.
        /// </summary>
        private static string ComputeMD5(string str)
        {
            var md5 = System.Security.Cryptography.CryptoConfig.CreateFromName("MD5") as System.Security.Cryptography.HashAlgorithm;
            var encoding = new System.Text.UTF8Encoding();
            byte[] data = md5.ComputeHash(encoding.GetBytes(str));
            return BitConverter.ToString(data).Replace("-", string.Empty).ToLower();
        }
        /// <summary>
        /// Fetches contacts for indices 1 to 50 as JSON and adds each one as an online contact with
        /// a first name and JID. It writes to the session's contact service and adds every item
        /// without looking for an existing JID. Any failure is swallowed, and items added before
        /// the failure stay in place.
        /// </summary>
        public async Task processNewDbContact()
        {
            try
            {
                var sUri = new Uri("http://unifiedserver.example/REST/RequestHandler/fetchContacts?start=1&end=50&key=" + MELRERO.Common.Models.AppConstants.AppKey_NewDB);
                var httpClient = new HttpClient();

                var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, sUri);
                HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);
                var content = await response.Content.ReadAsStringAsync();

                var responseString = content;

                // Each element must match MyItem. A malformed body, or one that deserializes to
                // null, throws and lands in the empty catch.
                List<MyItem> list = JsonConvert.DeserializeObject<List<MyItem>>(responseString);
                foreach (MyItem item in list)
                {
                    Contact c = new Contact()
                    {
                        Name = item.firstname,
                        Status = "online",
                        IsOnline = true,
                        Jid = item.ujid
                    };
                    // The same instance goes into both lists, so later state changes reach both.
                    XmppSession.Session.Contacts.OnlineContacts.Add(c);
                    XmppSession.Session.Contacts.AllContacts.Add(c);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Merges a roster or presence update into the lists by JID. Contact type and
        /// system-account naming are set on the incoming contact first, so the merge below carries
        /// them onto the stored entry.
        /// </summary>
        public async Task ProcessContact(Contact c, ProcessType processMode)
        {
            // An update about the signed-in user refreshes the session's user object, including
            // e-mail and avatar. It returns before the lists are touched, so the user's own JID
            // never enters AllContacts through this path.
            if (XmppSession.Session.CurrentUser != null && c.Jid == XmppSession.Session.CurrentUser.Jid)
            {
                XmppSession.Session.CurrentUser.FirstName = c.FirstName;
                XmppSession.Session.CurrentUser.LastName = c.LastName;
                XmppSession.Session.CurrentUser.Name = c.Name;
                XmppSession.Session.CurrentUser.IsOnline = c.IsOnline;
                XmppSession.Session.CurrentUser.Status = c.Status;
                Contact curUser = XmppSession.Session.CurrentUser;
                curUser.EmailAddress = await GetEmail(c.Jid);
                //update current user image
                XmppSession.Session.CurrentUser.ImageUri = GetAvatar(XmppSession.Session.CurrentUser.EmailAddress, c.Jid);

                return;
            }

            // Decides between merge and add. Matching uses exact, case-sensitive JID equality.
            var isExisting = AllContacts.Any(x => x.Jid == c.Jid);

            // Transport contacts are told apart by JID suffix, checked in this order. Anything
            // else, including the bare transport domains below, counts as plain XMPP.
            if (c.Jid.EndsWith("@facebook.chat.example"))
                c.ContactType = ContactType.Facebook;
            else if (c.Jid.EndsWith("@aim.chat.example"))
                c.ContactType = ContactType.Aim;
            else if (c.Jid.EndsWith("@yahoo.chat.example"))
                c.ContactType = ContactType.Yahoo;
            else if (c.Jid.EndsWith("@gtalk.chat.example"))
                c.ContactType = ContactType.Google;
            else
                c.ContactType = ContactType.Xmpp;

            // A JID equal to a transport domain is that gateway's service account. It gets a fixed
            // display name and is marked offline, so it is never added to OnlineContacts as a new
            // entry and a presence update removes it.
            if (c.Jid == "facebook.chat.example")
            {
                c.Name = "Facebook System Messages";
                c.IsOnline = false;
            }
            else if (c.Jid == "aim.chat.example")
            {
                c.Name = "AIM System Messages";
                c.IsOnline = false;
            }
            else if (c.Jid == "yahoo.chat.example")
            {
                c.Name = "Yahoo System Messages";
                c.IsOnline = false;
            }
            else if (c.Jid == "gtalk.chat.example")
            {
                c.Name = "Google System Messages";
                c.IsOnline = false;
            }

            if (isExisting)
            {
                // ContactType is copied in both modes; the remaining fields depend on the update
                // kind.
                var existingContact = AllContacts.First(x => x.Jid == c.Jid);
                existingContact.ContactType = c.ContactType;

                switch (processMode)
                {
                    case ProcessType.Roster:
                        existingContact.FirstName = c.FirstName;
                        existingContact.LastName = c.LastName;
                        existingContact.PhoneNumber = c.PhoneNumber;
                        existingContact.GroupBy = c.GroupBy;
                        existingContact.Name = c.Name;
                        existingContact.ImageUri = c.ImageUri;
                        // Conversations hold their own RemoteContact reference, so the refreshed
                        // contact is pushed into them.
                        UpdateConversationContacts(existingContact);
                        break;

                    case ProcessType.Presence:
                        existingContact.IsOnline = c.IsOnline;
                        existingContact.Status = c.Status;
                        // Keeps OnlineContacts in step: going offline removes the contact, and
                        // going online adds it only if absent, so repeated presence updates create
                        // no duplicates.
                        if (!existingContact.IsOnline)
                            OnlineContacts.Remove(existingContact);
                        else if (!OnlineContacts.Contains(existingContact))
                            OnlineContacts.Add(existingContact);
                        NotifyPropertyChanged("OnlineContacts");
                        // The looked-up address and avatar are written to the incoming contact c,
                        // which temp_c refers to as well, and not to existingContact.
                        if (existingContact.IsOnline && !string.IsNullOrWhiteSpace(c.Jid))
                        {
                            var temp_c = c;
                            temp_c.EmailAddress = await GetEmail(c.Jid);
                            if (c.ContactType == MELRERO.Common.Models.Chat.ContactType.Xmpp)
                            {
                                c.ImageUri = GetAvatar(c.EmailAddress, c.Jid);
                            }
                        }
                        break;
                }
            }
            else
            {
                // A new contact gets an address lookup before being added only when it is online,
                // and an avatar only when it is also XMPP.
                if (c.IsOnline && !string.IsNullOrWhiteSpace(c.Jid))
                {
                    c.EmailAddress = await GetEmail(c.Jid);
                    if (c.ContactType == MELRERO.Common.Models.Chat.ContactType.Xmpp)
                    {
                        c.ImageUri = GetAvatar(c.EmailAddress, c.Jid);
                    }
                }
                AllContacts.Add(c);
                // Lets a conversation opened before the roster arrived pick up this instance as
                // its RemoteContact.
                UpdateConversationContacts(c);
                if (c.IsOnline)
                {
                    OnlineContacts.Add(c);
                    NotifyPropertyChanged("OnlineContacts");
                }
            }
        }

        /// <summary>
        /// Exceptions are swallowed, so a missing session, conversation list or RemoteContact
        /// simply skips the update.
        /// </summary>
        private void UpdateConversationContacts(Contact contact)
        {
            try
            {
                var contactConversations = from x in XmppSession.Session.Conversations.AllConversations
                                           where x.RemoteContact.Jid == contact.Jid
                                           select x;
                foreach (var cnv in contactConversations)
                {
                    cnv.RemoteContact = contact;
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts the debounce timer only when it is idle, so the first change in a burst schedules
        /// one notification and later changes are absorbed.
        /// </summary>
        private void Contacts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!dTimer.IsEnabled)
            {
                dTimer.Start();
            }
        }

        /// <summary>
        /// Signals the online list and the grouped view, then stops so that the next collection
        /// change can start the timer again.
        /// </summary>
        private void dTimer_Tick(object sender, object e)
        {
            NotifyPropertyChanged("OnlineContacts");
            NotifyPropertyChanged("GroupedContacts");
            dTimer.Stop();
        }

        /// <summary>
        /// Stops the timer while lookups are awaited so ticks cannot overlap, then restarts it at
        /// the end. A contact that GetEmail gives an empty string no longer matches the null filter
        /// and is not retried. A contact whose lookup throws stays null and is tried again on the
        /// next tick.
        /// </summary>
        private async void externalDataTimer_Tick(object sender, object e)
        {
            externalDataTimer.Stop();
            var contactsWithIncompleteProfile = from act in AllContacts where act.EmailAddress == null && act.ContactType == ContactType.Xmpp select act;

            // ToList snapshots at most 1000 contacts up front. The lazy query would otherwise run
            // over AllContacts while the awaits let it change and while EmailAddress is being set.
            foreach (var contact in contactsWithIncompleteProfile.Take(1000).ToList())
            {
                try
                {
                    contact.EmailAddress = await GetEmail(contact.Jid);
                    contact.ImageUri = GetAvatar(contact.EmailAddress, contact.Jid);
                }
                catch
                {
                }
            }
            externalDataTimer.Start();
        }

        /// <summary>
        /// Adds ten random contacts. The i values 0, 3, 6 and 9 satisfy i % 3 == 0, so four of them
        /// are online. Each type is a random ContactType value that does not depend on the JID.
        /// </summary>
        public void SampleData()
        {
            for (int i = 0; i < 10; i++)
            {
                string url = _urls[_rnd.Next(_urls.Count())];
                string name = _names[_rnd.Next(_names.Count())];
                Array values = Enum.GetValues(typeof(ContactType));
                ContactType randomType = (ContactType)values.GetValue(_rnd.Next(values.Length));

                var c = new Contact
                {
                    Jid = "" + name + i,
                    Name = name,
                    Status = (i % 3 == 0) ? "Online" : "Unavailable",
                    IsOnline = (i % 3 == 0) ? true : false,
                    ImageUri = url,
                    ContactType = randomType,
                };
                AllContacts.Add(c);
                if (c.IsOnline)
                    OnlineContacts.Add(c);
            }
            // Both notifications are raised once after the loop rather than once per contact.
            NotifyPropertyChanged("OnlineContacts");

            NotifyPropertyChanged("GroupedContacts");
        }
    }


}
