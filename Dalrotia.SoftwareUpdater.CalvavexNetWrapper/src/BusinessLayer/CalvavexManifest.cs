/*
 * Wraps native manifest operations: reading the manifest files, and three per-component calls that
 * take a component id and a local file path. Every method follows one path: make sure
 * downloadDirectory ends in a separator, hand a fixed-size StringBuilder to a NativeMethods
 * function with the manifest filename, directory and trace settings, escape ampersands in the
 * returned text, optionally append it to a log file, and deserialize the parsed XML into
 * ManifestReadResults or ManifestSyncResults. The directory field is shared state that the first
 * method called modifies in place for all later calls. Native and XML errors propagate unchanged.
 */
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Helpers;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Manifest;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Constants;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Native;
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml;

namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.BusinessLayer
{
    public class CalvavexManifest : IManifest
    {
        /// <summary>
        /// Null unless the five-argument constructor sets it; when set, every method appends its
        /// raw result text to this file.
        /// </summary>
        private string logResultXmlFilename;
        private string manifestFilename;
        /// <summary>
        /// Shared by all four methods, which add a trailing separator to it in place, so the change
        /// persists on the instance.
        /// </summary>
        private string downloadDirectory = CalvavexFileSettings.CalvavexManifestDownloadDirectoryDefault;
        private PatchTraceLevelEnum calvavexTraceLevel = CalvavexTraceSettings.CalvavexTraceLevelDefault;
        private string calvavexTraceFilePath = ProductInfo.CalvavexSynTraceFilePath;

        public CalvavexManifest(string manifestFilename, string downloadDirectory = null)
        {
            // A null or empty name falls back to the default only in this constructor; the
            // five-argument one stores the name as given.
            this.manifestFilename = string.IsNullOrEmpty(manifestFilename) ? CalvavexFileSettings.CalvavexManifestFilenameDefault : manifestFilename;

            if (!string.IsNullOrEmpty(downloadDirectory))
            {
                this.downloadDirectory = downloadDirectory;
            }
        }

        public CalvavexManifest(string manifestFilename, string downloadDirectory, PatchTraceLevelEnum traceLevel, string calvavexTraceFilePath, string logResultXmlFilename)
        {
            this.manifestFilename = manifestFilename;

            // An empty directory or trace path keeps the field default, while the trace level is
            // always replaced.
            if (!string.IsNullOrEmpty(downloadDirectory))
            {
                this.downloadDirectory = downloadDirectory;
            }

            this.calvavexTraceLevel = traceLevel;

            if (!string.IsNullOrEmpty(calvavexTraceFilePath))
            {
                this.calvavexTraceFilePath = calvavexTraceFilePath;
            }

            this.logResultXmlFilename = logResultXmlFilename;
        }

        public ManifestReadResults ReadManifests()
        {
            //We add "\" at the end if is missing
            if (!downloadDirectory.EndsWith("/") && !downloadDirectory.EndsWith("\\"))
            {
                // ReadManifests adds a backslash while the other three methods add a forward
                // slash, so whichever runs first fixes the separator: "updates" becomes "updates\"
                // after ReadManifests, and a later CheckComponentSignature sees that ending and
                // leaves it alone.
                downloadDirectory += "\\";
            }

            // The size constant doubles as the length argument, so the native call knows the
            // buffer's capacity.
            var manifestResult = new StringBuilder(BufferSize.BufferSizeManifest);

            try
            {
                NativeMethods.ReadManifestFiles(manifestFilename, manifestResult, BufferSize.BufferSizeManifest, downloadDirectory, calvavexTraceLevel, calvavexTraceFilePath);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string fileResult = manifestResult.ToString().Replace("&", "&amp;");
                // Cleared right after copying, before logging and parsing, so the buffer is
                // emptied even when parsing throws; the component methods clear only after a
                // successful parse.
                manifestResult.Clear();
                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    // AppendAllText keeps adding to the log across calls, unlike the Assessment
                    // and Metadata classes, which overwrite theirs.
                    File.AppendAllText(logResultXmlFilename, fileResult);
                }

                // Deserialized into ManifestReadResults; the three component methods deserialize
                // ManifestSyncResults instead.
                return SerializationHelper.Deserialize<ManifestReadResults>(XDocument.Parse(fileResult));
            }
            catch (XmlException)
            {
                throw;
            }
        }


        /// <summary>
        /// Differs from GetComponentSyncInfo and SynchronizeComponent only in the NativeMethods
        /// function it calls; componentId and pathToLocalFile are passed through without any check.
        /// </summary>
        public ManifestSyncResults CheckComponentSignature(string componentId, string pathToLocalFile)
        {
            //We add "/" at the end if is missing
            if (!downloadDirectory.EndsWith("/") && !downloadDirectory.EndsWith("\\"))
            {
                downloadDirectory += "/";
            }

            var manifestResult = new StringBuilder(BufferSize.BufferSizeManifest);

            try
            {
                NativeMethods.CheckComponentSignature(componentId, pathToLocalFile, manifestFilename, manifestResult, BufferSize.BufferSizeManifest, downloadDirectory, calvavexTraceLevel, calvavexTraceFilePath);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string fileContent = manifestResult.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    File.AppendAllText(logResultXmlFilename, fileContent);
                }

                var doc = XDocument.Parse(fileContent);
                // Reached only after Parse succeeds; an XmlException leaves this line unrun and
                // the local buffer is simply dropped.
                manifestResult.Clear();
                return SerializationHelper.Deserialize<ManifestSyncResults>(doc);
            }
            catch (XmlException)
            {
                throw;
            }
        }

        /// <summary>
        /// Same steps as CheckComponentSignature, with NativeMethods.GetComponentSyncInfo as the
        /// native call.
        /// </summary>
        public ManifestSyncResults GetComponentSyncInfo(string componentId, string pathToLocalFile)
        {
            //We add "/" at the end if is missing
            if (!downloadDirectory.EndsWith("/") && !downloadDirectory.EndsWith("\\"))
            {
                downloadDirectory += "/";
            }

            var manifestResult = new StringBuilder(BufferSize.BufferSizeManifest);

            try
            {
                NativeMethods.GetComponentSyncInfo(componentId, pathToLocalFile, manifestFilename, manifestResult, BufferSize.BufferSizeManifest, downloadDirectory, calvavexTraceLevel, calvavexTraceFilePath);
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string fileContent = manifestResult.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    File.AppendAllText(logResultXmlFilename, fileContent);
                }

                var doc = XDocument.Parse(fileContent);
                manifestResult.Clear();
                return SerializationHelper.Deserialize<ManifestSyncResults>(doc);
            }
            catch (XmlException)
            {
                throw;
            }            
        }

        /// <summary>
        /// Same steps as CheckComponentSignature, with NativeMethods.SynchronizeComponent as the
        /// native call.
        /// </summary>
        public ManifestSyncResults SynchronizeComponent(string componentId, string pathToLocalFile)
        {
            //We add "/" at the end if is missing
            if (!downloadDirectory.EndsWith("/") && !downloadDirectory.EndsWith("\\"))
            {
                downloadDirectory += "/";
            }

            var manifestResult = new StringBuilder(BufferSize.BufferSizeManifest);

            try
            {
                NativeMethods.SynchronizeComponent(componentId, pathToLocalFile, manifestFilename, manifestResult, BufferSize.BufferSizeManifest, downloadDirectory, calvavexTraceLevel, calvavexTraceFilePath);
            }
            catch (Exception)
            {
                throw;
            }
           
            try
            {
                string fileContent = manifestResult.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(logResultXmlFilename))
                {
                    File.AppendAllText(logResultXmlFilename, fileContent);
                }

                var doc = XDocument.Parse(fileContent);
                manifestResult.Clear();
                return SerializationHelper.Deserialize<ManifestSyncResults>(doc);
            }
            catch (XmlException)
            {
                throw;
            }
        }
    }
}
