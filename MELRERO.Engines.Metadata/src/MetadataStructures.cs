/*
 * Sequential, 8-byte-packed mirrors of native records, read field by field from unmanaged memory.
 * Each field's order, type and size must therefore match the native layout exactly, since a
 * reordered or resized field shifts every field after it. Text arrives as char* pointing at
 * null-terminated UTF-16 strings. Records link through counted NativeArray fields: a product
 * carries its service pack levels, a patch carries its per-language downloads and affected levels,
 * and a bulletin carries the Guids of its patches.
 */
using System;
using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Engines.Metadata
{
	// The result blocks the metadata exporter returns through its SafeHGlobalHandle results. Dates
	// are UTC FILETIMEs, where zero means no date; flags are two-byte values, nonzero for true.

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal struct ST_CatalogReleaseDetail
	{
		/// <summary>
		/// A version whose four parts are all zero reads back through ToVersion as null.
		/// </summary>
		internal NativeVersion CatalogVersion;
		internal long DateTimeBuilt;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_VendorDetail
	{
		internal uint VendorId;
		internal char* VendorName;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_FamilyDetail
	{
		internal uint FamilyId;
		internal uint ParentId;
		internal char* FamilyName;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_VersionDetail
	{
		internal uint VersionId;
		internal uint ParentId;
		internal char* VersionAlias;
		internal uint MajorVersion;
		internal uint MinorVersion;
		internal short HasMinorVersion;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_ServicePackLevel
	{
		internal Guid ServicePackUid;
		internal char* ServicePackName;
		internal uint ServicePackOrdinal;
		internal long EndOfLifeDate;
		internal long CreatedDate;
		internal long UpdatedDate;
		internal short IsSignedByVendor;
		internal short IsDeployable;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_ProductDetail
	{
		internal uint ProductId;
		internal uint ParentId;
		internal char* ProductName;
		internal long EndOfLifeDate;
		internal char* LifecycleUrl;
		internal ulong LegacyProductBit;
		internal long CreatedDate;
		internal long UpdatedDate;
		/// <summary>
		/// The Length of a NativeArray is zero whenever its Items pointer is null, whatever Count
		/// holds, so a missing list reads as empty.
		/// </summary>
		internal NativeArray<ST_ServicePackLevel> ServicePackLevels;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_DownloadDetail
	{
		internal uint LanguageId;
		internal char* CalvavexFileName;
		internal char* Url;
		internal ulong Size;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal struct ST_AffectedServicePackLevel
	{
		internal uint ProductId;
		internal Guid ServicePackUid;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_PatchDetail
	{
		internal Guid Uid;
		internal char* Name;
		internal char* KBNumber;
		internal long DateReleased;
		internal long DateUpdated;
		/// <summary>
		/// These are four consecutive shorts, each a flag; the Severity and PatchType that follow
		/// are plain ints, not flags.
		/// </summary>
		internal short Uninstallable;
		internal short IsDownloadable;
		internal short IsSignedByVendor;
		internal short IsDeployable;
		internal int Severity;
		internal int PatchType;
		internal char* InformationalComment;
		internal NativeArray<ST_DownloadDetail> LanguageDownloads;
		/// <summary>
		/// Each element pairs a product id with a service pack Guid rather than pointing at the
		/// product record itself.
		/// </summary>
		internal NativeArray<ST_AffectedServicePackLevel> ServicePackLevelsOfAffectedProducts;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	internal unsafe struct ST_BulletinDetail
	{
		internal char* Id;
		internal char* Title;
		internal char* Summary;
		internal char* BulletinPage;
		internal long DatePosted;
		internal long DateRevised;
		/// <summary>
		/// This holds bare Guids, not patch records; ToList with a converter turns them into
		/// managed values.
		/// </summary>
		internal NativeArray<Guid> Patches;
	}
}
