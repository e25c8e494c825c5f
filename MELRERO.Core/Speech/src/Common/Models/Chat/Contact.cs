/*
 * Holds a chat contact's identity and display data. Name, Status, IsOnline, ImageUri and
 * EmailAddress raise PropertyChanged when set, so bound lists refresh. The other properties are
 * plain auto-properties and notify nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MELRERO.Common.Models.Chat
{
    /// <summary>
    /// A chat contact of the roster, or the signed-in user; the contact lists bind to it.
    /// </summary>
    public class Contact : INotifyPropertyChanged
    {
        private string name;
        private string status;
        private bool isOnline;
        private string imageUri;
        private string emailAddress;

        public string Jid { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string GroupBy { get; set; }
        public string Source { get; set; }
        public ContactType ContactType { get; set; }

        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged. The property name comes from CallerMemberName, so setting Status sends
        /// "Status".
        /// </summary>
        public string Name { get { return name; } set { name = value; NotifyPropertyChanged(); } }
        public string Status { get { return status; } set { status = value; NotifyPropertyChanged(); } }
        public bool IsOnline { get { return isOnline; } set { isOnline = value; NotifyPropertyChanged(); } }
        public string ImageUri { get { return imageUri; } set { imageUri = value; NotifyPropertyChanged(); } }
        public string EmailAddress { get { return emailAddress; } set { emailAddress = value; NotifyPropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call skips raising when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
