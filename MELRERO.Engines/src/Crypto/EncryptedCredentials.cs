using MELRERO.Core;
namespace MELRERO.Engines.Crypto
{
    /// <summary>
    /// Contains encrypted private credentials delivered with a serialized object.
    /// </summary>
    public sealed class EncryptedCredentials
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptedCredentials"/> class from the specified value and credentials.
        /// </summary>
        /// <param name="blob">
        /// Identifier of a certificate in a blob form.
        /// </param>
        /// <param name="encryptedKey">
        /// Session key encrypted with a security certificate.
        /// </param>
        /// <param name="encryptedUserName">
        /// User name encrypted with the session key.
        /// </param>
        /// <param name="userNameIV">
        /// User name initialization vector for AES algorithm.
        /// </param>
        /// <param name="encryptedPassword">
        /// Password encrypted with the session key.
        /// </param>
        /// <param name="passwordIV">
        /// Password initialization vector for AES algorithm.
        /// </param>
        /// <param name="id">
        /// Identifier of a certificate that was used to sign a message.
        /// </param>
        public EncryptedCredentials(byte[] blob, byte[] encryptedKey, byte[] encryptedUserName, byte[] userNameIV, byte[] encryptedPassword, byte[] passwordIV, string? id)
        {
            // The blob and id are not checked, so either may be null or empty; only the key, the
            // encrypted values and both IVs must be non-empty.
            Argument.NotNullOrEmpty(encryptedKey, nameof(encryptedKey));
            Argument.NotNullOrEmpty(encryptedUserName, nameof(encryptedUserName));
            Argument.NotNullOrEmpty(userNameIV, nameof(userNameIV));
            Argument.NotNullOrEmpty(encryptedPassword, nameof(encryptedPassword));
            Argument.NotNullOrEmpty(passwordIV, nameof(passwordIV));
            // The arrays are stored as given and the getters return the same instances, so changes
            // made by the caller after construction show through the getters.
            _blob = blob;
            _encryptedKey = encryptedKey;
            _encryptedUserName = encryptedUserName;
            _userNameIV = userNameIV;
            _encryptedPassword = encryptedPassword;
            _passwordIV = passwordIV;
            _id = id;
        }
        /// <summary>
        /// The user name and the password each have their own IV, while both use the one encrypted
        /// session key.
        /// </summary>
        private readonly byte[] _blob;
        private readonly byte[] _encryptedKey;
        private readonly byte[] _encryptedPassword;
        private readonly byte[] _encryptedUserName;
        private readonly string? _id;
        private readonly byte[] _passwordIV;
        private readonly byte[] _userNameIV;

        /// <summary>
        /// The identifier of the certificate used to sign the message containing these credentials.
        /// </summary>
        public string? Id => _id;

        /// <summary>
        /// Returns the identifier of a certificate in a blob form.
        /// </summary>
        /// <returns>
        /// A byte array containing the credential part of a message header stripped of protocol information.
        /// </returns>
        public byte[] GetBlob() => _blob;

        /// <summary>
        /// Returns the session key encrypted with a security certificate.
        /// </summary>
        /// <returns>
        /// A byte array containing the encrypted session key.
        /// </returns>
        public byte[] GetEncryptedKey() => _encryptedKey;

        /// <summary>
        /// Returns the encrypted password.
        /// </summary>
        /// <returns>
        /// A byte array containing an encrypted password.
        /// </returns>
        public byte[] GetEncryptedPassword() => _encryptedPassword;

        /// <summary>
        /// Returns the encrypted user name.
        /// </summary>
        /// <returns>
        /// A byte array containing an encrypted user name.
        /// </returns>
        public byte[] GetEncryptedUserName() => _encryptedUserName;

        /// <summary>
        /// Returns the initialization vector for the encrypted password.
        /// </summary>
        /// <returns>
        /// A byte array initialization vector.
        /// </returns>
        public byte[] GetPasswordIV() => _passwordIV;

        /// <summary>
        /// Returns the initialization vector for the encrypted user name.
        /// </summary>
        /// <returns>
        /// A byte array initialization vector.
        /// </returns>
        public byte[] GetUserNameIV() => _userNameIV;
    }
}
