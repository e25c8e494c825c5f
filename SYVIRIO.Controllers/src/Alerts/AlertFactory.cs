/*
 * Builds the four built-in alert definitions, each as a new Alert around a fresh AlertsAccessor
 * that sets only the id and the severity. AlertsController.Create calls all four when it needs
 * default alerts, either on request or when the database returns no alerts.
 */
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.Controllers.Alerts
{
    internal static class AlertFactory
    {
        /// <summary>
        /// Each call returns a new instance, so callers never share one alert object.
        /// </summary>
        public static Alert CreateCatalogUpdateFailureAlert()
        {
            return new Alert(new AlertsAccessor
                             {
                                 Id = AlertId.CatalogUpdateFailure,
                                 Severity = AlertSeverity.Critical,
                             });
        }

        public static Alert CreatePublicationFailureAlert()
        {
            return new Alert(new AlertsAccessor
                             {
                                 Id = AlertId.PublicationFailure,
                                 Severity = AlertSeverity.Critical,
                             });
        }

        /// <summary>
        /// This is the only alert built here as Informational; the other three are Critical.
        /// </summary>
        public static Alert CreateUpdatesPublishedAlert()
        {
            return new Alert(new AlertsAccessor
                             {
                                 Id = AlertId.UpdatesPublished,
                                 Severity = AlertSeverity.Informational,
                             });
        }

        public static Alert CreatePublicationFailureNoAutoDownloadAlert()
        {
            return new Alert(new AlertsAccessor
                             {
                                 Id = AlertId.PublicationFailureNoAutoDownload,
                                 Severity = AlertSeverity.Critical,
                             });
        }
    }
}
