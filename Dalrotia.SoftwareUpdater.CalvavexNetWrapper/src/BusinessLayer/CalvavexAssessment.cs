/*
 * Runs a native patch scan against a catalog and turns the XML text it returns into a ScanResults
 * object. The constructors fix the catalog path, the password with the Kdec().Fetch() value
 * appended, and optionally a result log file and trace settings. StartScan passes these and a
 * fixed-capacity StringBuilder to NativeMethods.StartPatchScanner, escapes ampersands, optionally
 * writes the raw text to the log, then parses and deserializes it. Native and XML errors reach the
 * caller unchanged.
 */
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Helpers;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Constants;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Native;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.BusinessLayer
{
    public class CalvavexAssessment : IAssessment
    {
        private string licensingPassword;
        private string catalogPath;
        private string logResultXmlFilename;
        /// <summary>
        /// These trace defaults hold only for the two-argument constructor; the five-argument one
        /// replaces both, even with a null or empty path.
        /// </summary>
        private bool calvavexTraceEnabled = CalvavexTraceSettings.CalvavexTraceEnabledDefault;
        private string calvavexTraceLogPath = ProductInfo.CalvavexAssTraceFilePath;

        /// <summary>
        /// Leaves logResultXmlFilename null, so StartScan writes no result log.
        /// </summary>
        public CalvavexAssessment(string licensingPassword, string catalogPath)
        {
            this.licensingPassword = licensingPassword + new Patch.Entities.Helpers.Kdec().Fetch();
            this.catalogPath = catalogPath;
        }

        public CalvavexAssessment(string licensingPassword, string catalogPath, string logResultXmlFilename, bool calvavexTraceEnabled, string calvavexTraceLogPath)
        {
            this.licensingPassword = licensingPassword + new Patch.Entities.Helpers.Kdec().Fetch();
            this.catalogPath = catalogPath;
            this.logResultXmlFilename = logResultXmlFilename;
            this.calvavexTraceEnabled = calvavexTraceEnabled;
            this.calvavexTraceLogPath = calvavexTraceLogPath;
        }

        public ScanResults StartScan(SeverityLevelEnum[] securityPatchesSeverity, SeverityLevelEnum[] nonSecurityPatchesSeverity)
        {
            // The same size constant is passed as the buffer length, so the native call knows how
            // many characters it may write into this builder.
            var patchScannerResult = new StringBuilder(BufferSize.BufferSizeAssessment);

            try
            {
                // Each severity array goes with its own length; a null array fails on .Length with
                // a NullReferenceException before the native call runs.
                NativeMethods.StartPatchScanner(
                    catalogPath,
                    licensingPassword,
                    patchScannerResult,
                    BufferSize.BufferSizeAssessment,
                    calvavexTraceEnabled,
                    calvavexTraceLogPath,
                    securityPatchesSeverity,
                    securityPatchesSeverity.Length,
                    nonSecurityPatchesSeverity,
                    nonSecurityPatchesSeverity.Length);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                // Every "&" is escaped before parsing, so text that already holds entities such as
                // "&lt;" turns into "&amp;lt;" and reaches the parsed values unescaped only once.
                string fileContent = patchScannerResult.ToString().Replace("&", "&amp;");

                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    // WriteAllText replaces the log file on every scan, so it holds only the
                    // latest result.
                    File.WriteAllText(logResultXmlFilename, fileContent);
                }

                return SerializationHelper.Deserialize<ScanResults>(XDocument.Parse(fileContent));
            }
            catch (XmlException)
            {
                throw;
            }
            finally
            {
                // Runs whether parsing succeeds or throws, emptying the buffer either way.
                patchScannerResult.Clear();
            }
        }
    }
}
