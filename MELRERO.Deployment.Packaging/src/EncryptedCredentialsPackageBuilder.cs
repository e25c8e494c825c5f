using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MELRERO.Core;
using MELRERO.Core.Security;
using MELRERO.Engines.Crypto;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// Collects credentials by name and encrypts them for a deployment package: each gets its own AES session key, which is
    /// encrypted with the certificate's RSA public key; the user name and the password are encrypted with that key, each
    /// under its own IV.
    /// </summary>
    public sealed class EncryptedCredentialsPackageBuilder
    {
        private readonly List<KeyValuePair<string, Credential>> _credentials = new List<KeyValuePair<string, Credential>>();

        /// <summary>
        /// Adds a credential.
        /// </summary>
        /// <param name="credential">The credential.</param>
        /// <param name="id">The name that the credential is found by in the package.</param>
        public void Add(Credential credential, string id)
        {
            Argument.NotNull(credential, nameof(credential));
            Argument.NotNullOrEmpty(id, nameof(id));

            _credentials.Add(new KeyValuePair<string, Credential>(id, credential));
        }

        /// <summary>
        /// Encrypts the credentials added so far.
        /// </summary>
        /// <param name="publicKey">The public key of the certificate that the credentials are encrypted to.</param>
        /// <returns>One encrypted credential per credential added, in the order added.</returns>
        public IReadOnlyList<EncryptedCredentials> Build(PublicKey publicKey)
        {
            Argument.NotNull(publicKey, nameof(publicKey));

            var rsa = (RSA)publicKey.Key;
            var result = new List<EncryptedCredentials>(_credentials.Count);
            foreach (var entry in _credentials)
            {
                using (var aes = Aes.Create())
                {
                    byte[] encryptedKey = rsa.Encrypt(aes.Key, RSAEncryptionPadding.OaepSHA1);

                    byte[] userNameIV = aes.IV;
                    byte[] userName = Encoding.Unicode.GetBytes(entry.Value.UserName ?? string.Empty);
                    byte[] encryptedUserName;
                    using (var encryptor = aes.CreateEncryptor())
                        encryptedUserName = encryptor.TransformFinalBlock(userName, 0, userName.Length);

                    aes.GenerateIV();
                    byte[] passwordIV = aes.IV;
                    byte[] encryptedPassword;
                    using (var encryptor = aes.CreateEncryptor())
                        encryptedPassword = entry.Value.Password.ToEncryptedByteArray(encryptor);

                    result.Add(new EncryptedCredentials(null, encryptedKey, encryptedUserName, userNameIV, encryptedPassword, passwordIV, entry.Key));
                }
            }

            return result;
        }
    }
}
