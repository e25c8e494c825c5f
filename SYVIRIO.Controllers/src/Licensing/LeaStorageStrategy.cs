using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using MELRERO.Core;
using MELRERO.Licensing.Lea;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Licensing
{
    /// <summary>
    /// Provides LEA specific storage strategies for StorageController
    /// </summary>
    public sealed class LeaStorageStrategy : ILeaStorageStrategy
    {
        #region Constants

        private const string ConsumptionTypeValueName = "ConsumptionType";
        private const string PatchSeatsToConsumeValueName = "PatchSeatsToConsume";
        private const string RemoteSeatsToConsumeValueName = "RemoteSeatsToConsume";
        private const string UsernameValueName = "Username";

        #endregion Constants

        #region Fields

        private readonly string _leaDirectory = PropertiesController.LeaDirectory;
        /// <summary>
        /// The store name is the branded product name followed by " LS".
        /// </summary>
        private readonly string _leaStoreName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Branded.LicenseProductName, "LS");
        private readonly string _leaTrashDirectory = PropertiesController.LeaTrashDirectory;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// initializes a new instance of the LeaStorageStrategy class
        /// </summary>
        public LeaStorageStrategy()
        {
            // If creating the directories fails, the failure is only logged; later file calls then
            // log their own errors.
            try
            {
                if (!Directory.Exists(_leaDirectory))
                {
                    Directory.CreateDirectory(_leaDirectory);
                }

                if (!Directory.Exists(_leaTrashDirectory))
                {
                    Directory.CreateDirectory(_leaTrashDirectory);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.ErrorWritingLicenseFile_1, _leaDirectory);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Clears all stored data.
        /// </summary>
        public void ClearData()
        {
            // Each file is soft-deleted into the trash, so data removed here can still be
            // recovered with RecoverAsync.
            var filenames = FindIds("*");

            foreach (var fileName in filenames)
            {
                Delete(fileName);
            }

            using (var store = new X509Store(_leaStoreName, StoreLocation.LocalMachine))
            {
                try
                {
                    store.Open(OpenFlags.ReadWrite);

                    if (store.Certificates.Count > 0)
                    {
                        store.RemoveRange(store.Certificates);
                    }

                    store.Close();
                }
                catch (Exception ex) when (ex is SecurityException || ex is System.Security.Cryptography.CryptographicException)
                {
                    Logging.WriteLog(Resources.ErrorWritingLicenseCert);
                }
            }
        }

        /// <summary>
        /// Gets a list of the rules needed to consume licenses.
        /// </summary>
        public IReadOnlyList<SeatConsumptionRule> GetConsumptionRules()
        {
            var consumptionType = GetConsumptionType();

            if (consumptionType == LicenseConsumptionType.Unknown)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, Resources.UnknownConsumptionStrategy_1, consumptionType));
            }

            var consumptionRules = new List<SeatConsumptionRule> {
                new SeatConsumptionRule("PatchForSCCM-Standard", consumptionType == LicenseConsumptionType.Unrestricted ? -1 : GetPatchSeatsToConsume()),
                new SeatConsumptionRule("PatchForSCCM-Remote", GetRemoteSeatsToConsume()),

                // Consume seats for patching federal environments. Applies to all licenses.
                new SeatConsumptionRule("PatchForSCCM-Federal", 1)
            };

            return consumptionRules;
        }

        /// <summary>
        /// Gets the seat consumption type rule setting.
        /// </summary>
        public LicenseConsumptionType GetConsumptionType()
        {
            // A missing or unparsable file gives Unrestricted, so a fresh install consumes without
            // restriction.
            return (LicenseConsumptionType)ReadFileInt(ConsumptionTypeValueName, (int)LicenseConsumptionType.Unrestricted);
        }

        /// <summary>
        /// Sets the seat consumption type rule.
        /// </summary>
        public void SetConsumptionType(LicenseConsumptionType consumptionTypeRule)
        {
            if (consumptionTypeRule == LicenseConsumptionType.Unknown)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.CurrentCulture, Resources.UnknownConsumptionStrategy_1, consumptionTypeRule));
            }

            WriteFileInt(ConsumptionTypeValueName, (int)consumptionTypeRule);
        }

        /// <summary>
        /// Sets the number of seats to consume on patch license.
        /// </summary>
        /// <param name="seatsToConsume">the number of seats to consume on patch license</param>
        public void SetPatchSeatsToConsume(int seatsToConsume)
        {
            Argument.Nonnegative(seatsToConsume, nameof(seatsToConsume));

            WriteFileInt(PatchSeatsToConsumeValueName, seatsToConsume);
        }

        /// <summary>
        /// Sets the number of seats to consume on remote license.
        /// </summary>
        /// <param name="seatsToConsume">the number of seats to consume on remote license</param>
        public void SetRemoteSeatsToConsume (int seatsToConsume)
        {
            Argument.Nonnegative(seatsToConsume, nameof(seatsToConsume));

            WriteFileInt(RemoteSeatsToConsumeValueName, seatsToConsume);
        }

        /// <summary>
        /// Removes a stored byte array with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(string id)
        {
            Argument.NotNullOrEmpty(id, nameof(id));

            string filePath = Path.Combine(_leaDirectory, id);
            string trashFilePath = Path.Combine(_leaTrashDirectory, id);

            try
            {
                // Any earlier trash copy is deleted first because File.Move fails when the
                // destination already exists.
                File.Delete(trashFilePath);
                // A missing source file throws FileNotFoundException, an IOException, which is
                // only logged.
                File.Move(filePath, trashFilePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.ErrorWritingLicenseFile_1, filePath);
            }
        }

        /// <summary>
        /// Determines whether a byte array exists with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>
        /// Whether the given id exists
        /// </returns>
        public bool Exists(string id)
        {
            Argument.NotNullOrEmpty(id, nameof(id));

            bool exists = File.Exists(Path.Combine(_leaDirectory, id));

            return exists;
        }

        /// <summary>
        /// Gets a list of all existing ids in storage
        /// </summary>
        /// <returns>If a filter is provided, then return a list of filenames filtered by the provided wildcard expression; otherwise a list of all existing ids.</returns>
        public IReadOnlyCollection<string> FindIds(string filter)
        {
            Argument.NotNullOrEmpty(filter, nameof(filter));

            // Turns the wildcard into a regex, for example "a.*" becomes "a\\..*"; the regex is
            // unanchored, so it also matches inside longer names.
            var filenameFilter = filter.Replace(".", "\\.");
            filenameFilter = Regex.Replace(filenameFilter, "\\*", ".*");

            var filenameFilterRegex = new Regex(filenameFilter);

            var dirInfo = new DirectoryInfo(_leaDirectory);
            var matchLocData = from file in dirInfo.GetFiles()
                               where filenameFilterRegex.IsMatch(file.Name)
                               select file.Name;

            return matchLocData.ToArray();
        }

        /// <summary>
        /// Removes a stored byte array with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void HardDelete(string id)
        {
            Argument.NotNullOrEmpty(id, nameof(id));

            string filePath = Path.Combine(_leaDirectory, id);

            try
            {
                File.Delete(filePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.ErrorWritingLicenseFile_1, filePath);
            }
        }

        /// <summary>
        /// Reads the entire file into a byte array
        /// </summary>
        /// <param name="id">The GUID to use.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task containing the byte array representing the ID, or null
        /// </returns>
        public Task<byte[]> ReadAllAsync(string id, CancellationToken cancellationToken)
        {
            Argument.NotNullOrEmpty(id, nameof(id));

            string filePath = Path.Combine(_leaDirectory, id);

            try
            {
                // Completes synchronously; the cancellation token is not used.
                return Task.FromResult(File.ReadAllBytes(filePath));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.ErrorReadingLicenseFile_1, filePath);
            }

            // Read failures come back as a null array rather than an exception.
            return Task.FromResult((byte[])null);
        }

        /// <summary>
        /// Reads installed certificate from the computer certificate store.
        /// </summary>
        /// <returns>X509Certificate2 instance of the found certificate</returns>
        public X509Certificate2 ReadCertificate()
        {
            using (X509Store store = new X509Store(_leaStoreName, StoreLocation.LocalMachine))
            {
                try
                {
                    // OpenExistingOnly keeps the store from being created just to be read.
                    store.Open(OpenFlags.OpenExistingOnly);
                    // Only exactly one certificate counts as installed; zero or several fall
                    // through to FileNotFoundException.
                    if (store.Certificates.Count == 1)
                    {
                        X509Certificate2 certificate = store.Certificates[0];
                        store.Close();
                        return certificate;
                    }

                    store.Close();
                }
                catch (Exception ex) when (ex is SecurityException || ex is System.Security.Cryptography.CryptographicException)
                {
                    Logging.WriteLog(Resources.ErrorReadingLicenseCert);
                }
                // Store errors and a wrong certificate count both end here with the same
                // exception.
                throw new FileNotFoundException(Resources.ErrorReadingLicenseCert);
            }
        }

        /// <summary>
        /// Reads the entire file into a byte array, then move the file to the trash folder
        /// </summary>
        /// <param name="id">The GUID to use.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task containing the byte array representing the ID, or null if the file is not in the trash.</returns>
        public Task<byte[]> RecoverAsync(string id, CancellationToken cancellationToken)
        {
            Argument.NotNullOrEmpty(id, nameof(id));

            string filePath = Path.Combine(_leaDirectory, id);
            string trashFilePath = Path.Combine(_leaTrashDirectory, id);

            try
            {
                // A file missing from the trash is not an error; the current file, if any, is read
                // instead.
                if (File.Exists(trashFilePath))
                {
                    File.Move(trashFilePath, filePath);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.ErrorWritingLicenseFile_1, filePath);
                return Task.FromResult((byte[])null);
            }

            return ReadAllAsync(id, cancellationToken);
        }

        /// <summary>
        /// Saves the specified certificate.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        public void SaveCertificate(X509Certificate2 certificate)
        {
            Argument.NotNull(certificate, nameof(certificate));

            using (var store = new X509Store(_leaStoreName, StoreLocation.LocalMachine))
            {
                try
                {
                    store.Open(OpenFlags.ReadWrite);

                    // The store is cleared before adding so that ReadCertificate finds exactly one
                    // certificate.
                    if (store.Certificates.Count > 0)
                    {
                        store.RemoveRange(store.Certificates);
                    }

                    store.Add(certificate);
                    store.Close();
                }
                catch (Exception ex) when (ex is SecurityException || ex is System.Security.Cryptography.CryptographicException)
                {
                    Logging.WriteLog(Resources.ErrorWritingLicenseCert);
                }
            }
        }

        /// <summary>
        /// Writes the contents of an array of bytes to a storage with the given id
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="bytes">The bytes to write to the file.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task WriteAllAsync(string id, byte[] bytes, CancellationToken cancellationToken)
        {
            Argument.NotNullOrEmpty(id, nameof(id));
            Argument.NotNull(bytes, nameof(bytes));

            string filePath = Path.Combine(_leaDirectory, id);

            try
            {
                // Write failures are only logged, and the task still completes successfully.
                File.WriteAllBytes(filePath, bytes);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logging.WriteLog(Resources.ErrorWritingLicenseFile_1, filePath);
            }

            return Task.CompletedTask;
        }

        internal string GetUsername()
        {
            try
            {
                string filePath = Path.Combine(_leaDirectory, UsernameValueName);

                if (!File.Exists(filePath))
                {
                    // A missing file means no username is stored; read failures also return null.
                    return null;
                }

                return File.ReadAllText(filePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is SecurityException)
            {
                Logging.WriteLog(Resources.ErrorReadingLicense);
                Logging.WriteLog(ex);
            }

            return null;
        }

        internal void SetUsername(string username)
        {
            string filePath = Path.Combine(_leaDirectory, UsernameValueName);

            try
            {
                File.WriteAllText(filePath, username);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is SecurityException)
            {
                Logging.WriteLog(Resources.ErrorWritingLicenseFile_1, filePath);
            }
        }

        private int GetPatchSeatsToConsume()
        {
            const int DefaultPatchSeatsToConsume = 0;

            return ReadFileInt(PatchSeatsToConsumeValueName, DefaultPatchSeatsToConsume);
        }

        private int GetRemoteSeatsToConsume()
        {
            const int DefaultRemoteSeatsToConsume = 0;

            return ReadFileInt(RemoteSeatsToConsumeValueName, DefaultRemoteSeatsToConsume);
        }

        private int ReadFileInt(string valueName, int defaultValue)
        {
            string filePath = Path.Combine(_leaDirectory, valueName);

            try
            {
                if (!File.Exists(filePath))
                {
                    return defaultValue;
                }

                // Unparsable content falls through to the default rather than throwing.
                if (int.TryParse(File.ReadAllText(filePath), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                {
                    return value;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is SecurityException)
            {
                Logging.WriteLog(Resources.ErrorReadingLicense);
                Logging.WriteLog(ex);
            }

            return defaultValue;
        }

        private void WriteFileInt(string valueName, int value)
        {
            string filePath = Path.Combine(_leaDirectory, valueName);

            try
            {
                File.WriteAllText(filePath, value.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is SecurityException)
            {
                Logging.WriteLog(Resources.ErrorWritingLicenseFile_1, filePath);
            }
        }

        #endregion Methods
    }
}
