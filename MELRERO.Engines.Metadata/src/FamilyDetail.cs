using System;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// A product family and the vendor it belongs to.
	/// </summary>
	public sealed class FamilyDetail
	{
		private readonly uint _familyId;
		private readonly uint _parentId;
		private readonly string _familyName;

		internal FamilyDetail(uint familyId, uint parentId, string familyName)
		{
			_familyId = familyId;
			_parentId = parentId;
			_familyName = familyName;
		}

		[CLSCompliant(false)]
		public uint FamilyId => _familyId;

		/// <summary>
		/// The vendor's identifier.
		/// </summary>
		[CLSCompliant(false)]
		public uint ParentId => _parentId;

		public string FamilyName => _familyName;
	}
}
