using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    /// A PKCS#10 certification request for the subject, key and extensions of a certificate that
    /// holds its private key, signed with that key and the certificate's own hash algorithm.
    /// </summary>
    public sealed class CertificationRequestInfo
    {
        private readonly byte[] _rawData;

        public CertificationRequestInfo(X509Certificate2 certificate)
        {
            Argument.NotNull(certificate, nameof(certificate));

            HashAlgorithmName hashAlgorithm = HashAlgorithmNameExtensions.FromCompatibleRsaOid(certificate.SignatureAlgorithm.Value) ?? HashAlgorithmName.SHA256;
            using (RSA key = certificate.GetRSAPrivateKey())
            {
                var request = new CertificateRequest(certificate.SubjectName, key, hashAlgorithm, RSASignaturePadding.Pkcs1);
                foreach (X509Extension extension in certificate.Extensions)
                    request.CertificateExtensions.Add(extension);
                _rawData = request.CreateSigningRequest();
            }
        }

        /// <summary>
        /// The DER-encoded request.
        /// </summary>
        public byte[] RawData => (byte[])_rawData.Clone();
    }
}
