/*
 * Declares the COM-imported Shell32 Folder interface, bound by dispatch IDs, which exposes its
 * title as the default member and returns its contents as a FolderItems collection.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[DefaultMember("Title")]
	[Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
	[TypeIdentifier]
	public interface Folder
	{
		[DispId(0)]
		string Title
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItems Items();

		/// <summary>
		/// Reads one detail column for the item passed as a variant, returned as a BSTR string.
		/// </summary>
		[DispId(1610743817)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDetailsOf([In] [MarshalAs(UnmanagedType.Struct)] object vItem, [In] int iColumn);
	}
}
