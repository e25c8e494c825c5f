/*
 * Describes one product. Its id, parent id, name, lifecycle data, legacy bit value and dates are
 * fixed at construction, while service-pack levels are appended afterwards through an internal add
 * method and exposed in insertion order.
 */
using System;
using System.Collections.Generic;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// The ProductDetail class contains product specific information.
	/// </summary>
	public sealed class ProductDetail
	{
		#region Fields

		private readonly List<string> _architectures = new List<string>();
		private readonly List<ServicePackLevel93> _servicePackLevels = new List<ServicePackLevel93>();
		private readonly DateTime _createdDate;
		/// <summary>
		/// A null end-of-life or updated date means no value was supplied; the created date is a
		/// non-nullable DateTime and always has a value.
		/// </summary>
		private readonly DateTime? _endOfLifeDate;
		private readonly ulong _legacyProductBit;
		private readonly Uri _lifecycleUrl;
		private readonly uint _parentId;
		private readonly uint _productId;
		private readonly string _productName;
		private readonly DateTime? _updatedDate;

		#endregion

		/// <summary>
		/// Values are stored as given, without validation, so a null name or lifecycle URI stays
		/// null.
		/// </summary>
		internal ProductDetail(
			uint productId,
			uint parentId,
			string productName,
			DateTime? endOfLifeDate,
			Uri lifecycleUrl,
			ulong legacyProductBit,
			DateTime createdDate,
			DateTime? updatedDate)
		{
			_productId = productId;
			_parentId = parentId;
			_productName = productName;
			_endOfLifeDate = endOfLifeDate;
			_lifecycleUrl = lifecycleUrl;
			_legacyProductBit = legacyProductBit;
			_createdDate = createdDate;
			_updatedDate = updatedDate;
		}

		#region Properties

		public IReadOnlyList<string> Architectures
		{
			get { return _architectures; }
		}

		public DateTime CreatedDate
		{
			get { return _createdDate; }
		}

		public DateTime? EndOfLifeDate
		{
			get { return _endOfLifeDate; }
		}

		/// <summary>
		/// Unsigned types fall outside the CLS, which is why the unsigned properties carry
		/// CLSCompliant(false).
		/// </summary>
		[CLSCompliant(false)]
		public ulong LegacyProductBit
		{
			get { return _legacyProductBit; }
		}

		public Uri LifecycleUrl
		{
			get { return _lifecycleUrl; }
		}

		[CLSCompliant(false)]
		public uint ParentId
		{
			get { return _parentId; }
		}

		[CLSCompliant(false)]
		public uint ProductId
		{
			get { return _productId; }
		}

		public string ProductName
		{
			get { return _productName; }
		}

		public IReadOnlyList<ServicePackLevel93> ServicePackLevels
		{
			get { return _servicePackLevels; }
		}

		public DateTime? UpdatedDate
		{
			get { return _updatedDate; }
		}

		#endregion

		/// <summary>
		/// Appends without null or duplicate checks.
		/// </summary>
		internal void AddServicePackLevel(ServicePackLevel93 entity)
		{
			_servicePackLevels.Add(entity);
		}
	}
}
