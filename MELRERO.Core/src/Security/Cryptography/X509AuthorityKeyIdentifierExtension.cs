using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    /// The authority key identifier extension (2.5.29.35), naming the issuer's key by its key
    /// identifier only.
    /// </summary>
    public sealed class X509AuthorityKeyIdentifierExtension : X509Extension
    {
        private const string AuthorityKeyIdentifierOid = "2.5.29.35";

        /// <summary>
        /// Identifies the issuer's key as its subject key identifier does: by the SHA-1 hash of the key.
        /// </summary>
        public X509AuthorityKeyIdentifierExtension(PublicKey issuerPublicKey, bool critical)
            : base(AuthorityKeyIdentifierOid, Encode(new X509SubjectKeyIdentifierExtension(issuerPublicKey, false).SubjectKeyIdentifier.FromHexString()), critical)
        {
        }

        public X509AuthorityKeyIdentifierExtension(AsnEncodedData encodedExtension, bool critical)
            : base(AuthorityKeyIdentifierOid, encodedExtension?.RawData, critical)
        {
        }

        /// <summary>
        /// SEQUENCE { [0] IMPLICIT OCTET STRING keyIdentifier }.
        /// </summary>
        private static byte[] Encode(byte[] keyIdentifier)
        {
            var encoded = new byte[keyIdentifier.Length + 4];
            encoded[0] = 0x30;
            encoded[1] = (byte)(keyIdentifier.Length + 2);
            encoded[2] = 0x80;
            encoded[3] = (byte)keyIdentifier.Length;
            keyIdentifier.CopyTo(encoded, 4);
            return encoded;
        }
    }
}
