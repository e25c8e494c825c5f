/*
 * Reads patch catalog metadata through the MELRERO MetadataExporter and maps it into the adapter's
 * own result types. Each public method checks its arguments and opens one exporter for the given
 * catalog path, license code and trace settings inside a using block. It runs its lookups there,
 * and the exporter is disposed before the method returns. Lookup failures mostly become text in
 * the result's Error field, while bad arguments throw. ReadMetadata runs three private readers for
 * bulletins, patches and products and stops at the first that fails. GetProductIdentifier climbs
 * parent ids from product to vendor through four helpers that append errors to the shared result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces;
using Dalrotia.SoftwareUpdater.QuameniaAdapter.Utils;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata;
using MELRERO.Engines.Metadata;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager
{
    /// <summary>
    /// Metadata manager. Retrieves metadata
    /// </summary>
    /// <seealso cref="Dalrotia.SoftwareUpdater.QuameniaAdapter.Interfaces.IMetaDataManager" />
    public class MetaDataManager : IMetaDataManager
    {
        /// <summary>
        /// Gets the catalog release details.
        /// </summary>
        /// <param name="catalogPath">The catalog path.</param>
        /// <param name="licenseCode">The license code.</param>
        /// <param name="traceLevel">The trace level.</param>
        /// <param name="traceFilePath">The trace file path.</param>
        /// <returns>
        /// Details about the current catalog
        /// </returns>
        /// <exception cref="System.ArgumentNullException">InvalidArguments - Invalid arguments</exception>
        public CatalogReleaseDetails GetCatalogReleaseDetails(string catalogPath, string licenseCode, int traceLevel, string traceFilePath)
        {
            // Null and empty strings are rejected alike, and both raise ArgumentNullException with
            // the parameter name "InvalidArguments" rather than the name of the offending
            // argument.
            if (String.IsNullOrEmpty(licenseCode) || String.IsNullOrEmpty(catalogPath))
            {
                throw new ArgumentNullException("InvalidArguments", "Invalid arguments");
            }

            // Created before the try so both catch blocks have an object to put the error on; on
            // success it is replaced by a fresh instance whose Error is explicitly empty.
            var metadata = new CatalogReleaseDetails();
            try
            {
                // The int trace level is cast straight to System.Diagnostics.SourceLevels without
                // a range check, so callers pass the enum's numeric values, e.g. 0 for Off or 31
                // for Verbose. The using block disposes the exporter however the block is left.
                using (var metadataExporter = MetadataExporter.Create((SourceLevels)traceLevel, traceFilePath, catalogPath, Helpers.MakeSecureString(licenseCode)))
                {
                    // This inner handler separates failures of the lookup or of formatting its
                    // fields from failures to create the exporter, which reach the outer handler
                    // with a different prefix.
                    try
                    {
                        CatalogReleaseDetail catalogReleaseDetail = metadataExporter.FindCatalogReleaseDetail();
                        // The built date uses the invariant culture so the string does not depend
                        // on the host's regional settings; the version uses its default ToString.
                        metadata = new CatalogReleaseDetails
                        {
                            BuiltDateString = catalogReleaseDetail.DateTimeBuilt.ToString(CultureInfo.InvariantCulture),
                            CatalogVersion = catalogReleaseDetail.CatalogVersion.ToString(),
                            Error = String.Empty
                        };
                    }
                    catch (Exception ex)
                    {
                        // The initial empty result is kept, so only Error is set and the version
                        // and date fields keep their default values.
                        metadata.Error = "Error getting release details: " + ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when Create throws, or when disposing the exporter throws, since the
                // using block sits inside this try.
                metadata.Error = "Error creating metadata explorer object: " + ex.Message;
            }

            // The method returns normally in every non-argument case; Error is an empty string on
            // success and a prefixed message on either failure, so callers must check it.
            return metadata;
        }

       /// <summary>
        /// Gets the patch details.
        /// </summary>
        /// <param name="catalogPath">The catalog path.</param>
        /// <param name="licenseCode">The license code.</param>
        /// <param name="patchId">The patch id.</param>
        /// <param name="traceLevel">The trace level.</param>
        /// <param name="traceFilePath">The trace file path.</param>
        /// <returns>
        /// Patch details object (<see cref="MetadataResults" />) for the specified patch
        /// </returns>
        public MetadataResults GetPatchDetails(string catalogPath, string licenseCode, string patchId, int traceLevel, string traceFilePath)
        {
            // An empty patchId is already rejected here, so the check below only fails on
            // non-empty text that is not a GUID.
            if (String.IsNullOrEmpty(licenseCode) || String.IsNullOrEmpty(catalogPath) || string.IsNullOrEmpty(patchId))
            {
                throw new ArgumentNullException("InvalidArguments", "Invalid arguments");
            }

            Guid patchGuid;

            // Guid.TryParse accepts the usual textual forms, with or without hyphens or braces;
            // text such as "abc" leads to ArgumentNullException with the parameter name "patchId".
            if (string.IsNullOrEmpty(patchId) || !Guid.TryParse(patchId, out patchGuid))
            {
                throw new ArgumentNullException("patchId", "Failed to convert the patch Id");
            }

            var metadata = new MetadataResults();

            try
            {
                using (var metadataExporter = MetadataExporter.Create((SourceLevels)traceLevel, traceFilePath, catalogPath, Helpers.MakeSecureString(licenseCode)))
                {
                    // Starts as null so that a failed lookup, recorded in Error below, simply
                    // skips the mapping step and leaves PatchDetails unset.
                    PatchDetail93 patchDetails = null;
                    try
                    {
                        patchDetails = metadataExporter.FindPatchDetail(patchGuid);
                    }
                    catch (Exception ex)
                    {
                        metadata.Error = "GetPatchDetails failed: " + ex.Message;
                    }

                    // An exception thrown while mapping, for instance from long.Parse, is not
                    // caught by the lookup handler above; it reaches the outer handler and is
                    // reported with that handler's prefix.
                    if (patchDetails != null)
                    {
                        var downloads = new List<LanguageDownloadInfo>();

                        // Each language download is copied into the adapter's type; Size goes
                        // through its string form into a long, so a size of 1048576 becomes
                        // "1048576" and then 1048576L.
                        foreach (var info in patchDetails.LanguageDownloads)
                        {
                            downloads.Add(new LanguageDownloadInfo
                            {
                                LanguageId = info.LanguageId,
                                CalvavexFilename = info.CalvavexFileName,
                                Url = info.Url.ToString(),
                                DownloadSize = long.Parse(info.Size.ToString())
                            });
                        }

                        // Uid is written back with Guid's default lowercase hyphenated format,
                        // which may differ in case or layout from the patchId text the caller
                        // passed.
                        metadata.PatchDetails = new PatchDetails()
                        {
                            Id = patchDetails.Uid.ToString(),
                            Name = patchDetails.Name,
                            IsDownloadable = patchDetails.IsDownloadable,
                            KBNumber = patchDetails.KBNumber,
                            PatchType = patchDetails.PatchType,
                            CveIds = patchDetails.CveIds,
                            IsSignedByVendor = patchDetails.IsSignedByVendor,
                            DateReleased = patchDetails.DateReleased,
                            LanguageDownloads = downloads.ToArray()
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                metadata.Error = "Error creating metadata explorer object: " + ex.Message;
            }

            return metadata;
        }

        /// <summary>
        /// Gets the patch details ex.
        /// </summary>
        /// <param name="catalogPath">The catalog path.</param>
        /// <param name="licenseCode">The license code.</param>
        /// <param name="patchIds">The patch ids.</param>
        /// <param name="traceLevel">The trace level.</param>
        /// <param name="traceFilePath">The trace file path.</param>
        /// <returns>
        /// Object containing details for the queried patch list
        /// </returns>
        public PatchDetailsResults GetPatchDetailsEx(string catalogPath, string licenseCode, string[] patchIds, int traceLevel, string traceFilePath)
        {
            if (String.IsNullOrEmpty(licenseCode) || String.IsNullOrEmpty(catalogPath))
            {
                throw new ArgumentNullException("InvalidArguments", "Invalid arguments");
            }

            // Count() on an array gives its length; a null or empty array throws before any
            // exporter is created.
            if (patchIds == null || patchIds.Count() == 0)
            {
                throw new ArgumentNullException("patchId", "No patchIds provided");
            }

            PatchDetailsResults results = new PatchDetailsResults();

            // Only MetadataException is caught at this level, so other exception types from
            // Create, the mapping or disposal propagate to the caller instead of landing in Error.
            try
            {
                using (var metadataExporter = MetadataExporter.Create((SourceLevels)traceLevel, traceFilePath, catalogPath, Helpers.MakeSecureString(licenseCode)))
                {
                    List<PatchDetails> patchDetailsResults = new List<PatchDetails>();

                    // Results follow input order; ids that are not GUIDs are skipped without any
                    // message, and a repeated id gives a repeated entry. For input ["x", A, B]
                    // where looking up B throws, PatchDetails holds only A and Error holds B's
                    // failure text.
                    foreach (var patch in patchIds)
                    {
                        Guid patchGuid;
                        if (Guid.TryParse(patch, out patchGuid))
                        {
                            PatchDetail93 patchDetails = null;

                            try
                            {
                                patchDetails = metadataExporter.FindPatchDetail(patchGuid);
                            }
                            catch (Exception ex)
                            {
                                // Error is overwritten, not appended, so when several lookups fail
                                // only the last message remains, while patches found in the
                                // meantime are still collected.
                                results.Error = "FindPatchDetail failed: " + ex.Message;
                            }                            

                            if (patchDetails != null)
                            {
                                PatchDetails details = new PatchDetails()
                                {
                                    Id = patchDetails.Uid.ToString(),
                                    Name = patchDetails.Name,
                                    IsDownloadable = patchDetails.IsDownloadable,
                                    KBNumber = patchDetails.KBNumber,
                                    PatchType = patchDetails.PatchType,
                                    CveIds = patchDetails.CveIds,
                                    IsSignedByVendor = patchDetails.IsSignedByVendor,
                                    DateReleased = patchDetails.DateReleased,
                                    LanguageDownloads = (from lang in patchDetails.LanguageDownloads select new LanguageDownloadInfo()
                                    {
                                        // The query is run at once by ToArray, so exceptions from
                                        // converting Url or Size surface here, inside the loop,
                                        // rather than later.
                                        LanguageId = lang.LanguageId,
                                        CalvavexFilename = lang.CalvavexFileName,
                                        Url = lang.Url.ToString(),
                                        DownloadSize = long.Parse(lang.Size.ToString())
                                    }).ToArray()
                                };

                                patchDetailsResults.Add(details);
                            }
                        }
                    }

                    // Set only after the loop finishes; an exception escaping the loop leaves
                    // PatchDetails unassigned.
                    results.PatchDetails = patchDetailsResults.ToArray();
                }
            }
            catch (MetadataException ex)
            {
                results.Error = "Error creating metadata explorer object: " + ex.Message;
            }

            return results;
        }

        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <param name="productIds">The product ids.</param>
        /// <param name="catalogPath">The catalog path.</param>
        /// <param name="licenseCode">The license code.</param>
        /// <param name="traceLevel">The trace level.</param>
        /// <param name="traceFilePath">The trace file path.</param>        
        /// <returns>
        /// Object containing the identifiers for the list of product ids given as input
        /// </returns>
        public ProductIdentifierDetails GetProductIdentifier(string[] productIds, string catalogPath, string licenseCode, int traceLevel, 
            string traceFilePath)
        {
            // No argument is validated here; a null productIds array makes the foreach throw
            // NullReferenceException, which the MetadataException handler does not catch.
            var result = new ProductIdentifierDetails();

            try
            {
                using (var metadataExporter = MetadataExporter.Create(
                    (SourceLevels)traceLevel, traceFilePath, catalogPath, Helpers.MakeSecureString(licenseCode)))
                {
                    // The list is created inside the using block, so when Create fails it stays
                    // unset and Error is the only populated member.
                    result.ProductIdentifierlist = new ProductIdentifierlist();
                    result.ProductIdentifierlist.Identifierdetails = new List<IdentifierDetails>();

                    foreach (var productId in productIds)
                    {
                        // Each level's ParentId is the next level's id: product to version,
                        // version to family, family to vendor. A null from any helper means its
                        // lookup failed and its message was appended to Error; that product is
                        // dropped without stopping the others.
                        var stProductDetail = GetProductDetail(result, metadataExporter, productId);
                        if (stProductDetail != null)
                        {

                            var versionId = stProductDetail.ParentId;
                            var stVersionDetail = GetVersionDetail(result, metadataExporter, versionId);
                            if (stVersionDetail != null)
                            {
                                var familyId = stVersionDetail.ParentId;
                                var stFamilyDetail = GetFamilyDetail(result, metadataExporter, familyId);
                                if (stFamilyDetail != null)
                                {
                                    var vendorId = stFamilyDetail.ParentId;
                                    var stVendor = GetVendorDetail(result, metadataExporter, vendorId);
                                    if (stVendor != null)
                                    {
                                        // An entry is added only when all four lookups succeed,
                                        // with ids stored as strings: product "123" whose parent
                                        // is version 45, whose parent is family 6, whose parent is
                                        // vendor 7, gives {"123", "45", "6", "7"}.
                                        result.ProductIdentifierlist.Identifierdetails.Add(new IdentifierDetails
                                        {
                                            ProductId = productId,
                                            VersionId = versionId.ToString(),
                                            FamilyId = familyId.ToString(),
                                            VendorId = vendorId.ToString()
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (MetadataException ex)
            {
                // This assignment replaces any messages the helpers appended earlier, while
                // entries already added to the list stay in place.
                result.Error = "Error creating metadata explorer object: " + ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Gets the vendor detail.
        /// </summary>
        /// <param name="result">The metada result.</param>
        /// <param name="metadataExporter">The metadata exporter.</param>
        /// <param name="vendorId">The vendor id.</param>
        /// <returns>
        /// Vendor detail object for the specified vendor id
        /// </returns>       
        private VendorDetail GetVendorDetail(ProductIdentifierDetails result, MetadataExporter metadataExporter, uint vendorId)
        {
            try
            {
                // Each helper catches only MetadataException and appends its message with +=, so
                // failures across products build up in one string; appending to a null Error
                // yields just the new text.
                return metadataExporter.FindVendorDetail(vendorId);
            }
            catch (MetadataException ex)
            {
                result.Error += string.Format("Failed to get the ST_VendorDetail for vendorId {0}: {1}", 
                    vendorId, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Gets the family detail.
        /// </summary>
        /// <param name="result">The metada result.</param>
        /// <param name="metadataExporter">The metadata exporter.</param>
        /// <param name="familyId">The family id.</param>
        /// <returns>
        /// Family detail object for the specified family id
        /// </returns>
        private FamilyDetail GetFamilyDetail(ProductIdentifierDetails result, MetadataExporter metadataExporter, uint familyId)
        {
            try
            {
                // As with the vendor lookup, a null return tells GetProductIdentifier to stop
                // climbing for that product.
                return metadataExporter.FindFamilyDetail(familyId);
            }
            catch (MetadataException ex)
            {
                result.Error += string.Format("Failed to get the ST_FamilyDetail for familyId {0}: {1}\n", 
                    familyId, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Gets the version detail.
        /// </summary>
        /// <param name="result">The metada result.</param>
        /// <param name="metadataExporter">The metadata exporter.</param>
        /// <param name="versionId">The version id.</param>
        /// <returns>
        /// Version detail object for the specified VersionId
        /// </returns>
        private VersionDetail GetVersionDetail(ProductIdentifierDetails result, MetadataExporter metadataExporter, uint versionId)
        {
            try
            {
                // Same pattern: the failure text goes into the shared result and null is returned
                // in place of a detail.
                return metadataExporter.FindVersionDetail(versionId);
            }
            catch (MetadataException ex)
            {
                result.Error += string.Format("Failed to get the ST_VersionDetail for versionId {0}: {1}\n", 
                    versionId, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Gets the product detail.
        /// </summary>
        /// <param name="result">The metada result.</param>
        /// <param name="metadataExporter">The metadata exporter.</param>
        /// <param name="productId">The product id.</param>
        /// <returns>
        /// Product detail object for specfied product id
        /// </returns>
        private ProductDetail GetProductDetail(ProductIdentifierDetails result, MetadataExporter metadataExporter, string productId)
        {
            try
            {
                // uint.Parse reads decimal digits using the current culture; text such as "abc" or
                // "-1" raises FormatException or OverflowException, which neither this handler nor
                // the caller's MetadataException handler catches, so it escapes
                // GetProductIdentifier.
                return metadataExporter.FindProductDetail(uint.Parse(productId));
            }
            catch (MetadataException ex)
            {
                result.Error += string.Format("Failed to get the ST_ProductDetail for productId {0}: {1}\n", 
                    productId, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads the metadata.
        /// </summary>
        /// <param name="getBulletins">if set to <c>true</c> [get bulletins].</param>
        /// <param name="getPatches">if set to <c>true</c> [get patches].</param>
        /// <param name="getProducts">if set to <c>true</c> [get products].</param>
        /// <param name="catalogPath">The catalog path.</param>
        /// <param name="licenseCode">The license code.</param>
        /// <param name="traceLevel">The trace level.</param>
        /// <param name="traceFilePath">The trace file path.</param>
        /// <param name="sinceDate">The since date.</param>
        /// <returns>
        /// Metadata object containing the list of changed patches in the specified time interval
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// licenseCode;No licence code provided
        /// or
        /// catalogPath;No catalog path provided
        /// </exception>
        public MetadataResults ReadMetadata(bool getBulletins, bool getPatches, bool getProducts, string catalogPath, string licenseCode, 
            int traceLevel, string traceFilePath, DateTime sinceDate)
        {
            // Unlike the other public methods, each missing argument is reported with its own
            // parameter name.
            if (string.IsNullOrEmpty(licenseCode))
            {
                throw new ArgumentNullException("licenseCode", "No licence code provided");
            }

            if (string.IsNullOrEmpty(catalogPath))
            {
                throw new ArgumentNullException("catalogPath", "No catalog path provided");
            }

            var metaDataResults = new MetadataResults();

            try
            {
                using (var metadataExporter = MetadataExporter.Create((SourceLevels)traceLevel, traceFilePath, catalogPath, Helpers.MakeSecureString(licenseCode)))
                {
                    // Readers run in the fixed order bulletins, patches, products. A reader
                    // returning false has already written Error; the early return skips later
                    // readers but keeps what earlier ones stored. If bulletins succeed and patches
                    // fail, ChangedBulletinDetails is filled and products are never queried.
                    // Returning inside the using block still disposes the exporter.
                    if (getBulletins)
                    {
                        if (!GetBullettins(metaDataResults, metadataExporter, sinceDate))
                        {
                            return metaDataResults;
                        }
                    }

                    if (getPatches)
                    {
                        if (!GetPatches(metaDataResults, metadataExporter, sinceDate))
                        {
                            return metaDataResults;
                        }
                    }

                    if (getProducts)
                    {
                        if (!GetProducts(metaDataResults, metadataExporter, sinceDate))
                        {
                            return metaDataResults;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The readers catch every exception themselves, so this handles failures of Create
                // or disposal. With all three flags false the exporter is still created and an
                // empty result is returned.
                metaDataResults.Error = "Error creating metadata explorer object: " + ex.Message;
            }

            return metaDataResults;
        }

        /// <summary>
        /// Gets the products.
        /// </summary>
        /// <param name="result">The metada result.</param>
        /// <param name="metadataExporter">The metadata exporter.</param>
        /// <param name="sinceDate">The since date.</param>
        /// <returns><c>true</c> if the changed products were read; otherwise <c>false</c></returns>
        private bool GetProducts(MetadataResults result, MetadataExporter metadataExporter, DateTime sinceDate)
        {
            // The step is all or nothing: any exception, from a lookup or a conversion, discards
            // the partly built list, leaves ChangedProducts unassigned and returns false.
            bool getProductsSuccess = true;

            try
            {
                var products = new List<PatchProduct>();

                var productIds = metadataExporter.FindProductIdsChangedSince(sinceDate);

                foreach (var productId in productIds)
                {
                    // Each changed id costs a separate detail lookup on the same exporter.
                    ProductDetail productDetail = metadataExporter.FindProductDetail(productId);

                    // ProductId and ParentId pass through their string form into int, so a value
                    // above 2147483647 raises OverflowException and fails the whole step. A null
                    // LifecycleUrl stays null through the ?. operator, whereas Architectures and
                    // ServicePackLevels are used directly.
                    PatchProduct product = new PatchProduct
                    {
                        ProductName = productDetail.ProductName,
                        ProductId = int.Parse(productDetail.ProductId.ToString()),
                        ParentId = int.Parse(productDetail.ParentId.ToString()),
                        CreatedDateCalvavex = productDetail.CreatedDate.ToString(CultureInfo.InvariantCulture),
                        LifeCycleUrl = productDetail.LifecycleUrl?.ToString(),
                        Architectures = productDetail.Architectures.ToArray(),
                        ServicepackLevels = productDetail.ServicePackLevels.Select(srvLevel93 => new ServicepackLevel()
                        {
                           ServicePackName = srvLevel93.ServicePackName,
                           ServicePackId = srvLevel93.ServicePackUid.ToString(),
                           ServicePackOrdinal = (int)srvLevel93.ServicePackOrdinal,
                           EndOfLifeDate = DateTimeHelper.CalvavexDateToString(srvLevel93.EndOfLifeDate),
                           CreatedDateCalvavex = DateTimeHelper.CalvavexDateToString(srvLevel93.CreatedDate),
                           UpdatedDateCalvavex = DateTimeHelper.CalvavexDateToString(srvLevel93.UpdatedDate)
                        }).ToArray()
                    };

                    products.Add(product);
                }

                // Assigned only after every changed product has been mapped.
                result.ChangedProducts = products.ToArray();
            }
            catch (Exception ex)
            {
                result.Error = "GetProductIdsChangedSince failed: " + ex.Message;
                getProductsSuccess = false;
            }

            return getProductsSuccess;
        }

        /// <summary>
        /// Gets the patches.
        /// </summary>
        /// <param name="result">The metada result.</param>
        /// <param name="metadataExporter">The metadata exporter.</param>
        /// <param name="sinceDate">The since date.</param>
        /// <returns><c>true</c> if the changed patches were read; otherwise <c>false</c></returns>
        private bool GetPatches(MetadataResults result, MetadataExporter metadataExporter, DateTime sinceDate)
        {
            bool getPatchesSuccess = true;

            try
            {
                var changedPatchesDetails = new List<DalrotiaPatchDetail93>();
                // Same all-or-nothing rule as for products: one failed lookup discards the list,
                // leaves ChangedPatchesDetails unassigned and returns false.
                var patchGuids = metadataExporter.FindPatchesChangedSince(sinceDate);

                foreach (var patchGuid in patchGuids)
                {
                    PatchDetail93 patchDetails = metadataExporter.FindPatchDetail(patchGuid);

                    // Patches whose PatchType is 2 are fetched but left out, so
                    // ChangedPatchesDetails can hold fewer entries than FindPatchesChangedSince
                    // returned.
                    if (patchDetails.PatchType != 2)
                    {
                        // Only the fields listed here carry over; unlike GetPatchDetails, no
                        // language download data is copied.
                        DalrotiaPatchDetail93 dalrotiaPatchDetail93 = new DalrotiaPatchDetail93()
                        {
                            CveIds = patchDetails.CveIds,
                            DateReleased = patchDetails.DateReleased,
                            DateUpdated = patchDetails.DateUpdated,
                            InformationalComment = patchDetails.InformationalComment,
                            IsDeployable = patchDetails.IsDeployable,
                            IsDownloadable = patchDetails.IsDownloadable,
                            IsSignedByVendor = patchDetails.IsSignedByVendor,
                            KBNumber = patchDetails.KBNumber,
                            Name = patchDetails.Name,
                            PatchType = patchDetails.PatchType,
                            ReplacementPatches = patchDetails.ReplacementPatches,
                            Severity = patchDetails.Severity,
                            Uid = patchDetails.Uid,
                            Uninstallable = patchDetails.Uninstallable
                        };

                        changedPatchesDetails.Add(dalrotiaPatchDetail93);
                    }
                }

                result.ChangedPatchesDetails = changedPatchesDetails.ToArray();
            }
            catch (Exception ex)
            {
                result.Error = "GetPatchesChangedSince failed: " + ex.Message;
                getPatchesSuccess = false;
            }

            return getPatchesSuccess;
        }

        /// <summary>
        /// Gets the bullettins.
        /// </summary>
        /// <param name="result">The metada result.</param>
        /// <param name="metadataExporter">The metadata exporter.</param>
        /// <param name="sinceDate">The since date.</param>
        /// <returns><c>true</c> if the changed bulletins were read; otherwise <c>false</c></returns>
        private bool GetBullettins(MetadataResults result, MetadataExporter metadataExporter, DateTime sinceDate)
        {
            bool getBulletinsSuccess = true;

            try
            {
                IReadOnlyList<string> bulletinIds = metadataExporter.FindBulletinsChangedSince(sinceDate);

                // The Select chain is lazy and runs only in ToArray, which is inside this try, so
                // an exception from FindBulletinDetail for any id is caught here and no bulletin
                // list is stored.
                result.ChangedBulletinDetails = bulletinIds.Select(metadataExporter.FindBulletinDetail).Select(changedBulletinDetail => new DalrotiaBulletinDetail()
                {
                    Id = changedBulletinDetail.Id,
                    Title = changedBulletinDetail.Title,
                    Summary = changedBulletinDetail.Summary,
                    BulletinPage = changedBulletinDetail.BulletinPage,
                    DatePosted = changedBulletinDetail.DatePosted,
                    DateRevised = changedBulletinDetail.DateRevised,
                    Patches = changedBulletinDetail.Patches
                }).ToArray();
            }
            catch (Exception ex)
            {
                // Error is overwritten; because bulletins are read first in ReadMetadata, a false
                // return here means patches and products are not read at all.
                result.Error = "GetBulletinsChangedSince failed: " + ex.Message;
                getBulletinsSuccess = false;
            }

            return getBulletinsSuccess;
        } 
    }
}
