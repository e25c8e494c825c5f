using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace SYVIRIO.Controllers
{
    /// <summary>
    ///     Windows Installer product detection for MSI installers.  
    /// </summary>
    internal static class MsiProduct
    {
        private const string INSTALLPROPERTY_INSTALLEDPRODUCTNAME = "ProductName";
        private const string INSTALLPROPERTY_INSTALLLOCATION = "InstallLocation";
        private const string INSTALLPROPERTY_VERSIONSTRING = "VersionString";

        /// <summary>
        ///     Determines whether the specified MSI product is present.  
        /// </summary>
        /// <param name="upgradeCode">The installer's MSI UpgradeCode</param>
        /// <param name="productInfo">Discovered properties (Name, Version, InstallLocation). </param>
        /// <returns><c>true</c> if the specified product is installed; otherwise, <c>false</c>.</returns>
        internal static bool TryGetProductInfo(Guid upgradeCode, out MsiProductInfo productInfo)
        {
            var productCode = FindRelatedProduct(upgradeCode);
            if (string.IsNullOrEmpty(productCode))
            {
                productInfo = null;
                return false;
            }

            var productName = GetProductProperty(productCode, INSTALLPROPERTY_INSTALLEDPRODUCTNAME, 63);
            var installLocation = GetProductProperty(productCode, INSTALLPROPERTY_INSTALLLOCATION, 260);

            // Keeps an empty location empty rather than turning it into a bare "bin" relative
            // path.
            installLocation = string.IsNullOrEmpty(installLocation)
                ? string.Empty
                : Path.Combine(installLocation, "bin");          

            // An unparsable or empty version leaves Version null while the product still counts as
            // installed.
            if (!Version.TryParse(GetProductProperty(productCode, INSTALLPROPERTY_VERSIONSTRING, 13), out var version))
            {
                version = null;
            }

            productInfo = new MsiProductInfo { Name = productName, Version = version, InstallLocation = installLocation };
            return true;
        }

        /// <summary>
        ///     Searches the related MSI product.
        /// </summary>
        /// <param name="upgradeCode">The MSI UpgradeCode.</param>
        /// <returns>
        ///     The product code, or an empty string if no related product was found.
        /// </returns>
        private static string FindRelatedProduct(Guid upgradeCode)
        {
            // 38 characters for the braced product code plus one for the terminating null.
            var productCodeBuffer = new char[39];
            // Index 0 asks for the first related product only; when several share the upgrade
            // code, the rest are ignored. Any nonzero status, including no product found, is
            // treated as absent.
            if (NativeMethods.MsiEnumRelatedProducts(
                upgradeCode.ToString("B", CultureInfo.InvariantCulture), 0, 0, productCodeBuffer) != NativeMethods.ERROR_SUCCESS)
            {
                // Product not found.
                Logging.WriteLog("Failed to enumerate related products for upgrade code '{0}'.", upgradeCode);
                return string.Empty;
            }
            // A GUID in braces is 38 characters; the 39th slot holds the native terminator, so
            // only the first 38 chars form the product code.
            return new string(productCodeBuffer, 0, 38);
        }

        /// <summary>
        ///     Gets the product property.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="property">The property.</param>
        /// <param name="maxSize">Maximum size.</param>
        /// <returns>
        ///     The string value of the property.
        /// </returns>
        private static string GetProductProperty(string productCode, string property, int maxSize)
        {
            var valueSize = (uint)maxSize;
            // One extra slot for the terminating null; valueSize tells the API the capacity
            // excluding it.
            var productProperty = new char[maxSize + 1];
            var status = NativeMethods.MsiGetProductInfo(productCode, property, productProperty, ref valueSize);

            if (status != NativeMethods.ERROR_SUCCESS)
            {
                Logging.WriteLog("Failed to get property '{0}' for product {1}: {2}.", property, productCode, status);
                return string.Empty;
            }

            // The buffer is zero-filled beyond the value, so trimming nulls drops the terminator
            // and unused slots. A value longer than maxSize fails the call and yields an empty
            // string.
            return new string(productProperty).Trim(new[] { '\0' });
        }
    }
}
