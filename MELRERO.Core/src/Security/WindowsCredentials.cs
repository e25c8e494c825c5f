using MELRERO.Core.Win32;

namespace MELRERO.Core.Security
{
    /// <summary>
    /// A user name split into user and domain as Windows logons take them; a name without a domain
    /// keeps an empty domain.
    /// </summary>
    public sealed class WindowsCredentials
    {
        private readonly string _domain;
        private readonly SecureData _password;
        private readonly string _userName;

        public WindowsCredentials(string userName, SecureData password)
        {
            Argument.NotNullOrEmpty(userName, nameof(userName));

            if (WindowsAccount.TryParse(userName, out WindowsAccount account))
            {
                _userName = account.UserName;
                _domain = account.Domain;
            }
            else
            {
                _userName = userName;
                _domain = string.Empty;
            }
            _password = password;
        }

        public string Domain => _domain;

        public SecureData Password => _password;

        public string UserName => _userName;
    }
}
