using System;

namespace MELRERO.Engines.Catalog.Deb
{
	/// <summary>
	/// Reads the version of the Debian package held in a tar file from the package's file name.
	/// </summary>
	public static class DebVersionReader
	{
		public static Version FromTarFile(string tarPath)
		{
			return TarVersionReader.FromFile(tarPath, ".deb");
		}
	}
}
