/*
 * Shows license notices. CheckForExpiringLicense shows at most one expiration dialog per process,
 * and FeatureIsNotLicensed shows a dialog naming a feature.
 */
using System;
using System.Globalization;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.Views.Properties;

namespace SYVIRIO.Views
{
    internal static class LicenseExtensions
    {
        /// <summary>
        /// Set after the first complete check whether or not a dialog appeared, so later calls
        /// return at once for the rest of the process.
        /// </summary>
        private static bool _expiredLicenseCheckComplete;

        /// <summary>
        ///     Checks for an expiring license.
        ///     This affects all products/plugins.
        /// </summary>
        internal static void CheckForExpiringLicense()
        {
            if (_expiredLicenseCheckComplete)
                return;

            // Licence state is refreshed before any of its flags are read.
            Licensing.Refresh();
            if (Licensing.IsUnregistered || Licensing.IsLicenseExpired || Licensing.IsTimeForLicenseExpirationWarning) {

                _expiredLicenseCheckComplete = true; // only show this message once each session
                int days = Licensing.DaysToExpiration;
                string message;

                // Unregistered wins over the other states. Trial and paid licences then each
                // choose between expired and expiring wording: for example, 0 or fewer days gives
                // the expired text, and 5 gives the will-expire text with 5.
                if (Licensing.IsUnregistered)
                    message = string.Format(CultureInfo.CurrentCulture, Resources.LicenseUnregistered_2,
                        Resources.ButtonTextTrial, Branded.ShortProductName, Branded.ProductBrand,
                        Branded.TechSupportUrl.OriginalString);
                else if (Licensing.IsTrialLicense)
                    message = days < 1 ?
                        string.Format(CultureInfo.CurrentCulture, Resources.TrialIsExpiredWarning_1, Branded.ShortProductName) :
                        string.Format(CultureInfo.CurrentCulture, Resources.TrialWillExpireWarning_2, Branded.ShortProductName, days);
                else {
                    var learnMore = string.Format(CultureInfo.CurrentCulture, Resources.LicenseRenewalInformation_2,
                        Branded.ProductBrand, Branded.TechSupportUrl);
                    message = days < 1 ?
                        string.Format(CultureInfo.CurrentCulture, Resources.LicenseIsExpiredWarning_2, Branded.ShortProductName, learnMore) :
                        string.Format(CultureInfo.CurrentCulture, Resources.LicenseWillExpireWarning_3, Branded.ShortProductName, days, learnMore);
                }

                TaskDialog.ShowOkInformational(Resources.NoticeTitle, message);
                // Records the UTC time only when a dialog has actually been shown.
                PropertiesController.LastLicenseExpirationWarning = DateTime.UtcNow;
            }
            _expiredLicenseCheckComplete = true;
        }

        /// <summary>
        ///     Displays a message telling the user that the required feature is not licensed.
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        internal static void FeatureIsNotLicensed(string featureName) =>
            TaskDialog.ShowOkInformational(Resources.NoticeTitle,
                string.Format(CultureInfo.CurrentCulture, Resources.FeatureIsNotLicensed_1, featureName));
    }
}
