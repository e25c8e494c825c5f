using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// OpenOffice: icon and version from soffice.exe in the install location.
    /// </summary>
    public class OpenOffice : Product
    {
        public OpenOffice(string installLocation)
        {
            DisplayIcon = Path.Combine(installLocation, "program", "soffice.exe");
            if (File.Exists(DisplayIcon))
            {
                DisplayVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(DisplayIcon).ProductVersion;
            }
        }
    }
}
