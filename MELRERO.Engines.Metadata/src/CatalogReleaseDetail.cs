using System;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// Which catalog the exporter reads, and when it was built.
	/// </summary>
	public sealed class CatalogReleaseDetail
	{
		private readonly Version _catalogVersion;
		private readonly DateTime _dateTimeBuilt;

		internal CatalogReleaseDetail(Version catalogVersion, DateTime dateTimeBuilt)
		{
			_catalogVersion = catalogVersion;
			_dateTimeBuilt = dateTimeBuilt;
		}

		public Version CatalogVersion => _catalogVersion;

		public DateTime DateTimeBuilt => _dateTimeBuilt;
	}
}
