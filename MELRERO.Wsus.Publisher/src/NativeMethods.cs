/*
 * Declares a single P/Invoke binding to ExtractFilesWithType in 7z.dll, marshaling strings as
 * Unicode and returning an int plus an out ulong.
 */
namespace MELRERO.Wsus.Publisher {
	using System.Runtime.InteropServices;

	public static class NativeMethods
	{
		[DllImport("7z.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		public static extern int ExtractFilesWithType( string archivePath,
														string filePathInArchive,
														string destinationDir,
														string archiveType,
														out ulong extracted
													);
	}
}
