using System;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrotia.SoftwareUpdater.Core.Extensions;
using Dalrotia.SoftwareUpdater.Core.Products;
using ApplicationTypes = Dalrotia.SoftwareUpdater.Core.Enums.EApplicationTypes;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// Handles properties exceptions for certain locally installed
    /// applications
    /// </summary>
    public static class CustomApplicationHandler
    {
        /// <summary>
        /// Terms are lowercase; IsCustomObject matches them case-sensitively, so callers must pass
        /// a lowercase name.
        /// </summary>
        private static readonly string[] AppTerms =
        {
            "kindle",
            "emule",
            "activeperl",
            "yahoo",
            "7-zip",
            "openoffice",
            "word",
            "onenote",
            "access",
            "powerpoint",
            "publisher",
            "excel",
            "office",
            "lync",
            "onedrive",
            "outlook",
            "cdburnerxp",
            "core ftp"

        };

        /// <summary>
        /// Checks if a product is on the list of exceptional products
        /// </summary>
        /// <param name="name">Product name / title</param>
        /// <returns>Returns if a product is an exceptional object</returns>
        public static bool IsCustomObject(string name)
        {
            // Add a new term in the "AppTerms" array which is eventually found in 
            // the title of the installed custom product
            return AppTerms.Any(appTerm => Regex.IsMatch(name,
                $"(?<![\\w\\d]){appTerm}(?![\\w\\d])"));
        }

        /// <summary>
        /// Fills missing properties for a certain product
        /// </summary>
        /// <param name="currentProduct">Product to check</param>
        /// <returns>Operation result</returns>
        public static bool FillMissingProperties(Product currentProduct)
        {
            // The exclusion checks below are case-sensitive on the raw display name, unlike the
            // term lookup that uses the lowercased name.
            if (currentProduct.DisplayName.IsEmpty())
            {
                return false;
            }

            // Exclude outlook add-ins
            if (currentProduct.DisplayName.Contains("office") && !currentProduct.DisplayName.Contains("visual") ||
               currentProduct.DisplayName.Contains("outlook") && !currentProduct.DisplayName.Contains("addin"))
            {
                return false;
            }

            try
            {
                var productLowerCase = currentProduct.DisplayName.ToLower();
                // The first matching term in array order wins, so "office" placed before "outlook"
                // decides which handler a name gets.
                var containsAppTerm = AppTerms.FirstOrDefault(productLowerCase.Contains);
                var monitoredApp = CreateInstanceOf(containsAppTerm, ref currentProduct);
                if (monitoredApp != null)
                {
                    // Values already on the product are kept; only missing ones are taken from the
                    // handler object.
                    currentProduct.DisplayIcon = currentProduct.DisplayIcon ?? monitoredApp.DisplayIcon;

                    // Hack this property into blank for not to display
                    // "check for updates" link in the application details tab
                    currentProduct.ProductIcon = currentProduct.ProductIcon ?? monitoredApp.ProductIcon;
                    // An empty string rather than null marks the URL as set, which keeps the
                    // "check for updates" link hidden.
                    currentProduct.ProductDefaultUrl = currentProduct.ProductDefaultUrl ?? string.Empty;

                    if (currentProduct.DisplayVersion.IsEmpty() && !monitoredApp.DisplayVersion.IsEmpty())
                    {
                        currentProduct.DisplayVersion = monitoredApp.DisplayVersion;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates an instance of the current product
        /// </summary>
        /// <param name="appType">Product type</param>
        /// <param name="currentProduct">Current product</param>
        /// <returns>Returns an instance of the object</returns>
        private static Product CreateInstanceOf(string appType, ref Product currentProduct)
        {
            // "skype business" and "skype" are not in AppTerms, so FillMissingProperties never
            // reaches those cases.
            switch (appType)
            {
                case "kindle":
                    return new AmazonKindle();

                case "emule":
                    return new EMule();

                case "activeperl":
                    return new ActiveStatePerl(currentProduct.ProductIcon);

                case "yahoo":
                    return new YahooMessenger();

                case "7-zip":
                    return new SevenZip();

                case "openoffice":
                    // Without an install location there is no OpenOffice data to use, so no
                    // properties are filled.
                    if (currentProduct.InstallLocation.IsEmpty())
                        return null;
                    return new OpenOffice(currentProduct.InstallLocation);

                case "core ftp":
                    if (currentProduct.UninstallString.IsEmpty())
                        return null;
                    return new CoreFtp(currentProduct.UninstallString);

                case "word":
                case "onenote":
                case "access":
                case "powerpoint":
                case "publisher":
                case "excel":
                case "office":
                case "lync":
                case "skype business":
                case "onedrive":
                case "outlook":
                    return new Office(currentProduct);

                case "cdburnerxp":
                    return new CdBurnerXp(currentProduct);

                case "skype":
                    return new Skype(currentProduct);

                default:
                    return null;
            }
        }
    }
}
