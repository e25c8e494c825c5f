using System;
using System.Diagnostics;
using System.Globalization;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Licensing
{
	/// <summary>
	/// What the console does about the licence: starts the activation tool, and tells when the
	/// licence has expired.
	/// </summary>
	public static class ConsoleController
	{
		/// <summary>
		/// The message and the renewal site when the licence read afresh has expired; a trial has no
		/// renewal site. With <paramref name="warnBeforeExpiry"/> a licence in its last 60 days
		/// gives a message too, once a day. Else (null, null).
		/// </summary>
		public static (string, Uri) CheckExpiredLicense(bool warnBeforeExpiry)
		{
			Licensing.Refresh();
			if (Licensing.IsUnregistered)
			{
				return (null, null);
			}

			if (Licensing.IsLicenseExpired)
			{
				return (string.Format(CultureInfo.CurrentCulture, Resources.LicenseExpired_1, Branded.ShortProductName), Licensing.IsTrial ? null : Branded.TechSupportUrl);
			}

			if (!warnBeforeExpiry || !Licensing.IsTimeForLicenseExpirationWarning)
			{
				return (null, null);
			}

			PropertiesController.LastLicenseExpirationWarning = DateTime.UtcNow;
			return (string.Format(CultureInfo.CurrentCulture, Resources.LicenseExpiresSoon_2, Branded.ShortProductName, Licensing.DaysToExpiration), Branded.TechSupportUrl);
		}

		public static void StartLicenseActivation()
		{
			Process.Start(PropertiesController.ActivationExecutablePath)?.Dispose();
		}
	}
}
