/*
 * Immutable record of one security bulletin and the Guids of the patches it names.
 * MetadataExporter.FindBulletinDetail fills it from the exporter's native record, and posted or
 * revised dates that the exporter leaves at zero arrive here as DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// A security bulletin and the patches it names.
	/// </summary>
	public sealed class BulletinDetail
	{
		private readonly string _id;
		private readonly string _title;
		private readonly string _summary;
		private readonly string _bulletinPage;
		private readonly DateTime _datePosted;
		private readonly DateTime _dateRevised;
		/// <summary>
		/// Stored as given, without a copy; it is the list converted from the native patch array.
		/// </summary>
		private readonly IReadOnlyList<Guid> _patches;

		internal BulletinDetail(string id, string title, string summary, string bulletinPage, DateTime datePosted, DateTime dateRevised, IReadOnlyList<Guid> patches)
		{
			_id = id;
			_title = title;
			_summary = summary;
			_bulletinPage = bulletinPage;
			_datePosted = datePosted;
			_dateRevised = dateRevised;
			_patches = patches;
		}

		public string Id => _id;

		public string Title => _title;

		public string Summary => _summary;

		public string BulletinPage => _bulletinPage;

		public DateTime DatePosted => _datePosted;

		public DateTime DateRevised => _dateRevised;

		public IReadOnlyList<Guid> Patches => _patches;
	}
}
