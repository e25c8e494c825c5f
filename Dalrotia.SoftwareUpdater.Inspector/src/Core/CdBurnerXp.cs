using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// CDBurnerXP: the icon is cdbxpp.exe in the install location.
    /// </summary>
    public class CdBurnerXp : Product
    {
        public CdBurnerXp(Product product)
        {
            DisplayIcon = Path.Combine(product.InstallLocation ?? string.Empty, "cdbxpp.exe");
        }
    }
}
