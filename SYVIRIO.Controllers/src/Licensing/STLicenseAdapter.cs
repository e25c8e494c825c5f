/*
 * Turns a licensing-client License into a UniversalLicense by looking up numbered capabilities and
 * reading each one as a date, a number or an availability level. A capability that is absent falls
 * back to MinValue, zero or Disabled. For example, a license with no capabilities at all gives no
 * expiry, zero seats, every feature flag off, trial off and unregistered on, because the missing
 * license value reads as 0.
 */
using System;
using MELRERO.Licensing.Client;
using MELRERO.Licensing.Common;

namespace SYVIRIO.Controllers.Licensing
{
	internal static class STLicenseAdapter
	{
		private const int CapabilityPatchLicense = 131072;

		private const int CapabilityPatchIava = 131073;

		private const int CapabilityPatchPartnerCatalogs = 131074;

		private const int CapabilityPatchUserCatalogs = 131075;

		private const int CapabilityPatchMaxProducts = 131076;

		private const int CapabilityPatchTimeout = 131077;

		private const int CapabilityPatchKind = 131078;

		private const int CapabilitySeatCount = 131079;

		private const int CapabilityInternalKey = 2114453509;

		internal static UniversalLicense ToUniversalLicense(License license)
		{
			// Trial is set when the kind capability reads 1, and unregistered when the license
			// capability reads 0. Remote console is always false and the organization id is -1,
			// the UnknownOrganizationId value.
			return new UniversalLicense(license.ActivationKey, GetDate(license, 131077), GetInt(license, 131079), IsEnabled(license, 131073), IsEnabled(license, 2114453509), GetInt(license, 131078) == 1, GetInt(license, 131072) == 0, IsEnabled(license, 131075), IsEnabled(license, 131074), isRemoteConsole: false, -1, GetInt(license, 131076));
		}

		private static LicenseCapability? FindCapability(License license, int featureIndex)
		{
			return license.FindCapability(featureIndex);
		}

		private static DateTime GetDate(License license, int featureIndex)
		{
			var capability = FindCapability(license, featureIndex);
			if (!capability.HasValue)
			{
				return DateTime.MinValue;
			}
			return capability.GetValueOrDefault().ValueAsTimeout();
		}

		private static int GetInt(License license, int featureIndex)
		{
			var capability = FindCapability(license, featureIndex);
			if (!capability.HasValue)
			{
				return 0;
			}
			return capability.GetValueOrDefault().ValueAsNumeric();
		}

		private static AvailabilityType GetLevel(License license, int featureIndex)
		{
			var capability = FindCapability(license, featureIndex);
			if (!capability.HasValue)
			{
				return AvailabilityType.Disabled;
			}
			return capability.GetValueOrDefault().ValueAsAvailabilityType();
		}

		/// <summary>
		/// Only Enabled counts as on; every other level gives false, including the Disabled
		/// fallback for a missing capability.
		/// </summary>
		private static bool IsEnabled(License license, int capability)
		{
			return GetLevel(license, capability) == AvailabilityType.Enabled;
		}
	}
}
