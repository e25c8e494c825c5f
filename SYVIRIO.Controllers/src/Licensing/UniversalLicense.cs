/*
 * Holds the license facts read elsewhere in the controllers as fixed values: expiry, seat limit,
 * trial and registration state, feature flags, organization id and the trial product cap. The
 * parameterless constructor builds an unregistered placeholder with no key, a MinValue expiry,
 * zero seats and an unknown organization. The full constructor also works out a thumbprint from
 * the activation key once, at construction.
 */
using System;
using MELRERO.Licensing.Common;

namespace SYVIRIO.Controllers.Licensing
{
	public sealed class UniversalLicense
	{
		private readonly ActivationKey _identifier;

		private readonly bool _isIavaEnabled;

		private readonly bool _isInternal;

		private readonly bool _isPartnerCatalogsEnabled;

		private readonly bool _isRemoteConsole;

		private readonly bool _isTrial;

		private readonly bool _isUnregistered;

		private readonly bool _isUserCatalogsEnabled;

		private readonly DateTime _licenseExpiration;

		private readonly int _maximumSeats;

		private readonly int _maxTrialProducts;

		private readonly int _organizationId;

		/// <summary>
		/// This is null when there is no activation key. Thumbprint returns this same array
		/// instance, so changes made through it show in this object.
		/// </summary>
		private readonly byte[] _thumbprint;

		/// <summary>
		/// Marks an organization that is not known. Both the placeholder constructor and
		/// STLicenseAdapter pass this value.
		/// </summary>
		public const int UnknownOrganizationId = -1;

		/// <summary>
		/// The trial product cap is -1 here, while STLicenseAdapter passes 0 when its capability is
		/// missing.
		/// </summary>
		internal UniversalLicense()
			: this(null, DateTime.MinValue, 0, isIavaEnabled: false, isInternal: false, isTrial: false, isUnregistered: true, isUserCatalogsEnabled: false, isPartnerCatalogsEnabled: false, isRemoteConsole: false, -1, -1)
		{
		}

		internal UniversalLicense(ActivationKey identifier, DateTime licenseExpiration, int maximumSeats, bool isIavaEnabled, bool isInternal, bool isTrial, bool isUnregistered, bool isUserCatalogsEnabled, bool isPartnerCatalogsEnabled, bool isRemoteConsole, int organizationId, int maxTrialProducts)
		{
			_identifier = identifier;
			// The thumbprint is computed once here instead of on each read, and it stays null when
			// there is no key.
			_thumbprint = ((identifier != null) ? identifier.GetThumbprint() : null);
			_licenseExpiration = licenseExpiration;
			_maximumSeats = maximumSeats;
			_isIavaEnabled = isIavaEnabled;
			_isInternal = isInternal;
			_isTrial = isTrial;
			_isUnregistered = isUnregistered;
			_isUserCatalogsEnabled = isUserCatalogsEnabled;
			_isPartnerCatalogsEnabled = isPartnerCatalogsEnabled;
			_isRemoteConsole = isRemoteConsole;
			_organizationId = organizationId;
			_maxTrialProducts = maxTrialProducts;
		}

		internal ActivationKey Identifier => _identifier;

		internal bool IsIavaEnabled => _isIavaEnabled;

		internal bool IsInternal => _isInternal;

		internal bool IsPartnerCatalogsEnabled => _isPartnerCatalogsEnabled;

		internal bool IsRemoteConsole => _isRemoteConsole;

		internal bool IsTrial => _isTrial;

		internal bool IsUnregistered => _isUnregistered;

		internal bool IsUserCatalogsEnabled => _isUserCatalogsEnabled;

		internal DateTime LicenseExpiration => _licenseExpiration;

		internal int MaximumSeats => _maximumSeats;

		internal int MaxTrialProducts => _maxTrialProducts;

		internal int OrganizationId => _organizationId;

		internal byte[] Thumbprint => _thumbprint;
	}
}
