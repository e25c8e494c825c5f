/*
 * Declares the COM contract of a native metadata exporter. After Initialize, each query either
 * fills a native buffer wrapped in a SafeHGlobalHandle or, for the region lookup, returns a plain
 * number, and it reports success or failure as an HRESULT in its Int32 return value. Queries come
 * in three forms: get-all id lists, detail lookups by number, GUID or string, and change lists
 * since a FILETIME baseline. A caller can therefore fetch ids first and then ask for the detail of
 * each one.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using MELRERO.Core.Win32;
using MELRERO.Engines.Interop;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// The GUID equals IID_IMetadataExporter2 in NativeMethods. Because the interface derives from
	/// IUnknown, its methods map to vtable slots in declaration order, so reordering, inserting or
	/// removing a member breaks every later call.
	/// </summary>
	[Guid("FE3C473A-9B0F-4B7A-9290-F012EA3E6280")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IMetadataExporter2
	{
		/// <summary>
		/// PreserveSig keeps the HRESULT as the return value instead of turning a failure into an
		/// exception, so callers must check it before using the output.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 Initialize([In]ref ST_InitializationParameters2 initParams);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetCatalogReleaseDetail([Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetAllBulletinIds([Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetBulletinsChangedSince([In]FILETIME baseline, [Out]out SafeHGlobalHandle result);

		/// <summary>
		/// The raw pointer goes straight to native code, so the caller must keep the characters
		/// fixed in memory until the call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe Int32 GetBulletinDetail([In]char* bulletinId, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetPatchesChangedSince([In]FILETIME baseline, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetServicePacksChangedSince([In]FILETIME baseline, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetPatchDetail([In]ref Guid patchUid, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetAllLanguageIds([Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetLanguageIdFromRegion([In]UInt16 region, [Out]out UInt32 result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetLanguageDetail([In]UInt32 languageId, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetAllProductVendorIds([Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetAllProductFamilyIds([Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetAllProductVersionIds([Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetAllProductIds([Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetProductIdsChangedSince([In]FILETIME baseline, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetProductDetail([In]UInt32 productId, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetServicePackDetail([In]ref Guid servicePackUid, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetVendorDetail([In]UInt32 vendorId, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetFamilyDetail([In]UInt32 familyId, [Out]out SafeHGlobalHandle result);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 GetVersionDetail([In]UInt32 versionId, [Out]out SafeHGlobalHandle result);
	}
}
