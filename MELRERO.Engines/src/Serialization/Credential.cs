using System;
using System.Security.Cryptography;
using MELRERO.Core;
using MELRERO.Core.Security;
using Credential_ = MELRERO.Core.Security.Credential;


namespace MELRERO.Engines.Serialization
{
    /// <summary>
    /// A credential suitable for serialization.
    /// </summary>
    [Serializable]
    public sealed class Credential
    {
        /// <summary>
        /// This field and the user name are the only state written when the object is serialized.
        /// </summary>
        private readonly byte[] _encryptedPassowrd;
        private readonly string _userName;


        /// <summary>
        /// Initializes a new instance of the <see cref="Credential"/> class.
        /// </summary>
        /// <param name="credential">The <see cref="Credential_"/> object from which will
        /// will be taken the user name and password.</param>
        /// <param name="encryptionTransform">The <see cref="ICryptoTransform"/> to use to
        /// encrypt the user's password.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="credential"/> is <see langword="null"/>.</para>
        /// <para>- or -</para>
        /// <para><paramref name="encryptionTransform"/> is <see langword="null"/>.</para>
        /// </exception>
        public Credential(Credential_ credential, ICryptoTransform encryptionTransform)
        {
            Argument.NotNull(credential, nameof(credential));
            Argument.NotNull(encryptionTransform, nameof(encryptionTransform));
            _userName = credential.UserName;
            // Only the encrypted form of the password is kept in the object, so serializing this
            // type never writes the plain password.
            _encryptedPassowrd = credential.Password.ToEncryptedByteArray(encryptionTransform);
        }


        /// <summary>
        /// Internal, so the surrogate in this assembly can rebuild the original credential when the
        /// object is read back.
        /// </summary>
        internal string UserName
        {
            get { return _userName; }
        }


        internal byte[] EncryptedPassword
        {
            get { return _encryptedPassowrd; }
        }
    }
}
