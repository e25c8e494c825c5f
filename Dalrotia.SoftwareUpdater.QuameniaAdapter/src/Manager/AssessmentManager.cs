/*
 * Runs a patch scan through the engine on this machine and flattens its results into the product's
 * scan models. Scan first checks for administrator rights, then creates a scanner from the four
 * constructor settings. It builds severity filters through CreateRunParameters and ConvertEnum and
 * runs one blocking scan. It then copies each machine's products, with ExtractMissingPatches
 * filling in their missing patches. Failures during the scanner's lifetime are caught and reported
 * in Error rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Utils;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment;
using MELRERO.Engines.Interop;
using MELRERO.Engines.Interop.Patch;
using PatchDetectionTestResults = Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment.PatchDetectionTestResults;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager
{
    /// <summary>
    /// Runs the engine's patch scan on this machine and maps the results to the product's own scan
    /// models.
    /// </summary>
    public class AssessmentManager : IAssessmentManager
    {
        /// <summary>
        /// These four settings are set once by the constructor and copied into a new
        /// ScanInitParameters on every Scan call, so one instance can run several scans with the
        /// same catalog, license and trace settings.
        /// </summary>
        private readonly string catalogPath;
        private readonly string licensePassword;
        private readonly bool traceEnabled;
        private readonly string traceLogPath;

        /// <summary>
        /// Stores the values without checking them, so any problem with them only shows up when
        /// Scan hands them to the engine.
        /// </summary>
        public AssessmentManager(string catalogPath, string licensePassword, bool traceEnabled, string traceLogPath)
        {
            this.catalogPath = catalogPath;
            this.licensePassword = licensePassword;
            this.traceEnabled = traceEnabled;
            this.traceLogPath = traceLogPath;
        }

        /// <summary>
        /// ProductResults is assigned only as the last step, after every product is mapped, so any
        /// failure or early return leaves it unset and Error carries the reason.
        /// </summary>
        public ScanResults Scan(SeverityLevelEnum[] securityPatchesSeverity, SeverityLevelEnum[] nonSecurityPatchesSeverity)
        {
            var retval = new ScanResults();

            // Checked before the engine is created; a non-admin caller gets an Error and nothing
            // is scanned.
            if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator) == false)
            {
                retval.Error = "Scan requires administrator privilege.";
                return retval;
            }

            var initParams = new ScanInitParameters()
                                 {
                                     STPatchCatalogPath = catalogPath,
                                     LicensingPassword = licensePassword,
                                     TraceEnabled = traceEnabled,
                                     TraceLogPath = traceLogPath
                                 };

            
            try
            {
                // The scanner is disposed when the scan and mapping finish, whether or not they
                // fail.
                using (var scanner = PatchScanner.CreatePatchScanner(initParams))
                {
                    // This runs inside the outer try but outside the inner one. A null severity
                    // array makes ConvertEnum throw, and the caller gets an "Unable to create
                    // Scanner" Error even though the scanner was created.
                    var runParams = CreateRunParameters(securityPatchesSeverity, nonSecurityPatchesSeverity);

                    // Failures during the scan or the mapping are reported as a start failure,
                    // separately from creation failures.
                    try
                    {
                        // With CancellationToken.None the scan cannot be cancelled from here, and
                        // the call blocks until the engine finishes.
                        var scanResults = scanner.Scan(runParams, CancellationToken.None);

                        // Returns with Error set and ProductResults unset when the engine reports
                        // no machines.
                        if (scanResults.ScannedMachineResults.Count <= 0)
                        {
                            retval.Error = "Error no ScannedMachineResults found.";
                            // Returning from inside the using block still disposes the scanner.
                            return retval;
                        }
                        
                        // Products from all machines go into one flat list in engine order, with
                        // no deduplication: two machines with three products each give six
                        // entries.
                        var productScanResults = new List<ProductScanResult>();

                        foreach (var machineScanResult in scanResults.ScannedMachineResults)
                        {
                            foreach (var productResult in machineScanResult.ProductsResult)
                            {
                                // MissingPatches starts as an empty array, so a product with no
                                // missing patches reports an empty array rather than null.
                                var product = new ProductScanResult()
                                {
                                    Id = productResult.Id,
                                    ProductName = productResult.ProductName,
                                    InstanceName = productResult.InstanceName,
                                    ProductRegion = productResult.ProductRegion,
                                    CategoryId = productResult.CategoryId,
                                    MissingPatches = new MissingPatch[] { }
                                };

                                // A null or empty engine list skips the copy and keeps that empty
                                // array.
                                if (productResult.MissingPatches != null && productResult.MissingPatches.Count > 0)
                                {
                                    ExtractMissingPatches(productResult, product);
                                }

                                productScanResults.Add(product);
                            }
                        }

                        retval.ProductResults = productScanResults.ToArray();
                    }
                    catch (Exception ex)
                    {
                        // Only ex.Message is kept, so the stack trace of a scan or mapping failure
                        // is lost.
                        retval.Error = "Unable to start Scanner. Error=" + ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                // This also catches exceptions from CreateRunParameters and from disposing the
                // scanner, and reports them with the same text.
                retval.Error = "Unable to create Scanner. Error= " + ex.Message;
            }

            return retval;
        }

        /// <summary>
        /// Copies the engine's missing-patch entries onto the product, replacing its MissingPatches
        /// array.
        /// </summary>
        private void ExtractMissingPatches(ProductResult productResult, ProductScanResult product)
        {
            var missingPatches = new List<MissingPatch>();

            // PatchDetectionTestResults is dereferenced to reach FileTestResults. If either is
            // null, the exception fails the whole mapping with an "Unable to start Scanner" Error
            // and no ProductResults.
            foreach (var missingPatchItem in productResult.MissingPatches)
            {
                // PatchId and Region are read through PatchSpecifier, which must not be null here.
                // Severity stores the engine's SeverityLevel as its integer value rather than
                // converting it back to SeverityLevelEnum.
                var missingPatch = new MissingPatch()
                {
                    PatchName = missingPatchItem.PatchName,
                    PatchId = missingPatchItem.PatchSpecifier.PatchId,
                    Region = missingPatchItem.PatchSpecifier.Region,
                    QNumber = missingPatchItem.QNumber,
                    BulletinName = missingPatchItem.BulletinName,
                    Severity = (int)missingPatchItem.SeverityLevel,
                    InstallStateNote = missingPatchItem.InstallStateNote,
                    IsCustomPatch = missingPatchItem.IsCustomPatch
                };

                // PatchDetectionTestResults is recreated on every pass, so only the last file
                // test's versions survive; with no file tests it stays unset.
                foreach (var result in missingPatchItem.PatchDetectionTestResults.FileTestResults)
                {
                    missingPatch.PatchDetectionTestResults = new PatchDetectionTestResults();

                    // Either version can be absent; the matching property is then left null.
                    if (result.PatchFileVersionFound != null)
                    {
                        missingPatch.PatchDetectionTestResults.PatchFileVersionFound = new PatchFileVersion() {
                            Major = result.PatchFileVersionFound.Major,
                            Minor = result.PatchFileVersionFound.Minor,
                            Build = result.PatchFileVersionFound.Build,
                            Revision = result.PatchFileVersionFound.Revision
                        };
                    }
                    
                    if (result.PatchFileVersionNeeded != null)
                    {
                        missingPatch.PatchDetectionTestResults.PatchFileVersionNeeded = new PatchFileVersion() {
                            Major = result.PatchFileVersionNeeded.Major,
                            Minor = result.PatchFileVersionNeeded.Minor,
                            Build = result.PatchFileVersionNeeded.Build,
                            Revision = result.PatchFileVersionNeeded.Revision
                        };
                    }
                }

                // One MissingPatch is added per engine entry, in engine order, whether or not that
                // entry had any file tests.
                missingPatches.Add(missingPatch);
            }

            product.MissingPatches = missingPatches.ToArray();
        }

        /// <summary>
        /// Combines fixed run options with exactly two severity filters, one for security and one
        /// for non-security patches, each converted by ConvertEnum.
        /// </summary>
        private ScanRunParameters CreateRunParameters(SeverityLevelEnum[] securityPatchesSeverity, SeverityLevelEnum[] nonSecurityPatchesSeverity)
        {
            // Two scan threads; with no machines listed, the engine adds localhost.
            var runParams = new ScanRunParameters
                                {
                                    CompletionToken = new CompletionToken(Helpers.SerializeObject("Token content.")),
                                    NumberOfThreads = 2,
                                    AddLocalhostIfNoMachines = true
                                };

            // The first severity argument feeds the security filter and the second the
            // non-security filter. Swapping the arguments in Scan would swap which patch type each
            // severity list applies to.
            var securityPatchTypes = new PatchTypeSeverityFilter
                                         {
                                             PatchType = PatchType.Security,
                                             SeverityLevels = ConvertEnum(securityPatchesSeverity)
                                         };

            var nonSecurityPatchTypes = new PatchTypeSeverityFilter
                                            {
                                                PatchType = PatchType.NonSecurity,
                                                SeverityLevels = ConvertEnum(nonSecurityPatchesSeverity)
                                            };
            
            // Both filters are always sent, even when a severity array is empty.
            runParams.PatchTypeSeverityFilters = new List<PatchTypeSeverityFilter>
                                                     {
                                                         securityPatchTypes, 
                                                         nonSecurityPatchTypes
                                                     };
            
            return runParams;
        }

        /// <summary>
        /// Maps each requested severity to the engine value, keeping order and duplicates; values
        /// outside the five cases are dropped. A null array throws.
        /// </summary>
        private SeverityLevel[] ConvertEnum(SeverityLevelEnum[] securityPatchesSeverity)
        {
            var list = new List<SeverityLevel>();
            // This is called for both the security and the non-security arrays, despite the
            // parameter name.
            foreach (var severityLevel in securityPatchesSeverity)
            {
                // A value matching none of the cases adds nothing, so an array holding only
                // unmatched values yields an empty severity list for that filter.
                switch (severityLevel)
                {
                    case SeverityLevelEnum.Critical:
                        list.Add(SeverityLevel.Critical);
                        break;
                    case SeverityLevelEnum.Important:
                        list.Add(SeverityLevel.Important);
                        break;
                    case SeverityLevelEnum.Moderate:
                        list.Add(SeverityLevel.Moderate);
                        break;
                    case SeverityLevelEnum.Low:
                        list.Add(SeverityLevel.Low);
                        break;
                    case SeverityLevelEnum.Unspecified:
                        list.Add(SeverityLevel.Unspecified);
                        break;
                }
            }

            return list.ToArray();
        }
    }
}
