using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// ActivePerl registers no icon of its own: the product's icon is shown.
    /// </summary>
    public class ActiveStatePerl : Product
    {
        public ActiveStatePerl(string productIcon)
        {
            DisplayIcon = productIcon;
            ProductIcon = productIcon;
        }
    }
}
