/*
 * Copies one product found on a scanned machine out of the engine's native record into an
 * immutable object; MachineResult builds one for each product it reports. The constructor turns
 * the missing, installed and applicable-service-pack lists into ReportablePatch and
 * ReportableServicePack objects, so the whole product subtree is copied when it is built.
 * Afterwards nothing refers back to the native struct.
 */
using System;
using System.Collections.Generic;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A product the scan found on a machine, with its missing and installed patches.
    /// </summary>
    public sealed class ProductResult
    {
        internal unsafe ProductResult(ST_ProductResult native)
        {
            Id = native.Id;
            Uid = native.Uid;
            // The native flags are integers, and any nonzero value reads as true; a 2, for
            // example, gives true.
            IsOperatingSystem = native.IsOperatingSystem != 0;
            IgnoreThisProduct = native.IgnoreThisProduct != 0;
            IsCustomProduct = native.IsCustomProduct != 0;
            // Kept as the engine's 16-bit value, while PatchSpecifier.Region holds an int.
            ProductRegion = native.ProductRegion;
            DetectedSPOrdinal = native.DetectedSPOrdinal;
            LatestServicePackUid = native.LatestServicePackUid;
            CategoryId = native.CategoryId;
            ProductName = PatchScanner.ToString(native.ProductName);
            DetectedServicePackName = PatchScanner.ToString(native.DetectedServicePackName);
            DetectedServicePackUid = native.DetectedServicePackUid;
            InstanceName = PatchScanner.ToString(native.InstanceName);
            // Missing and installed patches go through the same ReportablePatch conversion; only
            // the native list they come from tells them apart.
            MissingPatches = native.MissingPatches.ToList(item => new ReportablePatch(item));
            NotMissingAndInstalledPatches = native.NotMissingAndInstalledPatches.ToList(item => new ReportablePatch(item));
            // Each applicable service pack keeps its own ordinal, which can be set beside
            // DetectedSPOrdinal above.
            ApplicableServicePacks = native.ApplicableServicePacks.ToList(item => new ReportableServicePack(item));
            IsDetectedServicePackLatest = native.IsDetectedServicePackLatest != 0;
        }

        public uint Id { get; }

        public Guid Uid { get; }

        public bool IsOperatingSystem { get; }

        public bool IgnoreThisProduct { get; }

        public bool IsCustomProduct { get; }

        public ushort ProductRegion { get; }

        public uint DetectedSPOrdinal { get; }

        public Guid LatestServicePackUid { get; }

        public uint CategoryId { get; }

        public string ProductName { get; }

        public string DetectedServicePackName { get; }

        public Guid DetectedServicePackUid { get; }

        public string InstanceName { get; }

        public IReadOnlyList<ReportablePatch> MissingPatches { get; }

        public IReadOnlyList<ReportablePatch> NotMissingAndInstalledPatches { get; }

        public IReadOnlyList<ReportableServicePack> ApplicableServicePacks { get; }

        public bool IsDetectedServicePackLatest { get; }
    }
}
