/*
 * Wraps a WSUS update server and its configuration to look up update categories, delete published
 * updates together with their local content and metadata files, read package creation dates, and
 * manage the server's signing certificate. When a category lookup cannot reach the server, the
 * WebException is logged and rethrown as ConnectionException. Deletion failures are logged and
 * turned into a false result or a log entry instead of being thrown. Certificate export and
 * metadata reads go through a temporary file that a finally block deletes. Reads use the
 * configuration given to the constructor, while certificate changes fetch a fresh configuration
 * from the server and save it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Properties;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.Wsus
{
    public sealed class WsusAccessor : IWsusAccessor
    {
        
        private readonly IUpdateServerConfiguration _wsusConfiguration;
        private readonly IUpdateServer _wsusServer;

        /// <summary>
        /// Neither argument is checked for null here.
        /// </summary>
        internal WsusAccessor(IUpdateServer wsusServer, IUpdateServerConfiguration wsusConfiguration)
        {
            _wsusServer = wsusServer;
            _wsusConfiguration = wsusConfiguration;
        }

        /// <summary>
        /// Only WebException is turned into ConnectionException; any other exception from the
        /// server passes through unchanged.
        /// </summary>
        public IUpdateCategory GetUpdateCategory(Guid id)
        {
            try
            {
                return _wsusServer.GetUpdateCategory(id);
            }
            catch (WebException exception)
            {
                Logging.WriteLog(Resources.CouldNotConnectToWsus);
                Logging.WriteLog(exception);
                throw new ConnectionException(Resources.CouldNotConnectToWsus);
            }
        }

        /// <summary>
        /// Exports the server's signing certificate to a temp file and imports it into the
        /// LocalMachine Root store and then the TrustedPublisher store. Any exception is logged and
        /// gives false, and the temp file is removed on every path.
        /// </summary>
        public bool AddCertificateToStores()
        {
            string tempFile = Path.GetTempFileName();

            try
            {
                _wsusConfiguration.GetSigningCertificate(tempFile);
                using (X509Certificate2 certificate = new X509Certificate2())
                {
                    certificate.Import(tempFile);
                    // If the Root add throws, TrustedPublisher is never tried; if the
                    // TrustedPublisher add throws, the certificate already added to Root stays
                    // there even though the method returns false.
                    AddCertificateToStore(StoreName.Root, certificate);
                    AddCertificateToStore(StoreName.TrustedPublisher, certificate);
                }
                return true;
            }
            catch (Exception)
            {
                Logging.WriteLog(Resources.CouldNotAddCertificateToStores);
                return false;
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// This is the set of languages the server supports, not the enabled subset that
        /// WsusLanguages returns.
        /// </summary>
        public StringCollection AvailableLanguages()
        {
            return _wsusConfiguration.SupportedUpdateLanguages;
        }

        /// <summary>
        /// Enables self-signed certificates before asking a freshly fetched configuration to
        /// generate a signing certificate, then saves that configuration; the stored
        /// _wsusConfiguration field is not the object written to.
        /// </summary>
        public void CreateSelfSignedCert()
        {
            WsusManager.EnableSelfSignedCertificates();
            IUpdateServerConfiguration configFromServer = _wsusServer.GetConfiguration();
            configFromServer.SetSigningCertificate();
            configFromServer.Save();
        }

        public void DeleteUpdate(WsusUpdate update)
        {
            Argument.NotNull(update, "update");

            bool isSuccessful;
            try
            {
                // Content locations are looked up from the named server only when they are not
                // already set.
                if (update.ContentLocation == null)
                {
                    update.FetchContentLocations(_wsusServer.Name);
                }

                _wsusServer.DeleteUpdate(update.UniqueId);
                // The result depends only on the server delete; failures while removing local
                // files are absorbed by the helpers and leave it true.
                isSuccessful = true;

                TryDeleteFile(update.ContentFilePath);

                // The whole parent folder is removed recursively. For example, a package path of
                // C:\pkgs\abc\meta.xml deletes C:\pkgs\abc with everything in it.
                if (!String.IsNullOrEmpty(update.PackageFilePath))
                {
                    // Delete the metadata file and its folder
                    TryDeleteFolder(Directory.GetParent(update.PackageFilePath).FullName);
                }
            }
            catch (WsusObjectNotFoundException)
            {
                // An update the server no longer has counts as a failure and is logged without any
                // detail.
                isSuccessful = false;
            }
            catch (InvalidOperationException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage_3, exception.GetType(), Resources.Dash, exception.Message);
                if(exception.InnerException != null)
                {
                    Logging.WriteLog(exception.InnerException.Message);
                }
                isSuccessful = false;
            }
            catch (SqlException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage_3, exception.GetType(), Resources.Dash, exception.Message);
                isSuccessful = false;
            }

            // The outcome is only logged and nothing is returned, so callers cannot see it.
            // Exception types not caught above skip this line and propagate.
            Logging.WriteLog(isSuccessful ? Resources.DeleteSuccess_1 : Resources.DeleteFailed_1, update.Title);
        }

        /// <summary>
        /// Same server-side handling as DeleteUpdate, but no local files are touched and the result
        /// is returned to the caller.
        /// </summary>
        public bool DeleteUpdateById(Guid updateId)
        {
            bool isSuccessful;

            try
            {
                _wsusServer.DeleteUpdate(updateId);
                isSuccessful = true;
            }
            catch (WsusObjectNotFoundException)
            {
                isSuccessful = false;
            }
            catch (InvalidOperationException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage_3, exception.GetType(), Resources.Dash, exception.Message);
                if (exception.InnerException != null)
                {
                    Logging.WriteLog(exception.InnerException.Message);
                }
                isSuccessful = false;
            }
            catch (SqlException exception)
            {
                Logging.WriteLog(Resources.ExceptionMessage_3, exception.GetType(), Resources.Dash, exception.Message);
                isSuccessful = false;
            }
            
            if (isSuccessful)
            {
                Logging.WriteLog(Resources.DeleteSuccess_1, updateId.ToString("D", CultureInfo.CurrentCulture));
            }
            else
            {
                Logging.WriteLog(Resources.DeleteFailed_1, updateId.ToString("D", CultureInfo.CurrentCulture));
            }

            return isSuccessful;
        }

        public IReadOnlyList<Category> ExistingCategories()
        {
            // A null package list skips the vendor and product additions, so only the server's own
            // categories come back.
            return PotentialCategories(null);
        }

        public void ExportCertificate(string fileName)
        {
            Argument.NotNullOrEmpty(fileName, "fileName");
            _wsusConfiguration.GetSigningCertificate(fileName);
        }

        /// <summary>
        /// Exports the update's package metadata to a temp file and parses it to read CreationDate.
        /// If the server does not know the update, the current UTC time is returned instead, and
        /// callers cannot tell that from a real date.
        /// </summary>
        public DateTime GetCreatedOn(Guid updateId)
        {
            string tempFile = Path.GetTempFileName();

            try
            {
                var metadata = new UpdateRevisionId(updateId);
                _wsusServer.ExportPackageMetadata(metadata, tempFile);
                var package = new SoftwareDistributionPackage(tempFile);
                return package.CreationDate;
            }
            catch (WsusObjectNotFoundException)
            {
                return DateTime.UtcNow;
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        public void ImportCert(string pfxFile, SecureString password)
        {
            // Only null or empty names are rejected; whether the file exists or the password
            // matches is left to SetSigningCertificate.
            Argument.NotNullOrEmpty(pfxFile, "pfxFile");
            Argument.NotNull(password, "password");

            IUpdateServerConfiguration configFromServer = _wsusServer.GetConfiguration();
            configFromServer.SetSigningCertificate(pfxFile, password);
            configFromServer.Save();
        }

        public bool IsPrerequisitePresent(Guid packageId)
        {
            return _wsusServer.IsPrerequisitePresent(packageId);
        }

        /// <summary>
        /// Starts from the categories built from the server's non-Microsoft categories. For each
        /// package it adds a Company entry for the vendor and a Product entry for the vendor and
        /// product pair when they are missing, using Guid.Empty and a final true flag. For example,
        /// vendor A with products P and Q adds one Company A entry plus Product entries A/P and
        /// A/Q. Names are matched with ==, so the match is case-sensitive.
        /// </summary>
        public IReadOnlyList<Category> PotentialCategories(IEnumerable<PackageInfo> packages)
        {
            IList<Category> categories;

            try
            {
                categories = Category.BuildWsusCategories(AvailableCategories());

                if (packages == null)
                {
                    return categories.ToList();
                }

                foreach (PackageInfo info in packages)
                {
                    if (categories.FirstOrDefault(category => category.Company == info.VendorName && category.CategoryType == CategoryType.Company) == null)
                    {
                        categories.Add(new Category(info.VendorName, null, null, Guid.Empty, CategoryType.Company, true));
                    }

                    if (categories.FirstOrDefault(category => category.Company == info.VendorName && category.Product == info.ProductName && category.CategoryType == CategoryType.Product) == null)
                    {
                        categories.Add(new Category(info.VendorName, null, info.ProductName, Guid.Empty, CategoryType.Product, true));
                    }
                }
            }
            catch (WebException exception)
            {
                Logging.WriteLog(Resources.CouldNotConnectToWsus);
                Logging.WriteLog(exception);
                throw new ConnectionException(Resources.CouldNotConnectToWsus);
            }
            return categories.ToList();
        }

        /// <summary>
        /// A null result means every language is enabled; a non-null result is the explicitly
        /// enabled subset.
        /// </summary>
        public StringCollection WsusLanguages()
        {
            if (_wsusConfiguration.AllUpdateLanguagesEnabled)
            {
                return null;
            }

            return _wsusConfiguration.GetEnabledUpdateLanguages();
        }

        private static void AddCertificateToStore(StoreName storeName, X509Certificate2 certificate)
        {
            Argument.NotNull(certificate, "certificate");

            // Machine-wide stores are used, so the calling process needs permission to write
            // LocalMachine certificate stores.
            using (X509Store store = new X509Store(storeName, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
        }

        /// <summary>
        /// A blank or nonexistent path returns quietly. Non-critical errors are logged and
        /// swallowed, while critical ones are rethrown.
        /// </summary>
        private static void TryDeleteFile(string filePath)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                {
                    return;
                }

                File.Delete(filePath);
                Logging.WriteLog(Resources.DeleteSuccess_1, filePath);
            }
            catch(Exception exception)
            {
                if (exception.IsCritical())
                {
                    throw;
                }

                Logging.WriteLog(exception);
            }
        }

        /// <summary>
        /// Unlike TryDeleteFile, every exception here is swallowed without logging, including
        /// critical ones.
        /// </summary>
        private static void TryDeleteFolder(string folderPath)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath))
                {
                    return;
                }

                Directory.Delete(folderPath, recursive: true);
                Logging.WriteLog(Resources.DeleteSuccess_1, folderPath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps only categories whose UpdateSource is Other, which drops categories synchronized
        /// from Microsoft Update and leaves locally published ones.
        /// </summary>
        private IReadOnlyList<IUpdateCategory> AvailableCategories()
        {
            var selectedCategories = new List<IUpdateCategory>();

            var categories = _wsusServer.GetUpdateCategories();
            for (int i=0; i< categories.Count; i++)
            {
                var category = categories[i];

                if (category.UpdateSource != UpdateSource.Other)
                {
                    continue;
                }

                selectedCategories.Add(category);
            }
            return selectedCategories;
        }
    }
}
