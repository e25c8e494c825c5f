using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    /// Produces and checks attached CMS signed messages, where the signed content is embedded in
    /// the encoding.
    /// </summary>
    public static class CmsMessage
    {
        /// <summary>
        /// Creates a CMS message containing a signature for the specified parameters.
        /// </summary>
        /// <param name="message">The message to hash that should be encoded as a signature.</param>
        /// <param name="signingCertificate">The certificate to use to create the signature.</param>
        /// <returns>A valid CMS-format signature.</returns>
        public static byte[] SignMessage(byte[] message,
                                          X509Certificate2 signingCertificate)
        {
            Argument.NotNullOrEmpty(message, nameof(message));
            Argument.NotNull(signingCertificate, nameof(signingCertificate));

            // Defaults the digest to SHA-256 by its OID.
            return SignMessage(message, signingCertificate, new Oid(OidConstants.NistSha256));
        }

        /// <summary>
        /// Creates a CMS message containing a signature for the specified parameters.
        /// </summary>
        /// <param name="message">The message to hash that should be encoded as a signature.</param>
        /// <param name="signingCertificate">The certificate to use to create the signature.</param>
        /// <param name="hashAlgorithm">The algorithm that should be used to hash <paramref name="message"/>.</param>
        /// <returns>A valid CMS-format signature.</returns>
        public static byte[] SignMessage(byte[] message,
                                          X509Certificate2 signingCertificate,
            Oid hashAlgorithm)
        {
            Argument.NotNullOrEmpty(message, nameof(message));
            Argument.NotNull(signingCertificate, nameof(signingCertificate));

            // Attached content: the message bytes travel inside the encoded output, so the output
            // is always larger than the message.
            ContentInfo content = new System.Security.Cryptography.Pkcs.ContentInfo(message);

            CmsSigner cmsSigner = new CmsSigner(signingCertificate);
            // A null hashAlgorithm is not checked here and is passed straight to the signer.
            cmsSigner.DigestAlgorithm = hashAlgorithm;

            SignedCms cms = new System.Security.Cryptography.Pkcs.SignedCms(content);
            cms.ComputeSignature(cmsSigner);
            return cms.Encode();
        }

        /// <summary>
        /// Attempts to verify the signature of a CMS-encoded message.
        /// </summary>
        /// <param name="encodedMessage">The CMS-encoded message to check.</param>
        /// <param name="certificate">The certificate used to verify the message.</param>
        /// <param name="message">If <c>true</c> is returned, the signed inner content of <paramref name="encodedMessage"/>.</param>
        /// <returns><c>true</c> if the message's signature can be verified; otherwise, <c>false</c>.</returns>
        public static bool TryVerifyMessage(byte[] encodedMessage,
                                             X509Certificate2 certificate,
            out byte[] message)
        {
            Argument.NotNullOrEmpty(encodedMessage, nameof(encodedMessage));
            Argument.NotNull(certificate, nameof(certificate));

            SignedCms cms = new SignedCms();
            // Malformed input throws from here and is not turned into false; only a failed
            // signature check returns false.
            cms.Decode(encodedMessage);

            X509Certificate2Collection certificates = new X509Certificate2Collection { certificate };

            try
            {
                // verifySignatureOnly checks the signature against the supplied certificate but
                // skips chain and validity-period checks, so trust in the certificate must be
                // settled elsewhere.
                cms.CheckSignature(certificates, verifySignatureOnly: true);
            }
            catch (CryptographicException)
            {
                message = null;
                return false;
            }

            // Each signer must have been verified with the supplied certificate, not an embedded one.
            foreach (SignerInfo signerInfo in cms.SignerInfos)
            {
                if (signerInfo.Certificate != null &&
                    !signerInfo.Certificate.RawData.SequenceEqual(certificate.RawData))
                {
                    message = null;
                    return false;
                }
            }

            // Content is handed out only after the check passes; on failure message stays null.
            message = cms.ContentInfo.Content;
            return true;
        }
    }
}
