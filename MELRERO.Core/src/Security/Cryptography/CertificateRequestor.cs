/*
 * Creates certificate requests and installs the issued certificates, keeping a pending certificate
 * in an enrollment store between the two steps. GenerateRequest makes a self-signed certificate
 * for the subject and key, adds it to the enrollment store, and returns the bytes of a
 * CertificationRequestInfo built from it. InstallResponse later parses the issued certificate and
 * finds the pending one by subject key identifier. It then attaches the pending private key, adds
 * the result to the target store and removes the pending entry. The overloads that take store
 * names open the stores read-write, delegate, and dispose the stores afterwards.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Security.Cryptography
{
    public static class CertificateRequestor
    {
        public const string EnrollmentRequestsStoreName = "Request";

        [SecuritySafeCritical]
        public static byte[] GenerateRequest(string subjectName, RSA key, HashAlgorithmName hashAlgorithm, X509ExtensionCollection extensions, X509Store enrollmentStore)
        {
            Argument.NotNullOrEmpty(subjectName, nameof(subjectName));
            Argument.NotNull(key, nameof(key));
            Argument.NotNull(enrollmentStore, nameof(enrollmentStore));

            DateTime notBefore = DateTime.UtcNow;
            // The self-signed certificate is valid for one year from the current UTC time, so a
            // request made now carries a NotAfter of the same instant a year later.
            DateTime notAfter = notBefore.AddYears(1);

            using (X509Certificate2 selfCert = Certificate.CreateSelfSigned(subjectName, notBefore, notAfter, key, hashAlgorithm, extensions))
            {
                // The pending certificate is stored before the request is built so InstallResponse
                // can later recover the key through it. If building the request throws, the
                // certificate stays in the store.
                enrollmentStore.Add(selfCert);
                var request = new CertificationRequestInfo(selfCert);
                return request.RawData;
            }
        }

        [SecuritySafeCritical]
        public static byte[] GenerateRequest(string subjectName, RSA key, HashAlgorithmName hashAlgorithm, X509ExtensionCollection extensions, string enrollmentStoreName, StoreLocation enrollmentStoreLocation)
        {
            Argument.NotNullOrEmpty(enrollmentStoreName, nameof(enrollmentStoreName));

            X509Store enrollmentStore = new X509Store(enrollmentStoreName, enrollmentStoreLocation);
            using (enrollmentStore)
            {
                // Read-write access is needed because the delegated call adds the pending
                // certificate.
                enrollmentStore.Open(OpenFlags.ReadWrite);
                return GenerateRequest(subjectName, key, hashAlgorithm, extensions, enrollmentStore);
            }
        }

        [SecuritySafeCritical]
        public static bool InstallResponse(X509Store store, byte[] certBuffer, X509Store enrollmentStore)
        {
            Argument.NotNull(store, nameof(store));
            Argument.NotNull(certBuffer, nameof(certBuffer));
            Argument.NotNull(enrollmentStore, nameof(enrollmentStore));

            using (X509Certificate2 newCert = new X509Certificate2(certBuffer))
            {
                string skid = newCert.GetSubjectKeyIdentifier();
                // validOnly is false so that untrusted self-signed pending certificates still
                // match. Only the first match is used.
                X509Certificate2Collection certsFound = enrollmentStore.Certificates.Find(X509FindType.FindBySubjectKeyIdentifier, skid, validOnly: false);

                if (certsFound.Count > 0)
                {
                    RSA pendingKey;
                    // If reading PrivateKey throws a CryptographicException, the key is fetched
                    // through GetRSAPrivateKey on the next line instead.
                    try { pendingKey = (RSA)certsFound[0].PrivateKey; } catch (System.Security.Cryptography.CryptographicException) { pendingKey = null; }

                    // key is non-null only on that fallback path, so the using disposes only the
                    // fallback key and the PrivateKey result is left open.
                    using (RSA key = pendingKey == null ? certsFound[0].GetRSAPrivateKey() : null)
                    using (X509Certificate2 certWithKey = newCert.CopyWithPrivateKey(key ?? pendingKey))
                    {
                        store.Add(certWithKey);
                    }

                    // The pending entry is removed only after the Add succeeds, so a failed
                    // install leaves it in place for a retry.
                    enrollmentStore.Remove(certsFound[0]);

                    return true;
                }
            }

            // A false return means no pending certificate shared the issued certificate's subject
            // key identifier, and neither store was changed.
            return false;
        }

        [SecuritySafeCritical]
        public static bool InstallResponse(StoreName storeName, StoreLocation storeLocation, byte[] certBuffer, string enrollmentStoreName, StoreLocation enrollmentStoreLocation)
        {
            Argument.NotNull(certBuffer, nameof(certBuffer));
            Argument.NotNullOrEmpty(enrollmentStoreName, nameof(enrollmentStoreName));

            X509Store store = new X509Store(storeName, storeLocation);
            using (store)
            {
                X509Store enrollmentStore = new X509Store(enrollmentStoreName, enrollmentStoreLocation);
                using (enrollmentStore)
                {
                    // Both stores need write access, because the target store gains the issued
                    // certificate and the enrollment store loses the pending one.
                    store.Open(OpenFlags.ReadWrite);
                    enrollmentStore.Open(OpenFlags.ReadWrite);
                    return InstallResponse(store, certBuffer, enrollmentStore);
                }
            }
        }

        /// <summary>
        /// Same as the previous overload, except that the target store is named by a string, which
        /// must not be empty.
        /// </summary>
        [SecuritySafeCritical]
        public static bool InstallResponse(string storeName, StoreLocation storeLocation, byte[] certBuffer, string enrollmentStoreName, StoreLocation enrollmentStoreLocation)
        {
            Argument.NotNullOrEmpty(storeName, nameof(storeName));
            Argument.NotNull(certBuffer, nameof(certBuffer));
            Argument.NotNullOrEmpty(enrollmentStoreName, nameof(enrollmentStoreName));

            X509Store store = new X509Store(storeName, storeLocation);
            using (store)
            {
                X509Store enrollmentStore = new X509Store(enrollmentStoreName, enrollmentStoreLocation);
                using (enrollmentStore)
                {
                    store.Open(OpenFlags.ReadWrite);
                    enrollmentStore.Open(OpenFlags.ReadWrite);
                    return InstallResponse(store, certBuffer, enrollmentStore);
                }
            }
        }
    }
}
