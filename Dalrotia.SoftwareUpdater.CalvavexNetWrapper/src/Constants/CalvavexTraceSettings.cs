using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;

namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Constants
{
    /// <summary>
    /// Defaults only: tracing is off, yet a level and file paths are still given for when it is
    /// turned on.
    /// </summary>
    public static class CalvavexTraceSettings
    {
        /// <summary>
        /// Enables / disables the tracing
        /// </summary>
        public static bool CalvavexTraceEnabledDefault
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Path of the trace file
        /// </summary>
        public static string CalvavexTraceFilePathDefault
        {
            get
            {
                // Assessment and packager traces use separate files from the product settings.
                return Core.ProductInfo.CalvavexAssTraceFilePath;
            }
        }

        /// <summary>
        /// Path of the Packager trace file
        /// </summary>
        public static string CalvavexPackagerTraceFilePath
        {
            get
            {
                return Core.ProductInfo.CalvavexPacTraceFilePath;
            }
        }

        /// <summary>
        /// Specifes the tracelevel default verbose
        /// </summary>
        public static PatchTraceLevelEnum CalvavexTraceLevelDefault
        {
            get
            {
                return PatchTraceLevelEnum.enumAll;
            }
        }

        /// <summary>
        /// Uri of the online tracking service (default empty)
        /// </summary>
        public static string OnlineTrackingServiceUriDefault
        {
            get
            {
                // Empty string, not null, for the tracking address, while the packaging handler
                // below returns null; callers checking only one of these two cases will treat them
                // differently.
                return string.Empty;
            }
        }

        /// <summary>
        /// Specifies the EventHandler for the packaging
        /// </summary>
        public static string PackagingEventHandlerDefault
        {
            get
            {
                return null;
            }
        }
    }
}
