/*
 * Maps each DownloadMethod value to a localized description taken from the assembly's resources.
 */
using MELRERO.Engines.Catalog;

namespace MELRERO.Wsus.Publisher
{
	public static class DownloadMethodExtensions
	{
		public static string ToDescription(this DownloadMethod enumValue)
		{
			switch (enumValue)
			{
				case DownloadMethod.AcceptEula:
					return Properties.Resources.AcceptEula;
				case DownloadMethod.AcquireFromVendor:
					return Properties.Resources.AcquireFromVendor;
				case DownloadMethod.Automatic:
					return Properties.Resources.Automatic;
				case DownloadMethod.EnterCaptcha:
					return Properties.Resources.EnterCaptcha;
				case DownloadMethod.Unavailable:
					return Properties.Resources.Unavailable;
				// Any value outside the five named cases, such as an integer cast to the enum,
				// falls back to the Automatic text instead of throwing.
				default:
					return Properties.Resources.Automatic;
			}
		}
	}
}
