/*
 * Pretty-prints XML files in place and opens them with the shell's default handler. It covers SDP
 * XML taken from a catalog and written to a temporary file, and package metadata exported for a
 * WSUS update, with failures either dropped or passed to a caller-supplied handler.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using MELRERO.Engines.Catalog;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Catalog;

using Microsoft.UpdateServices.Administration;

namespace SYVIRIO.Views
{
    using System.IO.Compression;

    internal static class XmlExtensions
    {
        /// <summary>
        /// Rewrites the file in place, tab-indented and without an XML declaration. Null resolvers
        /// stop external DTDs and entities from being fetched. The reader is disposed before the
        /// writer opens the same path, because the file is read and then overwritten.
        /// </summary>
        internal static void FormatXml(string fileName)
        {
            var doc = new XmlDocument { XmlResolver = null };

            using (var sr = new StreamReader(fileName))
            using (var reader = XmlReader.Create(sr, new XmlReaderSettings { XmlResolver = null }))
            {
                doc.Load(reader);
            }

            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = true,
                IndentChars = "\t"
            };
            using (var writer = XmlWriter.Create(fileName, settings))
            {
                doc.Save(writer);
            }
        }

        /// <summary>
        /// Writes the SdpXml of the first publishing content entry to a GUID-named temp file and
        /// opens it. Any failure, including an empty content set, returns without opening anything.
        /// </summary>
        internal static void ShowCatalogXml(PackageInfo update, string catalogFilePath)
        {
            var tempName = Guid.NewGuid().ToString();
            var tempPath = Path.Combine(Path.GetTempPath(), tempName + ".xml");

            try
            {
                var catalog = new CatalogAccessor(catalogFilePath);
                var contents = CatalogManager.GetPublishingContent(update.CatalogId, update.PackageId, catalog);

                File.WriteAllText(tempPath, contents.First().Value.SdpXml);

                FormatXml(tempPath);
            }
            catch (Exception)
            {
                return;
            }

            Process.Start(new ProcessStartInfo(tempPath) { UseShellExecute = true });
        }

        /// <summary>
        /// A null or blank name, for example from an export that produced no file, does nothing.
        /// </summary>
        internal static void ShowFormattedXml(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            FormatXml(fileName);

            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        /// <summary>
        /// Connection errors are logged and then passed to the callback. A missing WSUS object is
        /// only passed to the callback. Any other exception propagates to the caller.
        /// </summary>
        internal static void ShowPublishedXml(this WsusUpdate update, Action<Exception> handledException)
        {
            try
            {
                ShowFormattedXml(update.ExportPackageMetadata());
            }
            catch (ConnectionException ex)
            {
                Logging.WriteLog(ex);
                handledException.Invoke(ex);
            }
            catch (WsusObjectNotFoundException e)
            {
                handledException.Invoke(e);
            }
        }
    }
}
