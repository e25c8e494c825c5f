/*
 * Retrieves catalog metadata through native calls: listings filtered by three flags and a date,
 * details for one or several patches, catalog release details, and identifiers for a set of
 * product ids. The constructors store the catalog path, the password with Kdec().Fetch() appended,
 * and optionally a log file and trace settings. Every method passes these with a fixed-capacity
 * StringBuilder to a NativeMethods function, escapes ampersands, optionally overwrites the log
 * with the raw text, and deserializes the XML into a typed result. GetProductIndentifier alone
 * returns null on empty output; the others parse it anyway and raise XmlException.
 */
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Helpers;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Constants;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Native;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.BusinessLayer
{
    public class CalvavexMetadata : IMetadata
    {
        /// <summary>
        /// This combined password and catalogPath go unchanged into every native call the class
        /// makes.
        /// </summary>
        private string licensingPassword;
        private string catalogPath;
        private string logResultXmlFilename;
        /// <summary>
        /// Kept as the enum but cast to int at each native call.
        /// </summary>
        private PatchTraceLevelEnum calvavexTraceLevel = CalvavexTraceSettings.CalvavexTraceLevelDefault;
        private string calvavexTraceLogPath = ProductInfo.CalvavexMetTraceFilePath;

        public CalvavexMetadata(string licensingPassword, string catalogPath)
        {
            // The Kdec().Fetch() value is appended to every password passed in, as in
            // CalvavexAssessment.
            this.licensingPassword = licensingPassword + new Kdec().Fetch();
            this.catalogPath = catalogPath;
        }

        /// <summary>
        /// Assigns the trace log path even when it is null or empty, replacing the default, unlike
        /// CalvavexManifest.
        /// </summary>
        public CalvavexMetadata(string licensingPassword, string catalogPath, string logResultXmlFilename, PatchTraceLevelEnum calvavexTraceLevel, string calvavexTraceLogPath)
        {
            this.licensingPassword = licensingPassword + new Kdec().Fetch();
            this.catalogPath = catalogPath;
            this.logResultXmlFilename = logResultXmlFilename;
            this.calvavexTraceLevel = calvavexTraceLevel;
            this.calvavexTraceLogPath = calvavexTraceLogPath;
        }

        /// <summary>
        /// Calls the ReadMetadata native interface to retrieve metadata from catalog.
        /// </summary>
        /// <returns>Returns a MetadataResults with a list of patch information.</returns>
        public MetadataResults ReadMetadata(bool showBulletins, bool showPatches, bool showProducts, DateTime modifiedSince)
        {
            // BufferSizeMetadata serves as both capacity and length argument; GetPatchDetails,
            // GetPatchDetailsEx and GetProductIndentifier use it too, and only
            // GetCatalogReleaseDetails uses a separate size.
            var result = new StringBuilder(BufferSize.BufferSizeMetadata);

            try
            {
                // modifiedSince is sent as text in year/month/day form with a four-digit year, so
                // its time of day is dropped; the three show flags pass straight through.
                NativeMethods.ReadMetadata(result, BufferSize.BufferSizeMetadata, showBulletins, showPatches, showProducts, catalogPath, licensingPassword, (int)calvavexTraceLevel, calvavexTraceLogPath, modifiedSince.ToString("yyyy/MM/dd"));
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string fileContent = result.ToString().Replace("&", "&amp;");

                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    // WriteAllText overwrites, so when several calls share one log filename, each
                    // call replaces what the previous one wrote.
                    File.WriteAllText(logResultXmlFilename, fileContent);
                }

                MetadataResults metadataResults = SerializationHelper.Deserialize<MetadataResults>(XDocument.Parse(fileContent));
                // Reached only after deserializing succeeds; a parse failure leaves through the
                // rethrow without clearing.
                result.Clear();

                return metadataResults;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        /// <summary>
        /// Calls the GetPatchDetails native interface to retrieve patch details from catalog.
        /// </summary>
        /// <returns>Returns MetadataResults with patch details.</returns>
        public MetadataResults GetPatchDetails(string patchId)
        {
            var result = new StringBuilder(BufferSize.BufferSizeMetadata);

            try
            {
                // The single patchId goes to the native call with no null or empty check.
                NativeMethods.GetPatchDetails(result, BufferSize.BufferSizeMetadata, catalogPath, licensingPassword, patchId, (int)calvavexTraceLevel, calvavexTraceLogPath);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string fileContent = result.ToString().Replace("&", "&amp;");

                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    File.WriteAllText(logResultXmlFilename, fileContent);
                }

                MetadataResults metadataResults = SerializationHelper.Deserialize<MetadataResults>(XDocument.Parse(fileContent));
                result.Clear();

                return metadataResults;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        public PatchDetailsResults GetPatchDetailsEx(string[] patchIds)
        {
            var result = new StringBuilder(BufferSize.BufferSizeMetadata);

            try
            {
                // A null patchIds array throws NullReferenceException on .Length before the native
                // call; an empty array sends a count of zero.
                NativeMethods.GetPatchDetailsEx(result, BufferSize.BufferSizeMetadata, catalogPath, licensingPassword, patchIds, patchIds.Length, (int)calvavexTraceLevel, calvavexTraceLogPath);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                var fileContent = result.ToString().Replace("&", "&amp;");

                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    File.WriteAllText(logResultXmlFilename, fileContent);
                }

                var details = SerializationHelper.Deserialize<PatchDetailsResults>(XDocument.Parse(fileContent));
                result.Clear();

                return details;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        public CatalogReleaseDetails GetCatalogReleaseDetails()
        {
            // Catalog release details use their own buffer size constant instead of
            // BufferSizeMetadata.
            var result = new StringBuilder(BufferSize.BufferSizeCatalogDetails);

            try
            {
                NativeMethods.GetCatalogReleaseDetails(result, BufferSize.BufferSizeCatalogDetails, catalogPath, licensingPassword, (int)calvavexTraceLevel, calvavexTraceLogPath);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                var fileContent = result.ToString().Replace("&", "&amp;");

                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    File.WriteAllText(logResultXmlFilename, fileContent);
                }

                var catalogReleaseDetails = SerializationHelper.Deserialize<CatalogReleaseDetails>(XDocument.Parse(fileContent));
                result.Clear();

                return catalogReleaseDetails;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        public ProductIdentifierDetails GetProductIndentifier(string[] productIds)
        {
            var result = new StringBuilder(BufferSize.BufferSizeMetadata);

            try
            {
                // The product id array and its count go to NativeMethods.GetCalvavexIdentifier; a
                // null array fails on .Length first.
                NativeMethods.GetCalvavexIdentifier(result, BufferSize.BufferSizeMetadata, productIds, productIds.Length, catalogPath, licensingPassword, (int)calvavexTraceLevel, calvavexTraceLogPath);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                // An empty buffer returns null without logging or parsing, so callers must handle
                // null; the other methods parse whatever came back and throw XmlException on empty
                // text.
                if (result.Length > 0)
                {
                    string fileContent = result.ToString().Replace("&", "&amp;");
                    if (!logResultXmlFilename.IsEmpty())
                    {
                        File.WriteAllText(logResultXmlFilename, fileContent);
                    }

                    var result1 = SerializationHelper.Deserialize<ProductIdentifierDetails>(XDocument.Parse(fileContent));
                    result.Clear();
                    return result1;
                }
                else
                {
                    return null;
                }
            }
            catch (XmlException)
            {
                throw;
            }
        }
    }
}
