namespace MELRERO.Engines.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using System.Xml;
    using MELRERO.Core.Collections;
    using MELRERO.Core;
    using MELRERO.Engines.Packaging;

    /// <summary>
    /// A file integrity calculation helper class.
    /// </summary>
    public static class FileIntegrityCheck
    {
        /// <summary>
        /// Returns whether the specified package is properly signed.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        /// <returns>
        /// <c>true</c> if the package's signature is valid by its
        /// included certificate.
        /// </returns>
        public static bool IsPackageSigned(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Trace.Out().Verbose("Nonexistent file '{0}'.", filePath);
                return false;
            }

            // Only these four exception types count as an unsigned package; any other propagates
            // to the caller.
            try
            {
                using (SignedPackageAccessor package = SignedPackageAccessor.Open(filePath))
                {
                    package.VerifyParts();
                }
            }
            catch (InvalidDataException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }
            catch (IOException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }
            catch (XmlException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true because no signature is guarenteed to be present.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        /// <returns>
        /// <c>true</c>.
        /// </returns>
        public static bool NoSignature(string filePath)
        {
            // The XSLs we want to use to save vulnerability bits are not known to have signatures.
            Trace.Out().Information("Not verifying '{0}'.", filePath);
            // Always true, so files checked with this delegate are accepted without verification.
            return true;
        }

        /// <summary>
        /// Returns whether the hash of the specified file is a match with an entry in the digests
        /// parameter.
        /// </summary>
        /// <param name="filePath">
        /// The path, relative or absolute, to the file to compute against.
        /// </param>
        /// <param name="digests">
        /// The digests to find a match within.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified file's hash code matches any items in the
        /// <paramref name="digests"/> collection; <c>false</c> if not.
        /// </returns>
        public static bool ValidateDigests(string filePath, IReadOnlyCollection<Digest> digests)
        {
            // An empty collection is rejected up front rather than returning false.
            Argument.NotNullOrEmpty(digests, nameof(digests));

            if (!File.Exists(filePath))
            {
                Trace.Out().Verbose("Nonexistent file '{0}'.", filePath);
                return false;
            }

            foreach (var digest in digests)
            {
                // Algorithm names resolve through CryptoConfig, such as the xmldsig SHA-1 or
                // xmlenc SHA-256 URIs.
                using (var hashAlgorithm = CryptoConfig.CreateFromName(digest.Algorithm) as IDisposable)
                {
                    // An unknown name, or one that resolves to a non-hash type, throws rather than
                    // being skipped.
                    if (!(hashAlgorithm is HashAlgorithm algorithm))
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Algorithm '{0}' is not supported or is not a hash",
                                digest.Algorithm));
                    }

                    // The file is rehashed for each digest; the first match returns true.
                    using (FileStream fs = File.OpenRead(filePath))
                    {
                        if (ByteArrayEqualityComparer.Equals(digest.GetValue(), algorithm.ComputeHash(fs)))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns whether the specified versioned container's versions and signatures are valid.
        /// </summary>
        /// <param name="filePath">
        /// The path to the file, relative or absolute.
        /// </param>
        /// <returns>
        /// <c>true</c> if the file is signed properly; otherwise,
        /// <c>false</c>.
        /// </returns>
        public static bool VersionedContainerSignatureByST(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Trace.Out().Verbose("Nonexistent file '{0}'.", filePath);
                return false;
            }

            // Format, IO, invalid-operation and XML failures all count as a bad signature; other
            // exceptions propagate.
            try
            {
                using (VersionedContainerAccessor vc = VersionedContainerAccessor.Create(filePath))
                {
                    vc.VerifyCertificatesAndSignatures();
                }
            }
            catch (FileFormatException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }
            catch (IOException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }
            catch (XmlException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns whether the specified update file from the catalog has a proper signature.
        /// </summary>
        /// <param name="filePath">
        /// The path to the file, relative or absolute.
        /// </param>
        /// <returns>
        /// <c>true</c> if the file is signed properly; <c>false</c> if the file
        /// does not exist.
        /// </returns>
        public static bool XmlSignatureByST(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Trace.Out().Verbose("Nonexistent file '{0}'.", filePath);
                return false;
            }

            using (Stream fs = File.OpenRead(filePath))
            {
                return XmlSignatureByST(fs);
            }
        }

        /// <summary>
        /// Returns whether the specified update file from the catalog has a proper signature.
        /// </summary>
        /// <param name="stream">
        /// The stream to compute against.
        /// </param>
        /// <returns>
        /// <c>true</c> if the file is signed properly.
        /// </returns>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="stream"/> is null.
        /// </exception>
        public static bool XmlSignatureByST(Stream stream)
        {
            Argument.NotNull(stream, nameof(stream));

            try
            {
                // Only CryptographicException becomes false; other failures, such as malformed
                // XML, propagate to the caller.
                CoreFilesModel.CheckManifestSignature(stream);
            }
            catch (CryptographicException exception)
            {
                Trace.Out().Warning(exception.Message);
                return false;
            }

            return true;
        }
    }
}
