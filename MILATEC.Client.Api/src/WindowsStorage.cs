namespace MILATEC.Client.Api
{
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using System.Runtime.CompilerServices;
    using MILATEC.Client.Api.Properties;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Globalization;

    /// <summary>
    /// Defines the <see cref="WindowsStorage" />.
    /// </summary>
    public sealed class WindowsStorage
        : IStorageStrategy
    {
        /// <summary>
        /// Defines the _folderPath.
        /// </summary>
        private readonly string _folderPath;

        /// <summary>
        /// Defines the _trashFolderPath.
        /// </summary>
        private readonly string _trashFolderPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsStorage"/> class.
        /// </summary>
        /// <param name="configurationProvider">The configurationProvider<see cref="IStorageConfigurationProvider"/>.</param>
        public WindowsStorage(IStorageConfigurationProvider configurationProvider)
        {
            // Both folders are created up front, so later moves into and out of the trash find
            // their target directory.
            LEAClientUtility.CheckForNull(configurationProvider, nameof(configurationProvider) + Resources.ParameterIsRequired);

            _folderPath = configurationProvider.StorageFolderPath;
            _trashFolderPath = configurationProvider.StorageTrashFolderPath;

            if (!Directory.Exists(_folderPath))
                Directory.CreateDirectory(_folderPath);

            if (!Directory.Exists(_trashFolderPath))
                Directory.CreateDirectory(_trashFolderPath);
        }

        /// <summary>
        /// The Delete.
        /// </summary>
        /// <param name="id">The id<see cref="string"/>.</param>
        public void Delete(string id)
        {
            // Soft delete moves the file into the trash. A missing id does nothing. File.Move
            // throws if the trash already holds a file with that id.
            string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _folderPath, id);

            if (File.Exists(fullPath))
            {
                string trashFullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _trashFolderPath, id);
                File.Move(fullPath, trashFullPath);
            }
        }

        /// <summary>
        /// The HardDelete.
        /// </summary>
        /// <param name="id">The id<see cref="string"/>.</param>
        public void HardDelete(string id)
        {
            // Only the trash is searched, so a file must be soft-deleted before it can be removed
            // for good. An id not in the trash does nothing.
            string trashFullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _trashFolderPath, id);

            if (File.Exists(trashFullPath))
            {
                File.Delete(trashFullPath);
            }
        }

        /// <summary>
        /// The RecoverAsync.
        /// </summary>
        /// <param name="id">The id<see cref="string"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{byte[]}"/>.</returns>
        public async Task<byte[]> RecoverAsync(string id, CancellationToken cancellationToken)
        {
            // When the live folder already has this id, the trash copy stays where it is and the
            // live file is returned.
            string sourceFullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _trashFolderPath, id);

            if (File.Exists(sourceFullPath))
            {
                string destFullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _folderPath, id);

                if (!File.Exists(destFullPath))
                {
                    File.Move(sourceFullPath, destFullPath);
                }

                return await ReadAllAsync(id, cancellationToken).ConfigureAwait(false);
            }

            // A missing trash file gives an empty array, while ReadAllAsync gives null for a
            // missing id. Callers must handle both.
            return System.Array.Empty<byte>();
        }

        /// <summary>
        /// The Exists.
        /// </summary>
        /// <param name="id">The id<see cref="string"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool Exists(string id)
        {
            string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _folderPath, id);
            return File.Exists(fullPath);
        }

        /// <summary>
        /// The FindIds.
        /// </summary>
        /// <param name="filter">The filter<see cref="string"/>.</param>
        /// <returns>The <see cref="IReadOnlyCollection{string}"/>.</returns>
        public IReadOnlyCollection<string> FindIds(string filter)
        {
            var ids = new List<string>();

            // The filter is a search pattern for the top folder only, so files in the trash
            // subfolder are never listed.
            foreach (string file in Directory.EnumerateFiles(_folderPath, filter))
            {
                // The id is everything after the last backslash; e.g. "c:\data\abc.lic" gives
                // "abc.lic".
                int idx = file.LastIndexOf("\\", System.StringComparison.Ordinal);

                if (idx > 0)
                {
                    idx++;
                    string fileName = file.Substring(idx, file.Length - idx);
                    ids.Add(fileName);
                }
                else
                {
                    ids.Add(file);
                }
            }

            return ids;
        }

        /// <summary>
        /// The ReadAllAsync.
        /// </summary>
        /// <param name="id">The id<see cref="string"/>.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>The <see cref="byte"/>.</returns>
        public Task<byte[]> ReadAllAsync(string id, CancellationToken cancellationToken)
        {
            // A missing id yields null rather than an exception.
            if (!Exists(id))
            {
                return Task.FromResult((byte[])null);
            }

            string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _folderPath, id);
            // The read is synchronous and wrapped in a completed task. The token is not consulted.
            return Task.FromResult(File.ReadAllBytes(fullPath));
        }

        /// <summary>
        /// Read the DID certificate.
        /// </summary>
        /// <returns>The <see cref="X509Certificate2"/>.</returns>
        public X509Certificate2 ReadCertificate()
        {
            // The certificate is read from the LocalMachine store named "quamenia-lea". An empty
            // store makes Certificates[0] throw.
            using (var store = new X509Store("quamenia-lea", StoreLocation.LocalMachine))
            {
                //  Get the DID cert. We only support one at a time for this implementation.
                store.Open(OpenFlags.ReadOnly);
                X509Certificate2 cert = store.Certificates[0];
                // A copy is returned so the certificate remains usable after the store is
                // disposed.
                var cert1 = new X509Certificate2(cert);
                return cert1;
            }
        }

        /// <summary>
        /// Saves the DID certificate.
        /// </summary>
        /// <param name="certificate">The <see cref="X509Certificate2"/>.</param>
        public void SaveCertificate(X509Certificate2 certificate)
        {
            using (var store = new X509Store("quamenia-lea", StoreLocation.LocalMachine))
            {
                //  For this implementation, we only have one DID cert on a machine at a time.
                store.Open(OpenFlags.ReadWrite);

                // All existing certificates are removed before the add, so the store holds exactly
                // one afterward.
                if (store.Certificates.Count != 0)
                {
                    store.RemoveRange(store.Certificates);
                }

                store.Add(certificate);
            }
        }

        /// <summary>
        /// The WriteAllAsync.
        /// </summary>
        /// <param name="id">The id<see cref="string"/>.</param>
        /// <param name="bytes">The bytes<see cref="byte[]"/>.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public Task WriteAllAsync(string id, byte[] bytes, CancellationToken cancellationToken)
        {
            // The folder is recreated if it was removed after construction. An existing file with
            // this id is overwritten.
            if (!Directory.Exists(_folderPath))
            {
                Directory.CreateDirectory(_folderPath);
            }

            string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", _folderPath, id);

            File.WriteAllBytes(fullPath, bytes);

            return Task.CompletedTask;
        }
    }
}
