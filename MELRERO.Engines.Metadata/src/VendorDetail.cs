/*
 * Holds an immutable vendor id and name pair, created only inside this assembly and stored without
 * validation, so a null name stays null.
 */
using System;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// The VendorDetail class contains vendor deatils.
	/// </summary>
	public sealed class VendorDetail
	{
		#region Fields

		private readonly uint _vendorId;
		private readonly string _vendorName;

		#endregion

		internal VendorDetail(
			uint vendorId,
			string vendorName)
		{
			_vendorId = vendorId;
			_vendorName = vendorName;
		}

		#region Properties

		[CLSCompliant(false)]
		public uint VendorId
		{
			get { return _vendorId; }
		}

		[CLSCompliant(false)]
		public string VendorName
		{
			get { return _vendorName; }
		}

		#endregion
	}
}
