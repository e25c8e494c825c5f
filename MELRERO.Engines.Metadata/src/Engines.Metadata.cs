/*
 * Declares managed views of four COM interfaces through which the program asks a native exporter
 * for catalog release, bulletin, patch, service pack, language, product, vendor, family and
 * version records, plus an enum naming kinds of security score. Each interface is bound to native
 * code by its Guid attribute and by the order of its declarations, because an IUnknown-based
 * interface is dispatched purely by vtable position. Every method returns its HRESULT as a plain
 * int. Most hand back their data as a native pointer wrapped in a SafeHGlobalHandle, whose
 * lifetime is then governed by that handle type. All four interfaces share the same twenty-one
 * leading methods in the same order, and IMetadataExporter5 appends two more.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using Microsoft.Win32.SafeHandles;
using MELRERO.Core;
using MELRERO.Core.Win32;
using MELRERO.Engines.Interop;

namespace MELRERO.Engines.Metadata
{
    //
    // Defines corresponding C# definitions of Metadata Engine COM interfaces.
    //

    [ComImport]
    [Guid("11B52FDA-EBE0-489E-99AA-03E7C3E1367B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMetadataExporter3
    {
        /// <summary>
        /// Occupies vtable slot 3, right after QueryInterface, AddRef and Release, and every later
        /// slot is counted from here: Initialize is 3 and GetVersionDetail is 23. Inserting,
        /// removing or reordering any declaration makes the runtime call a different native method
        /// with no error raised. The ref parameter hands the native side the parameter struct by
        /// reference.
        /// </summary>
        [PreserveSig] int Initialize([MarshalAs(UnmanagedType.LPStruct)][In] ref ST_InitializationParameters2 initParams);

        /// <summary>
        /// PreserveSig means a failure HRESULT comes back as the int result instead of being
        /// thrown, so callers must test it (negative values are failures) before reading the out
        /// handle.
        /// </summary>
        [PreserveSig] int GetCatalogReleaseDetail([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// The out handle is created by the marshaler around the pointer the native method writes;
        /// on failure it may hold no usable pointer.
        /// </summary>
        [PreserveSig] int GetAllBulletinIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// FILETIME is passed by value as its two 32-bit halves of a 64-bit count of 100-nanosecond
        /// ticks since 1601 UTC. For example, a tick count of 0x0000000100000002 travels as
        /// dwHighDateTime 1 and dwLowDateTime 2, so a caller splitting a long must keep the halves
        /// in that order.
        /// </summary>
        [PreserveSig] int GetBulletinsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Unsafe because the id arrives as a raw char pointer; the caller has to keep the text
        /// fixed in memory for the whole call, for example with a fixed statement over a string,
        /// whose buffer ends with a null character.
        /// </summary>
        [PreserveSig] unsafe int GetBulletinDetail([MarshalAs(UnmanagedType.LPTStr)][In] char* bulletinId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetPatchesChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePacksChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// The ref Guid gives the native side the address of the 16-byte identifier, not a copy on
        /// the stack as with FILETIME.
        /// </summary>
        [PreserveSig] int GetPatchDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid patchUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllLanguageIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// One of only two methods here whose result is a plain number rather than a handle: a
        /// 2-byte region goes in and a 4-byte language id comes out.
        /// </summary>
        [PreserveSig] int GetLanguageIdFromRegion([MarshalAs(UnmanagedType.U2)][In] ushort region, [MarshalAs(UnmanagedType.U4)][Out] out uint result);

        /// <summary>
        /// The language id taken here is the same 4-byte form that GetLanguageIdFromRegion returns.
        /// </summary>
        [PreserveSig] int GetLanguageDetail([MarshalAs(UnmanagedType.U4)][In] uint languageId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// These four parameterless queries differ only in slot; swapping two of them would
        /// silently exchange their results.
        /// </summary>
        [PreserveSig] int GetAllProductVendorIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductFamilyIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductVersionIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Uses the same by-value FILETIME baseline as the other changed-since queries.
        /// </summary>
        [PreserveSig] int GetProductIdsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Product, vendor, family and version ids are all 4-byte unsigned values, so mixing them
        /// up compiles without complaint.
        /// </summary>
        [PreserveSig] int GetProductDetail([MarshalAs(UnmanagedType.U4)][In] uint productId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePackDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid servicePackUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetVendorDetail([MarshalAs(UnmanagedType.U4)][In] uint vendorId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetFamilyDetail([MarshalAs(UnmanagedType.U4)][In] uint familyId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetVersionDetail([MarshalAs(UnmanagedType.U4)][In] uint versionId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);
    }

    /// <summary>
    /// Same members in the same order as IMetadataExporter3; only the Guid differs, so casting the
    /// runtime wrapper to this type issues a QueryInterface for this identifier while every slot
    /// lines up identically.
    /// </summary>
    [ComImport]
    [Guid("98E43762-422E-445A-8151-4601AAD1A2F7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMetadataExporter4
    {
        /// <summary>
        /// Slot 3 again; the layout of this interface must stay identical to its siblings for
        /// shared calling code to behave the same.
        /// </summary>
        [PreserveSig] int Initialize([MarshalAs(UnmanagedType.LPStruct)][In] ref ST_InitializationParameters2 initParams);

        [PreserveSig] int GetCatalogReleaseDetail([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllBulletinIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetBulletinsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Same pinning requirement as in IMetadataExporter3: the char pointer must stay valid
        /// until the call returns.
        /// </summary>
        [PreserveSig] unsafe int GetBulletinDetail([MarshalAs(UnmanagedType.LPTStr)][In] char* bulletinId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetPatchesChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePacksChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetPatchDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid patchUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllLanguageIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Returns the id directly in the out uint, with no handle to release.
        /// </summary>
        [PreserveSig] int GetLanguageIdFromRegion([MarshalAs(UnmanagedType.U2)][In] ushort region, [MarshalAs(UnmanagedType.U4)][Out] out uint result);

        [PreserveSig] int GetLanguageDetail([MarshalAs(UnmanagedType.U4)][In] uint languageId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductVendorIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductFamilyIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductVersionIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetProductIdsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetProductDetail([MarshalAs(UnmanagedType.U4)][In] uint productId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePackDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid servicePackUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetVendorDetail([MarshalAs(UnmanagedType.U4)][In] uint vendorId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetFamilyDetail([MarshalAs(UnmanagedType.U4)][In] uint familyId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetVersionDetail([MarshalAs(UnmanagedType.U4)][In] uint versionId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);
    }

    /// <summary>
    /// Repeats the shared twenty-one methods in the same order and then adds two, so code holding
    /// this interface can reach everything the others offer plus the checkpoint queries.
    /// </summary>
    [ComImport]
    [Guid("2F8B9C41-5D7E-4A3B-9F2C-8E1D4A6B7C3E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMetadataExporter5
    {
        /// <summary>
        /// Slot 3; the shared prefix here must match IMetadataExporter3 exactly or the two appended
        /// methods land on the wrong slots.
        /// </summary>
        [PreserveSig] int Initialize([MarshalAs(UnmanagedType.LPStruct)][In] ref ST_InitializationParameters2 initParams);

        [PreserveSig] int GetCatalogReleaseDetail([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllBulletinIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetBulletinsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] unsafe int GetBulletinDetail([MarshalAs(UnmanagedType.LPTStr)][In] char* bulletinId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetPatchesChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePacksChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetPatchDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid patchUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllLanguageIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Same 2-byte in, 4-byte out shape as in the other interfaces.
        /// </summary>
        [PreserveSig] int GetLanguageIdFromRegion([MarshalAs(UnmanagedType.U2)][In] ushort region, [MarshalAs(UnmanagedType.U4)][Out] out uint result);

        [PreserveSig] int GetLanguageDetail([MarshalAs(UnmanagedType.U4)][In] uint languageId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductVendorIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductFamilyIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductVersionIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetProductIdsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetProductDetail([MarshalAs(UnmanagedType.U4)][In] uint productId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePackDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid servicePackUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetVendorDetail([MarshalAs(UnmanagedType.U4)][In] uint vendorId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetFamilyDetail([MarshalAs(UnmanagedType.U4)][In] uint familyId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Last shared slot, 23; anything declared after it belongs only to this interface.
        /// </summary>
        [PreserveSig] int GetVersionDetail([MarshalAs(UnmanagedType.U4)][In] uint versionId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Slot 24, reachable only through this interface; it takes a patch Guid by reference and
        /// returns a handle like the detail queries.
        /// </summary>
        [PreserveSig] int GetCheckpointDependencies([MarshalAs(UnmanagedType.Struct)][In] ref Guid patchUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Slot 25; the answer is a 4-byte int, not a bool, so the caller reads the raw value
        /// itself.
        /// </summary>
        [PreserveSig] int IsCheckpointPatch([MarshalAs(UnmanagedType.Struct)][In] ref Guid patchUid, [MarshalAs(UnmanagedType.I4)][Out] out int result);
    }

    /// <summary>
    /// Declares the shared twenty-one methods and nothing more, under its own Guid; it lacks the
    /// two checkpoint queries of IMetadataExporter5.
    /// </summary>
    [ComImport]
    [Guid("0AB08397-234A-4EC2-B5E3-EA3FDBDE267E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMetadataExporter93
    {
        /// <summary>
        /// Slot 3, as in the other three interfaces.
        /// </summary>
        [PreserveSig] int Initialize([MarshalAs(UnmanagedType.LPStruct)][In] ref ST_InitializationParameters2 initParams);

        [PreserveSig] int GetCatalogReleaseDetail([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllBulletinIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Changed-since queries take the baseline by value, so the caller's FILETIME is never
        /// written.
        /// </summary>
        [PreserveSig] int GetBulletinsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] unsafe int GetBulletinDetail([MarshalAs(UnmanagedType.LPTStr)][In] char* bulletinId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetPatchesChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePacksChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetPatchDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid patchUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllLanguageIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetLanguageIdFromRegion([MarshalAs(UnmanagedType.U2)][In] ushort region, [MarshalAs(UnmanagedType.U4)][Out] out uint result);

        [PreserveSig] int GetLanguageDetail([MarshalAs(UnmanagedType.U4)][In] uint languageId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductVendorIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductFamilyIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductVersionIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetAllProductIds([MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetProductIdsChangedSince([MarshalAs(UnmanagedType.Struct)][In] FILETIME baseline, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetProductDetail([MarshalAs(UnmanagedType.U4)][In] uint productId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetServicePackDetail([MarshalAs(UnmanagedType.Struct)][In] ref Guid servicePackUid, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetVendorDetail([MarshalAs(UnmanagedType.U4)][In] uint vendorId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        [PreserveSig] int GetFamilyDetail([MarshalAs(UnmanagedType.U4)][In] uint familyId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);

        /// <summary>
        /// Slot 23 ends this interface's vtable.
        /// </summary>
        [PreserveSig] int GetVersionDetail([MarshalAs(UnmanagedType.U4)][In] uint versionId, [MarshalAs(UnmanagedType.SysUInt)][Out] out SafeHGlobalHandle result);
    }

    /// <summary>
    /// Indicates the kind of score a security record carries.
    /// </summary>
    public enum SecurityScoreKind
    {
        /// <summary>
        /// Has value 0, so a default or unassigned SecurityScoreKind field reads as Invalid.
        /// </summary>
        Invalid,
        /// <summary>
        /// Implicitly 1.
        /// </summary>
        Cvss,
        /// <summary>
        /// Implicitly 2; adding members after this one keeps existing numeric values, while
        /// inserting earlier would shift them for any stored or marshaled value.
        /// </summary>
        Vrr
    }
}
