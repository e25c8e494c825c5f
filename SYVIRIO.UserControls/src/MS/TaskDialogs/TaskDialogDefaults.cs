namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Represents a class that provides constant values and default values
    /// for the task dialog.
    /// </summary>
    internal static class TaskDialogDefaults
    {
        /// <summary>
        /// Initial value that lets the task dialog calculate its ideal width.
        /// </summary>
        public const int IdealWidth = 0;

        /// <summary>
        /// Minimum identifier that is required to emulate radio and common
        /// buttons and embed it into dialog's content area.
        /// </summary>
        public const int MinimumDialogControlId = 9;

        /// <summary>
        /// Gets the default task dialog window caption.
        /// </summary>
        public static string Caption
        {
            // Each property reads the resource on every access rather than caching it, so the
            // returned text always matches what MSResources yields at that moment, for example
            // after a culture change.
            get
            {
                return MSResources.TaskDialogDefaultCaption;
            }
        }
        /// <summary>
        /// Gets the default task dialog content area text.
        /// </summary>
        public static string Content
        {
            // Same rule as Caption: no caching and no fallback value here.
            get
            {
                return MSResources.TaskDialogDefaultContent;
            }
        }
        /// <summary>
        /// Gets the default task dialog main instruction area text.
        /// </summary>
        public static string MainInstruction
        {
            // Same rule as Caption: no caching and no fallback value here.
            get
            {
                return MSResources.TaskDialogDefaultMainInstruction;
            }
        }
        /// <summary>
        /// Maximum value for a progress bar that is embedded in to a task dialog.
        /// </summary>
        public const int ProgressBarMaximumValue = 100;
        /// <summary>
        /// Minimum value for a progress bar that is embedded in to a task dialog.
        /// </summary>
        public const int ProgressBarMinimumValue = 0;
    }
}
