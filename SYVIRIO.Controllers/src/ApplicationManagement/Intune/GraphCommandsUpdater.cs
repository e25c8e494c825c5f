using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;

namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    /// <summary>
    /// Keeps the local copy of the Graph paths (GraphPaths.xml in the data files folder) up to date
    /// from <see cref="PropertiesController.GraphPathsUri" />, and reads the commands from it.
    /// </summary>
    public static class GraphCommandsUpdater
    {
        internal static string CachePath => Path.Combine(PropertiesController.DataFilesLocation, "GraphPaths.xml");

        /// <summary>
        /// Downloads the paths unless running disconnected, then reads the local copy; a failed
        /// download keeps the copy there is. Null when no usable copy exists.
        /// </summary>
        public static async Task<GraphCommands> UpdateCommandsAsync(bool runDisconnected)
        {
            if (!runDisconnected)
            {
                try
                {
                    var content = await HttpExtensions.DefaultHttpClient.GetStringAsync(PropertiesController.GraphPathsUri).ConfigureAwait(false);
                    Directory.CreateDirectory(Path.GetDirectoryName(CachePath));
                    File.WriteAllText(CachePath, content);
                }
                catch (Exception e) when (e is HttpRequestException || e is IOException || e is UnauthorizedAccessException || e is TaskCanceledException)
                {
                    Logging.WriteLog(Properties.Resources.FailedToDownload_3, PropertiesController.GraphPathsUri, Environment.NewLine, e.Message);
                }
            }

            try
            {
                using (var reader = XmlReader.Create(CachePath, new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit }))
                {
                    return GraphCommands.Parse(reader);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException || e is InvalidOperationException || e is UriFormatException)
            {
                Logging.WriteLog(e);
                return null;
            }
        }
    }
}
