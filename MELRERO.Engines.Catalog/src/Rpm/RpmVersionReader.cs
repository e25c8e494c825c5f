/*
 * Returns the version in the first tar entry named with ".rpm".
 */
using MELRERO.Engines.Catalog;
using System;

namespace MELRERO.Engines.Catalog.Rpm
{
	public static class RpmVersionReader
	{
		public static Version FromTarFile(string tarPath)
		{
			return TarVersionReader.FromFile(tarPath, ".rpm");
		}
	}
}
