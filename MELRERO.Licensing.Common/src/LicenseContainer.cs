/*
 * Bundles a license with its activation key states and stores them as a ZIP archive of four named
 * entries: the capability bytes, the UTF-8 key, the key-state set as DataContract XML, and the
 * signature. Serialize takes the capability and signature bytes from the license and writes each
 * entry in turn. Deserialize looks the entries up by name, rebuilds an STActivationKey and an
 * STLicense from them, and reads the key states back. Both methods leave the caller's stream open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using MELRERO.Core;


namespace MELRERO.Licensing.Common
{
    [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "This method should not be localized")]
    [SuppressMessage("Usage", "CA2202:Do not dispose objects multiple times", Justification = "We must dispose just like we wrote it")]
    public sealed class LicenseContainer
    {
        readonly ActivationKeyStateSet _activationKeyStateSet;
        readonly STLicense _license;


        /// <summary>
        /// Both parts are required; the container keeps the references and does not copy them.
        /// </summary>
        public LicenseContainer(STLicense license, ActivationKeyStateSet keyStates)
        {
            Argument.NotNull(license, nameof(license));
            Argument.NotNull(keyStates, nameof(keyStates));

            _license = license;
            _activationKeyStateSet = keyStates;
        }


        public ActivationKeyStateSet ActivationKeyStateSet
        {
            get
            {
                return _activationKeyStateSet;
            }
        }


        public STLicense License
        {
            get
            {
                return _license;
            }
        }
    }

    public static class LicenseContainerSerializer
    {
        internal const string CapabilitiesEntryName = "capabilities.bin";
        internal const string KeyEntryName = "key.txt";
        internal const string KeyStateEntryName = "keyState.xml";
        internal const string SignatureEntryName = "signature.bin";


        public static LicenseContainer Deserialize(Stream stream)
        {
            Argument.NotNull(stream, nameof(stream));
            
            // Passing leaveOpen true keeps the caller's stream open after the archive is disposed;
            // entries are found by name, so their order in the archive does not matter.
            using (ZipArchive container = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                byte[] capabilities = ReadArchiveEntryBytes(container, CapabilitiesEntryName);
                byte[] signature = ReadArchiveEntryBytes(container, SignatureEntryName);
                byte[] keyString = ReadArchiveEntryBytes(container, KeyEntryName);
                // The STActivationKey constructor checks the format, so a malformed key entry ends
                // deserialization with an ArgumentException.
                var activationKey = new STActivationKey(Encoding.UTF8.GetString(keyString));

                ActivationKeyStateSet keyStates;
                using (Stream keyEntryStream = container.GetEntry(KeyStateEntryName).Open())
                {
                    using (XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(keyEntryStream, new XmlDictionaryReaderQuotas()))
                    {
                        // ActivationKeyStateSet and its parts are [Serializable] without data
                        // contracts, so DataContractSerializer reads and writes their private
                        // fields by name and does not run their constructors. Renaming a field
                        // breaks reading existing containers, and the argument checks in those
                        // constructors are skipped here.
                        var formatter = new DataContractSerializer(typeof(ActivationKeyStateSet));
                        keyStates = (ActivationKeyStateSet) formatter.ReadObject(reader);
                    }
                }

                var license = new STLicense(activationKey, capabilities, signature);
                return new LicenseContainer(license, keyStates);
            }
        }

        public static void Serialize(this LicenseContainer licenseContainer, Stream stream)
        {
            Argument.NotNull(licenseContainer, nameof(licenseContainer));

            // In Create mode the archive allows only one open entry stream at a time, so each
            // using block closes its entry before the next is created.
            using (ZipArchive container = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                using (Stream entryStream = container.CreateEntry(CapabilitiesEntryName).Open())
                {
                    byte[] capabilities = licenseContainer.License.GetCapabilities();
                    entryStream.Write(capabilities, 0, capabilities.Length);
                }

                byte[] keyBytes = Encoding.UTF8.GetBytes(licenseContainer.License.ActivationKey.Key);
                // The key and signature entries are stored uncompressed; the capabilities and
                // key-state entries use the default compression level.
                using (Stream entryStream = container.CreateEntry(KeyEntryName, CompressionLevel.NoCompression).Open())
                {
                    entryStream.Write(keyBytes, 0, keyBytes.Length);
                }

                using (Stream entryStream = container.CreateEntry(KeyStateEntryName).Open())
                {
                    using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateTextWriter(entryStream))
                    {
                        var formatter = new DataContractSerializer(typeof(ActivationKeyStateSet));
                        formatter.WriteObject(writer, licenseContainer.ActivationKeyStateSet);
                    }
                }

                using (Stream entryStream = container.CreateEntry(SignatureEntryName, CompressionLevel.NoCompression).Open())
                {
                    byte[] signature = licenseContainer.License.GetSignature();
                    entryStream.Write(signature, 0, signature.Length);
                }
            }
        }

        static byte[] ReadArchiveEntryBytes(ZipArchive container, string entryName)
        {
            ZipArchiveEntry entry = container.GetEntry(entryName);
            // entry.Length is the uncompressed size, so the buffer fits the whole entry.
            var bytes = new byte[entry.Length];
            using (Stream entryStream = entry.Open())
            {
                int offset = 0;
                int read;
                // Read may return fewer bytes than asked for, so the loop repeats until the buffer
                // is full or the stream ends; an early end leaves the rest of the buffer zero.
                while (offset < bytes.Length && (read = entryStream.Read(bytes, offset, bytes.Length - offset)) > 0)
                {
                    offset += read;
                }
            }

            return bytes;
        }
    }
}
