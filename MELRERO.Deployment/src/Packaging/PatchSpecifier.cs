/*
 * Identifies a patch by its id, its service-pack flag and its region, and compares specifiers by
 * all three values.
 */
using System;

namespace MELRERO.Deployment.Packaging
{
	[Serializable]
	public sealed class PatchSpecifier : IEquatable<PatchSpecifier>
	{
		private readonly bool _isServicePack;
		private readonly Guid _patchId;
		private readonly int _region;

		public PatchSpecifier(Guid patchId, bool isServicePack, int region)
		{
			_patchId = patchId;
			_isServicePack = isServicePack;
			_region = region;
		}

		public bool IsServicePack
		{
			get { return _isServicePack; }
		}

		public Guid PatchId
		{
			get { return _patchId; }
		}

		public int Region
		{
			get { return _region; }
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PatchSpecifier);
		}

		public override int GetHashCode()
		{
			// XOR of the three field hashes gives equal specifiers equal hash codes, so they
			// behave correctly as dictionary or set keys.
			return _patchId.GetHashCode() ^ _isServicePack.GetHashCode() ^ _region.GetHashCode();
		}

		public bool Equals(PatchSpecifier other)
		{
			if (other == null)
				return false;
			// Returns true at once for the same instance, before any field is compared.
			if (ReferenceEquals(this, other))
				return true;

			return _patchId == other.PatchId && _isServicePack == other.IsServicePack && _region == other.Region;
		}
	}
}
