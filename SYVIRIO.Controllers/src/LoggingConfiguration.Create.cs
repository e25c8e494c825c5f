using System.IO;
using SYVIRIO.Branding;

namespace SYVIRIO.Controllers
{
    public sealed partial class LoggingConfiguration
    {
        /// <summary>
        /// The log of the current profile: one file in its data folder.
        /// </summary>
        public static LoggingConfiguration Create() =>
            new LoggingConfiguration(Path.Combine(PropertiesController.LogFilesLocation, Branded.ProductFolderName + ".log"), PropertiesController.MaxLogFileSize);
    }
}
