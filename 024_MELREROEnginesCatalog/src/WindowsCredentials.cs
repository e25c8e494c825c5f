using MELRERO.Core.Security;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// A Windows logon: the user name split from its domain ("DOMAIN\user" or "user@domain"),
    /// and the password.
    /// </summary>
    internal sealed class WindowsCredentials
    {
        internal WindowsCredentials(string userName, SecureData password)
        {
            Password = password;
            int separator = userName.IndexOf('\\');
            if (separator >= 0)
            {
                Domain = userName.Substring(0, separator);
                UserName = userName.Substring(separator + 1);
                return;
            }

            separator = userName.LastIndexOf('@');
            if (separator >= 0)
            {
                UserName = userName.Substring(0, separator);
                Domain = userName.Substring(separator + 1);
                return;
            }

            UserName = userName;
            Domain = string.Empty;
        }

        internal string UserName { get; }

        internal string Domain { get; }

        internal SecureData Password { get; }
    }
}
