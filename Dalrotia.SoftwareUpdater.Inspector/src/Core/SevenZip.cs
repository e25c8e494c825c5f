using System;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.Inspector.Core
{
    /// <summary>
    /// 7-Zip: the icon is its file manager in its default folder.
    /// </summary>
    public class SevenZip : Product
    {
        public SevenZip()
        {
            DisplayIcon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "7-Zip", "7zFM.exe");
        }
    }
}
