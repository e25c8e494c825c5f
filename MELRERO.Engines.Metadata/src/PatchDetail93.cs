/*
 * Carries the same core patch facts as PatchDetail2 but without security scores, CVE descriptions,
 * or the exploited, preview, ESU and prerequisite flags. Scalars are fixed at construction, and
 * downloads and affected service-pack levels are appended later through internal add methods.
 */
using System;
using System.Collections.Generic;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// Sealed and immutable apart from its lists, so every reader sees the same scalar values for
	/// the object's whole life.
	/// </summary>
	public sealed class PatchDetail93
	{
		/// <summary>
		/// All lists start empty and are never reassigned, so their properties never return null,
		/// and their order follows the Add calls.
		/// </summary>
		private readonly List<string> _cveIds = new List<string>();
		private readonly List<DownloadDetail> _downloads = new List<DownloadDetail>();
		private readonly List<Guid> _replacementPatches = new List<Guid>();
		private readonly List<AffectedServicePackLevelOfAProduct> _servicePackLevelsOfAffectedProducts = new List<AffectedServicePackLevelOfAProduct>();
		private readonly DateTime _dateReleased;
		private readonly DateTime _dateUpdated;
		private readonly string _informationalComment;
		private readonly bool _isDeployable;
		private readonly bool _isDownloadable;
		private readonly bool _isSignedByVendor;
		private readonly string _kbNumber;
		private readonly string _name;
		private readonly int _patchType;
		private readonly int _severity;
		private readonly Guid _uid;
		private readonly bool _uninstallable;

		/// <summary>
		/// Only code in this assembly can construct it; values are stored without validation, so
		/// null strings stay null.
		/// </summary>
		internal PatchDetail93(
			Guid uid,
			string name,
			string kbNumber,
			DateTime dateReleased,
			DateTime dateUpdated,
			bool uninstallable,
			bool isDownloadable,
			bool isSignedByVendor,
			bool isDeployable,
			int severity,
			int patchType,
			string informationalComment)
		{
			_uid = uid;
			_name = name;
			_kbNumber = kbNumber;
			_dateReleased = dateReleased;
			_dateUpdated = dateUpdated;
			_uninstallable = uninstallable;
			_isDownloadable = isDownloadable;
			_isSignedByVendor = isSignedByVendor;
			_isDeployable = isDeployable;
			_severity = severity;
			_patchType = patchType;
			_informationalComment = informationalComment;
		}

		public IReadOnlyList<string> CveIds
		{
			get { return _cveIds; }
		}

		public DateTime DateReleased
		{
			get { return _dateReleased; }
		}

		public DateTime DateUpdated
		{
			get { return _dateUpdated; }
		}

		public string InformationalComment
		{
			get { return _informationalComment; }
		}

		public bool IsDeployable
		{
			get { return _isDeployable; }
		}

		public bool IsDownloadable
		{
			get { return _isDownloadable; }
		}

		public bool IsSignedByVendor
		{
			get { return _isSignedByVendor; }
		}

		public string KBNumber
		{
			get { return _kbNumber; }
		}

		public IReadOnlyList<DownloadDetail> LanguageDownloads
		{
			get { return _downloads; }
		}

		public string Name
		{
			get { return _name; }
		}

		public int PatchType
		{
			get { return _patchType; }
		}

		/// <summary>
		/// Hands out the backing list as a read-only view, not a copy.
		/// </summary>
		public IReadOnlyList<Guid> ReplacementPatches
		{
			get { return _replacementPatches; }
		}

		public IReadOnlyList<AffectedServicePackLevelOfAProduct> ServicePackLevelsOfAffectedProducts
		{
			get { return _servicePackLevelsOfAffectedProducts; }
		}

		public int Severity
		{
			get { return _severity; }
		}

		public Guid Uid
		{
			get { return _uid; }
		}

		public bool Uninstallable
		{
			get { return _uninstallable; }
		}

		/// <summary>
		/// Appends in call order, with no null or duplicate check.
		/// </summary>
		internal void AddLanguageDownload(DownloadDetail entity)
		{
			_downloads.Add(entity);
		}

		/// <summary>
		/// Appends the entry as is; several entries for the same product are all kept.
		/// </summary>
		internal void AddServicePackLevelsOfAffectedProduct(AffectedServicePackLevelOfAProduct entity)
		{
			_servicePackLevelsOfAffectedProducts.Add(entity);
		}
	}
}
