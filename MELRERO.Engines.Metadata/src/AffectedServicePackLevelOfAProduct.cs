using System;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// A product whose service pack level a patch applies to.
	/// </summary>
	public sealed class AffectedServicePackLevelOfAProduct
	{
		private readonly uint _productId;
		private readonly Guid _servicePackUid;

		internal AffectedServicePackLevelOfAProduct(uint productId, Guid servicePackUid)
		{
			_productId = productId;
			_servicePackUid = servicePackUid;
		}

		[CLSCompliant(false)]
		public uint ProductId => _productId;

		public Guid ServicePackUid => _servicePackUid;
	}
}
