/*
 * Describes one installable package (URL, size, expected SHA-256, language, version, install
 * parameter and local download path) and checks a downloaded file against the expected hash.
 * PreInstall and PostInstall are not data members, so they do not travel with the contract.
 */
using Dalrotia.SoftwareUpdater.Core.Enums;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    [DataContract]
    public class ProductInstallInfo
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        [DataMember]
        public string UniqueId { get; set; }
        [DataMember]
        public string PackageId { get; set; }
        [DataMember]
        public long DownloadSize { get; set; }
        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public string Sha256 { get; set; }
        [DataMember]
        public string Language { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string InstallParameter { get; set; }
        public List<object> PreInstall { get; set; }
        public List<object> PostInstall { get; set; }
        [DataMember]
        public bool ServiceInstallable { get; set; }
        [DataMember]
        public string LocalPath { get; set; }
        [DataMember]
        public bool DownloadExists { get; set; }
        [DataMember]
        public DownloadMethod DownloadMethod { get; set; }

        public bool CheckHash()
        {
            try
            {
                // Returns false without hashing when the path or the expected hash is blank, or
                // when the file does not exist.
                if (!string.IsNullOrWhiteSpace(LocalPath) && !string.IsNullOrWhiteSpace(Sha256) && File.Exists(LocalPath))
                {
                    byte[] local;
                    using (HashAlgorithm hashAlg = SHA256.Create())
                    {
                        using (var fs = File.OpenRead(LocalPath))
                        {
                            local = hashAlg.ComputeHash(fs);
                        }
                    }

                    // Parses the expected hash as hex, two characters per byte; "a1FF" gives 0xA1
                    // and 0xFF, and upper and lower case are treated alike. Odd-length or non-hex
                    // text throws here and ends as false through the catch below.
                    byte[] remote = Enumerable.Range(0, Sha256.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(Sha256.Substring(x, 2), 16))
                             .ToArray();

                    // Anything but an exact byte-for-byte match, including a length difference,
                    // falls through to false.
                    if (local.SequenceEqual(remote))
                        return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a file that cannot be opened, is logged at debug level only
                // and reported as a mismatch.
                Logger.Debug(ex);
            }

            return false;
        }
    }
}
