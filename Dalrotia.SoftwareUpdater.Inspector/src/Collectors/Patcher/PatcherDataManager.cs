/*
 * Runs the patch assessment scan on a background task and turns its product results into sets of
 * vendor, family, version and product identifiers. ExecuteScanner reports progress through
 * InternalEventProxy, stores the scan result in the static CalvavexProductResults, and faults its
 * Task when the scan yields no product results. GetCalvavexIdentifiersList takes a ScanResults and
 * asks the metadata layer for identifiers of its product IDs. Failures are logged and sent to
 * Tracker as ScanFailed events; the scan throws, while the identifier lookup returns whatever it
 * collected.
 */
using System;
using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.Inspector.Utils;
using Dalrotia.SoftwareUpdater.Patch.BusinessLayer;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata;
using NLog;
using System.Xml;
using System.IO;
using System.Threading.Tasks;
using Dalrotia.SoftwareUpdater.CommunicationManager.BackendCommunication;
using Dalrotia.SoftwareUpdater.Core.Extensions;

namespace Dalrotia.SoftwareUpdater.Inspector.Collectors.Patcher
{
    public sealed class PatcherDataManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so the latest scan result is shared across instances and is overwritten by every
        /// run of ExecuteScanner, including runs that then throw.
        /// </summary>
        public static ScanResults CalvavexProductResults { get; set; }
        public List<string[]> Identifiers { get; set; }


        public static Task ExecuteScanner(string processName,
                                               SeverityLevelEnum[] securityPatchesSeverity,
                                               SeverityLevelEnum[] nonSecurityPatchesSeverity,
                                               string logFile,
                                               bool traceEnabled,
                                               string tracefilePath)
        {
            // All work runs on the thread pool; exceptions inside are logged with processName and
            // rethrown, so they surface when the returned Task is awaited.
            return Task.Run(() =>
            {
                try
                {
                    var internalEventProxy = InternalEventProxy.Instance;
                    // A missing catalog file is only logged and triggers a configuration update
                    // through BackendDataManager; the scan still goes on to GetAssessment.
                    if (!File.Exists(BusinessLayerFactory.GetCatalogPath()))
                    {
                        Logger.Error("Scan failed catalogPath not found");
                        var communcationManager = new BackendDataManager();
                        communcationManager.UpdateConfiguration(true);
                    }

                    var assessment = BusinessLayerFactory.GetAssessment(logFile, traceEnabled, tracefilePath);
                    // Update progress bar
                    internalEventProxy.DoProgressValue(2);
                    // Progress is reported as 2 before the scan and as 5 after it.
                    CalvavexProductResults = assessment.StartScan(securityPatchesSeverity, nonSecurityPatchesSeverity);
                    internalEventProxy.DoProgressValue(5);

                    // Check results
                    if (CalvavexProductResults == null)
                    {
                        const string errorMessage = "Scan failed";
                        Logger.Error(errorMessage);
                        var data = new Dictionary<string, object> { { "Error", errorMessage } };
                        Tracker.Instance.SendEventAsync(EventType.ScanFailed, data);
                        // This ApplicationException is caught by the general handler below, logged
                        // again with processName, and rethrown to fault the Task.
                        throw new ApplicationException(errorMessage);
                    }
                    if (CalvavexProductResults.ProductResults == null)
                    {
                        // The result's own Error text is used when it is not blank, otherwise
                        // "Scan failed", and the thrown message is prefixed with "Error: ".
                        var errorMessage = !string.IsNullOrWhiteSpace(CalvavexProductResults.Error) ? CalvavexProductResults.Error : "Scan failed";
                        Logger.Error(errorMessage);
                        var data = new Dictionary<string, object> { { "Error", errorMessage } };
                        Tracker.Instance.SendEventAsync(EventType.ScanFailed, data);
                        throw new ApplicationException("Error: " + errorMessage);
                    }
                    
                }
                catch (XmlException ex)
                {
                    // XmlException is caught before the general handler so that XML failures get
                    // their own log label; both handlers rethrow unchanged.
                    Logger.Error(processName + ": XML-Exception: " + ex.Message);
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.Error(processName + ": Exception: " + ex.Message);
                    throw;
                }
            });
        }

        public List<string[]> GetCalvavexIdentifiersList(ScanResults scanResult)
        {
            // ProductResults is read outside the try block, so a null scanResult or ProductResults
            // throws to the caller rather than being logged. Each Id is converted to a string, so
            // ids 12 and 40 become "12" and "40", and all of them are sent in one request.
            var count = scanResult.ProductResults.Length;
            var productIdArr = new string[count];
            for (var i = 0; i < count; i++)
                productIdArr[i] = Convert.ToString(scanResult.ProductResults[i].Id);

            var varIdentifiersList = new List<string[]>();

            try
            {
                var productIdentiferResult = BusinessLayerFactory.GetMetadata().GetProductIndentifier(productIdArr);

                // A null response, or one without ProductIdentifierlist, is logged and reported as
                // ScanFailed, and an empty list is returned instead of throwing.
                if (productIdentiferResult == null)
                {
                    const string errorMessage = "Failed to get patch identifiers";
                    Logger.Error(errorMessage);
                    var data = new Dictionary<string, object> { { "Error", errorMessage } };
                    Tracker.Instance.SendEventAsync(EventType.ScanFailed, data);
                    return varIdentifiersList;
                }

                if (productIdentiferResult.ProductIdentifierlist == null)
                {
                    var errorMessage = !string.IsNullOrWhiteSpace(productIdentiferResult.Error) ? productIdentiferResult.Error : "Failed to get patch identifiers";
                    Logger.Error(errorMessage);
                    var data = new Dictionary<string, object> { { "Error", errorMessage } };
                    Tracker.Instance.SendEventAsync(EventType.ScanFailed, data);
                    return varIdentifiersList;
                }

                foreach (var entity in productIdentiferResult.ProductIdentifierlist.Identifierdetails)
                {
                    // Entries that carry an error are skipped, and each kept entry becomes a
                    // four-element array in the fixed order vendor, family, version, product.
                    if (entity.Error.IsEmpty())
                    {
                        string[] identifierArr = {entity.VendorId, entity.FamilyId, entity.VersionId, entity.ProductId};
                        varIdentifiersList.Add(identifierArr);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, and any entries added before it are still
                // returned.
                Logger.Error("Error : Couldn´t load the MetadataExporter and retrieve the Productidentifier: " + e);
            }

            return varIdentifiersList;
        }

        /// <summary>
        /// Forwards to the public overload with tracing disabled and an empty trace path; because
        /// it awaits, a faulted scan rethrows here.
        /// </summary>
        private static async Task ExecuteScanner(string processName, string catalogPath, string licensingPassword,
            SeverityLevelEnum[] securityPatchesSeverity, SeverityLevelEnum[] nonSecurityPatchesSeverity, string logFile)
        {
            await ExecuteScanner(processName, securityPatchesSeverity, nonSecurityPatchesSeverity, logFile, false, string.Empty);
        }
    }
}
