/*
 * Declares the catalog metadata queries a patch engine answers. Each result type it returns
 * carries an Error string beside its data, so callers check that string for the failure.
 */
using System;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Metadata;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces
{
    /// <summary>Catalog metadata: changes since a date, patch details, release details, product identifiers.</summary>
    public interface IMetadata
    {
        MetadataResults ReadMetadata(bool showBulletins, bool showPatches, bool showProducts, DateTime modifiedSince);

        MetadataResults GetPatchDetails(string patchId);

        PatchDetailsResults GetPatchDetailsEx(string[] patchIds);

        CatalogReleaseDetails GetCatalogReleaseDetails();

        ProductIdentifierDetails GetProductIndentifier(string[] productIds);
    }
}
