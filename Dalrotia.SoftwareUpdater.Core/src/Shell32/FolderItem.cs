/*
 * Declares the COM-imported FolderItem interface, which exposes only its Name, a read-write BSTR
 * property that is also its default member.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[DefaultMember("Name")]
	[Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
	[TypeIdentifier]
	public interface FolderItem
	{
		[DispId(0)]
		string Name
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(0)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}
