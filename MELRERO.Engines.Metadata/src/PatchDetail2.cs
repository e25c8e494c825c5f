/*
 * Represents one patch. Identity, dates, flags, severity, type and the CVSS and VRR scores are
 * fixed by the internal constructor, while downloads and affected service-pack levels are appended
 * afterwards through internal add methods. Each list property hands out the backing list as a
 * read-only view rather than a copy, so a caller holding it sees later additions.
 */
using System;
using System.Collections.Generic;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// The PatchDetail2 class contains patch specific information.
	/// </summary>
	public sealed class PatchDetail2
	{
		#region Fields

		/// <summary>
		/// Lists start empty and are never reassigned, so list properties never return null; they
		/// keep insertion order and allow duplicates.
		/// </summary>
		private readonly List<string> _cveIds = new List<string>();
		private readonly List<string> _cveDescriptions = new List<string>();
		private readonly List<DownloadDetail> _downloads = new List<DownloadDetail>();
		private readonly List<Guid> _replacedPatches = new List<Guid>();
		private readonly List<AffectedServicePackLevelOfAProduct> _servicePackLevelsOfAffectedProducts = new List<AffectedServicePackLevelOfAProduct>();
		/// <summary>
		/// Score objects are stored as given with no null check, so any of these is null if null
		/// was passed in.
		/// </summary>
		private readonly SecurityScore _cvssV2;
		private readonly SecurityScore _cvssV3;
		private readonly SecurityScore _cvssV4;
		private readonly DateTime _dateReleased;
		private readonly DateTime _dateUpdated;
		private readonly string _informationalComment;
		private readonly bool _isDeployable;
		private readonly bool _isDownloadable;
		private readonly bool _isEsu;
		private readonly bool _isExploited;
		private readonly bool _isPreview;
		private readonly bool _isSignedByVendor;
		private readonly bool _isPrerequisite;
		private readonly string _kbNumber;
		private readonly string _name;
		/// <summary>
		/// Severity and patch type are raw integers taken from the constructor without range
		/// checks.
		/// </summary>
		private readonly int _patchType;
		private readonly int _severity;
		private readonly Guid _uid;
		private readonly bool _uninstallable;
		private readonly SecurityScore _vrr;

		#endregion

		/// <summary>
		/// Internal, so instances are created only inside this assembly. Arguments are stored
		/// unchanged, and swapping two neighbouring bool parameters would still compile, so callers
		/// must match the order exactly.
		/// </summary>
		internal PatchDetail2(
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
			string informationalComment,
			bool isPreview,
			bool isEsu,
			SecurityScore cvssV2,
			SecurityScore cvssV3,
			SecurityScore cvssV4,
			SecurityScore vrr,
			bool isExploited,
			bool isPrerequisite)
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
			_isPreview = isPreview;
			_isEsu = isEsu;
			_cvssV2 = cvssV2;
			_cvssV3 = cvssV3;
			_cvssV4 = cvssV4;
			_vrr = vrr;
			_isExploited = isExploited;
			_isPrerequisite = isPrerequisite;
		}

		public IReadOnlyList<string> CveIds
		{
			get { return _cveIds; }
		}

		public IReadOnlyList<string> CveDescriptions
		{
			get { return _cveDescriptions; }
		}

		public SecurityScore CvssV2
		{
			get { return _cvssV2; }
		}

		public SecurityScore CvssV3
		{
			get { return _cvssV3; }
		}

		public SecurityScore CvssV4
		{
			get { return _cvssV4; }
		}

		public DateTime DateReleased
		{
			get { return _dateReleased; }
		}

		public DateTime DateUpdated
		{
			get { return _dateUpdated; }
		}

		public bool Esu
		{
			get { return _isEsu; }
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

		public bool IsExploited
		{
			get { return _isExploited; }
		}

		public bool IsSignedByVendor
		{
			get { return _isSignedByVendor; }
		}

		public bool IsPrerequisite
		{
			get { return _isPrerequisite; }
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

		public bool Preview
		{
			get { return _isPreview; }
		}

		public IReadOnlyList<Guid> ReplacedPatches
		{
			get { return _replacedPatches; }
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

		public SecurityScore Vrr
		{
			get { return _vrr; }
		}

		/// <summary>
		/// Appends without checking for null or duplicates; the entry appears in LanguageDownloads
		/// in call order.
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
