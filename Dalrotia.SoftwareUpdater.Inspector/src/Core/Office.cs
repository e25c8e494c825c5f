using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// Microsoft Office applications: the product's own icon, else the install location's.
    /// </summary>
    public class Office : Product
    {
        public Office(Product product)
        {
            DisplayIcon = product.DisplayIcon ?? product.InstallLocation;
            ProductIcon = product.ProductIcon;
            DisplayVersion = product.DisplayVersion;
        }
    }
}
