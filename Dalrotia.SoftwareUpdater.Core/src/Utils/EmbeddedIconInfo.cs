// Struct to pass an icon's file name and index together.
// This is useful, since ExtractIconEx() respective LoadLibrary()
// always return index 0 for EXIs which are limited to one icon.
// We need the file name and index *together* here to better find
// out whether the icon we're loading is going to become our DLL icon or not.
namespace Dalrotia.SoftwareUpdater.Core.Utils
{
	/// <summary>
	/// Mutable value type: copies are independent, so changing a copy's fields does not change the
	/// original.
	/// </summary>
	public struct EmbeddedIconInfo
	{
		/// <summary>
		/// File name and index travel together, because an index alone cannot tell which icon is
		/// meant.
		/// </summary>
		public string FileName;
		public int IconIndex;
	}
}
