/*
 * Lays out, in memory shapes meant to match native code, the results of a patch scan. A machine
 * result holds product results and optional per-user results. Each product holds its missing,
 * installed and applicable patches and service packs. Each patch in turn carries registry
 * indicators, prerequisites, CVE entries and superseded patches. Strings are raw UTF-16 char
 * pointers and lists are NativeArray values, so reading them needs unsafe code. Public enums give
 * the numeric codes for scan filters and severity.
 */
using System;
using System.Runtime.InteropServices;
using MELRERO.Engines.Patch;

namespace MELRERO.Engines.Interop.Patch
{
	/// <summary>
	/// With sequential layout and Pack=8, the order and types of the fields fix every offset.
	/// Adding, removing or reordering a field shifts each later field and misreads the native
	/// memory. The same holds for every struct below.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=8, CharSet=CharSet.Unicode)]
	internal struct ST_FileTestResult
	{
		/// <summary>
		/// The garbage collector does not track pointer fields, so the text they point to must stay
		/// valid for as long as it is read.
		/// </summary>
		internal unsafe char* PatchFilePath;
		internal NativeVersion PatchFileVersionNeeded;
        internal NativeVersion PatchFileVersionFound;
        internal byte FileTestAction;
        internal byte PatchFileError;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_MachineResult
    {
        internal unsafe char* Name;
        internal NativeBlob IPAddress;
        internal unsafe char* DomainName;
        internal Int16 IsServer;
        internal UInt32 MachineType;
        internal unsafe char* ProcessorArchitecture;
        internal UInt32 ScanResultCode;
        internal unsafe char* ScanResultNote;
        /// <summary>
        /// ST_UserScanResult uses the same ST_ProductResult element type, so any change to
        /// ST_ProductResult alters both the machine-level list and each per-user list.
        /// </summary>
        internal NativeArray<ST_ProductResult> ProductResults;
        internal bool IsUserScanEnable;
        internal NativeArray<ST_UserScanResult> UserScanResults;
    }

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_PrerequisitePatch
    {
        internal unsafe char* PatchName;
        internal ST_PatchSpecifier PatchSpecifier;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_ProductResult
    {
        internal UInt32 Id;
        internal Guid Uid;
        /// <summary>
        /// Flags like this one are Int16, two bytes each. Turning them into bool would change their
        /// size and move every field after them.
        /// </summary>
        internal Int16 IsOperatingSystem;
        internal Int16 IgnoreThisProduct;
        internal Int16 IsCustomProduct;
        internal UInt16 ProductRegion;
        internal UInt32 DetectedSPOrdinal;
        internal Guid LatestServicePackUid;
        internal UInt32 CategoryId;
        internal unsafe char* ProductName;
        internal unsafe char* DetectedServicePackName;
        internal Guid DetectedServicePackUid;
        internal unsafe char* InstanceName;
        internal NativeArray<ST_ReportablePatch> MissingPatches;
        internal NativeArray<ST_ReportablePatch> NotMissingAndInstalledPatches;
        internal NativeArray<ST_ReportableServicePack> ApplicableServicePacks;
        internal Int16 IsDetectedServicePackLatest;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_RegistryIndicator
    {
        internal unsafe char* InstalledBy;
        internal unsafe char* InstallDate;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_ReportablePatch
    {
        internal ST_PatchSpecifier PatchSpecifier;
        internal unsafe char* PatchName;
        internal unsafe char* BulletinName;
        internal unsafe char* QNumber;
        internal Int16 IsRescanItem;
        internal Int64 DeployId;
        internal Int16 IsCustomPatch;
        internal UInt16 Severity;
        internal Int16 IsReplacedByAnotherPatch;
        internal ST_InstallStateDesc InstallStateDesc;
        internal ST_PatchDetectionTestResults PatchDetectionTestResults;
        internal NativeArray<ST_RegistryIndicator> SystemPatchRegistryIndicator;
        internal NativeArray<ST_RegistryIndicator> CalvavexPatchRegistryIndicator;
        internal NativeArray<ST_PrerequisitePatch> PrerequisitePatches;
        internal Int16 IsPrerequisitePatch;
        internal NativeArray<ST_CveAssessmentInfo> CveInfos;
        internal NativeArray<ST_SupersededPatchInfo> SupersededPatches;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_ReportableServicePack
    {
        internal ST_PatchSpecifier PatchSpecifier;
        internal unsafe char* ServicePackName;
        internal Int32 ServicePackOrdinal;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_SupersededPatchInfo
    {
        internal ST_PatchSpecifier PatchId;
        internal unsafe char* PatchName;
        internal unsafe char* QNumber;
        internal unsafe char* BulletinId;
        internal NativeArray<ST_CveAssessmentInfo> CveInfos;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal struct ST_UserScanResult
    {
        internal unsafe char* UserId;
        internal unsafe char* UserName;
        internal NativeArray<ST_ProductResult> ProductResults;
    }

    /// <summary>
    /// No member has the value 1, so casting 1 gives an unnamed value.
    /// ScanItemsFilterLastEnumValue, 3, is one above the largest named filter.
    /// </summary>
    public enum ScanItemsFilter
    {
        ProductListAndPatches = 0,
        ProductListOnly = 2,
        ScanItemsFilterLastEnumValue = 3
    }

    public enum SeverityLevel
    {
        SeverityLevelNone = 0,
        Critical,
        Important,
        Moderate,
        Low,
        /// <summary>
        /// Unspecified is an alias of SeverityLevelNone, both 0, so a switch cannot list both and
        /// ToString on 0 may return either name. The others count up: Critical 1, Important 2,
        /// Moderate 3, Low 4.
        /// </summary>
        Unspecified = SeverityLevelNone
    }

    public enum TargetMachineTypeScanFilter
    {
        WorkstationsOnly = 1,
        ServersOnly,
        /// <summary>
        /// ServersAndWorkstations is 3, which equals WorkstationsOnly | ServersOnly (1 | 2),
        /// although the enum has no Flags attribute. The value 0 names no filter.
        /// </summary>
        ServersAndWorkstations
    }
}
