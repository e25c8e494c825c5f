/*
 * Holds one credential pair for an entity, with the user name and password kept only as
 * RSA-encrypted bytes. One constructor accepts bytes that are already encrypted. The other
 * encrypts a plain user name and a protected password with the public key of the recipient's
 * certificate, so only the holder of the matching private key can read them.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MELRERO.Agent.Common.Properties;
using MELRERO.Core;
using MELRERO.Core.Security;

namespace MELRERO.Agent.Common
{
    public sealed class SecureCredentials
    {
        private readonly int _credentialsType;
        private readonly byte[] _encryptedPassword;
        private readonly byte[] _encryptedUserName;
        private readonly string _entityId;

        public SecureCredentials(int credentialsType,
                                 string entityId,
                                 byte[] encryptedUserName,
                                 byte[] encryptedPassword)
        {
            // Only the encrypted blobs are checked; credentialsType and entityId are stored
            // unchecked.
            Argument.NotNullOrEmpty(encryptedUserName, "encryptedUserName");
            Argument.NotNullOrEmpty(encryptedPassword, "encryptedPassword");

            _credentialsType = credentialsType;
            _entityId = entityId;
            _encryptedPassword = encryptedPassword;
            _encryptedUserName = encryptedUserName;
        }

        public SecureCredentials(int credentialsType,
                                 string entityId,
                                 string userName,
                                 SecureData password,
                                 X509Certificate2 intendedRecipient)
        {
            Argument.NotNullOrEmpty(userName, "userName");
            Argument.NotNull(password, "password");
            if (password.Length == 0)
            {
                throw new ArgumentException(Resources.EmptyPassword, "password");
            }
            Argument.NotNull(intendedRecipient, "intendedRecipient");

            _credentialsType = credentialsType;
            _entityId = entityId;

            // The cast throws when the certificate's key is not an RSACryptoServiceProvider, for
            // example when it is a non-RSA key.
            var rsa = (RSACryptoServiceProvider) intendedRecipient.PublicKey.Key;

            // UTF-16 encoding with PKCS#1 v1.5 padding (false) limits plaintext to the key size in
            // bytes minus 11: a 2048-bit key allows 245 bytes, so user names up to 122 characters.
            _encryptedUserName = rsa.Encrypt(Encoding.Unicode.GetBytes(userName), false);
            // The unprotected password bytes live only inside this using block and are disposed as
            // soon as they are encrypted.
            using (ZeroMemoryByteArray passwordBytes = password.Unprotect())
            {
                _encryptedPassword = rsa.Encrypt(passwordBytes.Value, false);
            }
        }

        public int CredentialsType
        {
            get { return _credentialsType; }
        }

        public string EntityId
        {
            get { return _entityId; }
        }

        public byte[] GetEncryptedPassword()
        {
            return _encryptedPassword;
        }

        public byte[] GetEncryptedUserName()
        {
            return _encryptedUserName;
        }
    }
}
