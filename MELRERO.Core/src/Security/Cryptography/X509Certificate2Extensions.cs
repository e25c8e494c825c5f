using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core.Win32;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    ///   Extensions on the <see cref="X509Certificate2" /> class.
    /// </summary>
    public static class X509Certificate2Extensions
    {
        /// <summary>
        ///   Deletes the key container associated with the certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        public static void DeleteKeyContainer(this X509Certificate2 certificate)
        {
            Argument.NotNull(certificate, nameof(certificate));

            // Deleting a key container needs the private key, so a certificate with only a public
            // key is rejected before any key is opened.
            if (!certificate.HasPrivateKey)
                throw new ArgumentException(Properties.Resources.MustHavePrivateKey);

            // The key is opened only as RSA; the branches below assume a non-null
            // RSACryptoServiceProvider or RSACng.
            using (var privateKey = certificate.GetRSAPrivateKey())
            {
                // Handle certificates stored in the CAPI key storage
                if (privateKey is RSACryptoServiceProvider capiKey)
                {
                    // A CAPI key is removed through its CSP container info, so the CNG provider
                    // checks below never run for it.
                    Capi.DeleteKeyContainer(capiKey.CspKeyContainerInfo);
                    return;
                }

                // Any RSA key that is not a CAPI key is assumed to be CNG; another RSA type throws
                // an InvalidCastException here.
                var cngKey = (RSACng) privateKey;
                // CNG can open keys held by legacy CAPI providers, and those containers must be
                // deleted through CAPI with the matching provider name and type; only a key in the
                // software key storage provider is deleted through CNG itself.
                if (cngKey.Key.Provider == CngProvider.MicrosoftSoftwareKeyStorageProvider)
                    cngKey.Key.Delete();
                else if (cngKey.Key.Provider == new CngProvider("Microsoft Enhanced RSA and AES Cryptographic Provider"))
                    Capi.DeleteKeyContainer(cngKey.Key.KeyName, "Microsoft Enhanced RSA and AES Cryptographic Provider", NativeMethods.PROV_RSA_AES, cngKey.Key.IsMachineKey);
                else if (cngKey.Key.Provider == new CngProvider("Microsoft Enhanced Cryptographic Provider v1.0"))
                    Capi.DeleteKeyContainer(cngKey.Key.KeyName, "Microsoft Enhanced Cryptographic Provider v1.0", NativeMethods.PROV_RSA_FULL, cngKey.Key.IsMachineKey);
                else
                    throw new CryptographicException(
                        string.Format(CultureInfo.CurrentCulture, Properties.Resources.UnsupportedCryptoProvider_1, cngKey.Key.Provider));
            }
        }

        /// <summary>
        ///   Exports the chain of certificates from the specified certificate to the root CA certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="useMachineContext">
        ///   <see langword="true" /> to use the computer's context; <see langword="false" /> to use the user's context.
        /// </param>
        /// <returns>The chain of certificates.</returns>
        public static byte[] ExportCertificateChain(this X509Certificate2 certificate, bool useMachineContext)
        {
            Argument.NotNull(certificate, nameof(certificate));

            return certificate.GetCertificateChain(useMachineContext)
                              .Export(X509ContentType.Pkcs7);
        }

        /// <summary>
        ///   Gets the chain of certificates from the specified certificate to the root CA certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="useMachineContext">
        ///   <see langword="true" /> to use the computer's context; <see langword="false" /> to use the user's context.
        /// </param>
        /// <returns>The chain of certificates.</returns>
        public static X509Certificate2Collection GetCertificateChain(this X509Certificate2 certificate, bool useMachineContext)
        {
            Argument.NotNull(certificate, nameof(certificate));

            using (var chain = new X509Chain(useMachineContext))
            {
                // The result of Build is ignored, so a chain that does not validate still yields
                // whatever elements were found, which may be only the certificate itself.
                chain.Build(certificate);
                var collection = new X509Certificate2Collection();
                // Chain elements run from the end-entity certificate up toward the root, and the
                // collection keeps that order.
                foreach (var element in chain.ChainElements)
                    collection.Add(element.Certificate);

                return collection;
            }
        }

        /// <summary>
        ///   Gets the enhanced key usages of a certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns>The key usages.</returns>
        public static IEnumerable<Oid> GetEnhancedKeyUsages(this X509Certificate2 certificate)
        {
            Argument.NotNull(certificate, nameof(certificate));

            // Usages from every enhanced key usage extension are flattened into one sequence, and
            // the query runs lazily, only when enumerated. A certificate with no such extension
            // yields an empty sequence, not null.
            return from ext in certificate.Extensions.OfType<X509EnhancedKeyUsageExtension>()
                   from usage in ext.EnhancedKeyUsages.Cast<Oid>()
                   select usage;
        }

        /// <summary>
        ///   Get the subject key identifier of the certificate
        /// </summary>
        /// <param name="certificate">The certificate</param>
        /// <returns>The subject key identifier, typically encoded as a hex value.</returns>
        /// <exception cref="System.InvalidOperationException">
        ///   The subject key identifier extension is not present in the certificate.
        /// </exception>
        public static string GetSubjectKeyIdentifier(this X509Certificate2 certificate)
        {
            Argument.NotNull(certificate, nameof(certificate));

            // The indexer returns null when the OID is absent, which the check below turns into an
            // InvalidOperationException.
            var skid = (X509SubjectKeyIdentifierExtension) certificate.Extensions[NativeMethods.CryptoConstants.OID_SUBJECT_KEY_IDENTIFIER];
            if (skid == null)
                throw new InvalidOperationException(Properties.Resources.KeyIdentifierExtensionNotPresent);

            return skid.SubjectKeyIdentifier;
        }

        /// <summary>
        ///   Determines whether the certificate is self-signed.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns>
        ///   <see langword="true" /> if the certificate is self-signed; otherwise, <see langword="false" />.
        /// </returns>
        public static bool IsSelfSigned(this X509Certificate2 certificate)
        {
            Argument.NotNull(certificate, nameof(certificate));

            var subjectName = certificate.SubjectName;
            var issuerName = certificate.IssuerName;
            // Comparing lengths first avoids a memcmp over unequal buffers and rejects the obvious
            // mismatch cheaply.
            if (subjectName.RawData.Length != issuerName.RawData.Length)
                return false;

            // This compares the raw DER bytes of subject and issuer, so names that match only
            // after normalization are not treated as equal, and no signature check is made.
            return NativeMethods.memcmp(subjectName.RawData, issuerName.RawData, (IntPtr)subjectName.RawData.Length) == 0;
        }

        /// <summary>
        ///   Issues a new certificate.
        /// </summary>
        /// <param name="certificate">The issuer certificate.</param>
        /// <param name="subjectName">Name of the subject.</param>
        /// <param name="subjectPublicKey">The subject's public key.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="start">The start time.</param>
        /// <param name="expire">The end time.</param>
        /// <param name="signatureAlgorithm">The signature algorithm to use when signing the certificate.</param>
        /// <param name="extensions">The extensions.</param>
        /// <returns>A newly issued X509 certificate.</returns>
        public static X509Certificate2 IssueCertificate(this X509Certificate2 certificate,
                                                        X500DistinguishedName subjectName,
                                                        PublicKey subjectPublicKey,
                                                        byte[] serialNumber,
                                                        DateTime start,
                                                        DateTime expire,
                                                        HashAlgorithmName signatureAlgorithm,
                                                        X509ExtensionCollection extensions)
        {
            Argument.NotNull(certificate, nameof(certificate));
            Argument.NotNull(extensions, nameof(extensions));

            if (!certificate.HasPrivateKey)
                throw new ArgumentException(Properties.Resources.MustHavePrivateKey, nameof(certificate));

            // The subject key must be RSA; the request signs with PKCS#1 v1.5 padding.
            using (var publicKey = subjectPublicKey.GetRsaPublicKey())
            {
                var request = new CertificateRequest(subjectName, publicKey, signatureAlgorithm, RSASignaturePadding.Pkcs1);
                // An authority key identifier derived from the issuer's public key is added only
                // when the caller did not supply one, so the certificate never carries two.
                if (!EnforceRfc5280(extensions, request.CertificateExtensions))
                    request.CertificateExtensions.Add(new X509AuthorityKeyIdentifierExtension(certificate.PublicKey, false));

                // Create signs with the issuer's private key and checks that start and expire fall
                // within the issuer's own validity period.
                return request.Create(certificate, start, expire, serialNumber);
            }
        }

        /// <summary>
        ///   Signs data using the given certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="dataToSign">The data to sign.</param>
        /// <param name="hashAlgorithm">The hash algorithm.</param>
        /// <returns>The signed data.</returns>
        /// <exception cref="CryptographicException">Error signing data.</exception>
        public static byte[] SignData(this X509Certificate2 certificate, Stream dataToSign, HashAlgorithmName hashAlgorithm)
        {
            Argument.NotNull(certificate, nameof(certificate));
            Argument.NotNull(dataToSign, nameof(dataToSign));

            using (var privateKey = certificate.GetRSAPrivateKey())
            {
                // GetRSAPrivateKey returns null for a certificate without an RSA private key,
                // which is reported as an argument error instead of a null dereference.
                if (privateKey == null)
                    throw new ArgumentException(Properties.Resources.MustHavePrivateKey, nameof(certificate));

                return privateKey.SignData(dataToSign, hashAlgorithm, RSASignaturePadding.Pkcs1);
            }
        }

        /// <summary>
        ///   Signs data using the given certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="dataToSign">The data to sign.</param>
        /// <param name="hashAlgorithm">The hash algorithm.</param>
        /// <returns>The signed data.</returns>
        /// <exception cref="CryptographicException">Error signing data.</exception>
        public static byte[] SignData(this X509Certificate2 certificate, byte[] dataToSign, HashAlgorithmName hashAlgorithm)
        {
            Argument.NotNull(certificate, nameof(certificate));
            Argument.NotNull(dataToSign, nameof(dataToSign));

            using (var privateKey = certificate.GetRSAPrivateKey())
            {
                if (privateKey == null)
                    throw new ArgumentException(Properties.Resources.MustHavePrivateKey, nameof(certificate));

                return privateKey.SignData(dataToSign, hashAlgorithm, RSASignaturePadding.Pkcs1);
            }
        }

        /// <summary>
        ///   Performs a signature verification on signed data with an associated signature.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="dataToVerify">The data to verify.</param>
        /// <param name="signature">The signature to verify.</param>
        /// <param name="hashAlgorithm">The hash algorithm.</param>
        /// <returns>
        ///   <see langword="true" /> if the signature is verified; otherwise, <see langword="false" />.
        /// </returns>
        public static bool VerifyData(this X509Certificate2 certificate, byte[] dataToVerify, byte[] signature, HashAlgorithmName hashAlgorithm)
        {
            Argument.NotNull(certificate, nameof(certificate));
            Argument.NotNull(dataToVerify, nameof(dataToVerify));
            Argument.NotNull(signature, nameof(signature));

            // The signature is checked with PKCS#1 v1.5 padding, matching SignData; a signature
            // made with PSS will not verify.
            using (var publicKey = certificate.GetRSAPublicKey())
                return publicKey.VerifyData(dataToVerify, signature, hashAlgorithm, RSASignaturePadding.Pkcs1);
        }

        /// <summary>
        /// Copies every extension into the request collection while forcing the authority key
        /// identifier, subject key identifier and previous CA certificate hash to be non-critical,
        /// since RFC 5280 requires those identifiers to be non-critical. Returns whether an
        /// authority key identifier was among them.
        /// </summary>
        private static bool EnforceRfc5280(X509ExtensionCollection extensions, Collection<X509Extension> compliantExtensions)
        {
            bool authorityKeyIdentifierExtensionPresent = false;

            foreach (X509Extension extension in extensions)
            {
                if (extension.Oid.Value == OidConstants.AuthorityKeyIdentifier2Extension)
                {
                    authorityKeyIdentifierExtensionPresent = true;
                    // A critical extension is rebuilt from its own encoded bytes with the critical
                    // flag cleared; a non-critical one is added unchanged.
                    compliantExtensions.Add(extension.Critical ? new X509AuthorityKeyIdentifierExtension(extension, false) : extension);
                    continue;
                }

                if (extension.Oid.Value == NativeMethods.CryptoConstants.OID_SUBJECT_KEY_IDENTIFIER)
                {
                    compliantExtensions.Add(extension.Critical ? new X509SubjectKeyIdentifierExtension(extension, false) : extension);
                    continue;
                }

                if (extension.Oid.Value == NativeMethods.CryptoConstants.OID_CA_PREVIOUS_CERT_HASH)
                {
                    compliantExtensions.Add(extension.Critical ? new X509PreviousCACertificateHashExtension(extension, false) : extension);
                    continue;
                }

                // Every other extension passes through with its criticality kept as given.
                compliantExtensions.Add(extension);
            }

            return authorityKeyIdentifierExtensionPresent;
        }
    }

    /// <summary>
    ///   An X509 extension that indicates the thumbprint of a previous certification authority's (CA's)
    ///   cross-certificate to support the propagation of trust during a CA key rollover.
    /// </summary>
    /// <remarks>
    ///   If your applications must reject authentication credentials that are backdated to specific cryptographic operations,
    ///   then a current CA certificate should include a previous CA certificate hash extension.
    /// </remarks>
    public sealed class X509PreviousCACertificateHashExtension : X509Extension
    {
        // X509_ASN_ENCODING | PKCS_7_ASN_ENCODING
        private const uint AsnEncoding = 0x00010001;

        /// <summary>
        /// Holds the hex form of the hash after the first decode; null means it has not been
        /// decoded yet.
        /// </summary>
        private string _hash;

        /// <summary>
        ///   Initializes a new instance of the <see cref="X509PreviousCACertificateHashExtension" /> class.
        /// </summary>
        /// <param name="previousCACertificate">The previous CA certificate.</param>
        /// <param name="critical">
        ///   <see langword="true" /> if the extension is critical; otherwise, <see langword="false" />.
        /// </param>
        public X509PreviousCACertificateHashExtension(X509Certificate2 previousCACertificate, bool critical)
            : base(new Oid(NativeMethods.CryptoConstants.OID_CA_PREVIOUS_CERT_HASH), EncodeExtension(previousCACertificate), critical)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="X509PreviousCACertificateHashExtension" /> class.
        /// </summary>
        /// <param name="encodedExtension">The DER encoded extension.</param>
        /// <param name="critical">
        ///   <see langword="true" /> if the extension is critical; otherwise, <see langword="false" />.
        /// </param>
        public X509PreviousCACertificateHashExtension(AsnEncodedData encodedExtension, bool critical)
            : base(new Oid(NativeMethods.CryptoConstants.OID_CA_PREVIOUS_CERT_HASH), encodedExtension == null ? null : encodedExtension.RawData, critical)
        {
        }

        /// <summary>
        ///   Gets the previous CA certificate's thumbprint (SHA-1 hash).
        /// </summary>
        public string PreviousCACertificateHash
        {
            get
            {
                // Decoding runs once on first access, and the result is then served from the
                // cache.
                if (_hash == null)
                    DecodeExtension();
                return _hash;
            }
        }

        private void DecodeExtension()
        {
            SafeHGlobalBuffer decoded;
            uint cb = 0;
            // The hash is stored as a plain octet string, the same ASN.1 shape as a subject key
            // identifier, so that structure type is used to decode it.
            var success = NativeMethods.CryptoApi.CryptDecodeObjectEx(AsnEncoding,
                                                                      NativeMethods.CryptoConstants.OID_SUBJECT_KEY_IDENTIFIER,
                                                                      RawData,
                                                                      (uint)RawData.Length,
                                                                      NativeMethods.CRYPT_ENCODE_ALLOC_FLAG,
                                                                      IntPtr.Zero,
                                                                      out decoded,
                                                                      ref cb);
            using (decoded)
            {
                if (!success)
                    throw new Win32Exception(Marshal.GetLastWin32Error());

                // The buffer was allocated by CryptoAPI, so its length becomes known only now,
                // from cb.
                decoded.Initialize(cb);
                var blob = decoded.ToStructure<NativeMethods.CryptoApi.CRYPT_DATA_BLOB>();
                var data = new byte[blob.cbData];
                // pbData points inside the decoded buffer, so the bytes must be copied out before
                // the buffer is disposed.
                Marshal.Copy(blob.pbData, data, 0, data.Length);
                _hash = data.ToHexString();
            }
        }

        private static unsafe byte[] EncodeExtension(X509Certificate2 previousCACertificate)
        {
            Argument.NotNull(previousCACertificate, nameof(previousCACertificate));

            // The thumbprint is the SHA-1 hash in hex, so it becomes 20 raw bytes to encode.
            var data = previousCACertificate.Thumbprint.FromHexString();

            // The array is pinned so pbData stays valid while the native encoder reads it.
            fixed (byte* pData = data)
            {
                NativeMethods.CryptoApi.CRYPT_DATA_BLOB parameter = default(NativeMethods.CryptoApi.CRYPT_DATA_BLOB);
                parameter.cbData = (uint)data.Length;
                parameter.pbData = (IntPtr)pData;
                SafeHGlobalBuffer encoded;
                uint cb = 0;
                // Encoded as an octet string through the subject key identifier structure, which
                // is what DecodeExtension expects.
                var success = NativeMethods.CryptoApi.CryptEncodeObjectEx(
                    AsnEncoding,
                    NativeMethods.CryptoConstants.OID_SUBJECT_KEY_IDENTIFIER,
                    (IntPtr)(&parameter),
                    NativeMethods.CRYPT_ENCODE_ALLOC_FLAG,
                    IntPtr.Zero,
                    out encoded,
                    ref cb);

                if (!success)
                    throw new Win32Exception(Marshal.GetLastWin32Error());

                using (encoded)
                {
                    encoded.Initialize(cb);
                    return encoded.ToArray<byte>((int)cb);
                }
            }
        }
    }

    /// <summary>
    ///   An X509 extension containing a collection of extended or requested extensions for an X509 certificate request.
    /// </summary>
    public sealed class X509RsaCertExtensionsExtension : X509Extension
    {
        // X509_ASN_ENCODING | PKCS_7_ASN_ENCODING
        private const uint AsnEncoding = 0x00010001;

        // CRYPT_DECODE_ENABLE_PUNYCODE_FLAG
        private const uint DecodeEnablePunycodeFlag = 0x02000000;

        // CRYPT_ENCODE_ENABLE_PUNYCODE_FLAG
        private const uint EncodeEnablePunycodeFlag = 0x00020000;

        /// <summary>
        /// Set only after a full successful decode; CopyFrom clears it so new raw data is decoded
        /// again.
        /// </summary>
        private bool _decoded;
        private X509ExtensionCollection _extensions = new X509ExtensionCollection();

        /// <summary>
        ///   Initializes a new instance of the <see cref="X509RsaCertExtensionsExtension" /> class.
        /// </summary>
        /// <param name="extensions">The extensions.</param>
        /// <param name="critical"><c>true</c> if the extension is critical; otherwise, <c>false</c>.</param>
        public X509RsaCertExtensionsExtension(X509ExtensionCollection extensions, bool critical)
            : base(new Oid(NativeMethods.CryptoConstants.OID_RSA_CERT_EXTENSIONS), EncodeExtension(extensions), critical)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="X509RsaCertExtensionsExtension" /> class.
        /// </summary>
        /// <param name="encodedExtension">
        ///   The encoded data used to create this X.509 extension.
        /// </param>
        /// <param name="critical"><c>true</c> if the extension is critical; otherwise, <c>false</c>.</param>
        public X509RsaCertExtensionsExtension(AsnEncodedData encodedExtension, bool critical)
            : base(new Oid(NativeMethods.CryptoConstants.OID_RSA_CERT_EXTENSIONS), encodedExtension?.RawData, critical)
        {
        }

        /// <summary>
        ///   Gets the requested extensions.
        /// </summary>
        /// <value>The requested extensions.</value>
        public X509ExtensionCollection RequestedExtensions
        {
            get
            {
                // Decoding is lazy; the collection stays empty until it is first read.
                if (!_decoded)
                    DecodeExtension();
                return _extensions;
            }
        }

        /// <summary>
        ///   Finds the specific extension matching the specified type and object identifier.
        /// </summary>
        /// <typeparam name="T">The extension type.</typeparam>
        /// <param name="oid">
        ///   The extension OID.
        /// </param>
        /// <returns>
        ///   The extension.
        /// </returns>
        public T FindExtension<T>(string oid) where T : X509Extension
        {
            Argument.NotNullOrEmpty(oid, nameof(oid));

            if (!_decoded)
                DecodeExtension();

            foreach (X509Extension extension in _extensions)
            {
                // When the OID matches but the extension is not of type T, this throws instead of
                // returning null, so null always means the OID is absent.
                if (extension.Oid.Value.Equals(oid, StringComparison.Ordinal))
                    return extension as T ?? throw new ArgumentException(
                                               string.Format(CultureInfo.CurrentCulture,
                                                             Properties.Resources.OidExtensionMismatch_2,
                                                             oid, typeof(T).Name), nameof(oid));
            }

            return null;
        }

        /// <summary>
        ///   Copies data from a collection of public key bytes for a X.509 certificate extension.
        /// </summary>
        /// <param name="asnEncodedData">
        ///   The collection of public key bytes.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        ///   <paramref name="asnEncodedData"/> is null.
        /// </exception>
        public override void CopyFrom(AsnEncodedData asnEncodedData)
        {
            base.CopyFrom(asnEncodedData);
            // The data behind any cached decode has been replaced, so the next read decodes again.
            // Extensions already decoded are discarded, so decoding again yields only the new ones.
            _extensions = new X509ExtensionCollection();
            _decoded = false;
        }

        private void DecodeExtension()
        {
            uint cb = 0;
            // Request memory to be allocated by CryptDecodeObjectEx
            var success = NativeMethods.CryptoApi.CryptDecodeObjectEx(AsnEncoding,
                                                                      NativeMethods.CryptoConstants.OID_RSA_CERT_EXTENSIONS,
                                                                      RawData,
                                                                      (uint)RawData.Length,
                                                                      NativeMethods.CRYPT_ENCODE_ALLOC_FLAG
                                                                      | DecodeEnablePunycodeFlag,
                                                                      IntPtr.Zero,
                                                                      out SafeHGlobalBuffer decoded,
                                                                      ref cb);
            using (decoded)
            {
                if (!success)
                    throw new Win32Exception(Marshal.GetLastWin32Error());

                // The buffer was allocated by CryptoAPI, so its length is set from cb before the
                // structure is read.
                decoded.Initialize(cb);
                var certExtensions = decoded.ToStructure<NativeMethods.CryptoApi.CERT_EXTENSIONS>();
                for (int i = 0; i < certExtensions.cExtension; i++)
                {
                    // rgExtension is a native array, so element i starts at the base address plus
                    // i times the structure size.
                    var ext = (NativeMethods.CryptoApi.CERT_EXTENSION)Marshal.PtrToStructure(
                        new IntPtr(((IntPtr)certExtensions.rgExtension).ToInt64() + i*Marshal.SizeOf(typeof(NativeMethods.CryptoApi.CERT_EXTENSION))),
                        typeof(NativeMethods.CryptoApi.CERT_EXTENSION));

                    var oid = new Oid(ext.pszObjId);
                    var encoded = new AsnEncodedData(oid, ext.Value.ToByteArray());
                    // Known OIDs become their typed extension classes so FindExtension can cast
                    // them; anything else stays a plain X509Extension.
                    switch (oid.Value)
                    {
                        case OidConstants.AuthorityKeyIdentifier2Extension:
                            _extensions.Add(new X509AuthorityKeyIdentifierExtension(encoded, ext.fCritical));
                            break;
                        case NativeMethods.CryptoConstants.OID_SUBJECT_KEY_IDENTIFIER:
                            _extensions.Add(new X509SubjectKeyIdentifierExtension(encoded, ext.fCritical));
                            break;
                        case NativeMethods.CryptoConstants.OID_KEY_USAGE:
                            _extensions.Add(new X509KeyUsageExtension(encoded, ext.fCritical));
                            break;
                        case OidConstants.BasicConstraintsExtension:
                            _extensions.Add(new X509BasicConstraintsExtension(encoded, ext.fCritical));
                            break;
                        case NativeMethods.CryptoConstants.OID_ENHANCED_KEY_USAGE:
                            _extensions.Add(new X509EnhancedKeyUsageExtension(encoded, ext.fCritical));
                            break;
                        case OidConstants.SubjectAlternativeName2Extension:
                            _extensions.Add(new X509SubjectAlternativeNameExtension(encoded, ext.fCritical));
                            break;
                        case NativeMethods.CryptoConstants.OID_CA_PREVIOUS_CERT_HASH:
                            _extensions.Add(new X509PreviousCACertificateHashExtension(encoded, ext.fCritical));
                            break;
                        default:
                            _extensions.Add(new X509Extension(encoded, ext.fCritical));
                            break;
                    }
                }
            }

            // This is set only when the decode succeeds, so after an exception the next access
            // tries again.
            _decoded = true;
        }

        private static unsafe byte[] EncodeExtension(X509ExtensionCollection extensions)
        {
            // An empty collection is rejected, so the buffer allocated below is never empty.
            Argument.NotNullOrEmpty(extensions, nameof(extensions));

            // The buffer is laid out as the array of CERT_EXTENSION structures followed by all of
            // their raw data. For example, 2 extensions of 5 and 7 bytes need 2 times the
            // structure size plus 12 bytes.
            var extensionArraySize = Marshal.SizeOf(typeof(NativeMethods.CryptoApi.CERT_EXTENSION))*extensions.Count;
            var extensionBuffersSize = extensions.Cast<X509Extension>().Sum(ext => ext.RawData.Length);

            // Alloc one buffer to contain both extensions and their associated data.
            using (var buffer = SafeHGlobalHandle.Allocate(extensionArraySize + extensionBuffersSize))
            {
                var next = buffer.DangerousGetHandle();
                // Data is written starting right after the structure array, and each entry's
                // pbData points into this region.
                var dataPointer = new IntPtr(next.ToInt64() + extensionArraySize);

                foreach (X509Extension ext in extensions)
                {
                    // Add each extension
                    NativeMethods.CryptoApi.CERT_EXTENSION entry = default(NativeMethods.CryptoApi.CERT_EXTENSION);
                    entry.fCritical = ext.Critical;
                    entry.pszObjId = ext.Oid.Value;
                    entry.Value.Blob.cbData = (uint)ext.RawData.Length;
                    entry.Value.Blob.pbData = dataPointer;
                    Marshal.StructureToPtr(entry, next, false);
                    // Both cursors advance together, so each entry points at its own data slice.
                    next = new IntPtr(next.ToInt64() + Marshal.SizeOf(typeof(NativeMethods.CryptoApi.CERT_EXTENSION)));

                    // Copy data portion
                    Marshal.Copy(ext.RawData, 0, dataPointer, ext.RawData.Length);
                    dataPointer = new IntPtr(dataPointer.ToInt64() + ext.RawData.Length);
                }

                NativeMethods.CryptoApi.CERT_EXTENSIONS parameter;
                parameter.cExtension = (uint)extensions.Count;
                // The array begins at the start of the buffer, which must stay alive until the
                // encode call below has finished.
                parameter.rgExtension = buffer.DangerousGetHandle();

                // Request memory to be allocated by CryptEncodeObjectEx
                SafeHGlobalBuffer encoded;
                uint cb = 0;
                var success = NativeMethods.CryptoApi.CryptEncodeObjectEx(
                    AsnEncoding,
                    NativeMethods.CryptoConstants.OID_RSA_CERT_EXTENSIONS,
                    new IntPtr(&parameter),
                    NativeMethods.CRYPT_ENCODE_ALLOC_FLAG | EncodeEnablePunycodeFlag,
                    IntPtr.Zero,
                    out encoded,
                    ref cb);

                using (encoded)
                {
                    if (!success)
                        throw new Win32Exception(Marshal.GetLastWin32Error());

                    // The encoded size is known only after the call, so cb sets the buffer length
                    // before the bytes are copied out.
                    encoded.Initialize(cb);
                    return encoded.ToArray<byte>((int)cb);
                }
            }
        }
    }
}
