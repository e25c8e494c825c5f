/*
 * Pairs a user name with a SecureData password, both fixed at construction after the Argument
 * checks; the properties return the stored references unchanged.
 */
namespace MELRERO.Core.Security
{
    public sealed class Credential
    {
        private readonly SecureData _password;
        private readonly string _userName;

        public Credential(string userName, SecureData password)
        {
            Argument.NotNullOrEmpty(userName, nameof(userName));
            Argument.NotNull(password, nameof(password));

            _userName = userName;
            _password = password;
        }

        public SecureData Password => _password;

        public string UserName => _userName;
    }
}
