using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// Core FTP: the icon is coreftp.exe beside the uninstaller.
    /// </summary>
    public class CoreFtp : Product
    {
        public CoreFtp(string uninstallString)
        {
            string folder = Path.GetDirectoryName(uninstallString.Trim('"'));
            DisplayIcon = Path.Combine(folder ?? string.Empty, "coreftp.exe");
        }
    }
}
