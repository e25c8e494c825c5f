/*
 * Holds one product version: its id, parent id, alias and major version, plus a minor version that
 * is null when none was supplied. All values are set once by the internal constructor and never
 * change.
 */
using System;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// The VersionDetail class contains product version specific information.
	/// </summary>
	public sealed class VersionDetail
	{
		#region Fields

		private readonly uint _majorVersion;
		/// <summary>
		/// Nullable so that a missing minor version stays distinct from a minor version of zero.
		/// </summary>
		private readonly uint? _minorVersion;
		private readonly uint _parentId;
		private readonly string _versionAlias;
		private readonly uint _versionId;

		#endregion

		internal VersionDetail(
			uint versionId,
			uint parentId,
			string versionAlias,
			uint majorVersion,
			uint? minorVersion)
		{
			_versionId = versionId;
			_parentId = parentId;
			_versionAlias = versionAlias;
			_majorVersion = majorVersion;
			_minorVersion = minorVersion;
		}

		#region Properties

		[CLSCompliant(false)]
		public uint MajorVersion
		{
			get { return _majorVersion; }
		}

		[CLSCompliant(false)]
		public uint? MinorVersion
		{
			get { return _minorVersion; }
		}

		[CLSCompliant(false)]
		public uint ParentId
		{
			get { return _parentId; }
		}

		[CLSCompliant(false)]
		public string VersionAlias
		{
			get { return _versionAlias; }
		}

		[CLSCompliant(false)]
		public uint VersionId
		{
			get { return _versionId; }
		}

		#endregion
	}
}
