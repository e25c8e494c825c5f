using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// Skype: the icon is Skype.exe in the install location.
    /// </summary>
    public class Skype : Product
    {
        public Skype(Product product)
        {
            DisplayIcon = Path.Combine(product.InstallLocation ?? string.Empty, "Skype.exe");
        }
    }
}
