/*
 * A plain holder of public account fields, with no behaviour of its own.
 */
namespace MELRERO.Core.Views.Chat
{
    public class MyItem
    {
        public string email;
        public string password;
        public string unikey;
        public string ujid;
        public string pin;
        public string phone;
        public string firstname;
        public string lastname;
    }
}
