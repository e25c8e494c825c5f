/*
 * Describes one service pack of a product: its GUID, name, ordinal, lifecycle dates, and signing
 * and deployability flags, all fixed by the internal constructor, plus a ToString that renders
 * every field.
 */
using System;
using System.Globalization;

namespace MELRERO.Engines.Metadata
{
	public sealed class ServicePackLevel93
	{
		private readonly DateTime _createdDate;
		/// <summary>
		/// The end-of-life and updated dates are nullable, while the created date is always set.
		/// </summary>
		private readonly DateTime? _endOfLifeDate;
		private readonly bool _isDeployable;
		private readonly bool _isSignedByVendor;
		private readonly string _servicePackName;
		private readonly uint _servicePackOrdinal;
		private readonly Guid _servicePackUid;
		private readonly DateTime? _updatedDate;

		/// <summary>
		/// Only code in this assembly can construct it, and values are stored without validation.
		/// </summary>
		internal ServicePackLevel93(
			Guid servicePackUid,
			string servicePackName,
			uint servicePackOrdinal,
			DateTime? endOfLifeDate,
			DateTime createdDate,
			DateTime? updatedDate,
			bool isSignedByVendor,
			bool isDeployable)
		{
			_servicePackUid = servicePackUid;
			_servicePackName = servicePackName;
			_servicePackOrdinal = servicePackOrdinal;
			_endOfLifeDate = endOfLifeDate;
			_createdDate = createdDate;
			_updatedDate = updatedDate;
			_isSignedByVendor = isSignedByVendor;
			_isDeployable = isDeployable;
		}

		public DateTime CreatedDate => _createdDate;

		public DateTime? EndOfLifeDate => _endOfLifeDate;

		public bool IsDeployable => _isDeployable;

		public bool IsSignedByVendor => _isSignedByVendor;

		public string ServicePackName => _servicePackName;

		[CLSCompliant(false)]
		public uint ServicePackOrdinal => _servicePackOrdinal;

		public Guid ServicePackUid => _servicePackUid;

		public DateTime? UpdatedDate => _updatedDate;

		/// <summary>
		/// Formats with the current culture, so date and number text changes with the thread's
		/// culture settings. Null dates come out as empty text between the quotes, because
		/// String.Format writes null arguments as empty strings.
		/// </summary>
		public override String ToString()
		{
			return String.Format(
				CultureInfo.CurrentCulture,
				"ServicePackUid = '{0}', ServicePackName = '{1}', ServicePackOrdinal = '{2}', EolDate = '{3}', CreatedDate = '{4}', UpdatedDate = '{5}' IsSignedByVendor = '{6}', IsDeployable = '{7}'",
				_servicePackUid,
				_servicePackName,
				_servicePackOrdinal,
				_endOfLifeDate,
				_createdDate,
				_updatedDate,
				_isSignedByVendor,
				_isDeployable);
		}
	}
}
