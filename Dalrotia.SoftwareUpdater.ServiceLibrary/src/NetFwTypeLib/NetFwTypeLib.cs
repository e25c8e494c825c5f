/*
 * Declares the Windows Firewall COM types that the service needs to read and add firewall rules: a
 * rule, the rule collection and the policy object that exposes that collection. The TypeIdentifier
 * attributes make these embedded interop types, which the runtime matches to the real COM types by
 * GUID and name. Each property is bound through its DispId, so these numbers must match the COM
 * type library.
 */
namespace NetFwTypeLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_
    {
        /// <summary>
        /// Without explicit values, BLOCK is 0, ALLOW is 1 and MAX is 2, matching the order the
        /// firewall API expects.
        /// </summary>
        NET_FW_ACTION_BLOCK,
        NET_FW_ACTION_ALLOW,
        NET_FW_ACTION_MAX
    }

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_
    {
        /// <summary>
        /// These values are explicit because the directions start at 1, not 0.
        /// </summary>
        NET_FW_RULE_DIR_IN = 1,
        NET_FW_RULE_DIR_OUT = 2,
        NET_FW_RULE_DIR_MAX = 3
    }

    [Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), ComImport, TypeIdentifier]
    public interface INetFwRule
    {
        [DispId(1)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] set; }
        [DispId(3)]
        string ApplicationName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// An int, so the protocol is passed as a plain IP protocol number, for example 6 for TCP.
        /// </summary>
        [DispId(5)]
        int Protocol { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [param: In] [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(11)]
        NET_FW_RULE_DIRECTION_ Direction { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get; [param: In] [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(13)]
        string InterfaceTypes { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(13), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(14)]
        bool Enabled { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; [param: In] [DispId(14), MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// An int, so profile values are passed as plain integers rather than as an enum.
        /// </summary>
        [DispId(0x10)]
        int Profiles { [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x12)]
        NET_FW_ACTION_ Action { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)] set; }
    }

    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), ComImport, TypeIdentifier]
    public interface INetFwRules : IEnumerable
    {
        /// <summary>
        /// Appends the rule to the collection behind the firewall policy's Rules property.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] INetFwRule rule);
        /// <summary>
        /// DispId -4 is the standard COM enumerator member, and the custom marshaler wraps the
        /// returned COM enumerator as an IEnumerator so that foreach works over the rules.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), TypeIdentifier]
    public interface INetFwPolicy2
    {
        /// <summary>
        /// Read-only here, so rules are changed through the returned collection rather than by
        /// replacing it.
        /// </summary>
        [DispId(7)]
        INetFwRules Rules { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
    }
}
