/*
 * Declares the COM-imported FolderItems collection, which can be enumerated through IEnumerable or
 * asked for one FolderItem via an optional variant index.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[Guid("744129E0-CBE5-11CE-8350-444553540000")]
	[TypeIdentifier]
	public interface FolderItems : IEnumerable
	{
		[DispId(1610743811)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItem Item([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object index);
	}
}
