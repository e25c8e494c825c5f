/*
 * Wraps a native packaging engine behind IPackaging. Each public call hands the catalog path, the
 * tracing settings and its own arguments to a NativeMethods function, which writes an XML reply
 * into a StringBuilder sized by BufferSize.BufferSizePackaging. Most methods then escape bare
 * ampersands in that reply, optionally copy it to the result log file, and deserialize it into
 * PackagingResults or PackagingResultsEx. All native calls run under one static lock, so calls
 * from every instance and thread reach the engine one at a time. InitCachedDownloadInformation
 * returns a native handle, and GetCachedDownloadInformation and ReleasePackager take that handle
 * as their ptr argument.
 */
namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.BusinessLayer
{
    using Constants;
    using Core;
    using Patch.Entities.Enums;
    using Patch.Entities.Helpers;
    using Patch.Entities.Interfaces;
    using Patch.Entities.Models.Packaging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using Native;

    /// <summary>
    /// Instance fields are set only in the constructors and only read by the methods, so per-call
    /// state lives in local buffers and the shared static lock.
    /// </summary>
    public class CalvavexPackaging : IPackaging
    {
        /// <summary>
        /// Lock for IPackaging functions
        /// </summary>
        private static readonly object LockPackagingCall = new object();

        /// <summary>
        /// Catalog file path and name (wusscn2.cab)
        /// </summary>
        private string catalogPath;

        /// <summary>
        /// Online tracking service uri
        /// </summary>
        private string onlineTrackingServiceUri = CalvavexTraceSettings.OnlineTrackingServiceUriDefault;

        /// <summary>
        /// Logging result  xml file (optional)
        /// </summary>
        private string logResultXmlFilename;

        /// <summary>
        /// Calvavex trace level
        /// </summary>
        private PatchTraceLevelEnum calvavexTraceLevel = CalvavexTraceSettings.CalvavexTraceLevelDefault;

        /// <summary>
        /// Calvavex trace file path
        /// </summary>
        private string calvavexTraceFilePath = CalvavexTraceSettings.CalvavexPackagerTraceFilePath;

        /// <summary>
        /// EventHandler Dll name
        /// </summary>
        private string eventHandler = CalvavexTraceSettings.PackagingEventHandlerDefault;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalvavexPackaging"/> class.
        /// </summary>
        /// <param name="catalogPath">Catalog file path name</param>
        public CalvavexPackaging(string catalogPath)
        {
            // This constructor keeps the defaults from CalvavexTraceSettings for the tracking URI,
            // event handler, trace level and trace file, and writes no result log.
            this.catalogPath = catalogPath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalvavexPackaging"/> class.
        /// </summary>
        ///<param name="catalogPath">Catalog file path name</param>
        ///<param name="onlineTrackingServiceUri">Online tracking service uri</param>
        ///<param name="logResultXmlFilename">Xml file path and name for logging</param>
        ///<param name="eventHandlerDll">Patch EventHandlerManaged Dll file name</param>
        ///<param name="calvavexTraceLevel">Tracing level for calvavex</param>
        ///<param name="calvavexTraceFilePath">Trace file pathname</param>
        public CalvavexPackaging(
            string catalogPath,
            string onlineTrackingServiceUri,
            string logResultXmlFilename,
            string eventHandlerDll,
            PatchTraceLevelEnum calvavexTraceLevel,
            string calvavexTraceFilePath = null)
        {
            // Together with the next check, this requires the tracking URI and the event handler
            // DLL to be either both non-empty or both null or empty; an empty URI with a DLL name
            // fails here.
            if (string.IsNullOrEmpty(onlineTrackingServiceUri) && (!string.IsNullOrEmpty(eventHandlerDll)))
            {
                throw new ArgumentException("onlineTrackingServiceUri and eventHandlerDLL must BOTH TOGETHER either be set or left null! (both null or both not null)");
            }

            // A URI without a DLL name fails here, while two empty values pass both checks.
            if ((!string.IsNullOrEmpty(onlineTrackingServiceUri)) && (string.IsNullOrEmpty(eventHandlerDll)))
            {
                throw new ArgumentException("onlineTrackingServiceUri and eventHandlerDLL must BOTH TOGETHER either be set or left null! (both null or both not null)");
            }

            this.catalogPath = catalogPath;
            // Unlike the trace path below, these are copied even when null or empty, so passing
            // both empty replaces the CalvavexTraceSettings defaults for URI and handler instead
            // of keeping them.
            this.eventHandler = eventHandlerDll;
            this.onlineTrackingServiceUri = onlineTrackingServiceUri;
            // A null or empty log name turns off the copy of the result XML in every method.
            this.logResultXmlFilename = logResultXmlFilename;
            this.calvavexTraceLevel = calvavexTraceLevel;

            // A null or empty trace path keeps the default from CalvavexTraceSettings instead of
            // handing an empty path to the engine.
            if (!string.IsNullOrEmpty(calvavexTraceFilePath))
            {
                this.calvavexTraceFilePath = calvavexTraceFilePath;
            }
        }

        /// <inheritdoc/>
        public PackagingResults StartPackaging(
            string patchId, 
            int languageId, 
            string packagezipFilename)
        {
            // The builder's starting capacity and the size argument passed with it to the native
            // call both come from BufferSize.BufferSizePackaging.
            StringBuilder resultXml = new StringBuilder(BufferSize.BufferSizePackaging);
            try
            {
                // The lock is static, so packaging calls from all instances are serialized, not
                // just calls on this object.
                lock (LockPackagingCall)
                {
                    // languageId is sent as its decimal string, so 1033 becomes "1033".
                    // ProductInfo.CalvavexDepTraceFilePath is a second trace path sent only to the
                    // two packager calls.
                    NativeMethods.ExecutePackager(
                        resultXml,
                        BufferSize.BufferSizePackaging,
                        patchId,
                        languageId.ToString(),
                        this.catalogPath,
                        this.onlineTrackingServiceUri,
                        packagezipFilename,
                        this.eventHandler,
                        this.calvavexTraceLevel,
                        this.calvavexTraceFilePath,
                        ProductInfo.CalvavexDepTraceFilePath);
                }
            }
            catch (Exception)
            {
                // Native failures reach the caller unchanged, before any log file is written or
                // any XML is parsed.
                throw;
            }

            try
            {
                // Bare ampersands are escaped before parsing, so text such as "A&B" from the
                // engine becomes "A&amp;B" and does not make XDocument.Parse throw.
                string xml = resultXml.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(this.logResultXmlFilename))
                {
                    // The log gets the escaped XML before parsing, so it is written even when
                    // parsing then fails. WriteAllText replaces the file on each call, leaving
                    // only the latest reply.
                    File.WriteAllText(this.logResultXmlFilename, xml);
                }

                // An XmlException here reaches the caller, whereas GetCachedDownloadInformation
                // and GetDownloadInformation return null for the same failure.
                var retVal = SerializationHelper.Deserialize<PackagingResults>(XDocument.Parse(xml));
                resultXml.Clear();
                return retVal;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        /// <inheritdoc/>
        public PackagingResults StartPackagingEx(
            int patchCount, 
            string[] patchIds, 
            int[] regions, 
            string packagezipFilename)
        {
            StringBuilder resultXml = new StringBuilder(BufferSize.BufferSizePackaging);
            try
            {
                lock (LockPackagingCall)
                {
                    // Patch IDs and regions are each flattened into one newline-separated string,
                    // so IDs {"A","B"} and regions {1033,1031} become "A\nB" and "1033\n1031".
                    // patchCount is passed as given and is not compared with the array lengths
                    // here.
                    NativeMethods.ExecutePackagerEx(
                        resultXml,
                        BufferSize.BufferSizePackaging,
                        patchCount,
                        String.Join("\n", patchIds),
                        String.Join("\n", regions),
                        this.catalogPath,
                        this.onlineTrackingServiceUri,
                        packagezipFilename,
                        this.eventHandler,
                        this.calvavexTraceLevel,
                        this.calvavexTraceFilePath,
                        ProductInfo.CalvavexDepTraceFilePath);
                }
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string xml = resultXml.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(this.logResultXmlFilename))
                {
                    File.WriteAllText(this.logResultXmlFilename, xml);
                }

                var retVal = SerializationHelper.Deserialize<PackagingResults>(XDocument.Parse(xml));
                resultXml.Clear();
                return retVal;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        /// <inheritdoc/>
        public PackagingResults IsPatchSignatureValid(
            string patchId, 
            int languageId, 
            string installerFilePath)
        {
            StringBuilder resultXml = new StringBuilder(BufferSize.BufferSizePackaging);
            try
            {
                lock (LockPackagingCall)
                {
                    // The signature check sends the installer path and catalog but no tracking URI
                    // or event handler, so the constructor's pairing rule does not affect it.
                    NativeMethods.IsPatchSignatureValid(
                        resultXml,
                        BufferSize.BufferSizePackaging,
                        patchId,
                        languageId.ToString(),
                        installerFilePath,
                        this.catalogPath,
                        this.calvavexTraceLevel,
                        this.calvavexTraceFilePath);
                }
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string xml = resultXml.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(this.logResultXmlFilename))
                {
                    File.WriteAllText(this.logResultXmlFilename, xml);
                }

                var retVal = SerializationHelper.Deserialize<PackagingResults>(XDocument.Parse(xml));
                resultXml.Clear();
                return retVal;
            }
            catch (XmlException)
            {
                throw;
            }
        }

        /// <inheritdoc/>
        public PackagingResults GetCachedDownloadInformation(nint ptr, string patchId)
        {
            StringBuilder resultXml = new StringBuilder(BufferSize.BufferSizePackaging);
            try
            {
                lock (LockPackagingCall)
                {
                    // ptr is the handle returned by InitCachedDownloadInformation. Unlike the
                    // other lookups, this call sends no catalog path.
                    NativeMethods.GetCachedDownloadInformation(
                        resultXml,
                        BufferSize.BufferSizePackaging,
                        patchId,
                        this.calvavexTraceLevel,
                        this.calvavexTraceFilePath, 
                        ptr);
                }
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string xml = resultXml.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(this.logResultXmlFilename))
                {
                    File.WriteAllText(this.logResultXmlFilename, xml);
                }

                var retVal = SerializationHelper.Deserialize<PackagingResults>(XDocument.Parse(xml));
                resultXml.Clear();
                return retVal;
            }
            catch (XmlException)
            {
            }

            // Reached only after an XmlException from parsing, so callers get null rather than an
            // exception when the reply is not well-formed XML; the log file has still been written
            // by then.
            return null;
        }

        /// <inheritdoc/>
        public PackagingResults GetDownloadInformation(
            string patchId, int region)
        {
            StringBuilder resultXml = new StringBuilder(BufferSize.BufferSizePackaging);
            try
            {
                lock (LockPackagingCall)
                {
                    // The region is sent as its decimal string, the same way StartPackaging sends
                    // its language ID.
                    NativeMethods.GetDownloadInformation(
                        resultXml,
                        BufferSize.BufferSizePackaging,
                        patchId,
                        region.ToString(),
                        this.catalogPath,
                        this.calvavexTraceLevel,
                        this.calvavexTraceFilePath);
                }
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string xml = resultXml.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(this.logResultXmlFilename))
                {
                    File.WriteAllText(this.logResultXmlFilename, xml);
                }

                var retVal = SerializationHelper.Deserialize<PackagingResults>(XDocument.Parse(xml));
                resultXml.Clear();
                return retVal;
            }
            catch (XmlException)
            {
            }

            // As in GetCachedDownloadInformation, a malformed reply yields null here instead of an
            // exception.
            return null;
        }

        public nint InitCachedDownloadInformation(
            int patchCount,
            string[] patchIds,
            int[] regions)
        {
            StringBuilder resultXml = new StringBuilder(BufferSize.BufferSizePackaging);
            
            try
            {
                lock (LockPackagingCall)
                {
                    // The engine writes the handle back through ref ptr; if it leaves the handle
                    // untouched, IntPtr.Zero is returned.
                    IntPtr ptr = IntPtr.Zero;
                    // IDs and regions are newline-joined exactly as in StartPackagingEx.
                    NativeMethods.InitCachedDownloadInformation(
                        resultXml,
                        BufferSize.BufferSizePackaging,
                        patchCount,
                        string.Join("\n", patchIds),
                        string.Join("\n", regions),
                        this.catalogPath,
                        this.calvavexTraceLevel,
                        this.calvavexTraceFilePath,
                        ref ptr);

                    // Returning from inside the lock releases the lock on the way out. The builder
                    // is never parsed, so this call writes no result log.
                    return ptr;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Takes a handle from InitCachedDownloadInformation and passes it to the engine under the
        /// same lock as every other call.
        /// </summary>
        public void ReleasePackager(nint ptr)
        {
            try
            {
                lock (LockPackagingCall)
                {
                    NativeMethods.ReleasePackager(ptr);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <inheritdoc/>
        public object GetDownloadInformationEx(
            int patchCount, 
            List<string> patchIds, 
            int[] regions)
        {
            StringBuilder resultXml = new StringBuilder(BufferSize.BufferSizePackaging);
            try
            {
                lock (LockPackagingCall)
                {
                    // Unlike StartPackagingEx, the IDs and regions go to the engine as arrays
                    // rather than newline-joined strings, with the list copied to an array first.
                    NativeMethods.GetDownloadInformationEx(
                        resultXml,
                        BufferSize.BufferSizePackaging,
                        patchCount,
                        patchIds.ToArray(),
                        regions,
                        this.catalogPath,
                        this.calvavexTraceLevel,
                        this.calvavexTraceFilePath);
                }
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                string xml = resultXml.ToString().Replace("&", "&amp;");
                if (!string.IsNullOrEmpty(this.logResultXmlFilename))
                {
                    File.WriteAllText(this.logResultXmlFilename, xml);
                }

                // The reply is read as PackagingResultsEx and returned through the object return
                // type, so callers cast it back to use it.
                var retVal = SerializationHelper.Deserialize<PackagingResultsEx>(XDocument.Parse(xml));
                resultXml.Clear();
                return retVal;
            }
            catch (XmlException)
            {
                throw;
            }
        }
    }
}
