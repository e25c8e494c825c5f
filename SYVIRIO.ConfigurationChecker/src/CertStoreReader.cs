/*
 * Opens a LocalMachine certificate store read-only by name, with the computer name as a prefix for
 * another machine, and copies its certificates into a list before closing the store.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core.Net;

namespace SYVIRIO.ConfigurationChecker
{
    /// <summary>
    /// Reads the certificates of a machine's certificate stores, on this machine or on another one.
    /// </summary>
    public sealed class CertStoreReader
    {
        private readonly string _computerName;

        public CertStoreReader(string computerName)
        {
            _computerName = computerName;
        }

        public IList<X509Certificate> GetCertificates(CertStoreName certStoreName)
        {
            // For another machine the name becomes \\computer\Root; the enum value's name is the
            // store name in both cases.
            string storeName = _computerName.IsLocalMachine() ? certStoreName.ToString() : @"\\" + _computerName + @"\" + certStoreName;
            var store = new X509Store(storeName, StoreLocation.LocalMachine);
            try
            {
                // OpenExistingOnly makes Open fail on a missing store instead of creating it; the
                // finally still closes the store.
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                return store.Certificates.Cast<X509Certificate>().ToList();
            }
            finally
            {
                store.Close();
            }
        }
    }
}
