using System;
using MELRERO.Core;
using MELRERO.Deployment.Distribution;

namespace MELRERO.Deployment
{
    /// <summary>
    /// Represent methods for ProgressDisplay built-in
    /// </summary>
    public interface IProgressDisplay
    {
        /// <summary>
        /// Get Progress Display Text
        /// </summary>
        string GetProgressDisplayMessage(DownloadProgress progressReportData, System.Globalization.CultureInfo displayCulture);
    }

    /// <summary>
    /// Can be implmemnted to allow for custom progress bar
    /// and/or status message generation
    /// </summary>
    public interface IEventDisplay
    {
        /// <summary>
        /// Get Event Display Message
        /// </summary>
        string GetEventDisplayMessage(int eventCode, DeploymentStatus deploymentStatus, System.Globalization.CultureInfo displayCulture);       
    }
}
