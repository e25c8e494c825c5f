/*
 * Loads the alerts into a bindable list, either from the site settings repository through the
 * stored connection or from per-alert XML files in a shared application-data folder. The file path
 * deserializes each known alert with XmlSerializer and retries on transient I/O errors.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.DataMigrationTool.Alerts
{
    public sealed class AlertsController
    {
        private readonly ISccmConnection _sccmConnection;

        private BindingList<AlertsAccessor> _alerts;

        internal AlertsController(ISccmConnection sccmConnection)
        {
            this._sccmConnection = sccmConnection;
        }

        /// <summary>
        /// Built from the machine-wide application data folder, the branded company and product
        /// folder names, and a fixed "Alerts" subfolder; it is recomputed on each read.
        /// </summary>
        public static string AlertsConfigFolder
        {
            get
            {
                return Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                    Branded.CompanyFolderName,
                    Branded.ProductFolderName,
                    "Alerts");
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards, so anything bound to it keeps seeing the
        /// same list across loads.
        /// </summary>
        public BindingList<AlertsAccessor> Alerts
        {
            get
            {
                return this._alerts = this._alerts ?? new BindingList<AlertsAccessor>();
            }
        }

        /// <summary>
        /// With loadFromWmi true, replaces the list with every alert from the site settings
        /// repository, sorted by Id, and returns. Otherwise it reads the XML files.
        /// </summary>
        public void Load(bool loadFromWmi)
        {
            if (loadFromWmi)
            {
                var sss = new SiteSettingsRepository(this._sccmConnection);
                var alerts = sss.FindAll<AlertsAccessor>().OrderBy(a => a.Id).ToArray();

                this.Alerts.Clear();
                foreach (var alert in alerts)
                {
                    this.Alerts.Add(alert);
                }

                return;
            }

            // The enum's zero value is skipped, so no file is looked up for it.
            var unknownAlertId = default(AlertId);
            var knownAlertIds =
                System.Enum.GetValues(typeof(AlertId))
                    .Cast<AlertId>()
                    .Except(new[] { unknownAlertId });

            // Returns before clearing when the folder is missing, so the list keeps whatever it
            // held.
            if (!Directory.Exists(AlertsConfigFolder))
            {
                return;
            }

            this.Alerts.Clear();
            foreach (var alertId in knownAlertIds)
            {
                // File names come from the enum member names and are read in enum value order; an
                // id with no file is skipped.
                var configFileName = alertId.ToString() + ".config";
                var configFilePath = Path.Combine(AlertsConfigFolder, configFileName);

                if (File.Exists(configFilePath))
                {
                    Exception lastError = null;
                    // Makes up to five attempts. An IOException other than FileNotFoundException
                    // waits one second and retries, so a file that stays locked for three attempts
                    // loads on the fourth after about three seconds. Other exceptions, including
                    // FileNotFoundException and serializer errors, propagate at once.
                    for (var retry = 5; retry > 0; --retry)
                    {
                        try
                        {
                            var serializer = new XmlSerializer(typeof(AlertsAccessor));
                            using (var stream = File.OpenRead(configFilePath))
                            using (var reader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null }))
                            {
                                var alert = (AlertsAccessor)serializer.Deserialize(reader);
                                this.Alerts.Add(alert);
                                lastError = null;
                                break; 
                            }
                        }
                        catch (IOException ex) when (!(ex is FileNotFoundException))
                        {
                            lastError = ex;
                            Thread.Sleep(1000);
                        }
                    }

                    // After five failed attempts, the last I/O error is rethrown wrapped in
                    // SettingsException; alerts read before it stay in the list.
                    if (lastError != null)
                    {
                        throw new SettingsException(lastError.Message, lastError);
                    }
                }
            }
        }
    }
}
